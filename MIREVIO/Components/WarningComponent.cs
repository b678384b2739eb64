/*
 * Renders a modal warning dialog whose visibility is driven by private fields rather than by
 * script. Show and Hide set the CSS class suffix, the inline display value and a backdrop flag,
 * then call StateHasChanged so BuildRenderTree runs again with the new values. The caller supplies
 * the dialog content through Body and can suppress the close button with HideCloseButton.
 * Mouse-over and mouse-out on the content box track whether the pointer is inside it, and
 * OnclickToClosePopup reads that flag so that only a click outside the content hides the dialog.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MIREVIO.Components
{
    public class WarningComponent : ComponentBase
    {
        /// <summary>
        /// Appended to the outer div's class list: "show" while open, empty while hidden.
        /// </summary>
        private string show = "";
        private bool areaHidden = true;
        /// <summary>
        /// Inline CSS display value; "none" keeps the dialog out of layout until Show sets "block".
        /// </summary>
        private string display = "none";
        private bool showBackdrop = false;
        /// <summary>
        /// True only while the pointer is over the modal-content box, as set by MouseIn and cleared
        /// by MouseOut.
        /// </summary>
        private bool isInsideMainContentBlock = false;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Sequence numbers are fixed per source position so the renderer can match elements
            // across renders; the conditional button keeps 18 to 23 whether or not it is emitted.
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "modal fade stick-corn-modal " + show);
            __builder.AddAttribute(2, "tabindex", "-1");
            __builder.AddAttribute(3, "role", "dialog");
            __builder.AddAttribute(4, "aria-labelledby", "attentionTitle");
            __builder.AddAttribute(5, "style", "display:" + display + "; padding-right: 17px;");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "modal-dialog modal-lg");
            __builder.AddAttribute(8, "role", "document");
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "modal-content");
            __builder.AddAttribute(11, "onmouseover", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, MouseIn));
            __builder.AddAttribute(12, "onmouseout", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, MouseOut));
            __builder.OpenElement(13, "div");
            __builder.AddAttribute(14, "class", "modal-body");
            __builder.OpenElement(15, "div");
            __builder.AddAttribute(16, "class", "section-title");
            __builder.AddMarkupContent(17, "<h2>Warning!</h2>");
            if (!HideCloseButton)
            {
                __builder.OpenElement(18, "button");
                __builder.AddAttribute(19, "type", "button");
                __builder.AddAttribute(20, "class", "btn btn-danger");
                __builder.AddAttribute(21, "data-dismiss", "modal");
                // The button calls Hide directly, so closing updates the component's own fields
                // and does not rely only on the data-dismiss attribute.
                __builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Hide));
                __builder.AddMarkupContent(23, "<svg viewBox=\"0 0 32 32\" xmlns=\"http://www.w3.org/2000/svg\"><defs><style>\n                                        .cls-1 {\n                                            fill: none;\n                                            stroke: #ffffff;\n                                            stroke-linecap: round;\n                                            stroke-linejoin: round;\n                                            stroke-width: 4px;\n                                        }\n                                    </style></defs>\n                                <title></title>\n                                <g id=\"cross\"><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"7\" y2=\"25\"></line><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"25\" y2=\"7\"></line></g></svg>");
                __builder.CloseElement();
            }
            // Closes section-title; the four closes after Body end modal-body, modal-content,
            // modal-dialog and the outer modal div, in that order.
            __builder.CloseElement();
            __builder.AddMarkupContent(24, "\n                ");
            __builder.AddContent(25, Body);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // The backdrop is a sibling placed after the modal, not a child of it.
            if (showBackdrop)
            {
                __builder.AddMarkupContent(26, "<div class=\"modal-backdrop fade show\"></div>");
            }
        }

        [Parameter]
        public RenderFragment Body { get; set; }
        [Parameter]
        public bool HideCloseButton { get; set; }

        /// <summary>
        /// Meant to be called from a parent holding a component reference; such a call is not an
        /// event handler, so StateHasChanged is required for the change to render.
        /// </summary>
        public void Show()
        {
            show = "show";
            display = "block";
            showBackdrop = true;
            StateHasChanged();

        }
        public void Hide()
        {
            show = "";
            display = "none";
            showBackdrop = false;
            StateHasChanged();
        }

        public void MouseIn()
        {
            isInsideMainContentBlock = true;
        }

        public void MouseOut()
        {
            isInsideMainContentBlock = false;
        }

        /// <summary>
        /// Example: pointer over the content makes the flag true, so nothing happens; pointer
        /// elsewhere leaves it false and the dialog hides.
        /// </summary>
        public void OnclickToClosePopup()
        {
            if (!isInsideMainContentBlock)
            {
                Hide();
            }
        }
    }
}
