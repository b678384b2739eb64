/*
 * Holds the per-instance state of the menu item customization component: modal, backdrop,
 * search-box and removal flags, a price timer with its display flag, coupon and reward objects,
 * and counters for points and selected coupon options.
 */
using Blazored.LocalStorage;
using MIREVIO.Model.Models.Common;
using MIREVIO.Model.Models.Config;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Promotions;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Model.Models.User;
using MIREVIO.Service.MenuService;
using MIREVIO.Service.PaymentService;
using MIREVIO.Service.RewardService;
using MIREVIO.Service.UtilityService;
using MIREVIO.Service.VoucherService;
using Microsoft.AspNetCore.Components;
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components.Web;
using System.Timers;

namespace MIREVIO.Components
{
    public partial class NewMenuItemCustomizationComponent : ComponentBase
    {
        bool isModalShow = false;
        public ValidateCouponOption validateCouponOption = new ValidateCouponOption();
        UserReward userRewardObj = new UserReward();
        /// <summary>
        /// Unlike the objects above it, this starts as null, so reads must allow for null until it
        /// is assigned.
        /// </summary>
        ChoosenHalfAndHalfSauceAndCheeseModel choosenHalfAndHalfSauceAndCheeseModel = null;

        bool showBackdrop = false;
        bool isInsideMainContentBlock = false;
        bool isRemoveOptionClicked = false;
        bool isInSearchBox = false;
        /// <summary>
        /// With no initialiser, the timer stays null until one is created.
        /// </summary>
        System.Threading.Timer priceTimer;
        bool showPrice = false;
        int halfAndHalfAccordian = 0;
        int itemPointsVal = 0;
        /// <summary>
        /// These two flags have no initialiser, so they start false like the others.
        /// </summary>
        bool isRewardCouponApplied;
        bool isParmTwistPointItem;
        int selectedCouponNumberOfOptions = 0;
        bool isSauceOrCheeseChange = false;

        bool isOptionAsMenuItemCustomizationOpen = false;
        /// <summary>
        /// Without an initialiser this starts at 0.
        /// </summary>
        int optionAsMenuItemChoosenSection;
    }
}
