/*
 * Shows a modal dialog where a newly registering user enters the emailed activation code, with all
 * markup built by hand in BuildRenderTree from a set of private string and bool fields. Show and
 * Hide only flip those fields and do not call StateHasChanged, so their effect appears on the next
 * render. OnRegisterClick checks the code, sends the shared RegisterRequest through userService,
 * and on success writes the member details to browser storage before raising OpenOrderTime.
 * OnOtpResendClick sends the same request flagged as a resend. Both handlers hide the action
 * controls while a call runs and pass exceptions to the cascaded error component.
 */
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Blazored.Toast;
using Blazored.Toast.Configuration;
using Blazored.Toast.Services;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.User;
using MIREVIO.Service.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace MIREVIO.Components
{
    public class RegisterOTPComponent : ComponentBase
    {
        /// <summary>
        /// Appended to the modal's class list together with modalShow; Show sets it to "show" and
        /// Hide clears it.
        /// </summary>
        private string show = "";
        private string modalShow = "";
        private bool areaHidden = true;
        /// <summary>
        /// Inline CSS display value for the modal: "none" keeps it out of the layout, "block" makes
        /// it visible.
        /// </summary>
        private string display = "none";
        /// <summary>
        /// Display value for the "OTP is required" label; it becomes "block" when Register is
        /// clicked with an empty code.
        /// </summary>
        private string OTPRequiredShow = "none";
        /// <summary>
        /// Error text from a failed service call; the footer renders it only when it is non-empty.
        /// </summary>
        private string apiError = "";
        /// <summary>
        /// When empty, the default "sent successfully" note is rendered; after a successful resend
        /// it holds the server's message, which replaces that note.
        /// </summary>
        private string otpResend = "";
        /// <summary>
        /// Controls both the resend link and the REGISTER button, so clearing it while a request
        /// runs keeps a second click from starting another call.
        /// </summary>
        private bool otpResendBtnShow = true;
        private bool showBackdrop = false;
        private bool displaySpinner = false;
        private bool showLoader = false;
        /// <summary>
        /// The input binds its OTP to this object, and both handlers send it to
        /// userService.Register.
        /// </summary>
        [Parameter]
        public RegisterRequest RegisterRequest { get; set; }
        /// <summary>
        /// Raised with true after a successful registration, once all storage writes have finished.
        /// </summary>
        [Parameter]
        public EventCallback<bool> OpenOrderTime { get; set; }
        [CascadingParameter]
        Shared.Error error { get; set; }
        [Inject]
        ISessionStorageService sessionStorage { get; set; }
        [Inject]
        IToastService toastService { get; set; }
        [Inject]
        ILocalStorageService localStorage { get; set; }
        [Inject]
        IJSRuntime jsRuntime { get; set; }
        [Inject]
        ILoyaltyServerService loyaltyServerService { get; set; }
        [Inject]
        IUserService userService { get; set; }

        /// <summary>
        /// Sequence numbers are fixed per source position so the renderer can diff frames; a new
        /// element needs its own unused number rather than a renumbering of existing ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "data-testid", "click-to-close-btn-click");
            // After Show the class reads "modal fade product-detail-modal auto--height show
            // modal-open-overflow"; after Hide only the base classes remain.
            builder.AddAttribute(2, "class", "modal fade product-detail-modal auto--height " + show + " " + modalShow);
            builder.AddAttribute(3, "tabindex", "-1");
            builder.AddAttribute(4, "role", "dialog");
            builder.AddAttribute(5, "aria-labelledby", "attentionTitle");
            builder.AddAttribute(6, "aria-hidden", areaHidden);
            builder.AddAttribute(7, "style", "display:" + display + ";padding-right:17px");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "modal-dialog modal-md");
            builder.AddAttribute(10, "role", "document");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "modal-content");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "modal-body");

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "section-title");
            builder.AddMarkupContent(17, "<h2>Register &amp; Start Ordering</h2>");
            builder.OpenElement(18, "button");
            builder.AddAttribute(19, "type", "button");
            builder.AddAttribute(20, "data-testid", "close-popup-btn-click");
            builder.AddAttribute(21, "class", "btn btn-danger");
            builder.AddAttribute(22, "data-dismiss", "modal");
            builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClosePopUp));
            builder.AddMarkupContent(24, "<svg viewBox=\"0 0 32 32\" xmlns=\"http://www.w3.org/2000/svg\"><defs><style>"
                + " .cls-1 { fill: none; stroke: #ffffff; stroke-linecap: round; stroke-linejoin: round; stroke-width: 4px; } "
                + "</style></defs><title></title>"
                + "<g id=\"cross\"><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"7\" y2=\"25\"></line><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"25\" y2=\"7\"></line></g></svg>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "register--acct-code-form");
            if (string.IsNullOrEmpty(otpResend))
            {
                builder.AddMarkupContent(28, "<div class=\"active-note\">Activation code sent successfully. Please check mail.</div>");
            }
            else
            {
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "active-note");
                builder.AddContent(31, otpResend);
                builder.CloseElement();
            }
            builder.AddMarkupContent(32, "<div class=\"title\"><h5>Confirm Activation Code<span>(Please check email for activation code)</span></h5></div>");

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "row");
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "col-lg-12");
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "form-group");
            builder.AddMarkupContent(39, "<label for=\"otp\">Enter Activation Code<sup>*</sup></label>");
            builder.OpenElement(40, "input");
            builder.AddAttribute(41, "data-testid", "register-otp");
            builder.AddAttribute(42, "type", "text");
            builder.AddAttribute(43, "class", "form-control");
            // Two-way binding: the value is formatted from OTP, onchange writes the typed text
            // back, and SetUpdatesAttributeName marks value as changed by the browser so the
            // renderer does not overwrite it.
            builder.AddAttribute(44, "value", BindConverter.FormatValue(RegisterRequest.OTP));
            builder.AddAttribute(45, "onchange", EventCallback.Factory.CreateBinder(this, value => RegisterRequest.OTP = value, RegisterRequest.OTP));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.OpenElement(47, "label");
            builder.AddAttribute(48, "for", "inputotp");
            // The label stays in the markup at all times and is hidden or shown only through its
            // display style.
            builder.AddAttribute(49, "style", "color:red;display:" + OTPRequiredShow);
            builder.AddContent(50, "OTP is required");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "not--receive-code");
            // The loader gif is shown while either handler is awaiting the service.
            if (showLoader)
            {
                builder.AddMarkupContent(54, "<span class=\"price-loader\"><img src=\"/images/Loader-Circle.gif\"></span>");
            }
            // Hidden while a request is in flight, so the link cannot start a resend during a
            // register call or another resend.
            if (otpResendBtnShow)
            {
                builder.OpenElement(55, "p");
                builder.AddContent(56, "Didn't received activation code? ");
                builder.OpenElement(57, "a");
                builder.AddAttribute(58, "href", "javascript:;");
                builder.AddAttribute(59, "data-testid", "otp-resend-btn-click");
                builder.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOtpResendClick));
                builder.AddContent(61, "Click Here");
                builder.CloseElement();
                builder.AddContent(62, " to request new code.");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "modal-footer");
            // Uses the same flag as the resend link, so both controls disappear and reappear
            // together.
            if (otpResendBtnShow)
            {
                builder.OpenElement(66, "button");
                builder.AddAttribute(67, "type", "button");
                builder.AddAttribute(68, "class", "btn");
                builder.AddAttribute(69, "data-testid", "register-btn-click");
                builder.AddAttribute(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnRegisterClick));
                builder.AddContent(71, "REGISTER");
                builder.CloseElement();
            }
            if (!string.IsNullOrEmpty(apiError))
            {
                builder.OpenElement(72, "div");
                builder.AddAttribute(73, "class", "error-note");
                builder.AddContent(74, apiError);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Hosts the toast container that displays messages raised through toastService, such
            // as the info toast from Show.
            builder.OpenComponent<BlazoredToasts>(76);
            builder.AddAttribute(77, "Position", ToastPosition.BottomRight);
            builder.AddAttribute(78, "SuccessClass", "success-toast-override");
            builder.AddAttribute(79, "SuccessIcon", "fa fa-user");
            builder.AddAttribute(80, "ErrorIcon", "fa fa-times");
            builder.AddAttribute(81, "InfoIcon", "fa fa-info");
            builder.AddAttribute(82, "WarningIcon", "fa fa-warning");
            builder.AddAttribute(83, "IconType", (IconType?)IconType.Blazored);
            builder.CloseComponent();
            builder.CloseElement();

            // The backdrop is rendered as a sibling after the modal div, not inside it, and only
            // while the dialog is open.
            if (showBackdrop)
            {
                builder.AddMarkupContent(84, "<div class=\"modal-backdrop fade show\"></div>");
            }
        }

        /// <summary>
        /// Clears earlier errors and any resend note so a reopened dialog starts with the default
        /// message; the typed OTP in RegisterRequest is left as it was.
        /// </summary>
        public void Show()
        {
            apiError = "";
            otpResend = "";
            OTPRequiredShow = "none";
            show = "show";
            modalShow = "modal-open-overflow";
            display = "block";
            toastService.ShowInfo("Activation code sent successfully, Please check mail", "Activation Code");
            showBackdrop = true;
        }
        /// <summary>
        /// Restores the link, button and loader so the next Show starts from a usable state;
        /// apiError is cleared by Show instead.
        /// </summary>
        public void Hide()
        {
            show = "";
            modalShow = "";
            display = "none";
            otpResendBtnShow = true;
            showLoader = false;
            showBackdrop = false;
        }
        public void ClosePopUp()
        {
            Hide();
        }
        public async Task OnRegisterClick()
        {
            try
            {
                apiError = "";
                otpResend = "";
                bool status = true;
                // Controls are hidden before any await and restored in the finally block, whether
                // the call succeeds, fails or throws.
                otpResendBtnShow = false;
                showLoader = true;
                // With an empty code status stays false, no service call is made, and only the
                // required label is shown.
                if (string.IsNullOrEmpty(RegisterRequest.OTP))
                {
                    OTPRequiredShow = "block";
                    status = false;
                }
                else
                {
                    OTPRequiredShow = "none";
                }
                try
                {
                    if (status)
                    {
                        // Calls a page-level JS function "isDevice". If it throws, the inner catch
                        // logs it and passes it to ProcessError.
                        bool isMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
                        // Source records whether the page runs on a device the page-level isDevice
                        // function reports as mobile.
                        RegisterRequest.Source = isMobile ? "MobileWeb" : "Web";
                        var response = await userService.Register(RegisterRequest);
                        // Only a non-null response whose status is exactly "success" counts as a
                        // registered user.
                        if (response != null && response.status == "success")
                        {
                            apiError = "";
                            otpResend = "";
                            LoginResponse loginResponse = new LoginResponse();
                            loginResponse.member = response.member;
                            // The session id is the tick count of the current local time, in
                            // 100-nanosecond steps since year 1.
                            long userId = DateTime.Now.Ticks;
                            await sessionStorage.SetItemAsync("UniqUserId", userId);
                            // CustomerId is set to "1" here, while a successful resend sets it to
                            // "0".
                            await localStorage.SetItemAsync("CustomerId", "1");
                            string jsonString = JsonConvert.SerializeObject(loginResponse.member);
                            await localStorage.SetItemAsync("LoginResponseModal", jsonString);
                            await localStorage.SetItemAsync("LoginMemberName", response.member.Name);
                            // The login time is stored as text in the current culture's date
                            // format.
                            await localStorage.SetItemAsync("LoggedInTime", DateTime.Now.ToString());
                            // MembershipId falls back to an empty string when it is missing.
                            await localStorage.SetItemAsync("LoginMemberId", response?.member?.MembershipId ?? "");
                            // Rewards are fetched only when LoyaltySignup is exactly the string
                            // "true" and the member has a non-blank MembershipId.
                            if (RegisterRequest.LoyaltySignup == "true" && !string.IsNullOrWhiteSpace(response.member.MembershipId))
                            {
                                var loginUserRewards = await loyaltyServerService.GetUserRewards(response.member.MembershipId, null, response.member.Email);
                                if (loginUserRewards != null)
                                {
                                    await localStorage.SetItemAsync("LoginUserRewards", loginUserRewards);
                                }
                            }

                            // The parent is notified only after all storage writes have completed.
                            await OpenOrderTime.InvokeAsync(true);
                        }
                        else
                        {
                            // A service rejection is shown as text in the footer, not passed to
                            // the error component.
                            apiError = response.message;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Exceptions here are logged and passed to ProcessError. The outer catch
                    // handles failures outside this inner try.
                    Console.WriteLine("sorry something went wrong. Please try again or contact your administrator " + e.Message);
                    error.ProcessError(e);
                }
                finally
                {
                    otpResendBtnShow = true;
                    showLoader = false;
                }
            }
            catch (Exception ex)
            {
                // Handles failures outside the inner try and resets the controls there as well,
                // since the inner finally does not cover them.
                otpResendBtnShow = true;
                showLoader = false;
                error.ProcessError(ex);
            }
        }
        /// <summary>
        /// Sends the same request to the same Register call with IsResend set, so the service can
        /// send a new code instead of registering.
        /// </summary>
        public async Task OnOtpResendClick()
        {
            try
            {
                otpResendBtnShow = false;
                showLoader = true;
                RegisterRequest.IsResend = "true";
                var response = await userService.Register(RegisterRequest);
                if (response.status == "success")
                {
                    await localStorage.SetItemAsync("CustomerId", "0");
                    // The server's message replaces the default "sent successfully" note above the
                    // input.
                    otpResend = response.message;
                }
                else
                {
                    apiError = response.message;
                }
                // Resets the controls on the normal path; the catch block resets them if the call
                // throws.
                otpResendBtnShow = true;
                showLoader = false;
            }
            catch (Exception ex)
            {
                otpResendBtnShow = true;
                showLoader = false;
                error.ProcessError(ex);
            }
        }
    }
}
