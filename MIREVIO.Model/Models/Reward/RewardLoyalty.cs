/*
 * Holds the data exchanged with a loyalty server and a POS customer service: point balances, a
 * member's rewards, login and registration requests and their responses, and the discount a
 * redeemed reward or coupon applies. The user-reward lookup and registration requests default
 * their strings to empty. Several requests set fixed values such as Source 1, DeviceType "1",
 * opt-ins true and storeId "1". UserReward derives two read-only values from its stored ones on
 * every read.
 */
using System.Collections.Generic;
using MIREVIO.Model.Models.Cart;

namespace MIREVIO.Model.Models.Reward
{
    public class RewardGetBalance
    {
        public List<GetBalance> RewardBalances { get; set; }

        /// <summary>
        /// The list starts empty, so a balance result built in code can be appended to without a
        /// null check.
        /// </summary>
        public RewardGetBalance()
        {
            RewardBalances = new List<GetBalance>();
        }
    }
    public class GetBalance
    {
        public string name { get; set; }
        public int loyaltyPointBalance { get; set; }
        public int loyaltyProgramType { get; set; }
        public int loyaltyProgramId { get; set; }
        public string message { get; set; }
        public bool isMiscellaneous { get; set; }
        public int rewardType { get; set; }
        public bool visibleToEndUser { get; set; }
    }

    public class UserReward
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int LoyaltyProgramId { get; set; }
        public string desc { get; set; }
        /// <summary>
        /// Nullable, so a reward with no monetary value is distinguishable from one worth 0.
        /// </summary>
        public double? Value { get; set; }
        public string Expires { get; set; }
        public int Points { get; set; }
        public int RewardType { get; set; }
        public bool IsRedeemed { get; set; }
        public bool IsRemoved { get; set; }
        //Both Purchase and Redeemable Points User Can Gain
        public bool IsBothShow { get { return RewardType == 3; } }
        public int UsedPoints { get; set; }
        /// <summary>
        /// Derived on each read, for example Points 500 and UsedPoints 120 give 380; nothing bounds
        /// it, so UsedPoints above Points gives a negative number.
        /// </summary>
        public int RemainingPoints { get { return Points - UsedPoints; } }
        public int LoyaltyPointBalance { get; set; }
        public string LoyaltyMessage { get; set; }
    }

    public class LoyaltyServerUserRewardRequest
    {
        public string LastName { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string Phone { get; set; } = string.Empty;
        public string AccountNo { get; set; } = string.Empty;

        //1 for POS and 2 for Web
        public int Source { get; set; } = 1;
    }

    public class LoyaltyServerUserRewardResponse
    {
        public int Status { get; set; }
        public string ErrorMessage { get; set; }
        public string AccountNo { get; set; }
        public List<UserReward> Rewards { get; set; }

        /// <summary>
        /// Rewards starts as an empty list, so a response built in code has a list to add to until
        /// something assigns null.
        /// </summary>
        public LoyaltyServerUserRewardResponse()
        {
            Rewards = new List<UserReward>();

        }
    }

    public class LoyaltyServerLoginRequest
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string RestaurantChainId { get; set; }
    }

    public class LoyaltyServerResponse
    {
        public int Status { get; set; }
        /// <summary>
        /// Typed as object, so code reading it must check its runtime type before treating it as
        /// text.
        /// </summary>
        public object? ErrorMessage { get; set; }
        public string? Token { get; set; }
        public string? ExpiresAt { get; set; }
        public string? ChainName { get; set; }
        public string? RestaurantChainId { get; set; }
        public bool IsPasswordChangeRequired { get; set; }
        public bool IsEmailVerified { get; set; }
    }

    public class LoyaltyServerUserRewardRegistrationRequest
    {
        public string Email { get; set; } = string.Empty;
        public string FirstName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string NickName { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string Phone { get; set; } = string.Empty;
        public string RestaurantChainId { get; set; } = string.Empty;
        public string BirthDate { get; set; } = string.Empty;
        public string SpecialDay { get; set; } = string.Empty;
        public string SpecialDate { get; set; } = string.Empty;
        public string Zipcode { get; set; } = string.Empty;
        public string ReferralCode { get; set; } = string.Empty;
        public string DeviceType { get; set; } = "1";
        public string Os { get; set; } = string.Empty;
        public string AppVersion { get; set; } = string.Empty;
        public string AppLastUpdated { get; set; } = string.Empty;
        /// <summary>
        /// Both opt-ins default to true, so a registration opts in to email and SMS unless the
        /// caller sets them false.
        /// </summary>
        public bool OptedForEmail { get; set; } = true;
        public bool OptedForSMS { get; set; } = true;
        public bool DownloadedTheApp { get; set; }
        public bool IsPasswordChangeRequired { get; set; }
        public int ChainMembershipId { get; set; }
    }

    public class LoyaltyDiscount
    {
        /// <summary>
        /// Both amounts are nullable, so a missing point redemption is null rather than 0;
        /// couponInfo resolves through the Cart import, not to the save-order CouponInfo.
        /// </summary>
        public double? UsedPoints { get; set; }
        public double? PointDiscount { get; set; }
        public int RewardProgramId { get; set; }
        public CouponInfo? couponInfo { get; set; }

    }

    public class LoyaltyDiscountType
    {
        public int key { get; set; }
        public int RewardType { get; set; }
        /// <summary>
        /// Holds its own RewardType next to objReward, and this class does not keep the two in
        /// step.
        /// </summary>
        public UserReward objReward { get; set; }
    }

    public class LoyaltyChainMember
    {
        public int id { get; set; }
        public string restaurantChainName { get; set; }
        public string restaurantChainId { get; set; }
        public string friendlyName { get; set; }
        public LoyaltyChainMemberSetting setting { get; set; }
    }

    public class LoyaltyChainMemberSetting
    {
        public string logo { get; set; }
        public int rewardsAvailableTime { get; set; }
        public string androidAppUrl { get; set; }
        public string iPhoneAppUrl { get; set; }
        /// <summary>
        /// These settings are typed as object, so their values carry no compile-time type and must
        /// be checked before use.
        /// </summary>
        public object smtpHost { get; set; }
        public object emailFrom { get; set; }
        public object smtpPort { get; set; }
        public object password { get; set; }
        public object displayName { get; set; }
        public bool hideOptIns { get; set; }
        public object loyaltyWebAppLogoRedirectURL { get; set; }
        public object loyaltyWebAppRegistrationEmailSMSConsentMessage { get; set; }
    }

    public class UpdatePOSCustomerRequest
    {
        public string customerId { get; set; }
        public string estbId { get; set; }
        public string customerIdForStore { get; set; }
        /// <summary>
        /// storeId defaults to the string 1, as in POSCustomerRequest; customerId and estbId have
        /// no default and stay null until set.
        /// </summary>
        public string storeId { get; set; } = "1";
    }

    public class UpdatePOSCustomerResponse
    {
        public string message { get; set; }
        public string id { get; set; }
    }


    public class POSCustomerRequest
    {
        public string customerId { get; set; }
        public string estbId { get; set; }
        public string storeId { get; set; } = "1";
    }

    public class POSCustomerResponse
    {
        public string message { get; set; }
        public bool status { get; set; }
    }
}
