/*
 * A password-reset modal dialog, built as a hand-written render tree whose visibility is driven by
 * string fields spliced into class and style attributes. The parent opens it with Show() and
 * closes it with Hide(). Send validates the email locally, then calls the user service: a success
 * hands the returned session id to the parent through sessionId, and a failure shows the service
 * message. A click on the overlay closes the dialog only when the pointer was last outside the
 * content box, which mouse-over and mouse-out handlers track. The login and signup links only
 * notify the parent through callbacks.
 */
using System;
using System.Threading.Tasks;
using MIREVIO.Model.Models.User;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace MIREVIO.Components
{
    public class ForgotPasswordComponent : ComponentBase
    {
        private const string CloseIconMarkup =
            "<svg viewBox=\"0 0 32 32\" xmlns=\"http://www.w3.org/2000/svg\"><defs><style>\n" +
            "                                    .cls-1 {\n" +
            "                                        fill: none;\n" +
            "                                        stroke: #ffffff;\n" +
            "                                        stroke-linecap: round;\n" +
            "                                        stroke-linejoin: round;\n" +
            "                                        stroke-width: 4px;\n" +
            "                                    }\n" +
            "                                </style></defs>\n" +
            "                            <title></title>\n" +
            "                            <g id=\"cross\"><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"7\" y2=\"25\"></line><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"25\" y2=\"7\"></line></g></svg>";

        /// <summary>
        /// Each conditional region keeps its own fixed sequence numbers, so the renderer can match
        /// regions as sendBtnShow, showLoader, apiError and showBackdrop toggle between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "data-testid", "close-popup-one-btn-click");
            // When opened, the class ends in "for--llr-model show modal-open-overflow"; when
            // hidden, both values are empty strings.
            builder.AddAttribute(2, "class", "modal fade product-detail-modal for--llr-model " + show + " " + modalShow);
            builder.AddAttribute(3, "tabindex", "-1");
            builder.AddAttribute(4, "role", "dialog");
            builder.AddAttribute(5, "aria-labelledby", "attentionTitle");
            builder.AddAttribute(6, "aria-hidden", areaHidden);
            // display switches between "none" (hidden) and "block" (shown), which is what actually
            // shows or hides the overlay.
            builder.AddAttribute(7, "style", "display:" + display + ";padding-right:17px");
            // Clicks inside the dialog also bubble up to this handler, so OnclickToClosePopup
            // depends on isInsideMainContentBlock to ignore them.
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnclickToClosePopup));

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "modal-dialog modal-md");
            builder.AddAttribute(11, "role", "document");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "modal-content");
            // These two handlers keep isInsideMainContentBlock in step with the pointer, so outer
            // clicks can tell the content box apart from the darkened area.
            builder.AddAttribute(14, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, MouseIn));
            builder.AddAttribute(15, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, MouseOut));

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "modal-body login-form");

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "section-title");
            builder.AddMarkupContent(20, "<h2>\n                        Forgot Password\n                    </h2>\n                    ");
            builder.OpenElement(21, "button");
            builder.AddAttribute(22, "data-testid", "close-popup-btn-click");
            builder.AddAttribute(23, "type", "button");
            builder.AddAttribute(24, "class", "btn btn-danger");
            builder.AddAttribute(25, "data-dismiss", "modal");
            // The close button hides the dialog directly; the same click also bubbles to the outer
            // handler, which does nothing because the pointer is inside the content.
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClosePopUp));
            builder.AddMarkupContent(27, CloseIconMarkup);
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(28, "\n                ");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "lr--body-content");
            builder.OpenElement(31, "form");

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "form-group");
            builder.AddMarkupContent(34, "<label for=\"exampleInputEmail1\">Email<span>*</span></label>\n                            ");
            builder.OpenElement(35, "input");
            builder.AddAttribute(36, "type", "email");
            builder.AddAttribute(37, "placeholder", "Enter email");
            builder.AddAttribute(38, "class", "email");
            // This is a two-way binding: the value is formatted from the model, the change event
            // writes the text back into forgotPassword.Email, and SetUpdatesAttributeName marks
            // value as browser-updated so re-renders do not overwrite the user's typing.
            builder.AddAttribute(39, "value", BindConverter.FormatValue(forgotPassword.Email, null));
            builder.AddAttribute(40, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => forgotPassword.Email = value, forgotPassword.Email, null));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(41, "\n                            ");
            builder.OpenElement(42, "label");
            builder.AddAttribute(43, "for", "inputEmail");
            // emailRequiredShow and emailInvalidShow are "none" or "block"; OnSendClick sets them,
            // and Show() resets both to "none".
            builder.AddAttribute(44, "style", "color:red;display:" + emailRequiredShow);
            builder.AddContent(45, "Email is required");
            builder.CloseElement();
            builder.AddMarkupContent(46, "\n                            ");
            builder.OpenElement(47, "label");
            builder.AddAttribute(48, "for", "inputemailinvalid");
            builder.AddAttribute(49, "style", "color:red;display:" + emailInvalidShow);
            builder.AddContent(50, "Email is invalid");
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(51, "\n                        ");
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "d-flex justify-between flex-wrap");
            // sendBtnShow is false while a send is in progress, which removes the login link, the
            // Send button and the signup prompt, so a second send cannot start before the first
            // one finishes.
            if (sendBtnShow)
            {
                builder.OpenElement(54, "a");
                builder.AddAttribute(55, "href", "javascript:;");
                builder.AddAttribute(56, "data-testid", "login-btn-click");
                builder.AddAttribute(57, "class", "forgot");
                builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnLoginClick));
                builder.AddContent(59, "Login Here");
                builder.CloseElement();
            }
            builder.AddMarkupContent(60, "<p class=\"mandatory\"><span>*</span>Mandatory fields</p>");
            builder.CloseElement();

            // The loader image shows only while OnSendClick is running.
            if (showLoader)
            {
                builder.AddMarkupContent(61, "<span class=\"price-loader\"><img src=\"/images/Loader-Circle.gif\"></span>");
            }
            if (sendBtnShow)
            {
                builder.OpenElement(62, "button");
                builder.AddAttribute(63, "type", "button");
                builder.AddAttribute(64, "class", "btn");
                builder.AddAttribute(65, "data-testid", "send-btn-click");
                builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSendClick));
                builder.AddContent(67, "Send");
                builder.CloseElement();
            }
            if (sendBtnShow)
            {
                builder.OpenElement(68, "h6");
                builder.AddAttribute(69, "class", "signup-in-login");
                builder.AddContent(70, "Not registered ? ");
                builder.OpenElement(71, "a");
                builder.AddAttribute(72, "href", "javascript:;");
                builder.AddAttribute(73, "data-testid", "signup-btn-click");
                builder.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSignupClick));
                builder.AddContent(75, "Signup now");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.AddMarkupContent(76, "<br>");
            // apiError holds the service message from a failed send; Show() clears it, and Hide()
            // does not.
            if (!string.IsNullOrEmpty(apiError))
            {
                builder.OpenElement(77, "div");
                builder.AddAttribute(78, "class", "error-note");
                builder.AddContent(79, apiError);
                builder.CloseElement();
            }

            // Closes, in order, the form, lr--body-content, modal-body, modal-content,
            // modal-dialog and the outer modal div; the loader, Send button, signup prompt and
            // error note all sit inside the form.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The backdrop is rendered as a sibling after the modal, not inside it, and appears
            // only between Show() and Hide().
            if (showBackdrop)
            {
                builder.AddMarkupContent(80, "<div class=\"modal-backdrop fade show\"></div>");
            }
        }

        /// <summary>
        /// Cascaded from an ancestor; OnSendClick passes it any exception thrown during a send.
        /// </summary>
        [CascadingParameter]
        private MIREVIO.Shared.Error error { get; set; } = default!;

        /// <summary>
        /// Replaces the model with a fresh one and clears the error text and both validation
        /// labels, so a reopened dialog starts empty; StateHasChanged requests a re-render, because
        /// a direct method call does not trigger one the way a UI event handler does.
        /// </summary>
        public void Show()
        {
            forgotPassword = new ForgotPassword();
            apiError = "";

            emailRequiredShow = "none";
            emailInvalidShow = "none";
            show = "show";
            modalShow = "modal-open-overflow";
            display = "block";
            showBackdrop = true;
            StateHasChanged();
        }

        /// <summary>
        /// Restores the send controls and turns off the loader so the next opening is usable, but
        /// leaves the typed email and any messages until Show() runs again.
        /// </summary>
        public void Hide()
        {
            show = "";
            modalShow = "";
            display = "none";
            sendBtnShow = true;
            showLoader = false;
            showBackdrop = false;
            StateHasChanged();
        }

        /// <summary>
        /// Pointer tracking is skipped while displaySpinner is true, which keeps the last
        /// inside/outside state.
        /// </summary>
        public void MouseIn()
        {
            if (!displaySpinner)
            {
                isInsideMainContentBlock = true;
            }
        }

        public void MouseOut()
        {
            if (!displaySpinner)
            {
                isInsideMainContentBlock = false;
            }
        }

        /// <summary>
        /// For example, a click on the dimmed area outside the content box closes the dialog, while
        /// a click on the email field does not.
        /// </summary>
        public void OnclickToClosePopup()
        {
            if (!isInsideMainContentBlock)
            {
                Hide();
            }
        }

        public void ClosePopUp()
        {
            Hide();
        }

        /// <summary>
        /// Invoked only after a successful send, with the session_id from the service response;
        /// what happens next is up to the parent.
        /// </summary>
        [Parameter]
        public EventCallback<string> sessionId { get; set; }

        [Parameter]
        public EventCallback<bool> OpenLoginFromForgotPassWord { get; set; }

        [Parameter]
        public EventCallback<bool> OpenSignupFromForgotPassWord { get; set; }

        /// <summary>
        /// Starts by hiding the send controls and showing the loader. An empty email shows the
        /// required label, and text that fails CheckEmailIsValid, such as "abc", shows the invalid
        /// label; in either case no request is sent. A valid email goes to the service. The
        /// controls come back afterwards on both the normal and the exception path.
        /// </summary>
        public async Task OnSendClick()
        {
            try
            {
                bool flag = true;
                sendBtnShow = false;
                showLoader = true;
                if(string.IsNullOrEmpty(forgotPassword.Email))
                {
                    emailRequiredShow = "block";
                    flag = false;
                }
                else
                {
                    if(userService.CheckEmailIsValid(forgotPassword.Email) == false)
                    {
                        emailInvalidShow = "block";
                        flag = false;
                    }
                    else
                    {
                        emailInvalidShow = "none";
                    }
                    emailRequiredShow = "none";
                }
                if(flag)
                {
                    var response = await userService.ForgorPassword(forgotPassword);
                    if(response.status == "success")
                    {
                        // The parent callback is awaited before the controls are restored, so the
                        // loader stays visible while the parent handles the session id.
                        await sessionId.InvokeAsync(response.session_id);
                    }
                    else
                    {
                        apiError = response.message;
                    }
                }
                sendBtnShow = true;
                showLoader = false;
            }
            catch(Exception error)
            {
                sendBtnShow = true;
                showLoader = false;
                // this.error refers to the cascaded component, not the catch variable of the same
                // name.
                this.error.ProcessError(error);
            }
        }

        public async Task OnLoginClick()
        {
            // Passing true asks the parent to open the login view; this component does not hide
            // itself here.
            await OpenLoginFromForgotPassWord.InvokeAsync(true);
        }

        public async Task OnSignupClick()
        {
            await OpenSignupFromForgotPassWord.InvokeAsync(true);
        }

        [Inject]
        private Blazored.LocalStorage.ILocalStorageService localStorage { get; set; }

        [Inject]
        private MIREVIO.Service.Abstractions.IUserService userService { get; set; }

        private bool showBackdrop;
        private bool isInsideMainContentBlock;
        private bool displaySpinner;
        private bool showLoader;
        /// <summary>
        /// The string fields below are inserted directly into class and style attribute values, so
        /// they must stay valid CSS tokens such as "none", "block" or "show".
        /// </summary>
        private string show = "";
        private string modalShow = "";
        private bool areaHidden = true;
        private string display = "none";
        private ForgotPassword forgotPassword = new ForgotPassword();
        private string emailRequiredShow = "none";
        private string emailInvalidShow = "none";
        private string apiError = "";
        private bool sendBtnShow = true;
    }
}
