/*
 * Renders the privacy policy page: the header, then the policy PDF in an iframe if it exists in
 * the repository, otherwise a contact message, then the footer. On the first render it loads the
 * setup data, the operation setup JSON, the repository URL, the login name and the cart from
 * browser storage. It then checks that the PDF URL exists, re-renders and calls the
 * "HeaderSpaceScript" JavaScript function. The repository URL stored under "AmazonURL" takes
 * precedence. Without it, the setup's Repository is used and written back for later visits.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MIREVIO.Service.Abstractions;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.ProcessTime;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Components;
using MIREVIO.Model.Models.Mail;
using Microsoft.JSInterop;
using Blazored.SessionStorage;
using Blazored.LocalStorage;

namespace MIREVIO.Pages
{
    [Route("/privacy-policy")]
    public class PrivacyPolicy : ComponentBase
    {
        [Inject] IAmazonS3Service AmazonS3Service { get; set; }
        [Inject] IOperationSetupService operationSetupService { get; set; }
        [Inject] IMailService mailService { get; set; }

        [Inject ]
        ILocalSetupDataService localSetupDataService {  get; set; }
        [Inject]
        IJSRuntime JsRuntime { get; set; }
        [Inject] ICartService cartService { get; set; }
        [Inject] ISessionStorageService sessionStorage { get; set; }
        [Inject] ILocalStorageService localStorage { get; set; }
        /// <summary>
        /// Base URL that the PDF path is appended to; it stays null if neither local storage nor
        /// the setup supplies one.
        /// </summary>
        private string amazonURL { get; set; }
        private OperationSetup operationSetup = new OperationSetup();
        private ProcessTimes processTime = new ProcessTimes();
        private CustomerOrder customerOrder = new CustomerOrder();
        private string loggedInUserName = "";
        bool isInit = false;
        /// <summary>
        /// Built on each read from the error constant, a space and the phone number; it is only
        /// read after loading, so it uses the deserialized setup.
        /// </summary>
        private string commonMsg { get { return MIREVIO.Service.CommonConstant.ErrorRestaturantContactMsg + " " + operationSetup.PhoneNumber; } }
        bool displaySpinner = false;
        /// <summary>
        /// Set from CheckURLExist for the PDF URL; it decides between the iframe and the contact
        /// message.
        /// </summary>
        bool privacyPolicy = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            bool loading = displaySpinner || !isInit;
            if (loading)
            {
                builder.OpenComponent<LoaderComponent>(0);
                builder.AddAttribute(1, "isDisplaySpinner", loading);
                builder.CloseComponent();
            }
            if (!isInit)
            {
                return;
            }
            // A callback built from a null Action and passed to all three header events, so this
            // page attaches no handler to them.
            var noAction = EventCallback.Factory.Create<bool>(this, default(Action));

            builder.OpenElement(2, "body");
            builder.AddAttribute(3, "class", "home");
            builder.AddMarkupContent(4, "<div data-testid=\"tea-img\" class=\"se-pre-con\" style=\"display:none\"></div>\n        <div class=\"header-spacer\"></div>\n\n        ");

            builder.OpenComponent<HeaderComponent>(5);
            // Empty unless a logged-in member name was found in local storage.
            builder.AddAttribute(6, "UserName", loggedInUserName);
            builder.AddAttribute(7, "OperationSetup", operationSetup);
            builder.AddAttribute(8, "CustomerOrder", customerOrder);
            builder.AddAttribute(9, "ProcessTime", processTime);
            builder.AddAttribute(10, "RewardMenuShow", noAction);
            builder.AddAttribute(11, "CustomerLoginEvent", noAction);
            builder.AddAttribute(12, "PromotionEvent", noAction);
            builder.CloseComponent();
            builder.AddMarkupContent(13, "\n\n        ");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "middle-block");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "terms_block");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "container");
            if (privacyPolicy)
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "alnera-pdf");
                builder.OpenElement(22, "iframe");
                // Same URL that was checked for existence during loading.
                builder.AddAttribute(23, "src", amazonURL + "/Web/Privacy.pdf");
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(24, "h4");
                // Shown when the PDF was not found, pointing the visitor to the restaurant by
                // phone.
                builder.AddContent(25, commonMsg);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(26, "\n        ");

            builder.OpenComponent<FooterComponent>(27);
            builder.CloseComponent();
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                displaySpinner = true;
                processTime = await localSetupDataService.GetAllSetupData();
                string operationInfo = await localStorage.GetItemAsync<string>("OperationSetup");
                operationSetup = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationSetup>(operationInfo);
                string getAmazonS3URI = await localStorage.GetItemAsStringAsync("AmazonURL");
                // Example: with no stored URL and Repository "R", amazonURL becomes "R" and is
                // saved. With a stored "S", amazonURL is "S" whatever the Repository is. If both
                // are empty, amazonURL stays null and the checked URL is just "/Web/Privacy.pdf".
                if (string.IsNullOrEmpty(getAmazonS3URI) && !string.IsNullOrEmpty(operationSetup.Repository))
                {
                    amazonURL = operationSetup.Repository;
                    await localStorage.SetItemAsStringAsync("AmazonURL", operationSetup.Repository);
                }
                else if (!string.IsNullOrEmpty(getAmazonS3URI))
                {
                    amazonURL = getAmazonS3URI;
                }
                string customerId = await localStorage.GetItemAsync<string>("CustomerId");
                string loggedInTime = await localStorage.GetItemAsync<string>("LoggedInTime");
                string userName = await localStorage.GetItemAsync<string>("LoginMemberName");
                // The name shows only if it is not blank and the customer id is not "-1"; a
                // missing (null) customer id still passes this check.
                if (!string.IsNullOrWhiteSpace(userName) && customerId != "-1")
                {
                    loggedInUserName = userName;
                }
                // The cart comes from session storage, so it is per browser tab; without one, the
                // empty CustomerOrder set at construction is passed to the header.
                string cartInfo = await sessionStorage.GetItemAsync<string>("CustomerOrder");
                if (!string.IsNullOrEmpty(cartInfo))
                {
                    customerOrder = cartService.GetCustomerOrderDeserializeObj(cartInfo);
                }
                privacyPolicy = await AmazonS3Service.CheckURLExist(amazonURL + "/Web/Privacy.pdf");
                displaySpinner = false;
                // With isInit true and the spinner off, the next render shows the header, content
                // and footer instead of the loader.
                isInit = true;
                StateHasChanged();
                // Invoked after the re-render has been requested; the returned string is not used.
                await JsRuntime.InvokeAsync<string>("HeaderSpaceScript");

            }
            
        }
        
    }
}
