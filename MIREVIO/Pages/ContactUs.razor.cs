/*
 * A Blazor page at /contact-us that builds its markup by hand with a RenderTreeBuilder. It shows a
 * loader until first-render loading finishes, then a header, a contact form bound to a
 * MailContactUs model, a footer, and a dialog giving the store phone number. OnAfterRenderAsync
 * reads store setup, login and cart data from local and session storage and from the setup
 * service. InitContactUsForm then rebuilds the model and its EditContext from that data. A valid
 * submit sends mail only when the loaded contacts hold at least one business email; otherwise, or
 * when sending fails, the dialog opens, and the form is reset afterwards.
 */
using Blazored.SessionStorage;
using Blazored.Toast.Services;
using MIREVIO.Components;
using MIREVIO.Model.Models.ContactUs;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Mail;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.ProcessTime;
using MIREVIO.Model.Models.User;
using MIREVIO.Service.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using MIREVIO.Service;
using Microsoft.AspNetCore.Components.Web;

namespace MIREVIO.Pages
{
    [Route("/contact-us")]
    public class ContactUs : ComponentBase
    {
        [Inject]
        private IToastService toastService { get; set; }

        [Inject]
        private IOperationSetupService operationSetupService { get; set; }

        [Inject]
        private IMailService mailService { get; set; }

        /// <summary>
        /// Null until InitContactUsForm runs; the EditForm is rendered only once isInit is true,
        /// which is set after that call, so the form never receives a null context.
        /// </summary>
        private EditContext editContext { get; set; }
        [Inject]
        private ILocalSetupDataService localSetupDataService { get; set; }

        [Inject]
        IJSRuntime JsRuntime { get; set; }

        /// <summary>
        /// False until first-render loading completes; it keeps the loader visible and the page
        /// body hidden.
        /// </summary>
        private bool isInit;
        /// <summary>
        /// Copied from the stored operation setup and shown in the dialog body.
        /// </summary>
        private string phoneNumber;
        private bool displaySpinner;
        private string amazonURL { get; set; }

        [Inject]
        private ICartService cartService { get; set; }

        [Inject]
        private ISessionStorageService sessionStorage { get; set; }

        [Inject]
        private ILocalStorageService localStorage { get; set; } = null!;
        /// <summary>
        /// These start as empty objects so the header has values to bind; loading replaces them,
        /// and customerOrder stays empty when session storage holds no order.
        /// </summary>
        OperationSetup operationSetup = new OperationSetup();
        private ProcessTimes processTime= new ProcessTimes();
        private CustomerOrder customerOrder = new CustomerOrder();
        /// <summary>
        /// Only its member is filled, by GetLoggedUserModal, and a member already set stays in
        /// place when a later read finds nothing in storage.
        /// </summary>
        private LoginResponse loginResponse = new LoginResponse();
        private MailContactUs model = new MailContactUs();
        private  Contacts contact= new Contacts();
        /// <summary>
        /// Stays empty unless a non-blank member name is stored and the stored customer id is not
        /// "-1".
        /// </summary>
        private string loggedInUserName = "";

        /// <summary>
        /// Assigned through the reference capture in BuildRenderTree; used by the submit handler to
        /// open the dialog and by its Ok button to close it.
        /// </summary>
        private TableDetailsComponent errorDialog { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals because Blazor diffs frames by position; each call
        /// site must keep its number across renders, and the form's numbers (29–118) live inside
        /// the EditForm child content.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<link rel=\"stylesheet\" href=\"./css/custom.css\">");
            // While a submit is awaiting the mail service, displaySpinner brings the loader back
            // over the already initialised page.
            if (displaySpinner || !isInit)
            {
                builder.OpenComponent<LoaderComponent>(1);
                builder.AddAttribute(2, "isDisplaySpinner", displaySpinner || !isInit);
                builder.CloseComponent();
            }
            if (isInit)
            {
                builder.OpenElement(3, "body");
                builder.AddAttribute(4, "class", "home");
                builder.AddMarkupContent(5, "<div data-testid=\"tea-img\" class=\"se-pre-con\" style=\"display:none\"></div>\n<div class=\"header-spacer\"></div>");

                builder.OpenComponent<HeaderComponent>(6);
                builder.AddAttribute(7, "UserName", loggedInUserName);
                builder.AddAttribute(8, "OperationSetup", operationSetup);
                builder.AddAttribute(9, "CustomerOrder", customerOrder);
                builder.AddAttribute(10, "ProcessTime", processTime);
                // These two header events get callbacks built from a null delegate, so the page
                // attaches no handling to them.
                builder.AddAttribute(11, "RewardMenuShow", EventCallback.Factory.Create<bool>(this, (Action)null));
                builder.AddAttribute(12, "CustomerLoginEvent", EventCallback.Factory.Create<bool>(this, CustomerLoginEvent));
                builder.AddAttribute(13, "PromotionEvent", EventCallback.Factory.Create<bool>(this, (Action)null));
                builder.CloseComponent();

                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "middle-block");
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "contact-us-block");
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "container");
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "contact-us-boxes");
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "form-group");

                // The explicit EditContext comes from InitContactUsForm; OnValidSubmit fires only
                // after the DataAnnotationsValidator inside the form finds no errors.
                builder.OpenComponent<EditForm>(25);
                builder.AddAttribute(26, "EditContext", editContext);
                builder.AddAttribute(27, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
                // The context argument is ignored; BuildContactForm reads the model field
                // directly.
                builder.AddAttribute(28, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder => BuildContactForm(formBuilder)));
                builder.CloseComponent();

                // Closes the five nested divs opened from middle-block down to form-group.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenComponent<FooterComponent>(120);
                builder.CloseComponent();
                // Closes the body element opened at the start of the isInit block.
                builder.CloseElement();
            }

            // The dialog is rendered outside the isInit check so its reference exists on every
            // render, including the loader-only one.
            builder.OpenComponent<TableDetailsComponent>(121);
            builder.AddAttribute(122, "Title", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddMarkupContent(123, "<h2>Contact Us</h2>");
            }));
            builder.AddAttribute(124, "Body", (RenderFragment)(bodyBuilder =>
            {
                bodyBuilder.OpenElement(125, "div");
                bodyBuilder.AddAttribute(126, "class");
                bodyBuilder.AddAttribute(127, "id", "current-location");
                bodyBuilder.OpenElement(128, "div");
                bodyBuilder.AddAttribute(129, "class");
                bodyBuilder.OpenElement(130, "div");
                bodyBuilder.AddAttribute(131, "class", "content-form-block");
                bodyBuilder.OpenElement(132, "div");
                bodyBuilder.AddAttribute(133, "class", "form-group");
                bodyBuilder.OpenElement(134, "p");
                bodyBuilder.AddContent(135, " Please contact the Restaurant at ");
                bodyBuilder.OpenElement(136, "b");
                bodyBuilder.AddContent(137, phoneNumber);
                bodyBuilder.CloseElement();
                bodyBuilder.CloseElement();
                bodyBuilder.CloseElement();
                bodyBuilder.CloseElement();
                bodyBuilder.CloseElement();
                bodyBuilder.CloseElement();
            }));
            builder.AddAttribute(138, "Footer", (RenderFragment)(footerBuilder =>
            {
                footerBuilder.OpenElement(139, "div");
                footerBuilder.AddAttribute(140, "class", "next-btn");
                footerBuilder.AddAttribute(141, "style", "margin-left:515px");
                footerBuilder.OpenElement(142, "a");
                footerBuilder.AddAttribute(143, "href", "javascript:;");
                footerBuilder.AddAttribute(144, "class", "btn");
                footerBuilder.AddAttribute(145, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { errorDialog.Hide(); }));
                footerBuilder.AddContent(146, "Ok");
                footerBuilder.CloseElement();
                footerBuilder.CloseElement();
            }));
            // Runs after each render that creates the component, giving the page a handle for Show
            // and Hide.
            builder.AddComponentReferenceCapture(147, value => errorDialog = (TableDetailsComponent)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Each text field pairs a value attribute with an onchange binder, and
        /// SetUpdatesAttributeName tells Blazor the DOM may change that value itself, so the diff
        /// does not fight user edits.
        /// </summary>
        private void BuildContactForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(29);
            builder.CloseComponent();

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "form-row");

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "form-group col-lg-6 col-md-12 col-sm-12");
            builder.AddMarkupContent(35, "<label for=\"inputCity\">Name <span>*</span></label>");
            builder.OpenElement(36, "input");
            builder.AddAttribute(37, "type", "text");
            builder.AddAttribute(38, "class", "form-control");
            builder.AddAttribute(39, "maxlength", "100");
            builder.AddAttribute(40, "value", BindConverter.FormatValue(model.Name));
            // The binder writes the model only on change, when the field loses focus, not on every
            // keystroke.
            builder.AddAttribute(41, "onchange", EventCallback.Factory.CreateBinder(this, value => model.Name = value, model.Name));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            AddValidationMessage(builder, 43, () => model.Name);
            builder.CloseElement();

            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "form-group col-lg-6 col-md-12 col-sm-12");
            builder.AddMarkupContent(48, "<label for=\"inputState\">E-mail <span>*</span></label>");
            builder.OpenElement(49, "input");
            builder.AddAttribute(50, "type", "text");
            builder.AddAttribute(51, "class", "form-control");
            builder.AddAttribute(52, "maxlength", "120");
            builder.AddAttribute(53, "value", BindConverter.FormatValue(model.Email));
            builder.AddAttribute(54, "onchange", EventCallback.Factory.CreateBinder(this, value => model.Email = value, model.Email));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            AddValidationMessage(builder, 56, () => model.Email);
            builder.CloseElement();

            builder.OpenElement(59, "div");
            builder.AddAttribute(60, "class", "form-group col-lg-6 col-md-12 col-sm-12");
            builder.AddMarkupContent(61, "<label for=\"inputState\">Phone Number <span>*</span></label>");
            builder.OpenElement(62, "input");
            builder.AddAttribute(63, "type", "text");
            builder.AddAttribute(64, "class", "form-control");
            // Paste is blocked, and the 12-character limit fits the ddd-ddd-dddd form that
            // OnPhoneKeyUp builds.
            builder.AddAttribute(65, "onpaste", "return false;");
            builder.AddAttribute(66, "maxlength", "12");
            // Runs on every keystroke, before the onchange binder, so dashes can be inserted while
            // typing.
            builder.AddAttribute(67, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => OnPhoneKeyUp(e.Value.ToString())));
            builder.AddAttribute(68, "value", BindConverter.FormatValue(model.Phone));
            builder.AddAttribute(69, "onchange", EventCallback.Factory.CreateBinder(this, value => model.Phone = value, model.Phone));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            AddValidationMessage(builder, 71, () => model.Phone);
            builder.CloseElement();

            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "form-group col-lg-12 col-md-12 col-sm-12");
            builder.AddMarkupContent(76, "<label for=\"inputState\">Message <span>*</span></label>");
            builder.OpenElement(77, "textarea");
            builder.AddAttribute(78, "class", "form-control");
            builder.AddAttribute(79, "maxlength", "200");
            builder.AddAttribute(80, "value", BindConverter.FormatValue(model.Message));
            builder.AddAttribute(81, "onchange", EventCallback.Factory.CreateBinder(this, value => model.Message = value, model.Message));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            AddValidationMessage(builder, 83, () => model.Message);
            builder.CloseElement();

            builder.OpenElement(86, "div");
            builder.AddAttribute(87, "class", "custom-control custom-radio form-group col-lg-12 col-md-12 col-sm-12");

            builder.OpenElement(88, "div");
            builder.AddAttribute(89, "class", "full-block");
            builder.OpenElement(90, "input");
            builder.AddAttribute(91, "type", "radio");
            builder.AddAttribute(92, "class", "custom-control-input");
            builder.AddAttribute(93, "id", "contact_restaurant");
            builder.AddAttribute(94, "name", "contact_form_chk");
            // Both radios share one name, and their checked states are opposite values of
            // IsClientMail, so exactly one shows as selected.
            builder.AddAttribute(95, "checked", model.IsClientMail);
            builder.AddAttribute(96, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => { model.IsClientMail = true; }));
            builder.CloseElement();
            builder.OpenElement(98, "label");
            builder.AddAttribute(99, "class", "custom-control-label");
            builder.AddAttribute(100, "for", "contact_restaurant");
            builder.AddContent(101, CommonConstant.EmailContactTheRestaturant);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(103, "div");
            builder.AddAttribute(104, "class", "full-block");
            builder.OpenElement(105, "input");
            builder.AddAttribute(106, "type", "radio");
            builder.AddAttribute(107, "class", "custom-control-input");
            builder.AddAttribute(108, "id", "contact_technical");
            builder.AddAttribute(109, "name", "contact_form_chk");
            builder.AddAttribute(110, "checked", !model.IsClientMail);
            builder.AddAttribute(111, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => { model.IsClientMail = false; }));
            builder.CloseElement();
            builder.OpenElement(113, "label");
            builder.AddAttribute(114, "class", "custom-control-label");
            builder.AddAttribute(115, "for", "contact_technical");
            builder.AddContent(116, CommonConstant.EmailReportATechnicalIssues);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // A submit-type button, so clicking it runs EditForm validation and then
            // HandleValidSubmit.
            builder.AddMarkupContent(118, "<div class=\"register-btn\"><button type=\"submit\" class=\"btn\" data-toggle=\"modal\" data-target=\"#register--activation-code\">Contact Us</button></div>");
            builder.CloseElement();
        }

        /// <summary>
        /// Uses two sequence numbers, sequence and sequence + 1; callers space their numbers so
        /// these never collide with neighbouring frames.
        /// </summary>
        private static void AddValidationMessage(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field)
        {
            builder.OpenComponent<ValidationMessage<string>>(sequence);
            // The expression names the model property whose messages the EditContext should
            // display.
            builder.AddAttribute(sequence + 1, "For", field);
            builder.CloseComponent();
        }

        /// <summary>
        /// All loading happens once, after the first render, which shows only the loader and the
        /// dialog. operationSetup and contact must be loaded before InitContactUsForm, because it
        /// copies both into the model.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                displaySpinner = true;
                processTime = await localSetupDataService.GetAllSetupData();


                string res = await localStorage.GetItemAsync<string>("OperationSetup");
                // The stored setup is expected as a JSON string under the "OperationSetup" key.
                operationSetup = JsonConvert.DeserializeObject<OperationSetup>(res);
                phoneNumber = operationSetup.PhoneNumber;

                // A cached URL wins; otherwise the setup's Repository value is used and written to
                // storage so later loads find it.
                string amazonUrl = await localStorage.GetItemAsStringAsync("AmazonURL");
                if (string.IsNullOrEmpty(amazonUrl))
                {
                    if (!string.IsNullOrEmpty(operationSetup.Repository))
                    {
                        amazonURL = operationSetup.Repository;
                        await localStorage.SetItemAsStringAsync("AmazonURL", operationSetup.Repository);
                    }
                }
                else
                {
                    amazonURL = amazonUrl;
                }

                string customerId = await localStorage.GetItemAsync<string>("CustomerId");
                string loginTime = await localStorage.GetItemAsync<string>("LoggedInTime");
                string loginMemberName = await localStorage.GetItemAsync<string>("LoginMemberName");
                // A customer id of "-1" counts as not logged in, so a stored name with that id
                // still leaves the header name empty.
                if (!string.IsNullOrWhiteSpace(loginMemberName) && customerId != "-1")
                {
                    loggedInUserName = loginMemberName;
                }

                string customerRes = await sessionStorage.GetItemAsync<string>("CustomerOrder");

                if (!string.IsNullOrEmpty(customerRes))
                {
                    // The session copy of the order is deserialised by the cart service so the
                    // header can show the current cart.
                    customerOrder = cartService.GetCustomerOrderDeserializeObj(customerRes);
                }
                contact= await operationSetupService.GetContacts();
                await InitContactUsForm();
                displaySpinner = false;
                isInit = true;
                // OnAfterRenderAsync does not re-render on its own, so StateHasChanged is needed
                // to swap the loader for the page.
                StateHasChanged();
                await JsRuntime.InvokeAsync<string>("HeaderSpaceScript");
            }

        }

        /// <summary>
        /// Sets displaySpinner before the first await, so the loader shows while the mail is being
        /// sent.
        /// </summary>
        private async Task HandleValidSubmit()
        {
            displaySpinner = true;
            try
            {
                // Without loaded contacts that carry at least one business email, no mail is sent
                // and the dialog with the store phone number is shown.
                if (contact != null && contact.business != null && contact.business.email.Count > 0)
                {
                    MailResponce responce = await mailService.SendContactEmail(model);
                    // The returned status is lowercased before comparison; a null response or any
                    // other status opens the dialog.
                    if (responce != null && responce.EmailStatus.ToLower() == CommonConstant.SuccessStatus)
                    {
                        toastService.ShowSuccess("Thank you for contacting us.", "Mail Sent");
                    }
                    else
                    {
                        errorDialog.Show();
                    }
                }
                else
                {
                    errorDialog.Show();
                }
                // Runs after both success and failure, so the typed message is discarded either
                // way and the logged-in user's details are filled in again.
                await InitContactUsForm();
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged; the finally block still clears the spinner.
                throw;
            }
            finally
            {
                displaySpinner = false;
            }
        }

        /// <summary>
        /// Builds a fresh model each time, so previous input and validation messages are dropped;
        /// the new EditContext is needed because the old one tracks the old model.
        /// </summary>
        private async Task InitContactUsForm()
        {
            model = new MailContactUs();
            if (contact != null)
            {
                model.Contacts = contact;
            }
            await GetLoggedUserModal();
            if (loginResponse.member != null)
            {
                model.Name = loginResponse.member.Name;
                model.Email = loginResponse.member.Email;
                string phone = loginResponse.member.Phone;
                if (!string.IsNullOrWhiteSpace(phone))
                {
                    // A phone with no dash is reformatted in 3-3-rest groups, e.g. "5551234567"
                    // becomes "555-123-4567"; a number already containing a dash is kept as
                    // stored.
                    string[] arr = phone.Split('-');
                    if (arr != null && arr.Length == 1)
                    {
                        phone = phone.Substring(0, 3) + "-" + phone.Substring(3, 3) + "-" + phone.Substring(6, phone.Length - 6);
                    }
                }
                model.Phone = phone;
            }
            model.SerialNo = operationSetup.SerialNo;
            model.StoreId = operationSetup.ID;
            model.StoreName = operationSetup.Name;
            model.StorePhone = operationSetup.PhoneNumber;
            // Address parts are joined with single spaces, e.g. "1 Main St Springfield IL 62701".
            model.StoreAddress = operationSetup.Address + " " + operationSetup.City + " " + operationSetup.State + " " + operationSetup.Zip;
            editContext = new EditContext(model);
        }

        /// <summary>
        /// Reads the stored login member JSON from the "LoginResponseModal" key; when nothing is
        /// stored, loginResponse keeps whatever member it already had.
        /// </summary>
        public async Task GetLoggedUserModal()
        {
            string loginRes = await localStorage.GetItemAsync<string>("LoginResponseModal");
            if (!string.IsNullOrEmpty(loginRes))
            {
                loginResponse.member = JsonConvert.DeserializeObject<LoginMember>(loginRes);
            }
        }

        /// <summary>
        /// Adds a dash after the third and sixth digit as the user types. Typing "555" gives
        /// "555-", and "555-123" gives "555-123-". Deleting the dash from "555-" leaves "555",
        /// which has three digits, so the dash comes back.
        /// </summary>
        public void OnPhoneKeyUp(string number)
        {
            if (model != null)
            {
                // An input equal to the current model value is skipped, so the dash is not
                // appended twice.
                if (model.Phone != number)
                {
                    if ((number.Replace("-", string.Empty).Length == 3) || (number.Replace("-", string.Empty).Length == 6))
                    {
                        model.Phone = number + "-";
                    }
                }

            }
        }

        /// <summary>
        /// Raised by the header; only a true value re-initialises the form, so newly stored login
        /// details fill the name, email and phone fields.
        /// </summary>
        public async Task CustomerLoginEvent(bool isCustomerLogin = false)
        {
            if (isCustomerLogin)
            {
                await InitContactUsForm();
            }
        }

    }
}
