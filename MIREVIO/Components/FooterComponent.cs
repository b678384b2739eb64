using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MIREVIO.Components
{
    public class FooterComponent : ComponentBase
    {
        /// <summary>
        /// Sequence numbers 0 to 15 are literal source positions that Blazor uses to diff renders,
        /// so any new element needs its own unique number rather than a reused one.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "footer");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "container");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "footer-sub-content-block");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "copyright-text");
            builder.OpenElement(7, "p");
            builder.AddMarkupContent(8, "Copyright ©");
            // The year is read from the local clock on every render.
            builder.AddContent(9, System.DateTime.Now.Year);
            builder.AddContent(10, " ValvirelPOS by Alnera Corporation. All rights reserved. v ");
            builder.AddContent(11, version);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(12, "\n            ");
            builder.AddMarkupContent(13,
                "<nav><ul class=\"menu\"><li><a href=\"/contact-us\">Contact Us</a></li>\n" +
                "                    <li><a href=\"/privacy-policy\">Privacy Policy</a></li>\n" +
                "                    <li><a href=\"/terms-of-service\">Terms & Conditions</a></li></ul></nav>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(14, "\n    ");
            builder.AddMarkupContent(15,
                "<div class=\"copyright-block\"><p>Use of this website signifies your agreement to the Terms & Conditions and Online Privacy Policy.</p></div>");
            builder.CloseElement();
        }

        /// <summary>
        /// Read once per component instance from the assembly's name metadata.
        /// </summary>
        private System.Version version = typeof(Program).Assembly.GetName().Version;
    }
}
