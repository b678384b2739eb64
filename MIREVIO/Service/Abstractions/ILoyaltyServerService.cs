using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Model.Models.User;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.LoyaltyServerService"/>, as the pages and components call them.
    /// </summary>
    public interface ILoyaltyServerService
    {
        Task<List<UserReward>?> GetUserRewards(string accountNo, OperationSetup operationSetup, string email);
        Task<LoyaltyServerUserRewardResponse?> UpdateLoyaltyServerUser(UpdateUser updateUser, OperationSetup operationSetup = null);
    }
}
