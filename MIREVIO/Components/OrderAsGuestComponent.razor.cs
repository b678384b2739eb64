/*
 * Shows a guest-details modal (name, e-mail, phone number and extension) whose markup is built by
 * hand in BuildRenderTree, and hands control back to the parent once the details pass validation.
 * A parent calls Show to reset the form, prefill it from the "OrderAsGuestModal" local-storage
 * entry and make the dialog visible. The inputs write into the OrderAsGuest model, except the
 * phone input, which writes into the separate primaryPhoneNumber field; OnPhoneKeyUp inserts its
 * dashes as the user types. OnContinueClick copies the phone into the model, checks every field,
 * and on success stores the guest in local storage, hides the dialog and raises
 * RedirectToCheckout. Mouse-over tracking on the inner content decides whether a click on the
 * outer wrapper closes the dialog.
 */
using Blazored.LocalStorage;
using MIREVIO.Model.Models.User;
using MIREVIO.Service.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace MIREVIO.Components
{
    public class OrderAsGuestComponent : ComponentBase
    {
        /// <summary>
        /// SVG markup for the close button, added to the render tree as raw markup.
        /// </summary>
        private const string CloseIconMarkup =
            "<svg viewBox=\"0 0 32 32\" xmlns=\"http://www.w3.org/2000/svg\"><defs><style>" +
            ".cls-1 { fill: none; stroke: #ffffff; stroke-linecap: round; stroke-linejoin: round; stroke-width: 4px; }" +
            "</style></defs><title></title>" +
            "<g id=\"cross\"><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"7\" y2=\"25\"></line>" +
            "<line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"25\" y2=\"7\"></line></g></svg>";

        [Inject]
        private IJSRuntime JsRuntime { get; set; }

        [Inject]
        private ILocalStorageService localStorage { get; set; }

        /// <summary>
        /// Used only to check the e-mail format in OnContinueClick.
        /// </summary>
        [Inject]
        private IUserService userService { get; set; }

        /// <summary>
        /// Raised with true only after validation passes and the guest details have been stored.
        /// </summary>
        [Parameter]
        public EventCallback<bool> RedirectToCheckout { get; set; }

        /// <summary>
        /// When true, BuildRenderTree appends the modal-backdrop element after the dialog.
        /// </summary>
        private bool showBackdrop;
        /// <summary>
        /// Set by MouseIn and MouseOut; while true, a click that bubbles up to the outer wrapper
        /// does not close the dialog.
        /// </summary>
        private bool isInsideMainContentBlock;
        /// <summary>
        /// While true, MouseIn and MouseOut leave isInsideMainContentBlock unchanged.
        /// </summary>
        private bool displaySpinner;
        /// <summary>
        /// show and modalShow are CSS class names added to the wrapper; Show sets them and Hide
        /// clears them.
        /// </summary>
        private string show = "";
        private string modalShow = "";
        /// <summary>
        /// Rendered as aria-hidden; Show sets it to false.
        /// </summary>
        private bool areaHidden = true;
        private string display = "none";
        /// <summary>
        /// Bound to the name, e-mail and extension inputs. Show replaces it with a new instance on
        /// every call.
        /// </summary>
        private OrderAsGuest OrderAsGuest = new OrderAsGuest();
        /// <summary>
        /// Backing value of the phone input, kept apart from the model so OnPhoneKeyUp can append
        /// dashes. OnContinueClick copies it into OrderAsGuest.PrimaryPhoneNumber before
        /// validating.
        /// </summary>
        private string primaryPhoneNumber = "";
        /// <summary>
        /// Each of these "...Show" strings is the CSS display value ("none" or "block") of one
        /// validation label.
        /// </summary>
        private string nameRequiredShow = "none";
        private string primaryPhoneNumberRequiredShow = "none";
        private string primaryPhoneNumberValidShow = "none";
        private string emailRequiredShow = "none";
        private string emailInvalidShow = "none";
        private string nameLengthShow = "none";
        private string emailLengthShow = "none";
        private string orderAsGuestLengthShow = "none";

        /// <summary>
        /// Each sequence number must stay fixed for its position so the renderer can match frames
        /// between renders; a new element needs a number not used elsewhere in this method.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Modal wrapper; clicking outside the content closes it.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "data-testid", "click-to-close-btn-click");
            builder.AddAttribute(2, "class", $"modal fade product-detail-modal auto--height {show} {modalShow}");
            builder.AddAttribute(3, "tabindex", "-1");
            builder.AddAttribute(4, "role", "dialog");
            builder.AddAttribute(5, "aria-labelledby", "attentionTitle");
            // Blazor renders a true boolean attribute as present and omits a false one, so
            // aria-hidden disappears once Show sets areaHidden to false.
            builder.AddAttribute(6, "aria-hidden", areaHidden);
            builder.AddAttribute(7, "style", $"display:{display};padding-right:17px");
            // Clicks inside the dialog content also bubble up to this handler, which is why
            // OnclickToClosePopup checks isInsideMainContentBlock before hiding.
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnclickToClosePopup));

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "modal-dialog modal-lg");
            builder.AddAttribute(11, "role", "document");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "modal-content");
            builder.AddAttribute(14, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, MouseIn));
            builder.AddAttribute(15, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, MouseOut));

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "modal-body");

            // Title and close button
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "section-title");
            builder.AddMarkupContent(20, "<h2>Guest Information</h2>\n");
            builder.OpenElement(21, "button");
            builder.AddAttribute(22, "data-testid", "close-popup-btn-click");
            builder.AddAttribute(23, "type", "button");
            builder.AddAttribute(24, "class", "btn btn-danger");
            builder.AddAttribute(25, "data-dismiss", "modal");
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClosePopUp));
            builder.AddMarkupContent(27, CloseIconMarkup);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "guest-information-modal-form");
            builder.OpenElement(30, "form");

            // First row: name and e-mail
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "row");

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "col-lg-6 col-md-6 col-sm-12");
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "form-group");
            builder.AddMarkupContent(37, "<label for=\"name\">Name<sup>*</sup></label>\n");
            builder.OpenElement(38, "input");
            builder.AddAttribute(39, "type", "text");
            builder.AddAttribute(40, "class", "form-control");
            builder.AddAttribute(41, "data-testid", "first-name");
            builder.AddAttribute(42, "placeholder", "Enter name");
            builder.AddAttribute(43, "value", BindConverter.FormatValue(OrderAsGuest.Name));
            // CreateBinder together with SetUpdatesAttributeName("value") is the hand-written form
            // of two-way binding: the model updates on change (commit or blur), not on every
            // keystroke.
            builder.AddAttribute(44, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => OrderAsGuest.Name = value, OrderAsGuest.Name));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            AddValidationLabel(builder, 45, "inputname", nameRequiredShow, "Name is required");
            AddValidationLabel(builder, 46, "inputname", nameLengthShow, "Name cannot be longer than 100 characters.");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "col-lg-6 col-md-6 col-sm-12");
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "form-group");
            builder.AddMarkupContent(51, "<label for=\"email\">E-mail<sup>*</sup></label>\n");
            builder.OpenElement(52, "input");
            builder.AddAttribute(53, "type", "email");
            builder.AddAttribute(54, "class", "form-control");
            builder.AddAttribute(55, "data-testid", "email");
            builder.AddAttribute(56, "placeholder", "Enter email");
            builder.AddAttribute(57, "value", BindConverter.FormatValue(OrderAsGuest.Email));
            builder.AddAttribute(58, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => OrderAsGuest.Email = value, OrderAsGuest.Email));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            AddValidationLabel(builder, 59, "inputemail", emailRequiredShow, "Email is required");
            AddValidationLabel(builder, 60, "inputemailinvalid", emailInvalidShow, "Email is invalid");
            AddValidationLabel(builder, 61, "inputname", emailLengthShow, "Email cannot be longer than 120 characters.");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // Second row: phone number and extension
            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "row");

            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "col-lg-6 col-md-6 col-sm-12");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "form-group");
            builder.AddMarkupContent(68, "<label>Primary Phone Number<sup>*</sup></label>\n");
            builder.OpenElement(69, "input");
            builder.AddAttribute(70, "type", "tel");
            // Pasting is blocked, so the number can only be typed, and each keystroke passes
            // through OnPhoneKeyUp. The maxlength of 12 fits ten digits and two dashes, as in
            // 555-123-4567.
            builder.AddAttribute(71, "onpaste", "return false;");
            builder.AddAttribute(72, "maxlength", "12");
            builder.AddAttribute(73, "class", "form-control");
            builder.AddAttribute(74, "data-testid", "phone-number");
            // oninput fires on every keystroke, before onchange, and lets OnPhoneKeyUp add a dash
            // to primaryPhoneNumber; the onchange binder below then stores whatever the input
            // holds when it is committed.
            builder.AddAttribute(75, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => OnPhoneKeyUp(e.Value.ToString())));
            builder.AddAttribute(76, "value", BindConverter.FormatValue(primaryPhoneNumber));
            builder.AddAttribute(77, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => primaryPhoneNumber = value, primaryPhoneNumber));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            AddValidationLabel(builder, 78, "inputnumber", primaryPhoneNumberRequiredShow, "Primary Phone number is required");
            AddValidationLabel(builder, 79, "inputnumberInvalid", primaryPhoneNumberValidShow, "Phone number is not valid.It should be in numeric, xxx-xxx-xxxx format and not start with 1.");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "col-lg-2 col-md-2 col-sm-12");
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "form-group");
            builder.AddMarkupContent(84, "<label for=\"email\">Ext</label>\n");
            builder.OpenElement(85, "input");
            builder.AddAttribute(86, "type", "text");
            builder.AddAttribute(87, "class", "form-control");
            builder.AddAttribute(88, "value", BindConverter.FormatValue(OrderAsGuest.Ext));
            builder.AddAttribute(89, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => OrderAsGuest.Ext = value, OrderAsGuest.Ext));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            AddValidationLabel(builder, 90, "inputname", orderAsGuestLengthShow, "Ext cannot be longer than 10 characters.");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            builder.CloseElement(); // form
            builder.CloseElement(); // guest-information-modal-form
            builder.CloseElement(); // modal-body

            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "modal-footer");
            builder.AddMarkupContent(93, "<b>By clicking Continue, you certify that you are 18 years of age or older</b>\n");
            builder.OpenElement(94, "button");
            builder.AddAttribute(95, "type", "button");
            builder.AddAttribute(96, "class", "btn");
            builder.AddAttribute(97, "data-testid", "continue-details");
            builder.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnContinueClick));
            builder.AddContent(99, "CONTINUE");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement(); // modal-content
            builder.CloseElement(); // modal-dialog
            builder.CloseElement(); // modal

            if (showBackdrop)
            {
                builder.AddMarkupContent(100, "<div class=\"modal-backdrop fade show\"></div>");
            }
        }

        /// <summary>
        /// Wrapping the label in a region gives it its own sequence numbering, so the numbers 0 to
        /// 3 inside do not clash with those of the caller. The label stays in the markup and is
        /// shown or hidden through displayValue.
        /// </summary>
        private static void AddValidationLabel(RenderTreeBuilder builder, int sequence, string forId, string displayValue, string message)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "for", forId);
            builder.AddAttribute(2, "style", "color:red;display:" + displayValue);
            builder.AddContent(3, message);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// async void, so callers cannot await it. Setting the fields does not render anything by
        /// itself; the dialog only appears when StateHasChanged runs after the local-storage read
        /// has completed.
        /// </summary>
        public async void Show()
        {
            // Replacing the model and setting every flag to "none" clears values and error labels
            // left over from an earlier opening.
            OrderAsGuest = new OrderAsGuest();
            nameRequiredShow = "none";
            primaryPhoneNumberRequiredShow = "none";
            primaryPhoneNumberValidShow = "none";
            emailRequiredShow = "none";
            emailInvalidShow = "none";
            show = "show";
            modalShow = "modal-open-overflow";
            display = "block";
            nameLengthShow = "none";
            emailLengthShow = "none";
            orderAsGuestLengthShow = "none";
            showBackdrop = true;
            areaHidden = false;

            string savedGuestJson = await localStorage.GetItemAsync<string>("OrderAsGuestModal");
            // A guest saved by a successful OnContinueClick is copied field by field into the
            // fresh model. The phone number also goes into primaryPhoneNumber, because that field,
            // not the model, feeds the phone input.
            if (!string.IsNullOrEmpty(savedGuestJson))
            {
                OrderAsGuest savedGuest = JsonConvert.DeserializeObject<OrderAsGuest>(savedGuestJson);
                OrderAsGuest.Name = savedGuest.Name;
                OrderAsGuest.Email = savedGuest.Email;
                OrderAsGuest.PrimaryPhoneNumber = savedGuest.PrimaryPhoneNumber;
                primaryPhoneNumber = savedGuest.PrimaryPhoneNumber;
                OrderAsGuest.Ext = savedGuest.Ext;
            }
            else
            {
                // With nothing saved, every field is set to an empty string rather than left null.
                OrderAsGuest.Name = "";
                OrderAsGuest.Email = "";
                OrderAsGuest.PrimaryPhoneNumber = "";
                primaryPhoneNumber = "";
                OrderAsGuest.Ext = "";
            }
            StateHasChanged();
        }

        /// <summary>
        /// Only the visual state changes; field values and validation flags stay until the next
        /// Show. This method does not call StateHasChanged, so a re-render comes from the event
        /// handler that called it or from the caller.
        /// </summary>
        public void Hide()
        {
            show = "";
            modalShow = "";
            display = "none";
            showBackdrop = false;
        }

        /// <summary>
        /// MouseIn and MouseOut track whether the pointer is over the inner modal-content element.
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
        /// Handles clicks on the outer wrapper: the dialog closes only when the pointer is not over
        /// the content, for example on the dimmed area around it.
        /// </summary>
        public void OnclickToClosePopup()
        {
            if (!isInsideMainContentBlock)
            {
                Hide();
            }
        }

        /// <summary>
        /// Every check runs and sets its own label, so all errors show at once, while isValid
        /// collects the overall result.
        /// </summary>
        public async Task OnContinueClick()
        {
            bool isValid = true;
            OrderAsGuest.PrimaryPhoneNumber = primaryPhoneNumber;

            if (string.IsNullOrEmpty(OrderAsGuest.Name))
            {
                nameRequiredShow = "block";
                isValid = false;
            }
            else
            {
                nameRequiredShow = "none";
            }

            // A null Name counts as length 0, so this check passes and only the required label
            // above reports it.
            if ((OrderAsGuest.Name?.Length ?? 0) <= 100)
            {
                nameLengthShow = "none";
            }
            else
            {
                nameLengthShow = "block";
                isValid = false;
            }

            if (string.IsNullOrEmpty(primaryPhoneNumber))
            {
                primaryPhoneNumberRequiredShow = "block";
                isValid = false;
            }
            else
            {
                // Dashes are stripped first. For example, "555-123-4567" becomes "5551234567": it
                // parses as a number, has 10 characters and does not start with "1", so it passes.
                // "155-123-4567" fails on the leading 1, and "555-123" fails on length.
                string digits = primaryPhoneNumber.Replace("-", string.Empty);
                if (!long.TryParse(digits, out _) || digits.Length != 10 || digits.StartsWith("1"))
                {
                    primaryPhoneNumberValidShow = "block";
                    isValid = false;
                }
                else
                {
                    primaryPhoneNumberValidShow = "none";
                }
                primaryPhoneNumberRequiredShow = "none";
            }

            if (string.IsNullOrEmpty(OrderAsGuest.Email))
            {
                emailRequiredShow = "block";
                isValid = false;
            }
            else
            {
                // The length limit is checked before the format check; an address over 120
                // characters shows the length label and is not passed to CheckEmailIsValid.
                if (OrderAsGuest.Email.Length <= 120)
                {
                    emailLengthShow = "none";
                    if (!userService.CheckEmailIsValid(OrderAsGuest.Email))
                    {
                        emailInvalidShow = "block";
                        isValid = false;
                    }
                    else
                    {
                        emailInvalidShow = "none";
                    }
                }
                else
                {
                    emailLengthShow = "block";
                    isValid = false;
                }
                emailRequiredShow = "none";
            }

            // The extension is optional: a null value skips the check, and an empty string passes
            // because its length is 0.
            if (OrderAsGuest.Ext != null)
            {
                if (OrderAsGuest.Ext.Length <= 10)
                {
                    orderAsGuestLengthShow = "none";
                }
                else
                {
                    orderAsGuestLengthShow = "block";
                    isValid = false;
                }
            }

            if (isValid)
            {
                // The whole model is serialized under "OrderAsGuestModal", the key that Show reads
                // back to prefill the form. The writes are awaited in order before
                // RedirectToCheckout is raised, so they have completed when the parent handles it.
                string orderAsGuestModalString = JsonConvert.SerializeObject(OrderAsGuest);
                await localStorage.SetItemAsync<string>("CustomerId", "-1");
                await localStorage.SetItemAsync<string>("OrderAsGuestModal", orderAsGuestModalString);
                await localStorage.SetItemAsync<string>("LoginMemberName", OrderAsGuest.Name);
                Hide();
                await RedirectToCheckout.InvokeAsync(true);
            }
        }

        /// <summary>
        /// Handler for the close button in the title bar.
        /// </summary>
        public void ClosePopUp()
        {
            Hide();
        }

        /// <summary>
        /// Appends a dash when the digits typed so far reach 3 or 6. For example, typing "555"
        /// stores "555-", and "555-123" stores "555-123-". The inequality check skips input that
        /// already matches the stored value.
        /// </summary>
        public void OnPhoneKeyUp(string number)
        {
            if (primaryPhoneNumber != number)
            {
                if (number.Replace("-", string.Empty).Length == 3 || number.Replace("-", string.Empty).Length == 6)
                {
                    primaryPhoneNumber = number + "-";
                }
            }
        }
    }
}
