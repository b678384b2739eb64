/*
 * Redirects without rendering content of its own. On the first render it loads the setup data and
 * reads the operation setup from local storage. If AllowStartMyOrder is "1", it navigates to a
 * dine-in start-order route whose last segment is "qr_" followed by ten random digits. Otherwise
 * it forces a full reload of the site root.
 */
using Microsoft.AspNetCore.Components;
using MIREVIO.Service.Abstractions;
using MIREVIO.Model.Models.ProcessTime;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.Reservation;
using Blazored.LocalStorage;

namespace MIREVIO.Pages
{
    [Route("/start-my-order")]
    public class StartMyOrder : ComponentBase
    {
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] ILocalSetupDataService localSetupDataService { get; set; }
        [Inject] ILocalStorageService localStorage { get; set; }
        private OperationSetup operationSetup = new OperationSetup();
        private ProcessTimes processTime = new ProcessTimes();
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
          

        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            if (firstRender)
            {
                processTime = await localSetupDataService.GetAllSetupData();
                string operationInfo = await localStorage.GetItemAsync<string>("OperationSetup");
                operationSetup = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationSetup>(operationInfo);
                //AllowStartMyOrder
                if (operationSetup.AllowStartMyOrder == "1")
                {
                    // Example target: "/start_order/DineIn/qr_0381746592", with the digits varying
                    // per visit.
                    NavigationManager.NavigateTo($"/start_order/DineIn/qr_{RandomDigits(10)}");

                }
                else
                {
                    // forceLoad true makes the browser reload the root page from the server
                    // instead of routing inside the app.
                    NavigationManager.NavigateTo($"/", true);
                }
            }
        }
        /// <summary>
        /// Each iteration appends one digit from Next(10), which is 0 to 9. A length of 10 gives a
        /// ten-character string that may start with zero, and a length of 0 returns the empty
        /// string.
        /// </summary>
        private string RandomDigits(int length)
        {
            var random = new Random();
            string s = string.Empty;
            for (int i = 0; i < length; i++)
                s = String.Concat(s, random.Next(10).ToString());
            return s;
        }
        
    }
}
