using MIREVIO.Model.Models;
using MIREVIO.Model.Models.Promotions;
using MIREVIO.Model.Models.Menu;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.SuggestiveSellService"/>, as the pages and components call them.
    /// </summary>
    public interface ISuggestSellService
    {
        Task<Suggestions> GetSuggestSell();
        ValidateCoupon SetSuggestSell(string orderItemId, Suggestions suggestions, MenuSetup menu, bool isOrderSuggest);
        ValidateCoupon processItems(List<Suggest> suggests, MenuSetup menu);
        ValidateCouponOption SetItem(Suggest suggest, MenuSetup menu);
    }
}
