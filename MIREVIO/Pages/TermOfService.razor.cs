/*
 * Renders the terms page by loading everything in the first OnAfterRenderAsync pass and only then
 * setting isInit, so BuildRenderTree shows just the loader until the data is ready. That pass
 * takes setup data and the operation setup from local storage, picks the PDF base URL from the
 * cached value or the setup Repository, reads the member name and the cart, and checks whether
 * each of two PDFs exists. The two check results pick the content: one or both iframes, or the
 * contact message. The header gets the loaded objects, and the footer closes the page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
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
    /// <summary>
    /// Terms page that can show the store terms and the Alnera terms one after the other, or the
    /// contact message when neither PDF is found.
    /// </summary>
    [Route("/terms-of-service")]
    public class TermOfService : ComponentBase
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
        private string amazonURL { get; set; }
        private OperationSetup operationSetup = new OperationSetup();
        private ProcessTimes processTime = new ProcessTimes();
        private CustomerOrder customerOrder = new CustomerOrder();
        private string loggedInUserName = "";
        private string showTermContainer = "none";
        string iframeLoaded = string.Empty;
        private int iframeLoadCount { get; set; }
        bool isInit = false;
        /// <summary>
        /// Built at render time from the deserialized operationSetup, joining the constant and the
        /// phone number with one space.
        /// </summary>
        private string commonMsg { get { return MIREVIO.Service.CommonConstant.ErrorRestaturantContactMsg+" " + operationSetup.PhoneNumber; } }
        bool displaySpinner = false;
        /// <summary>
        /// Both flags stay false until their checks finish, which means the message branch is the
        /// default.
        /// </summary>
        bool storeTermsAndCondition = false;
        bool alneraTermsAndCondition = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The loader shows while loading is still running or before the first load has
            // finished; the same value is passed in as isDisplaySpinner.
            bool loading = displaySpinner || !isInit;
            if (loading)
            {
                builder.OpenComponent<LoaderComponent>(0);
                builder.AddAttribute(1, "isDisplaySpinner", loading);
                builder.CloseComponent();
            }
            // Stopping here keeps the header and commonMsg from being built with the default
            // objects created by the field initialisers.
            if (!isInit)
            {
                return;
            }
            // A callback built on a null delegate, shared by the three header events, so raising
            // any of them does nothing here.
            var noAction = EventCallback.Factory.Create<bool>(this, default(Action));

            // Each branch below uses its own sequence numbers (20–21 for the message, 22–31 for
            // the iframes), so Blazor's diff can tell the branches apart when the flags change.
            builder.OpenElement(2, "body");
            builder.AddAttribute(3, "class", "home");
            builder.AddMarkupContent(4, "<div data-testid=\"tea-img\" class=\"se-pre-con\" style=\"display:none\"></div>\n        <div class=\"header-spacer\"></div>\n\n        ");

            builder.OpenComponent<HeaderComponent>(5);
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
            // The message appears only when both checks are false; if either file exists, only the
            // found files render.
            if (!storeTermsAndCondition && !alneraTermsAndCondition)
            {
                builder.OpenElement(20, "h4");
                builder.AddContent(21, commonMsg);
                builder.CloseElement();
            }
            else
            {
                // Both checks can pass, and then the store terms render above the Alnera terms.
                if (storeTermsAndCondition)
                {
                    builder.OpenElement(22, "div");
                    builder.AddAttribute(23, "class", "terms-pdf");
                    builder.OpenElement(24, "iframe");
                    builder.AddAttribute(25, "id", "terms-pdf-iframe");
                    // The two iframes have fixed ids, so only one instance of each can be on the
                    // page at a time.
                    builder.AddAttribute(26, "src", amazonURL + "/Web/Terms.pdf");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                if (alneraTermsAndCondition)
                {
                    builder.OpenElement(27, "div");
                    builder.AddAttribute(28, "class", "alnera-pdf");
                    builder.OpenElement(29, "iframe");
                    builder.AddAttribute(30, "id", "alnera-pdf-iframe");
                    // With base B this gives B/Web/Alnera_terms.pdf, the same path string that was
                    // checked in OnAfterRenderAsync.
                    builder.AddAttribute(31, "src", amazonURL + "/Web/Alnera_terms.pdf");
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(32, "\n        ");

            // The footer sits inside body, after the three nested divs have been closed.
            builder.OpenComponent<FooterComponent>(33);
            builder.CloseComponent();
            // Closes the body element opened with sequence number 2.
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Set before the first await, so any render that happens during the loads still
                // shows the loader.
                displaySpinner = true;
                // Replaces the empty ProcessTimes; the result goes to the header as ProcessTime.
                processTime = await localSetupDataService.GetAllSetupData();
                string operationInfo = await localStorage.GetItemAsync<string>("OperationSetup");                
                // The stored JSON replaces the default setup; its Repository feeds the URL choice
                // below, and its PhoneNumber feeds commonMsg.
                operationSetup = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationSetup>(operationInfo);
                string getAmazonS3URI = await localStorage.GetItemAsStringAsync("AmazonURL");
                // The cached "AmazonURL" takes priority over the setup Repository, the same rule
                // as the privacy page, so both pages build PDF URLs from the same base.
                if (string.IsNullOrEmpty(getAmazonS3URI) && !string.IsNullOrEmpty(operationSetup.Repository))
                {
                    // When the cache is empty and Repository is empty too, neither branch runs and
                    // amazonURL stays null, so each check path starts at "/Web/".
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
                // A stored name is shown only if it is not blank and the stored customer id is not
                // "-1"; otherwise the header gets the empty string.
                if (!string.IsNullOrWhiteSpace(userName) && customerId != "-1")
                {                    
                    loggedInUserName = userName;
                }
                // The cart comes from session storage, not local storage, so it lasts only for the
                // browser session; an empty value keeps the new CustomerOrder.
                string cartInfo = await sessionStorage.GetItemAsync<string>("CustomerOrder");
                if (!string.IsNullOrEmpty(cartInfo))
                {
                    customerOrder = cartService.GetCustomerOrderDeserializeObj(cartInfo);
                }
                // Each check is caught on its own, so a failure for one file still lets the other
                // show, and the page still leaves the loader.
                try
                {
                    storeTermsAndCondition = await AmazonS3Service.CheckURLExist(amazonURL + "/Web/Terms.pdf");
                }
                catch
                {
                    // Any exception from the check counts as the file not being found.
                    storeTermsAndCondition = false;
                }

                try
                {
                    alneraTermsAndCondition = await AmazonS3Service.CheckURLExist(amazonURL + "/Web/Alnera_terms.pdf");
                }
                catch
                {
                    alneraTermsAndCondition = false;
                }
                // Flags are cleared and set only after both checks finish, so the first full
                // render already knows which PDFs to show.
                displaySpinner = false;
                isInit = true;
                // Needed because completing OnAfterRenderAsync does not re-render by itself; this
                // render is the first one past the loader.
                StateHasChanged();
                // The string result of the script call is discarded.
                await JsRuntime.InvokeAsync<string>("HeaderSpaceScript");

            }
            
        }
       
        /// <summary>
        /// Handles an iframe progress event by revealing the terms container; showTermContainer
        /// starts as "none".
        /// </summary>
        private void IFrameLoaded(ProgressEventArgs e)
        {
            
            // Any progress event sets the display value to "block", whichever iframe raised it.
            showTermContainer = "block";
        }
        
    }
}
