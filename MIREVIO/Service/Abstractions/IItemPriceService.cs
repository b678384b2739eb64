using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Pricing;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.ItemPriceService"/>, as the pages and components call them.
    /// </summary>
    public interface IItemPriceService
    {
        Task<ItemPriceResponse?> GetItemPrice(OptionItem optionItem, string requestData = "");
        OptionItem SetOptionItem(CustomizeMenuModel menuModel, string orderType, string orderPeriod, bool optionAsMenuItem, CustomizeMenuModel? holdMenuModel, bool isHalfMoonOptionDisplay = false);
    }
}
