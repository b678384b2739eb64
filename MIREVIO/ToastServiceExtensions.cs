using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;

namespace MIREVIO
{
    /// <summary>
    /// The toast calls with a heading, as the pages make them: the heading is shown in bold above the message.
    /// </summary>
    public static class ToastServiceExtensions
    {
        public static void ShowSuccess(this IToastService toastService, string message, string heading) => toastService.ShowSuccess(WithHeading(message, heading));

        public static void ShowError(this IToastService toastService, string message, string heading) => toastService.ShowError(WithHeading(message, heading));

        public static void ShowInfo(this IToastService toastService, string message, string heading) => toastService.ShowInfo(WithHeading(message, heading));

        private static RenderFragment WithHeading(string message, string heading) => builder =>
        {
            builder.OpenElement(0, "strong");
            builder.AddContent(1, heading);
            builder.CloseElement();
            builder.AddMarkupContent(2, "<br />");
            builder.AddContent(3, message);
        };
    }
}
