/*
 * Shows the page visitors see when online ordering is unavailable. Until the first render has
 * finished, it shows a loader. After that it shows the restaurant logo and a message with the
 * phone number. The setup record is read as JSON from browser local storage under "OperationSetup"
 * in OnAfterRenderAsync. The component then sets isInit and calls StateHasChanged, so
 * BuildRenderTree runs again with the loaded data.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MIREVIO.Service.Abstractions;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Components;
using Microsoft.JSInterop;
using Blazored.LocalStorage;

namespace MIREVIO.Pages
{
    [Route("/out-of-service")]
    public class OutOfServices : ComponentBase
    {
        [Inject] ILocalSetupDataService localSetupDataService { get; set; }
        [Inject] IJSRuntime JsRuntime { get; set; }
        [Inject] ILocalStorageService localStorage { get; set; }

        /// <summary>
        /// Stays false until the stored setup has been read; while false, rendering stops right
        /// after the loader.
        /// </summary>
        bool isInit = false;
        /// <summary>
        /// Replaced on the first render by the object deserialized from local storage;
        /// BuildRenderTree still null-checks it before use.
        /// </summary>
        private OperationSetup operationSetup = new OperationSetup();
        bool displaySpinner = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<link rel=\"stylesheet\" href=\"./css/out-of-service.css\">");
            // On the first pass isInit is false, so loading is true and the method returns early,
            // emitting only the stylesheet and the loader.
            bool loading = displaySpinner || !isInit;
            if (loading)
            {
                builder.OpenComponent<LoaderComponent>(1);
                builder.AddAttribute(2, "isDisplaySpinner", loading);
                builder.CloseComponent();
            }
            if (!isInit)
            {
                return;
            }
            // The body element is opened even when Repository is null, so a setup without a
            // repository renders an empty body.
            builder.OpenElement(3, "body");
            if (operationSetup != null && operationSetup.Repository != null)
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "um-block");
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "vertical-middle");

                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "site-logo");
                builder.OpenElement(10, "img");
                // The logo path is the Repository base followed by "/Web/logo.png", so the image
                // is served from the repository rather than the app.
                builder.AddAttribute(11, "src", $"{operationSetup.Repository}/Web/logo.png");
                builder.AddAttribute(12, "alt", "ValviRelPosOnline");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(13, "\n                    ");

                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "maintanance-img");
                builder.AddMarkupContent(16, "<img src=\"/images/out-of-service.svg\">\n                        ");
                builder.OpenElement(17, "h2");
                builder.AddContent(18, "The store is currently not accepting online orders at this time. Please contact the restaurant at ");
                builder.OpenElement(19, "a");
                builder.AddAttribute(20, "href", "/");
                // The anchor text is the restaurant phone number from the loaded setup.
                builder.AddContent(21, operationSetup?.PhoneNumber);
                builder.CloseElement();
                builder.AddContent(22, " for more information.");
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Guarded by firstRender so local storage is read once, not after every re-render that
            // StateHasChanged causes.
            if (firstRender)
            {
                displaySpinner = true;
                string operationInfo = await localStorage.GetItemAsync<string>("OperationSetup");
                operationSetup = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationSetup>(operationInfo);
                displaySpinner = false;
                // Setting isInit before StateHasChanged makes the next render skip the loader and
                // show the message.
                isInit = true;
                StateHasChanged();
            }
           
        }
        
    }
}
