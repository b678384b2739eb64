/*
 * Renders one empty div and, after the first render, passes that div, the site key and a .NET
 * reference to this component to the script function recaptchaRender, which returns a widget id.
 * The script calls back through that reference into the two JSInvokable methods, and they forward
 * to the parent's callbacks. GetResponseAsync reads the response by the stored id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MIREVIO.Components
{
    /// <summary>
    /// reCAPTCHA widget: the site script's recaptchaRender draws it through the reCAPTCHA global API
    /// and calls back here when it is solved or expires.
    /// </summary>
    public class Recaptcha : ComponentBase, IDisposable
    {
        [Inject]
        private IJSRuntime JsRuntime { get; set; }
        [Parameter]
        public string SiteKey { get; set; }
        [Parameter]
        public EventCallback<string> OnSuccess { get; set; }
        [Parameter]
        public EventCallback OnExpired { get; set; }

        private ElementReference element;
        private DotNetObjectReference<Recaptcha> selfReference;
        private int widgetId;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddElementReferenceCapture(1, value => element = value);
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // This runs only after the first render, because the div's ElementReference is only
            // filled in during rendering. The check also stops later renders from calling
            // recaptchaRender again.
            if (firstRender)
            {
                selfReference = DotNetObjectReference.Create(this);
                widgetId = await JsRuntime.InvokeAsync<int>("recaptchaRender", selfReference, element, SiteKey);
            }
        }

        [JSInvokable]
        public Task CallbackOnSuccess(string response) => OnSuccess.InvokeAsync(response);

        [JSInvokable]
        public Task CallbackOnExpired() => OnExpired.InvokeAsync();

        public async Task<string> GetResponseAsync()
        {
            return await JsRuntime.InvokeAsync<string>("recaptchaGetResponse", widgetId);
        }

        /// <summary>
        /// The null-conditional is needed because selfReference is only created on the first
        /// render, so a component disposed before that has none.
        /// </summary>
        public void Dispose() => selfReference?.Dispose();
    }
}
