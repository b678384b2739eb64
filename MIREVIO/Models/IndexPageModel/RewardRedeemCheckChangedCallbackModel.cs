using MIREVIO.Model.Models.Reward;

namespace MIREVIO.Models.IndexPageModel
{
    public class RewardRedeemCheckChangedCallbackModel
    {
        public UserReward UserReward { get; set; }
        public int I { get; set; }
        public bool IsRedeemed { get; set; }
    }
}
