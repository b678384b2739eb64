/*
 * Renders a registration dialog as a hand-built render tree and drives it entirely through field
 * state. Show resets the form, reads the store's operation setup from browser local storage to
 * decide whether a rewards sign-up box appears, and opens the dialog by switching CSS class and
 * display strings. Inputs write into a RegisterRequest and a few local fields through two-way
 * binders, and each validation message is shown or hidden by setting its display string to "block"
 * or "none". OnRegisterClick validates all fields, asks JavaScript whether the page runs on a
 * device to tag the request source, calls the user service to register, and on success hands the
 * request, now carrying the returned session id, to the OTPShow callback. Clicks on the overlay
 * close the dialog unless the pointer is over the content box, which MouseIn and MouseOut track,
 * and exceptions go to the cascaded error component.
 */
using Blazored.LocalStorage;

using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.User;
using MIREVIO.Service.Abstractions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

using Newtonsoft.Json;

namespace MIREVIO.Components
{
    /// <summary>
    /// Register Component
    /// </summary>
    public class RegisterComponent : ComponentBase
    {
        #region fields
        /// <summary>
        /// the show
        /// </summary>
        private string show = "";
        /// <summary>
        /// the modalShow
        /// </summary>
        private string modalShow = "";

        /// <summary>
        /// the areaHidden
        /// </summary>
        private bool areaHidden = true;

        /// <summary>
        /// the display
        /// </summary>
        private string display = "none";

        /// <summary>
        /// the register request model
        /// </summary>
        private RegisterRequest registerRequest = new RegisterRequest();

        /// <summary>
        /// the loyaltysignup
        /// </summary>
        private bool isloyaltySignup = false;

        /// <summary>
        /// the IsAgreeTermAndCondition
        /// </summary>
        private bool isAgreeTermAndCondition = false;

        /// <summary>
        /// the primary number
        /// </summary>
        private string primaryPhoneNumber = "";

        /// <summary>
        /// the name required show
        /// </summary>
        private string nameRequiredShow = "none";

        /// <summary>
        /// the primary phone number required show
        /// </summary>
        private string primaryPhoneNumberRequiredShow = "none";

        /// <summary>
        /// the primary phone number valid show
        /// </summary>
        private string primaryPhoneNumberValidShow = "none";

        /// <summary>
        /// the email required show
        /// </summary>
        private string emailRequiredShow = "none";

        /// <summary>
        /// the email is invalid show
        /// </summary>
        private string emailInvalidShow = "none";

        /// <summary>
        /// the password required show
        /// </summary>
        private string passwordRequiredShow = "none";

        /// <summary>
        /// the password is invalid show
        /// </summary>
        private string passwordInvalidShow = "none";

        /// <summary>
        /// the confirm password required show
        /// </summary>
        private string confirmPasswordRequiredShow = "none";

        /// <summary>
        /// the confirm password not matched show
        /// </summary>
        private string confirmPasswordNotMatchedShow = "none";

        /// <summary>
        /// the terms and conditions are required
        /// </summary>
        private string termaAndCondtionRequiredShow = "none";

        /// <summary>
        /// the apiError
        /// </summary>
        private string apiError = "";

        /// <summary>
        /// the register button show 
        /// </summary>
        private bool registerBtnShow = true;

        /// <summary>
        /// the showBackdrop
        /// </summary>
        private bool showBackdrop = false;

        /// <summary>
        /// Is inside main content block
        /// </summary>
        private bool isInsideMainContentBlock = false;

        /// <summary>
        /// the displaySpinner
        /// </summary>
        private bool displaySpinner = false;

        /// <summary>
        /// the showLoader
        /// </summary>
        private bool showLoader = false;

        /// <summary>
        /// the is loyalty exists for store
        /// </summary>
        private bool isLoyaltyExistsForStore = false;

        /// <summary>
        /// Gets or sets the OTPShow.
        /// </summary>
        [Parameter]        
        public EventCallback<RegisterRequest> OTPShow { get; set; }
        /// <summary>
        /// Gets or sets the localStorage.
        /// </summary>
        [Inject]
        private ILocalStorageService localStorage { get; set; } = default!;

        /// <summary>
        ///Gets or sets the jsRuntime
        /// </summary>
        [Inject]
        private IJSRuntime jsRuntime { get; set; } = default!;

        /// <summary>
        /// the error
        /// </summary>
        [CascadingParameter] private Shared.Error error { get; set; } = default!;

        /// <summary>
        /// the userService
        /// </summary>
        [Inject]
        private IUserService userService { get; set; } = default!;

        #endregion

        #region Methods

        /// <summary>
        /// Builds the register dialog markup.
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The tree is written out by hand, so every OpenElement, AddAttribute and
            // AddMarkupContent call carries a fixed sequence number that Blazor's diffing uses to
            // match frames between renders; numbers must stay constant literals that rise through
            // the method, and a new element needs new numbers rather than renumbering the existing
            // ones. This outer div is the modal overlay that covers the page.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "data-testid", "click-to-close-btn-click");
            // The visible styling comes from two strings that Show sets to "show" and
            // "modal-open-overflow" and Hide sets back to empty, so opening and closing the dialog
            // is only a matter of changing these fields and re-rendering.
            builder.AddAttribute(2, "class", "modal fade product-detail-modal for--llr-model " + show + " " + modalShow);
            builder.AddAttribute(3, "tabindex", "-1");
            builder.AddAttribute(4, "role", "dialog");
            builder.AddAttribute(5, "aria-labelledby", "attentionTitle");
            builder.AddAttribute(6, "aria-hidden", areaHidden);
            // display is "none" while closed and "block" after Show, so this inline style is what
            // actually hides or reveals the overlay; the right padding is appended in both states.
            builder.AddAttribute(7, "style", "display:" + display + ";padding-right:17px");
            // Clicks on any element inside the overlay, form controls included, bubble up to this
            // handler; OnclickToClosePopup checks the hover flag so that only a click made while
            // the pointer is outside the content box closes the dialog.
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnclickToClosePopup));
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "modal-dialog modal-lg");
            builder.AddAttribute(11, "role", "document");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "modal-content");
            // Hovering the content box sets the flag that stops an overlay click from closing the
            // dialog, and leaving it clears the flag again; these two handlers are the only
            // writers of that flag.
            builder.AddAttribute(14, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, MouseIn));
            builder.AddAttribute(15, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, MouseOut));
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "modal-body");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "section-title");
            builder.AddMarkupContent(20, "<h2>Register &amp; Start Ordering</h2>\n                    ");
            builder.OpenElement(21, "button");
            builder.AddAttribute(22, "type", "button");
            builder.AddAttribute(23, "data-testid", "close-popup-btn-click");
            builder.AddAttribute(24, "class", "btn btn-danger");
            builder.AddAttribute(25, "data-dismiss", "modal");
            // The close button hides the dialog through ClosePopUp directly, regardless of the
            // hover flag that gates the overlay click.
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClosePopUp));
            builder.AddMarkupContent(27, "<svg viewBox=\"0 0 32 32\" xmlns=\"http://www.w3.org/2000/svg\"><defs><style>\n                                    .cls-1 {\n                                        fill: none;\n                                        stroke: #ffffff;\n                                        stroke-linecap: round;\n                                        stroke-linejoin: round;\n                                        stroke-width: 4px;\n                                    }\n                                </style></defs>\n                            <title></title>\n                            <g id=\"cross\"><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"7\" y2=\"25\"></line><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"25\" y2=\"7\"></line></g></svg>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(28, "\n                ");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "lr--body-content");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "content-cmn-block");
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "content-box-main");
            builder.AddMarkupContent(35, "<div class=\"content-title\"><h5>Personal Information</h5></div>\n                            ");
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "content-form-block");
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "form-group");
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "form-row");
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "form-group col-lg-6 col-md-12 col-sm-12");
            builder.AddMarkupContent(44, "<label for=\"inputCity\">Name<span>*</span></label>\n                                            ");
            builder.OpenElement(45, "input");
            builder.AddAttribute(46, "data-testid", "register-name");
            builder.AddAttribute(47, "type", "text");
            builder.AddAttribute(48, "class", "form-control");
            // The value and onchange pair is two-way binding spelled out: FormatValue renders the
            // current Name into the input, CreateBinder writes the edited text back into the
            // request on change, and SetUpdatesAttributeName tells the renderer that the browser
            // changes "value" itself so the DOM value isn't treated as stale. The same three-step
            // pattern repeats for each bound input and checkbox below.
            builder.AddAttribute(49, "value", BindConverter.FormatValue(registerRequest.Name));
            builder.AddAttribute(50, "onchange", EventCallback.Factory.CreateBinder(this, value => registerRequest.Name = value, registerRequest.Name));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(51, "\n                                            ");
            builder.OpenElement(52, "label");
            builder.AddAttribute(53, "for", "inputname");
            // Each validation label is rendered on every pass; only its inline display flips
            // between "none" and "block", which OnRegisterClick, Show and validateEmail set.
            builder.AddAttribute(54, "style", "color:red;display:" + nameRequiredShow);
            builder.AddContent(55, "Name is required");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(56, "\n                                        ");
            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "form-group col-lg-6 col-md-12 col-sm-12");
            builder.AddMarkupContent(59, "<label for=\"inputState\">E-mail<span>*</span></label>\n                                            ");
            builder.OpenElement(60, "input");
            builder.AddAttribute(61, "data-testid", "register-email");
            builder.AddAttribute(62, "type", "email");
            builder.AddAttribute(63, "class", "form-control");
            // Leaving the email field checks it straight away through validateEmail, which reads
            // registerRequest.Email as filled by this input's onchange binder.
            builder.AddAttribute(64, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, validateEmail));
            builder.AddAttribute(65, "value", BindConverter.FormatValue(registerRequest.Email));
            builder.AddAttribute(66, "onchange", EventCallback.Factory.CreateBinder(this, value => registerRequest.Email = value, registerRequest.Email));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(67, "\n                                            ");
            builder.OpenElement(68, "label");
            builder.AddAttribute(69, "for", "inputemail");
            builder.AddAttribute(70, "style", "color:red;display:" + emailRequiredShow);
            builder.AddContent(71, "Email is required");
            builder.CloseElement();
            builder.AddMarkupContent(72, "\n                                            ");
            builder.OpenElement(73, "label");
            builder.AddAttribute(74, "for", "inputemailinvalid");
            builder.AddAttribute(75, "style", "color:red;display:" + emailInvalidShow);
            builder.AddContent(76, "Email is invalid");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(77, "\n                                    ");
            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", "form-row");
            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "form-group col-lg-6 col-md-12 col-sm-12");
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "form-row primary-phone");
            builder.AddMarkupContent(84, "<label>Primary Phone Number<span>*</span></label>\n                                                ");
            builder.OpenElement(85, "input");
            builder.AddAttribute(86, "data-testid", "register-phone");
            builder.AddAttribute(87, "type", "tel");
            // Pasting is refused in the browser, so text reaches this field only keystroke by
            // keystroke, which is what lets OnPhoneKeyUp insert hyphens as digits accumulate.
            builder.AddAttribute(88, "onpaste", "return false;");
            // Twelve characters hold ten digits plus the two hyphens OnPhoneKeyUp inserts, as in
            // 555-123-4567.
            builder.AddAttribute(89, "maxlength", "12");
            builder.AddAttribute(90, "class", "form-control");
            // Each keystroke passes the current text to OnPhoneKeyUp, which may rewrite
            // primaryPhoneNumber with a trailing hyphen that the next render pushes back into the
            // input; the null-forgiving operators rely on the input event always carrying a string
            // value.
            builder.AddAttribute(91, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => OnPhoneKeyUp(e.Value!.ToString()!)));
            builder.AddAttribute(92, "value", BindConverter.FormatValue(primaryPhoneNumber));
            // The onchange binder also writes primaryPhoneNumber when the field commits, so this
            // field and the oninput handler both update the same local value, which is kept
            // outside the request until submit.
            builder.AddAttribute(93, "onchange", EventCallback.Factory.CreateBinder(this, value => primaryPhoneNumber = value!, primaryPhoneNumber));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(94, "\n                                                ");
            builder.OpenElement(95, "label");
            builder.AddAttribute(96, "for", "inputnumber");
            builder.AddAttribute(97, "style", "color:red;display:" + primaryPhoneNumberRequiredShow);
            builder.AddContent(98, "Primary Phone number is required");
            builder.CloseElement();
            builder.AddMarkupContent(99, "\n                                                ");
            builder.OpenElement(100, "label");
            builder.AddAttribute(101, "for", "inputnumberInvalid");
            builder.AddAttribute(102, "style", "color:red;display:" + primaryPhoneNumberValidShow);
            builder.AddContent(103, "Phone number is not valid.It should be in numeric, xxx-xxx-xxxx format and not start with 1.");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(104, "\n                                        ");
            builder.OpenElement(105, "div");
            builder.AddAttribute(106, "class", "form-group col-lg-2 col-md-6 col-sm-12");
            builder.AddMarkupContent(107, "<label for=\"inputState\">Ext</label>\n                                            ");
            builder.OpenElement(108, "input");
            builder.AddAttribute(109, "data-testid", "register-ext");
            builder.AddAttribute(110, "type", "text");
            builder.AddAttribute(111, "class", "form-control");
            builder.AddAttribute(112, "value", BindConverter.FormatValue(registerRequest.Ext));
            builder.AddAttribute(113, "onchange", EventCallback.Factory.CreateBinder(this, value => registerRequest.Ext = value, registerRequest.Ext));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(114, "\n                                        ");
            builder.OpenElement(115, "div");
            builder.AddAttribute(116, "class", "form-group col-lg-4 col-md-6 col-sm-12");
            builder.AddMarkupContent(117, "<label for=\"inputState\">Type</label>\n                                            ");
            builder.OpenElement(118, "select");
            builder.AddAttribute(119, "data-testid", "register-type");
            builder.AddAttribute(120, "class", "form-control");
            // The select stores the chosen option's value string in registerRequest.Type; the
            // options are listed Mobile, Business, Home, Other, so their on-screen order does not
            // follow the numeric codes 3, 2, 1, 4.
            builder.AddAttribute(121, "value", BindConverter.FormatValue(registerRequest.Type));
            builder.AddAttribute(122, "onchange", EventCallback.Factory.CreateBinder(this, value => registerRequest.Type = value, registerRequest.Type));
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(123, "option");
            builder.AddAttribute(124, "value", "3");
            builder.AddContent(125, "Mobile");
            builder.CloseElement();
            builder.AddMarkupContent(126, "\n                                                ");
            builder.OpenElement(127, "option");
            builder.AddAttribute(128, "value", "2");
            builder.AddContent(129, "Business");
            builder.CloseElement();
            builder.AddMarkupContent(130, "\n                                                ");
            builder.OpenElement(131, "option");
            builder.AddAttribute(132, "value", "1");
            builder.AddContent(133, "Home");
            builder.CloseElement();
            builder.AddMarkupContent(134, "\n                                                ");
            builder.OpenElement(135, "option");
            builder.AddAttribute(136, "value", "4");
            builder.AddContent(137, "Other");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(138, "\n                                    ");
            builder.OpenElement(139, "div");
            builder.AddAttribute(140, "class", "form-group col-lg-12 col-md-12 col-sm-12");
            builder.OpenElement(141, "div");
            builder.AddAttribute(142, "class", "form-check");
            builder.OpenElement(143, "input");
            builder.AddAttribute(144, "data-testid", "register-emailoffers");
            builder.AddAttribute(145, "class", "form-check-input");
            builder.AddAttribute(146, "type", "checkbox");
            builder.AddAttribute(147, "id", "customCheck");
            builder.AddAttribute(148, "name", "example1");
            // The email offers checkbox binds the request's bool to the "checked" attribute, so
            // the box reflects and updates OptedForEmail directly; the SMS box below does the same
            // for OptedForSMS.
            builder.AddAttribute(149, "checked", BindConverter.FormatValue(registerRequest.OptedForEmail));
            builder.AddAttribute(150, "onchange", EventCallback.Factory.CreateBinder(this, value => registerRequest.OptedForEmail = value, registerRequest.OptedForEmail));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.AddMarkupContent(151, "\n                                            ");
            builder.AddMarkupContent(152, "<label class=\"form-check-label\" for=\"customCheck\">Yes. I would like to receive e-mail offers.</label>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(153, "\n                                    ");
            builder.OpenElement(154, "div");
            builder.AddAttribute(155, "class", "form-group col-lg-12 col-md-12 col-sm-12");
            builder.OpenElement(156, "div");
            builder.AddAttribute(157, "class", "form-check");
            builder.OpenElement(158, "input");
            builder.AddAttribute(159, "data-testid", "register-newsviaSMS");
            builder.AddAttribute(160, "class", "form-check-input");
            builder.AddAttribute(161, "type", "checkbox");
            builder.AddAttribute(162, "id", "customCheck1");
            builder.AddAttribute(163, "name", "example1");
            builder.AddAttribute(164, "checked", BindConverter.FormatValue(registerRequest.OptedForSMS));
            builder.AddAttribute(165, "onchange", EventCallback.Factory.CreateBinder(this, value => registerRequest.OptedForSMS = value, registerRequest.OptedForSMS));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.AddMarkupContent(166, "\n                                            ");
            builder.AddMarkupContent(167, "<label class=\"form-check-label\" for=\"customCheck1\">Yes. I would like to receive offers and news via SMS.</label>");
            builder.CloseElement();
            builder.CloseElement();
            // The rewards box is emitted only when Show found LoyaltyExists equal to "1" in the
            // stored setup; the block keeps its own sequence numbers so the diff stays stable
            // whether it is rendered or skipped.
            if (isLoyaltyExistsForStore)
            {
                builder.OpenElement(168, "div");
                builder.AddAttribute(169, "class", "form-group col-lg-12 col-md-12 col-sm-12");
                builder.OpenElement(170, "div");
                builder.AddAttribute(171, "class", "form-check");
                builder.OpenElement(172, "input");
                builder.AddAttribute(173, "data-testid", "register-rewardprograms");
                builder.AddAttribute(174, "class", "form-check-input");
                builder.AddAttribute(175, "type", "checkbox");
                builder.AddAttribute(176, "id", "customCheck2");
                builder.AddAttribute(177, "name", "example1");
                // The rewards choice lands in the local isloyaltySignup field, which
                // OnRegisterClick converts to the string "true" or "false" for the request.
                builder.AddAttribute(178, "value", BindConverter.FormatValue(isloyaltySignup));
                builder.AddAttribute(179, "onchange", EventCallback.Factory.CreateBinder(this, value => isloyaltySignup = value, isloyaltySignup));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.AddMarkupContent(180, "\n                                                ");
                builder.AddMarkupContent(181, "<label class=\"form-check-label\" for=\"customCheck2\">Yes, I want to signup for <strong>Rewards Program.</strong></label>");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.AddMarkupContent(182, "<p class=\"mandatory\"><span>*</span> Mandatory fields</p>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(183, "\n\n                        ");
            builder.OpenElement(184, "div");
            builder.AddAttribute(185, "class", "content-box-main");
            builder.AddMarkupContent(186, "<div class=\"content-title\"><h5>Login Information</h5></div>\n                            ");
            builder.OpenElement(187, "div");
            builder.AddAttribute(188, "class", "content-form-block");
            builder.OpenElement(189, "div");
            builder.AddAttribute(190, "class", "form-group");
            builder.OpenElement(191, "div");
            builder.AddAttribute(192, "class", "form-row");
            builder.OpenElement(193, "div");
            builder.AddAttribute(194, "class", "form-group col-lg-6 col-md-12 col-sm-12");
            builder.AddMarkupContent(195, "<label for=\"inputCity\">Password<span>*</span></label>\n                                            ");
            builder.OpenElement(196, "input");
            builder.AddAttribute(197, "data-testid", "register-password");
            builder.AddAttribute(198, "type", "password");
            builder.AddAttribute(199, "class", "form-control");
            builder.AddAttribute(200, "value", BindConverter.FormatValue(registerRequest.Password));
            builder.AddAttribute(201, "onchange", EventCallback.Factory.CreateBinder(this, value => registerRequest.Password = value, registerRequest.Password));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(202, "\n                                            ");
            builder.OpenElement(203, "label");
            builder.AddAttribute(204, "for", "inputpassword");
            builder.AddAttribute(205, "style", "color:red;display:" + passwordRequiredShow);
            builder.AddContent(206, "Password is required");
            builder.CloseElement();
            builder.AddMarkupContent(207, "\n                                            ");
            builder.OpenElement(208, "label");
            builder.AddAttribute(209, "for", "inputpasswordnotvalid");
            builder.AddAttribute(210, "style", "color:red;display:" + passwordInvalidShow);
            builder.AddContent(211, "Password is not valid please follow password instructions");
            builder.CloseElement();
            builder.AddMarkupContent(212, "\n                                            ");
            builder.AddMarkupContent(213, "<small id=\"emailHelp\">Note: Use at least 6 characters without spaces.</small>");
            builder.CloseElement();
            builder.AddMarkupContent(214, "\n                                        ");
            builder.OpenElement(215, "div");
            builder.AddAttribute(216, "class", "form-group col-lg-6 col-md-12 col-sm-12");
            builder.AddMarkupContent(217, "<label for=\"inputCity\">Confirm Password<span>*</span></label>\n                                            ");
            builder.OpenElement(218, "input");
            builder.AddAttribute(219, "data-testid", "register-confirmpassword");
            builder.AddAttribute(220, "type", "password");
            builder.AddAttribute(221, "class", "form-control");
            builder.AddAttribute(222, "value", BindConverter.FormatValue(registerRequest.ConfirmPassword));
            builder.AddAttribute(223, "onchange", EventCallback.Factory.CreateBinder(this, value => registerRequest.ConfirmPassword = value, registerRequest.ConfirmPassword));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(224, "\n                                            ");
            builder.OpenElement(225, "label");
            builder.AddAttribute(226, "for", "inputcpassword");
            builder.AddAttribute(227, "style", "color:red;display:" + confirmPasswordRequiredShow);
            builder.AddContent(228, "Confirm password is required");
            builder.CloseElement();
            builder.AddMarkupContent(229, "\n                                            ");
            builder.OpenElement(230, "label");
            builder.AddAttribute(231, "for", "inputpasswordnotmatched");
            builder.AddAttribute(232, "style", "color:red;display:" + confirmPasswordNotMatchedShow);
            builder.AddContent(233, "Password and Confirm password not matched");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(234, "\n                                        ");
            builder.OpenElement(235, "div");
            builder.AddAttribute(236, "class", "form-group col-lg-12 col-md-12 col-sm-12");
            builder.OpenElement(237, "div");
            builder.AddAttribute(238, "class", "form-check");
            builder.OpenElement(239, "input");
            builder.AddAttribute(240, "data-testid", "register-termsandcondition");
            builder.AddAttribute(241, "class", "form-check-input");
            builder.AddAttribute(242, "type", "checkbox");
            builder.AddAttribute(243, "id", "chkTermAndCondition");
            builder.AddAttribute(244, "name", "example1");
            // Agreement to the terms is kept in a local bool, not in the request, and is never
            // sent; OnRegisterClick only uses it to block submission while false.
            builder.AddAttribute(245, "value", BindConverter.FormatValue(isAgreeTermAndCondition));
            builder.AddAttribute(246, "onchange", EventCallback.Factory.CreateBinder(this, value => isAgreeTermAndCondition = value, isAgreeTermAndCondition));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(247, "\n                                                ");
            builder.AddMarkupContent(248, "<label class=\"form-check-label\" for=\"chkTermAndCondition\">Yes. I have read and agree with the <a href=\"#\">Terms of Use<span class=\"require\">*</span></a></label>\n                                                ");
            builder.OpenElement(249, "label");
            builder.AddAttribute(250, "class", "form-check-label");
            builder.AddAttribute(251, "for", "chkTermAndCondition");
            // This message follows the same display-string scheme as the other field messages and
            // is set only by OnRegisterClick.
            builder.AddAttribute(252, "style", "color:red;display:" + termaAndCondtionRequiredShow);
            builder.AddContent(253, "Please accept terms and conditions.");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(254, "\n                                    ");
            builder.AddMarkupContent(255, "<p class=\"mandatory\"><span>*</span> Mandatory fields</p>\n                                    ");
            builder.OpenElement(256, "div");
            builder.AddAttribute(257, "class", "register-btn");
            // The loader and the Register button are driven by two flags that OnRegisterClick
            // flips together: during a submission the loader shows and the button is removed from
            // the tree, so it cannot be clicked again until the flags are restored.
            if (showLoader)
            {
                builder.AddMarkupContent(258, "<span class=\"price-loader\"><img src=\"/images/Loader-Circle.gif\"></span>");
            }
            if (registerBtnShow)
            {
                builder.OpenElement(259, "button");
                builder.AddAttribute(260, "type", "button");
                builder.AddAttribute(261, "data-testid", "register-btn-click");
                builder.AddAttribute(262, "class", "btn");
                builder.AddAttribute(263, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnRegisterClick));
                builder.AddContent(264, "Register");
                builder.CloseElement();
            }
            // apiError carries the server's message, or a fixed fallback, after a failed
            // registration; an empty string renders no error block at all.
            if (!string.IsNullOrEmpty(apiError))
            {
                builder.OpenElement(265, "div");
                builder.AddAttribute(266, "class", "error-note");
                builder.AddContent(267, apiError);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // The backdrop is emitted as a sibling after the overlay has closed, not inside it,
            // and only while Show has set showBackdrop.
            if (showBackdrop)
            {
                builder.AddMarkupContent(268, "<div class=\"modal-backdrop fade show\"></div>");
            }
        }

        /// <summary>
        /// the init method
        /// </summary>
        /// <returns></returns>
        public async Task Show()
        {
            // A new RegisterRequest discards every value typed during an earlier opening, so each
            // Show starts with an empty form and unchecked request-bound boxes.
            registerRequest = new RegisterRequest();
            // The field messages are hidden again so errors from a previous attempt don't appear
            // on a freshly opened form.
            nameRequiredShow = "none";
            primaryPhoneNumberRequiredShow = "none";
            primaryPhoneNumberValidShow = "none";
            emailRequiredShow = "none";
            emailInvalidShow = "none";
            passwordRequiredShow = "none";
            passwordInvalidShow = "none";
            confirmPasswordRequiredShow = "none";
            confirmPasswordNotMatchedShow = "none";

            // primaryPhoneNumber lives outside the request and is copied into it only on submit,
            // so it needs its own reset; apiError is cleared for the same reason.
            primaryPhoneNumber = "";
            apiError = "";

            // These four assignments together open the dialog: the two class strings, the inline
            // display and the backdrop flag are what BuildRenderTree reads.
            show = "show";
            modalShow = "modal-open-overflow";
            display = "block";
            showBackdrop = true;

            // The setup is read as a raw JSON string stored under "OperationSetup" and parsed with
            // Newtonsoft; when the key is absent, the loyalty flag keeps whatever value an earlier
            // call left in it.
            var operationSetup = await localStorage.GetItemAsync<string>("OperationSetup");
            if (operationSetup != null)
            {
                OperationSetup? operationSetupModel = JsonConvert.DeserializeObject<OperationSetup>(operationSetup);
                // LoyaltyExists is compared as the string "1"; any other value, or JSON that
                // deserialises to null, hides the rewards box.
                isLoyaltyExistsForStore = operationSetupModel != null && operationSetupModel.LoyaltyExists == "1";
            }
            // Show is not wired to any event in this component's markup, so the re-render has to
            // be requested explicitly; it comes after the awaited storage read, so the opened
            // dialog and the rewards box appear together.
            StateHasChanged();
        }

        /// <summary>
        /// Hides this instance.
        /// </summary>
        public void Hide()
        {
            // Hiding reverses the visual state set by Show and also restores the Register button
            // and removes the loader, so the next opening shows a usable button; typed values are
            // not cleared here but by the next Show.
            show = "";
            modalShow = "";
            display = "none";
            registerBtnShow = true;
            showLoader = false;
            showBackdrop = false;
            // Like Show, Hide can be called from outside this component's event handlers, so it
            // requests the render itself.
            StateHasChanged();
        }

        /// <summary>
        /// the mouse in
        /// </summary>
        public void MouseIn()
        {
            // While displaySpinner is true the hover flag is frozen at its current value, so the
            // overlay click keeps its last close-or-stay behaviour.
            if (!displaySpinner)
            {
                isInsideMainContentBlock = true;
            }
        }

        /// <summary>
        /// the mouse out
        /// </summary>
        public void MouseOut()
        {
            // Same guard as MouseIn; clearing the flag here is what allows a later click on the
            // overlay to close the dialog.
            if (!displaySpinner)
            {
                isInsideMainContentBlock = false;
            }
        }

        /// <summary>
        /// Closes the popup on a click outside the main content block
        /// </summary>
        public void OnclickToClosePopup()
        {
            // Because clicks inside the content box also bubble to the overlay, this flag is what
            // tells the two apart: true means the pointer was over the content when the click
            // arrived, so the dialog stays open.
            if (!isInsideMainContentBlock)
            {
                Hide();
            }
        }


        /// <summary>
        /// the close popup
        /// </summary>
        public void ClosePopUp()
        {
            // Closes the dialog without consulting the hover flag.
            Hide();
        }

        /// <summary>
        /// the register method
        /// </summary>
        /// <returns></returns>
        public async Task OnRegisterClick()
        {
            try
            {
                // Clearing apiError first removes the previous server message before this attempt
                // is evaluated.
                apiError = "";
                var isValidate = true;
                // The button is removed and the loader shown before validation runs. The first
                // await inside the submission lets Blazor render this loading state while the
                // calls are pending; when validation fails there is no await, so the flags are
                // restored by the inner finally before the handler's render happens. The outer
                // catch restores them if validation itself throws.
                registerBtnShow = false;
                showLoader = true;
                // The phone number and the rewards choice are bound to local fields rather than to
                // the request, so they are copied in here before anything is checked or sent.
                registerRequest.PrimaryPhoneNumber = primaryPhoneNumber;
                registerRequest.LoyaltySignup = isloyaltySignup ? "true" : "false";

                // Each check below sets its own message to "block" or "none" and clears isValidate
                // on failure, but none returns early, so one click reveals every problem at once.
                if (string.IsNullOrEmpty(registerRequest.Name))
                {
                    nameRequiredShow = "block";
                    isValidate = false;
                }
                else
                {
                    nameRequiredShow = "none";
                }

                // An empty phone shows only the required message; a non-empty one hides it and
                // moves on to the format check.
                if (string.IsNullOrEmpty(primaryPhoneNumber))
                {
                    primaryPhoneNumberRequiredShow = "block";
                    isValidate = false;
                }
                else
                {
                    // Hyphens are stripped before the check: "555-123-4567" becomes "5551234567",
                    // which parses as a long and has length 10, so it passes; "555-1234" leaves 7
                    // digits and shows the invalid message.
                    var phoneNumber = primaryPhoneNumber.Replace("-", string.Empty);
                    long n;
                    var isNumeric = long.TryParse(phoneNumber, out n);
                    if (!isNumeric || phoneNumber.Length != 10)
                    {
                        primaryPhoneNumberValidShow = "block";
                        isValidate = false;
                    }
                    else
                    {
                        primaryPhoneNumberValidShow = "none";
                    }
                    primaryPhoneNumberRequiredShow = "none";
                }

                // An empty email shows only the required message; otherwise the format check
                // decides and the required message is hidden.
                if (string.IsNullOrEmpty(registerRequest.Email))
                {
                    emailRequiredShow = "block";
                    isValidate = false;
                }
                else
                {
                    // Email format is decided by the user service, the same call validateEmail
                    // makes on blur, so submit and blur apply one rule.
                    var emailIsValid = userService.CheckEmailIsValid(registerRequest.Email);
                    if (!emailIsValid)
                    {
                        emailInvalidShow = "block";
                        isValidate = false;
                    }
                    else
                    {
                        emailInvalidShow = "none";
                    }
                    emailRequiredShow = "none";
                }

                // An empty password shows only the required message; a non-empty one goes on to
                // the length check.
                if (string.IsNullOrEmpty(registerRequest.Password))
                {
                    passwordRequiredShow = "block";
                    isValidate = false;
                }
                else
                {
                    // Only length is checked here: "abc12", five characters, fails and "abc123"
                    // passes.
                    if (registerRequest.Password.Length < 6)
                    {
                        passwordInvalidShow = "block";
                        isValidate = false;
                    }
                    else
                    {
                        passwordInvalidShow = "none";
                    }
                    passwordRequiredShow = "none";
                }

                // The confirmation is tested for presence first and then compared with Password.
                if (string.IsNullOrEmpty(registerRequest.ConfirmPassword))
                {
                    confirmPasswordRequiredShow = "block";
                    isValidate = false;
                }
                else
                {
                    // The comparison is ordinal and case-sensitive, and it runs even when Password
                    // was empty or too short, so the mismatch message can appear together with the
                    // password messages.
                    if (registerRequest.Password != registerRequest.ConfirmPassword)
                    {
                        confirmPasswordNotMatchedShow = "block";
                        isValidate = false;
                    }
                    else
                    {
                        confirmPasswordNotMatchedShow = "none";
                    }
                    confirmPasswordRequiredShow = "none";
                }
                // Unlike the text fields, the terms message is set from a bool only, with no
                // required/invalid pair.
                if (!isAgreeTermAndCondition)
                {
                    termaAndCondtionRequiredShow = "block";
                    isValidate = false;
                }
                else
                {
                    termaAndCondtionRequiredShow = "none";
                }

                try
                {
                    // The inner try covers the JavaScript and network steps; its finally runs on
                    // each exit from it, including both early returns and the case where
                    // validation failed and nothing is sent, so the button comes back on all these
                    // paths.
                    if (isValidate)
                    {
                        // "isDevice" is a JavaScript function that must be defined on the page;
                        // its bool result selects the Source tag "MobileWeb" or "Web". If the call
                        // fails, InvokeAsync throws and the inner catch reports it.
                        var isMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
                        registerRequest.Source = isMobile ? "MobileWeb" : "Web";
                        var response = await userService.Register(registerRequest);
                        // Only the exact status string "success" counts; a null response or any
                        // other status falls through to the error message below.
                        if (response != null && response.status == "success")
                        {
                            apiError = "";
                            // The session id returned by registration travels onward in
                            // csrf_token, and the whole request is passed to the OTPShow callback;
                            // this component does not hide itself at this point.
                            registerRequest.csrf_token = response.session_id!;
                            await OTPShow.InvokeAsync(registerRequest);
                            return;
                        }

                        // When the server gives no message, or no response object came back, a
                        // fixed fallback text is shown under the button instead.
                        apiError = response?.message ?? "sorry something went wrong. Please try again or contact your administrator";
                        return;
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from the JavaScript call or the service go to the cascaded error
                    // component; the finally then restores the button and loader.
                    error.ProcessError(e);
                }
                finally
                {
                    // Restoring the flags here undoes the hiding done at the start of the method,
                    // for success, server error, invalid input and exceptions alike.
                    registerBtnShow = true;
                    showLoader = false;
                }
            }
            catch (Exception e)
            {
                // Reached when something throws outside the inner try, such as the email check
                // during validation, or when reporting in the inner catch throws in turn; it
                // restores the same two flags and reports the exception.
                registerBtnShow = true;
                showLoader = false;
                error.ProcessError(e);
            }
        }

        /// <summary>
        /// On phone num keyup event
        /// </summary>
        /// <param name="number"></param>
        public void OnPhoneKeyUp(string number)
        {
            // Hyphens are added only when the text differs from the stored value; digits are
            // counted after stripping hyphens, and a count of 3 or 6 appends "-". Typing 5, 5, 5
            // yields "555-", then "555-123" becomes "555-123-"; "555-1" has four digits and is
            // left unchanged.
            if (primaryPhoneNumber != number)
            {
                if (number.Replace("-", string.Empty).Length == 3 || number.Replace("-", string.Empty).Length == 6)
                {
                    primaryPhoneNumber = number + "-";
                }
            }
        }

        /// <summary>
        /// Validate email on lost focus
        /// </summary>
        private void validateEmail()
        {
            // Both email messages are hidden first so that only the one matching the current value
            // is shown afterwards.
            emailRequiredShow = "none";
            emailInvalidShow = "none";
            // An empty address shows only the required message and skips the format check by
            // returning early.
            if (string.IsNullOrEmpty(registerRequest.Email))
            {
                emailRequiredShow = "block";
                return;
            }
            // Uses the same user service check as OnRegisterClick, so a value accepted on blur is
            // also accepted on submit.
            var emailIsValid = userService.CheckEmailIsValid(registerRequest.Email);
            if (!emailIsValid)
            {
                emailInvalidShow = "block";
            }
            else
            {
                emailInvalidShow = "none";
            }
            emailRequiredShow = "none";
        }
        #endregion
    }
}
