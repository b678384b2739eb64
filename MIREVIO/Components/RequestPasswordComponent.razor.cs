/*
 * A modal dialog for resetting a password: it collects an email, an activation code, a new
 * password and its confirmation, and checks them on the client before sending them to the user
 * service. A parent keeps a reference to the component and calls Show and Hide to open and close
 * it. While it is open, the string and boolean fields drive the CSS classes, the display styles
 * and which error labels the render tree emits. OnResetPasswordClick validates every field, calls
 * the service only when all checks pass, and on success hands control back to the parent through
 * OpenLoginFromForgotPassWord. The login and signup links hand control back the same way.
 */
using Blazored.LocalStorage;
using Blazored.Toast;
using Blazored.Toast.Configuration;
using Blazored.Toast.Services;
using MIREVIO.Model.Models.User;
using MIREVIO.Service.Abstractions;
using MIREVIO.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace MIREVIO.Components
{
    public class RequestPasswordComponent:ComponentBase
    {
        /// <summary>
        /// show and modalShow are appended to the dialog's class list, and display feeds its inline
        /// style. Show sets them to "show", "modal-open-overflow" and "block", and Hide sets them
        /// back to empty and "none".
        /// </summary>
        private string show = "";
        private string modalShow = "";
        private bool areaHidden = true;
        private string display = "none";

        /// <summary>
        /// showBackdrop decides whether the separate backdrop div is rendered.
        /// isInsideMainContentBlock records whether the pointer is over the dialog content, which
        /// lets a click outside that area close the dialog.
        /// </summary>
        private bool showBackdrop = false;
        private bool isInsideMainContentBlock = false;
        private bool displaySpinner = false;

        /// <summary>
        /// The form's inputs bind straight to this model. Show replaces it with a new instance, so
        /// each opening starts with empty fields.
        /// </summary>
        private RequestPassword? requestPassword = new RequestPassword();
        private string apiError = "";
        /// <summary>
        /// Each error label is always rendered, and its CSS display value is set here, either
        /// "none" or "block". Validation flips these values instead of adding or removing elements.
        /// </summary>
        private string emailRequiredShow = "none";
        private string emailInvalidShow = "none";

        private string passwordRequiredShow = "none";
        private string passwordInvalidShow = "none";

        private string confirmPasswordRequiredShow = "none";
        private string confirmPasswordNotMatchedShow = "none";

        private string activationCodeShow = "none";

        /// <summary>
        /// While a reset request runs, resetPasswordBtnShow is false and showLoader is true. This
        /// hides the links and the submit button and shows the spinner image.
        /// </summary>
        private bool resetPasswordBtnShow = true;
        private bool showLoader = false;

        [Inject]
        private IToastService? toastService { get; set; }

        [Inject]
        private ILocalStorageService? localStorage { get; set; }

        [Inject]
        private IUserService? userService { get; set; }

        /// <summary>
        /// Copied into the request model at the start of every reset attempt, so the value current
        /// at submit time is the one that gets sent.
        /// </summary>
        [Parameter]
        public string? SessionId { get; set; }

        /// <summary>
        /// Invoked with true after a successful reset and when "Login Here" is clicked. The parent
        /// decides what switching to the login view means.
        /// </summary>
        [Parameter]
        public EventCallback<bool> OpenLoginFromForgotPassWord { get; set; }

        [Parameter]
        public EventCallback<bool> OpenSignupFromForgotPassWord { get; set; }

        /// <summary>
        /// Supplied by an ancestor. The catch block of OnResetPasswordClick passes exceptions to
        /// it.
        /// </summary>
        [CascadingParameter]
        private Error? error { get; set; }

        /// <summary>
        /// Builds the markup by hand. The integer on each call is a sequence number that the
        /// diffing algorithm uses to match frames between renders, so the numbers must stay
        /// constant literals and be unique within this method. Conditional blocks keep their own
        /// fixed numbers, so whether a block is present does not shift the numbers of the frames
        /// that follow it.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "data-testid", "click-to-close-btn-click");
            // The class string is built from show and modalShow on every render. It is one of the
            // three places where Show and Hide take effect, together with aria-hidden and the
            // display style.
            __builder.AddAttribute(2, "class", "modal fade product-detail-modal for--llr-model " + show + " " + modalShow);
            __builder.AddAttribute(3, "tabindex", "-1");
            __builder.AddAttribute(4, "role", "dialog");
            __builder.AddAttribute(5, "aria-labelledby", "attentionTitle");
            __builder.AddAttribute(6, "aria-hidden", areaHidden);
            __builder.AddAttribute(7, "style", "display:" + display + ";padding-right:17px");
            // Clicks anywhere inside the dialog bubble up to this outer element.
            // OnclickToClosePopup therefore closes the dialog only when the mouse handlers say the
            // pointer is not over the modal content.
            __builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnclickToClosePopup));

            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "modal-dialog modal-md");
            __builder.AddAttribute(11, "role", "document");

            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "modal-content");
            // These handlers keep isInsideMainContentBlock up to date, which separates a click on
            // the dimmed surround from a click inside the dialog.
            __builder.AddAttribute(14, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, MouseIn));
            __builder.AddAttribute(15, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, MouseOut));

            __builder.OpenElement(16, "div");
            __builder.AddAttribute(17, "class", "modal-body login-form");

            __builder.OpenElement(18, "div");
            __builder.AddAttribute(19, "class", "section-title");
            __builder.AddMarkupContent(20, "<h2>\n                        Request Password\n                    </h2>\n                    ");
            __builder.OpenElement(21, "button");
            __builder.AddAttribute(22, "type", "button");
            __builder.AddAttribute(23, "data-testid", "close-popup-btn-click");
            __builder.AddAttribute(24, "class", "btn btn-danger");
            __builder.AddAttribute(25, "data-dismiss", "modal");
            // The close button calls Hide directly and does not use the pointer check.
            __builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClosePopUp));
            __builder.AddMarkupContent(27, "<svg viewBox=\"0 0 32 32\" xmlns=\"http://www.w3.org/2000/svg\"><defs><style>\n                                    .cls-1 {\n                                        fill: none;\n                                        stroke: #ffffff;\n                                        stroke-linecap: round;\n                                        stroke-linejoin: round;\n                                        stroke-width: 4px;\n                                    }\n                                </style></defs>\n                            <title></title>\n                            <g id=\"cross\"><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"7\" y2=\"25\"></line><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"25\" y2=\"7\"></line></g></svg>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(28, "\n                ");

            __builder.OpenElement(29, "div");
            __builder.AddAttribute(30, "class", "lr--body-content");
            __builder.AddMarkupContent(31, "<div class=\"active-note\">\n                        Please check mail for password reset Activation Code.\n                    </div>\n                    ");

            __builder.OpenElement(32, "form");

            __builder.OpenElement(33, "div");
            __builder.AddAttribute(34, "class", "form-group");
            __builder.AddMarkupContent(35, "<label for=\"exampleInputEmail1\">Email<span>*</span></label>\n                            ");
            __builder.OpenElement(36, "input");
            __builder.AddAttribute(37, "data-testid", "requestpassword-email");
            __builder.AddAttribute(38, "type", "email");
            __builder.AddAttribute(39, "placeholder", "Enter email");
            __builder.AddAttribute(40, "class", "email");
            // The null-forgiving operator relies on requestPassword being created at declaration
            // and being replaced in Show by a new instance, never by null.
            __builder.AddAttribute(41, "value", BindConverter.FormatValue(requestPassword!.Email));
            // Two-way binding on the change event. The model is updated when the input commits its
            // value, such as on blur, not on every keystroke.
            __builder.AddAttribute(42, "onchange", EventCallback.Factory.CreateBinder(this, (string __value) => requestPassword.Email = __value, requestPassword.Email));
            // Marks "value" as the attribute that the onchange binder updates, so the renderer
            // keeps what the user typed in step with the model during diffing.
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.AddMarkupContent(43, "\n                            ");
            __builder.OpenElement(44, "label");
            __builder.AddAttribute(45, "for", "inputemail");
            __builder.AddAttribute(46, "style", "color:red;display:" + emailRequiredShow);
            __builder.AddContent(47, "Email is required");
            __builder.CloseElement();
            __builder.AddMarkupContent(48, "\n                            ");
            __builder.OpenElement(49, "label");
            __builder.AddAttribute(50, "for", "inputemailinvalid");
            __builder.AddAttribute(51, "style", "color:red;display:" + emailInvalidShow);
            __builder.AddContent(52, "Email is invalid");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(53, "\n                        ");

            __builder.OpenElement(54, "div");
            __builder.AddAttribute(55, "class", "form-group");
            __builder.AddMarkupContent(56, "<label for=\"activationCode\">Activation Code<span>*</span></label>\n                            ");
            __builder.OpenElement(57, "input");
            __builder.AddAttribute(58, "data-testid", "requestpassword-activationcode");
            __builder.AddAttribute(59, "type", "text");
            __builder.AddAttribute(60, "placeholder", "Enter Activation Code");
            __builder.AddAttribute(61, "class", "code");
            __builder.AddAttribute(62, "value", BindConverter.FormatValue(requestPassword.ActivationCode));
            __builder.AddAttribute(63, "onchange", EventCallback.Factory.CreateBinder(this, (string __value) => requestPassword.ActivationCode = __value, requestPassword.ActivationCode));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.AddMarkupContent(64, "\n                            ");
            __builder.OpenElement(65, "label");
            __builder.AddAttribute(66, "for", "inputactivationcode");
            __builder.AddAttribute(67, "style", "color:red;display:" + activationCodeShow);
            __builder.AddContent(68, "Code is required");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(69, "\n                        ");

            __builder.OpenElement(70, "div");
            __builder.AddAttribute(71, "class", "form-group");
            __builder.AddMarkupContent(72, "<label for=\"newPassword\">New Password<span>*</span></label>\n                            ");
            __builder.OpenElement(73, "input");
            __builder.AddAttribute(74, "data-testid", "requestpassword-password");
            __builder.AddAttribute(75, "type", "password");
            __builder.AddAttribute(76, "placeholder", "Enter New Password");
            __builder.AddAttribute(77, "class", "password");
            __builder.AddAttribute(78, "value", BindConverter.FormatValue(requestPassword.NewPassword));
            __builder.AddAttribute(79, "onchange", EventCallback.Factory.CreateBinder(this, (string __value) => requestPassword.NewPassword = __value, requestPassword.NewPassword));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.AddMarkupContent(80, "\n                            ");
            __builder.OpenElement(81, "label");
            __builder.AddAttribute(82, "for", "inputpassword");
            __builder.AddAttribute(83, "style", "color:red;display:" + passwordRequiredShow);
            __builder.AddContent(84, "Password is required");
            __builder.CloseElement();
            __builder.AddMarkupContent(85, "\n                            ");
            __builder.OpenElement(86, "label");
            __builder.AddAttribute(87, "for", "inputpasswordnotvalid");
            __builder.AddAttribute(88, "style", "color:red;display:" + passwordInvalidShow);
            __builder.AddContent(89, "Password is not valid please follow password instructions");
            __builder.CloseElement();
            __builder.AddMarkupContent(90, "\n                            ");
            // This hint states a 6-character minimum. OnResetPasswordClick checks that minimum
            // through NewPassword.Length.
            __builder.AddMarkupContent(91, "<small id=\"emailHelp\" class=\"form-text\">Note: Use at least 6 characters without spaces.</small>");
            __builder.CloseElement();
            __builder.AddMarkupContent(92, "\n                        ");

            __builder.OpenElement(93, "div");
            __builder.AddAttribute(94, "class", "form-group");
            __builder.AddMarkupContent(95, "<label for=\"confirmPassword\">Confirm Password<span>*</span></label>\n                            ");
            __builder.OpenElement(96, "input");
            __builder.AddAttribute(97, "data-testid", "requestpassword-confirmpassword");
            __builder.AddAttribute(98, "type", "password");
            __builder.AddAttribute(99, "placeholder", "Enter Confirm Password");
            __builder.AddAttribute(100, "class", "password");
            __builder.AddAttribute(101, "value", BindConverter.FormatValue(requestPassword.ConfirmPassword));
            __builder.AddAttribute(102, "onchange", EventCallback.Factory.CreateBinder(this, (string __value) => requestPassword.ConfirmPassword = __value, requestPassword.ConfirmPassword));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.AddMarkupContent(103, "\n                            ");
            __builder.OpenElement(104, "label");
            __builder.AddAttribute(105, "for", "inputcpassword");
            __builder.AddAttribute(106, "style", "color:red;display:" + confirmPasswordRequiredShow);
            __builder.AddContent(107, "Confirm password is required");
            __builder.CloseElement();
            __builder.AddMarkupContent(108, "\n                            ");
            __builder.OpenElement(109, "label");
            __builder.AddAttribute(110, "for", "inputpasswordnotmatched");
            __builder.AddAttribute(111, "style", "color:red;display:" + confirmPasswordNotMatchedShow);
            __builder.AddContent(112, "Password and Confirm password not matched");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(113, "\n                        ");

            __builder.OpenElement(114, "div");
            __builder.AddAttribute(115, "class", "d-flex justify-between flex-wrap");
            // This block, the submit button and the signup link all depend on
            // resetPasswordBtnShow. While a request is awaited they are left out of the markup, so
            // no second submit or navigation click can start.
            if (resetPasswordBtnShow)
            {
                __builder.OpenElement(116, "a");
                __builder.AddAttribute(117, "href", "javascript:;");
                __builder.AddAttribute(118, "data-testid", "login-btn-click");
                __builder.AddAttribute(119, "class", "forgot");
                __builder.AddAttribute(120, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnLoginClick));
                __builder.AddContent(121, "Login Here");
                __builder.CloseElement();
            }
            __builder.AddMarkupContent(122, "<p class=\"mandatory\"><span>*</span>Mandatory fields</p>");
            __builder.CloseElement();

            // Spinner shown during the request. OnResetPasswordClick sets it and clears it on
            // every exit path.
            if (showLoader)
            {
                __builder.AddMarkupContent(123, "<span class=\"price-loader\"><img src=\"/images/Loader-Circle.gif\"></span>");
            }
            if (resetPasswordBtnShow)
            {
                __builder.OpenElement(124, "button");
                __builder.AddAttribute(125, "type", "button");
                __builder.AddAttribute(126, "class", "btn");
                __builder.AddAttribute(127, "data-testid", "reset-pass-btn-click");
                __builder.AddAttribute(128, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnResetPasswordClick));
                __builder.AddContent(129, "Reset Password");
                __builder.CloseElement();
            }
            if (resetPasswordBtnShow)
            {
                __builder.OpenElement(130, "h6");
                __builder.AddAttribute(131, "class", "signup-in-login");
                __builder.AddContent(132, "Not registered ? ");
                __builder.OpenElement(133, "a");
                __builder.AddAttribute(134, "href", "javascript:;");
                __builder.AddAttribute(135, "data-testid", "signup-btn-click");
                __builder.AddAttribute(136, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSignupClick));
                __builder.AddContent(137, "Signup now");
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.AddMarkupContent(138, "<br>");
            // The service's error message appears only when apiError is non-empty. It is set from
            // a non-success response and cleared in Show.
            if (!string.IsNullOrEmpty(apiError))
            {
                __builder.OpenElement(139, "div");
                __builder.AddAttribute(140, "class", "error-note");
                __builder.AddContent(141, apiError);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(142, "\n    ");

            // Host component for the toast library. Without it, the info toast raised in Show
            // would have nowhere to render.
            __builder.OpenComponent<BlazoredToasts>(143);
            __builder.AddAttribute(144, "Position", ToastPosition.BottomRight);
            __builder.AddAttribute(145, "SuccessClass", "success-toast-override");
            __builder.AddAttribute(146, "SuccessIcon", "fa fa-user");
            __builder.AddAttribute(147, "ErrorIcon", "fa fa-times");
            __builder.AddAttribute(148, "InfoIcon", "fa fa-info");
            __builder.AddAttribute(149, "WarningIcon", "fa fa-warning");
            __builder.AddAttribute(150, "IconType", (IconType?)IconType.FontAwesome);
            __builder.CloseComponent();
            __builder.CloseElement();

            // The backdrop is rendered as a sibling after the dialog, not inside it, so clicks on
            // it do not reach the dialog's onclick handler.
            if (showBackdrop)
            {
                __builder.AddMarkupContent(151, "<div class=\"modal-backdrop fade show\"></div>");
            }
        }

        /// <summary>
        /// Called by the parent through a component reference. The model and all seven error labels
        /// are reset so a reopened dialog shows no stale input or messages. StateHasChanged is
        /// required because this call does not come from one of the component's own event handlers,
        /// so no re-render would follow on its own.
        /// </summary>
        public void Show()
        {
            requestPassword=new RequestPassword();
            apiError = "";
            emailRequiredShow = "none";
            emailInvalidShow = "none";

            passwordRequiredShow = "none";
            passwordInvalidShow = "none";

            confirmPasswordRequiredShow = "none";
            confirmPasswordNotMatchedShow = "none";

            activationCodeShow = "none";

            show = "show";
            modalShow = "modal-open-overflow";
            display = "block";

            // Shows an info toast on every opening, repeating the notice that the activation code
            // is sent by mail.
            toastService!.ShowInfo("Please check mail for password reset Activation Code", "Activation Code");

            showBackdrop = true;
            StateHasChanged();
        }

        /// <summary>
        /// Hides the dialog and backdrop without touching the form model, since Show recreates the
        /// model next time. It also restores the button and clears the loader, so closing during a
        /// pending request does not leave the next opening stuck with a spinner.
        /// </summary>
        public void Hide()
        {
            show = "";
            modalShow = "";
            display = "none";
            resetPasswordBtnShow = true;
            showLoader = false;
            showBackdrop = false;
            StateHasChanged();
        }

        /// <summary>
        /// The flag changes only while displaySpinner is false. When displaySpinner is true, the
        /// inside/outside state is frozen at its last value.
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
        /// The outer div's onclick handler. For example, a click on the dim area to the side leaves
        /// isInsideMainContentBlock false, so Hide runs. A click on an input inside modal-content
        /// finds it true and does nothing.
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
        /// Validates all four fields in one pass without stopping at the first failure, so every
        /// applicable error label appears at once. isValid only ever moves from true to false. The
        /// service is called only when it survives all checks.
        /// </summary>
        public async Task OnResetPasswordClick()
        {
            try
            {
                bool isValid = true;
                // The button is hidden and the loader shown before validation. The lines after the
                // checks restore both, so a validation failure only briefly removes the button.
                resetPasswordBtnShow = false;
                showLoader = true;
                requestPassword.SessionId = SessionId;

                // An empty email shows only "required". A non-empty one is passed to
                // userService.CheckEmailIsValid, and its result decides the "invalid" label, while
                // the "required" label is cleared either way.
                if (string.IsNullOrEmpty(requestPassword.Email))
                {
                    emailRequiredShow = "block";
                    isValid = false;
                }
                else
                {
                    if (!userService!.CheckEmailIsValid(requestPassword.Email))
                    {
                        emailInvalidShow = "block";
                        isValid = false;
                    }
                    else
                    {
                        emailInvalidShow = "none";
                    }
                    emailRequiredShow = "none";
                }

                if (string.IsNullOrEmpty(requestPassword.ActivationCode))
                {
                    activationCodeShow = "block";
                    isValid = false;
                }
                else
                {
                    activationCodeShow = "none";
                }

                // The only password rule checked here is length. For example, "abc12" has length
                // 5, so passwordInvalidShow becomes "block" and the request is not sent, while
                // "abc123" passes.
                if (string.IsNullOrEmpty(requestPassword.NewPassword))
                {
                    passwordRequiredShow = "block";
                    isValid = false;
                }
                else
                {
                    if (requestPassword.NewPassword.Length < 6)
                    {
                        passwordInvalidShow = "block";
                        isValid = false;
                    }
                    else
                    {
                        passwordInvalidShow = "none";
                    }
                    passwordRequiredShow = "none";
                }

                if (string.IsNullOrEmpty(requestPassword.ConfirmPassword))
                {
                    confirmPasswordRequiredShow = "block";
                    isValid = false;
                }
                else
                {
                    // Plain string inequality, which is ordinal and case-sensitive, so "Secret1"
                    // and "secret1" count as not matching. The comparison runs even when
                    // NewPassword failed its own checks. With "abc12" in both fields, only the
                    // length label appears.
                    if(requestPassword.NewPassword != requestPassword.ConfirmPassword)
                    {
                        confirmPasswordNotMatchedShow = "block";
                        isValid = false;
                    }
                    else
                    {
                        confirmPasswordNotMatchedShow = "none";
                    }
                    confirmPasswordRequiredShow = "none";
                }

                if (isValid)
                {
                    // Sends the whole model, including SessionId. Only a status of exactly
                    // "success" counts as success. Any other status puts the response's message
                    // into apiError for display under the form.
                    ForgotPasswordResponse forgotPasswordResponse = await userService!.RequestPassword(requestPassword);
                    if(forgotPasswordResponse.status == "success")
                    {
                        // On success, the parent is asked to show the login view. This component
                        // does not hide itself here.
                        await OpenLoginFromForgotPassWord.InvokeAsync(true);
                    }
                    else
                    {
                        apiError = forgotPasswordResponse.message;
                    }
                }
                // Restores the button and removes the spinner after both the valid and invalid
                // paths. Because this is an event handler, Blazor re-renders once the awaited work
                // completes.
                resetPasswordBtnShow = true;
                showLoader = false;
            }
            catch (Exception ex)
            {
                // The same restore happens on an exception so the form stays usable. The exception
                // is then handed to the cascading Error component instead of being rethrown.
                resetPasswordBtnShow = true;
                showLoader = false;
                error!.ProcessError(ex);
            }
        }

        /// <summary>
        /// Forwards to the parent with true and does not change this component's own visibility
        /// state.
        /// </summary>
        public async Task OnLoginClick()
        {
            await OpenLoginFromForgotPassWord.InvokeAsync(true);
        }

        /// <summary>
        /// Forwards to the parent's signup callback with true, in the same way the login link does.
        /// </summary>
        public async Task OnSignupClick()
        {
            await OpenSignupFromForgotPassWord.InvokeAsync(true);
        }
    }
}
