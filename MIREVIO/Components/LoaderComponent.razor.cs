/*
 * On the component's first render, reads the "OperationSetup" JSON from local storage,
 * deserializes it, and settles a repository URL. A value already cached under "AmazonURL" wins;
 * otherwise the setup's Repository is used and written back to that key. The spinner parameters
 * control display, backdrop and message text. StateHasChanged then re-renders with the loaded
 * values.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace MIREVIO.Components;

public partial class LoaderComponent : ComponentBase
{
    [Parameter]
    public bool isDisplaySpinner { get; set; }

    [Parameter]
    public bool isBackdropSpinner { get; set; }
    [Parameter]
    public string SpinnerMessage { get; set; } = "Please wait";
    private MIREVIO.Model.Models.OperationSetup.OperationSetup operationSetup = new MIREVIO.Model.Models.OperationSetup.OperationSetup();
    [Inject]
    private Blazored.SessionStorage.ISessionStorageService sessionStorage { get; set; } = null!;
    [Inject]
    private Blazored.LocalStorage.ILocalStorageService localStorage { get; set; } = null!;
    private string amazonURL { get; set; }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Limited to the first render, so storage is read once per component instance.
        if (firstRender)
        {
            string operationSetupString = await localStorage.GetItemAsync<string>("OperationSetup");

            if (operationSetupString != null)
            {
                operationSetup = Newtonsoft.Json.JsonConvert.DeserializeObject<MIREVIO.Model.Models.OperationSetup.OperationSetup>(operationSetupString);

                string amazonUrlString = await localStorage.GetItemAsStringAsync("AmazonURL");
                // With no cached URL but a non-empty Repository, the Repository is adopted and
                // cached, so later loads take the else-if branch; if both are empty, amazonURL
                // stays null.
                if (string.IsNullOrEmpty(amazonUrlString) && (!string.IsNullOrEmpty(operationSetup.Repository)))
                {
                    amazonURL = operationSetup.Repository;
                    await localStorage.SetItemAsStringAsync("AmazonURL", operationSetup.Repository);
                }

                else if (!string.IsNullOrEmpty(amazonUrlString))
                {
                    amazonURL = amazonUrlString;
                }
            }
            // Values set after rendering are not shown until a re-render is requested.
            StateHasChanged();
        }
    }
}
