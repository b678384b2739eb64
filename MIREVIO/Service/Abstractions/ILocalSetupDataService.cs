using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.MenuCategoryItem;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.ProcessTime;
using MIREVIO.Model.Models.Promotions;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.LocalSetupDataService"/>, as the pages and components call them.
    /// </summary>
    public interface ILocalSetupDataService
    {
        Task<ProcessTimes> GetAllSetupData();
        Task GetMenuSetupData(bool isRefresh);
    }
}
