/*
 * Renders a restaurant menu page as a Blazor component by building its render tree by hand: a row
 * of action buttons, a sticky category bar with a popup list, and sections for rewards, promotions
 * and menu items. All data comes in through parameters from a parent page. User actions go back
 * out by packing arguments into callback models and invoking EventCallbacks, and a few clicks call
 * named JavaScript functions or navigate. Two sources of menu data are supported, chosen by
 * isMenuSetupAlreadyLoaded, and the navigation and section renderers make the same choice so that
 * anchor hrefs match section ids. The only private state is the popup class and the rewards-view
 * flag, and both decide what the next render shows.
 */
using Coupon = MIREVIO.Model.Models.Promotions.Coupon;
using IndexPageModel = MIREVIO.Models.IndexPageModel;
using Blazored.SessionStorage;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.MenuCategoryItem;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.Promotions;
using MIREVIO.Model.Models.Reservation;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Service.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Text.RegularExpressions;
using MIREVIO.Models;
using Category = MIREVIO.Model.Models.Menu.Category;
using Item = MIREVIO.Model.Models.Menu.Item;

namespace MIREVIO.Components
{
    /// <summary>
    /// Loads no menu data of its own. It reads its parameters while rendering, and the only
    /// parameter it reassigns is customerOrder, which the cancel-reservation handler replaces and
    /// edits.
    /// </summary>
    public class DisplayMenuComponent : ComponentBase
    {
        /// <summary>
        /// Used only by the cancel-reservation handler, which reads and writes the order as a
        /// serialized string under the "CustomerOrder" key.
        /// </summary>
        [Inject]
        private ISessionStorageService sessionStorage { get; set; }
        /// <summary>
        /// Converts the customer order between its object form and the string kept in session
        /// storage, in both directions.
        /// </summary>
        [Inject]
        private ICartService cartService { get; set; }
        /// <summary>
        /// Calls page-level JavaScript functions by name to move the highlight in the category bar
        /// and to run menu scripts after a popup link is clicked.
        /// </summary>
        [Inject]
        private IJSRuntime JsRuntime { get; set; }
        /// <summary>
        /// Used for client-side navigation to the reservations route.
        /// </summary>
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        /// <summary>
        /// Holds the whole class attribute of the category popup div and is applied on every
        /// render. It starts with the closed value, so the popup is hidden until the menu icon is
        /// clicked.
        /// </summary>
        private string menuPopUpShow = "navigation-pop";

        /// <summary>
        /// Characters stripped from category names when building anchor ids for the section links.
        /// </summary>
        private static readonly Regex SpecialCharactersRegex = new Regex("[*'\",_&#^@-]");

        //Page Level Parameters
        [Parameter]
        public bool isDisplayMenuPage { get; set; }
        /// <summary>
        /// Supplies the flags PromoAsCategory, PromoCategoryOnTop, Reservation and
        /// HideStartingAtPrice, each compared with the strings "0" or "1". The button row in
        /// BuildRenderTree reads it without a null check, so it has to be set by the time isInit
        /// becomes true.
        /// </summary>
        [Parameter]
        public OperationSetup operationSetup { get; set; }
        /// <summary>
        /// Used when isMenuSetupAlreadyLoaded is true. Each category's items are the entries of
        /// categoryItems whose ParentId equals the category's MenuCategoryId.
        /// </summary>
        [Parameter]
        public List<Category> categories { get; set; }
        /// <summary>
        /// The flat item list for the categories parameter. Navigation counts, section filtering
        /// and item cards all select from it by ParentId.
        /// </summary>
        [Parameter]
        public List<Item> categoryItems { get; set; }
        /// <summary>
        /// Used when isMenuSetupAlreadyLoaded is false. Here each category carries its own items in
        /// ItemList.Item, so there is no separate item list.
        /// </summary>
        [Parameter]
        public MenuCategorySetup menuCategorySetup { get; set; }
        /// <summary>
        /// Item ids that are rendered as "Not Available". It may be null, or have a null Item list,
        /// and both cases mean no item is excluded.
        /// </summary>
        [Parameter]
        public MenuExclusions notAvailableMenuItems { get; set; }
        /// <summary>
        /// Read for OrderType when choosing prices, and for OrderDate, OrderTime and
        /// IsReservationOrder when deciding which reservation button to show.
        /// </summary>
        [Parameter]
        public CustomerOrder customerOrder { get; set; }
        [Parameter]
        public bool IsPageLoad { get; set; }
        /// <summary>
        /// Gate for all rendering. While it is false, BuildRenderTree returns before emitting
        /// anything.
        /// </summary>
        [Parameter]
        public bool isInit { get; set; }
        /// <summary>
        /// Shows the Rewards button in the category bar and allows the rewards section to render
        /// once that button has been clicked.
        /// </summary>
        [Parameter]
        public bool isUserRewardExist { get; set; }
        /// <summary>
        /// The promotion cards and the count shown next to the Promotions links. Only the button
        /// row checks it for null.
        /// </summary>
        [Parameter]
        public List<Coupon>? coupons { get; set; }
        /// <summary>
        /// Selects the data source for both the navigation and the item sections: true uses
        /// categories with categoryItems, false uses menuCategorySetup.
        /// </summary>
        [Parameter]
        public bool isMenuSetupAlreadyLoaded { get; set; }
        /// <summary>
        /// Rewards of the current user. Positions in this list are the indexes passed back through
        /// CheckChanged.
        /// </summary>
        [Parameter]
        public List<UserReward>? userRewards { get; set; }
        /// <summary>
        /// Base address for item and coupon images. Every image path is this value plus "/Web/"
        /// plus the file name.
        /// </summary>
        [Parameter]
        public string amazonURL { get; set; }
        /// <summary>
        /// Adds the "disabled" class to every Add to cart link. The click handler is still attached
        /// and only the class changes.
        /// </summary>
        [Parameter]
        public bool disableAddtoOrderBtn { get; set; }

        /// <summary>
        /// Owned by the parent and toggled through PromotionBtnClick. While it is true, the
        /// category navigation and the item sections are left out and only promotions render.
        /// </summary>
        [Parameter]
        public bool showPromotionAsPage { get; set; }

        /// <summary>
        /// Raised with true after the popup has been switched to its shown class.
        /// </summary>
        [Parameter]
        public EventCallback<bool> MenuPopupClick { get; set; }
        /// <summary>
        /// Receives the reward, its index in userRewards, and whether Redeem (true) or Remove
        /// (false) was clicked.
        /// </summary>
        [Parameter]
        public EventCallback<IndexPageModel.RewardRedeemCheckChangedCallbackModel> CheckChanged { get; set; }
        /// <summary>
        /// Receives the coupon whose card was clicked.
        /// </summary>
        [Parameter]
        public EventCallback<IndexPageModel.CouponClickCallbackModel> CouponClick { get; set; }
        /// <summary>
        /// Receives every item click (overlay, Add to cart and Halves), with flags that tell which
        /// of these it was.
        /// </summary>
        [Parameter]
        public EventCallback<IndexPageModel.CheckAndShowHealthWarningCallbackModel> CheckAndShowHealthWarning { get; set; }
        /// <summary>
        /// Raised with true by the Promotions button and with false by Go To Menu.
        /// </summary>
        [Parameter]
        public EventCallback<bool> PromotionBtnClick { get; set; }

        /// <summary>
        /// Compared with "standard" and "half moon" in ShowHalvesButton. Any other value hides the
        /// Halves button.
        /// </summary>
        [Parameter] public string OptionDisplay { get; set; }
        /// <summary>
        /// Together with OptionDisplay, decides which pizza items get a Halves button.
        /// </summary>
        [Parameter] public bool IsAllowHalfSpecial { get; set; }
        /// <summary>
        /// While true, the menu and promotion sections are hidden and only rewards render.
        /// </summary>
        private bool isUserRewardMenuCategoryClick = false;

        // Event to close the opened-popup
        public void OnMenuPopupCloseClick()
        {
            // Takes effect on the re-render that follows the close link's click, because the
            // handler is bound to this component.
            menuPopUpShow = "navigation-pop";
        }
        // Event to on Promotion button click
        public async Task OnPromotionBtnClick(bool val) { await PromotionBtnClick.InvokeAsync(val); }
        // Event to change view when user click menu link of popup
        public async Task OnMenuPopUpLinkClick()
        {
            // Clearing the flag lets the menu and promotion sections render again. The link's own
            // href then scrolls to the chosen section anchor.
            isUserRewardMenuCategoryClick = false;
            // Calls a page-level JavaScript function by name; that function must exist in the
            // loaded scripts.
            await JsRuntime.InvokeAsync<string>("MenuScripts");
        }
        // Event to highlight the active menu when a top menu category is clicked
        public async Task OnTopMenuCategoryClick(bool isMenuCategory = true)
        {
            //For detech user reward clicked or not
            if (isMenuCategory == true)
            {
                // Returns to the menu view, so promotions and category sections render again on
                // the next pass.
                isUserRewardMenuCategoryClick = false;
                // Passing false marks the rewards view as active and clears the nav highlight
                // through JavaScript. Passing true returns to the menu view and re-highlights the
                // active category.
                await JsRuntime.InvokeAsync<string>("ActiveNavigationMenuSelection");
            }
            else //if user reward clicked then remove active highlight from menu
            {
                // From the next render on, the rewards section replaces the menu and promotion
                // sections until a menu link, category link or promotion click clears the flag.
                isUserRewardMenuCategoryClick = true;
                // Clears the active highlight in the bar, since no category section is showing
                // while rewards are shown.
                await JsRuntime.InvokeAsync<string>("RemoveNavigationMenuSelection");
            }
        }
        /// <summary>
        /// Leaves the rewards view so that promotions and menu sections can render again.
        /// </summary>
        public void PromotionClick()
        {
            isUserRewardMenuCategoryClick = false;
        }
        // Event to change the view when user click menu popup
        public async Task OnMenuPopUpClick()
        {
            // Switches the popup's CSS class to make it visible. OnMenuPopupCloseClick restores
            // the hidden class.
            menuPopUpShow = "navigation-pop show-pop";
            // The parent is told only after the local class has changed, so the popup opens even
            // though this component does not wait on the parent's handling.
            await MenuPopupClick.InvokeAsync(true);
        }
        // Event for check changed
        public async Task OnCheckChanged(UserReward userReward, int i, bool isRedeemed = false)
        {
            // Packs the arguments into the callback model that the parent handles.
            IndexPageModel.RewardRedeemCheckChangedCallbackModel indexPage = new IndexPageModel.RewardRedeemCheckChangedCallbackModel();
            indexPage.UserReward = userReward;
            indexPage.I = i;
            indexPage.IsRedeemed = isRedeemed;
            // The Redeem button passes isRedeemed true and the Remove button passes false, and
            // both pass the reward's position in the unfiltered userRewards list.
            await CheckChanged.InvokeAsync(indexPage);
        }
        // Event for Coupon click
        public async Task OnCouponClick(Coupon coupon)
        {
            IndexPageModel.CouponClickCallbackModel indexPage = new IndexPageModel.CouponClickCallbackModel();
            indexPage.Coupon = coupon;
            // The card's overlay link passes the coupon object from the promotions loop.
            await CouponClick.InvokeAsync(indexPage);
        }
        // Event for Show Health Warning
        public async Task OnCheckAndShowHealthWarning(string menuCategoryId, string menuItemId, bool isCustomize, bool isCoupon, bool isHalfAndHalfPizzaClick, bool itemAvailableForSelectedOrderType)
        {
            IndexPageModel.CheckAndShowHealthWarningCallbackModel indexPage = new IndexPageModel.CheckAndShowHealthWarningCallbackModel();
            indexPage.MenuCategoryId = menuCategoryId;
            indexPage.MenuItemId = menuItemId;
            indexPage.IsCustomize = isCustomize;
            indexPage.IsCoupon = isCoupon;
            indexPage.IsHalfAndHalfPizzaClick = isHalfAndHalfPizzaClick;
            // Flag patterns sent by the item sections: the overlay link sends isCustomize true and
            // halves false, Add to cart sends both false, and Halves sends both true. isCoupon is
            // false in each of these calls.
            await CheckAndShowHealthWarning.InvokeAsync(indexPage);
        }

        [JSInvokable("OnScroll")]
        public async Task OnScroll()
        {
        }
        public void RediretToReservations()
        {
            // Client-side navigation, which keeps the session storage copy of the order available
            // to the reservations page.
            NavigationManager.NavigateTo("/reservations");
        }
        /// <summary>
        /// Takes the copy stored in session storage under "CustomerOrder", if there is one, clears
        /// its reservation and writes it back.
        /// </summary>
        private async Task OnCancelReservationClick()
        {
            // Reads the stored order string. When nothing is stored, the component keeps working
            // on the customerOrder it was given.
            var cartDetails = await sessionStorage.GetItemAsync<string>("CustomerOrder");
            if (!string.IsNullOrEmpty(cartDetails))
            {
                // Replaces the parameter value with the stored copy, so the session version wins
                // over what the parent passed in.
                customerOrder = cartService.GetCustomerOrderDeserializeObj(cartDetails);
            }
            customerOrder.IsReservationOrder = false;
            customerOrder.ReservationModel = new ReservationModel();
            // After the write, the re-render that follows the click finds IsReservationOrder false
            // and shows Reservations in place of Cancel Reservation.
            await sessionStorage.SetItemAsync("CustomerOrder", cartService.GetCustomerOrderserializeObj(customerOrder));
        }

        // Builds the anchor id of a category section from its display name
        private static string GetSectionId(string categoryName)
        {
            // Removes the characters matched by SpecialCharactersRegex, then all spaces. For
            // example, "Fish & Chips" becomes "FishChips" and "Kid's-Meal" becomes "KidsMeal".
            // Names that differ only in these characters produce the same id.
            return SpecialCharactersRegex.Replace(categoryName, string.Empty).Replace(" ", string.Empty);
        }

        // Whether the item is listed in the not available menu items
        private bool IsExcluded(string itemId)
        {
            // Returns false in three cases: the exclusion list is null, its Item list is null, or
            // no entry equals itemId. Any match gives true.
            return notAvailableMenuItems?.Item?.FirstOrDefault(s => s == itemId) != null;
        }

        // Whether the halves button is shown for a pizza item
        private bool ShowHalvesButton(string itemId, string pizzaBaseId)
        {
            // && binds tighter than ||. The button shows in three cases: "standard" with halves
            // allowed, for every item; "half moon" with halves allowed, only for items other than
            // the pizza base; "standard" without halves, only for the base item itself. Any other
            // OptionDisplay value hides it.
            return OptionDisplay == "standard" && IsAllowHalfSpecial
                || (OptionDisplay == "half moon" && IsAllowHalfSpecial && itemId != pizzaBaseId
                    || OptionDisplay == "standard" && !IsAllowHalfSpecial && itemId == pizzaBaseId);
        }

        /// <summary>
        /// Renders nothing until isInit is true. Each sequence number is a fixed constant tied to
        /// one place in the source, and the helper methods continue the same numbering. Blazor's
        /// diffing depends on these numbers staying stable and not being reused, so new elements
        /// need fresh numbers rather than shifted ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The parent can pass data in before isInit. Nothing shows until isInit flips to true
            // and the component renders again.
            if (!isInit)
            {
                return;
            }
            // The spacer comes before the container so the sticky header below has room, and it is
            // emitted as static markup.
            builder.AddMarkupContent(0, "<div class=\"stick-element-spacer\"></div>\n    ");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "container");
            // With PromoAsCategory "0", promotions are reached through buttons here instead of a
            // category section. The whole button row is skipped on the display-only menu page.
            if (operationSetup.PromoAsCategory == "0" && !isDisplayMenuPage)
            {
                // The two nested divs hold the button row. Both are closed right after the
                // reservation branch, whichever buttons were emitted.
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "promotion-rewas-btns");
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "p-r-btns");
                // Go To Menu appears only while the promotions page is showing. It passes false so
                // the parent can switch back to the menu.
                if (showPromotionAsPage)
                {
                    builder.OpenElement(7, "a");
                    builder.AddAttribute(8, "href", "javascript:;");
                    builder.AddAttribute(9, "data-testid", "promotion-btn-false-click");
                    builder.AddAttribute(10, "class", "btn");
                    builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnPromotionBtnClick(false)));
                    builder.AddContent(12, "Go To Menu");
                    builder.CloseElement();
                }
                // The Promotions button needs at least one coupon. With none, there is nothing to
                // show on the promotions page.
                if (coupons != null && coupons.Count > 0)
                {
                    builder.OpenElement(13, "a");
                    builder.AddAttribute(14, "href", "javascript:;");
                    builder.AddAttribute(15, "data-testid", "promotion-btn-true-click");
                    // While the promotions page is showing, the Promotions button carries
                    // disable-btn.
                    builder.AddAttribute(16, "class", "btn sm-btn " + (showPromotionAsPage ? "disable-btn" : ""));
                    builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnPromotionBtnClick(true)));
                    builder.AddContent(18, "Promotions");
                    builder.CloseElement();
                }
                // Reservation "1" turns on the reservation buttons. Any other value omits both.
                if (operationSetup.Reservation == "1")
                {
                    // A DateTime.MinValue date together with an empty time means no order date or
                    // time has been chosen. The reservation buttons appear only in that state.
                    if (customerOrder.OrderDate == DateTime.MinValue && string.IsNullOrEmpty(customerOrder.OrderTime))
                    {
                        // Offers Reservations when no reservation is in progress, and Cancel
                        // Reservation when one is.
                        if (!customerOrder.IsReservationOrder)
                        {
                            // Reservations and Cancel Reservation use different sequence numbers,
                            // so Blazor treats them as distinct elements when the state flips.
                            builder.OpenElement(19, "a");
                            builder.AddAttribute(20, "href", "javascript:;");
                            builder.AddAttribute(21, "data-testid", "reservations-btn-true-click");
                            builder.AddAttribute(22, "class", "btn sm-btn");
                            builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RediretToReservations));
                            builder.AddContent(24, "Reservations");
                            builder.CloseElement();
                        }
                        else
                        {
                            // The inline red background sets the cancel action apart from the
                            // other small buttons.
                            builder.OpenElement(25, "a");
                            builder.AddAttribute(26, "href", "javascript:;");
                            builder.AddAttribute(27, "data-testid", "reservations-cancel-btn-true-click");
                            builder.AddAttribute(28, "style", "background-color:red");
                            builder.AddAttribute(29, "class", "btn sm-btn");
                            builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelReservationClick));
                            builder.AddContent(31, "Cancel Reservation");
                            builder.CloseElement();
                        }
                    }
                }
                builder.CloseElement();
                builder.CloseElement();
            }
            // Closes the container opened above, whichever branch ran.
            builder.CloseElement();
            // Whitespace markup between the container and the sticky section, kept at its own
            // sequence number.
            builder.AddMarkupContent(32, "\n    ");
            // This sticky header div always renders. Only its navigation content is dropped while
            // the promotions page shows, which leaves an empty div.
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "for-stick--section");
            builder.AddAttribute(35, "id", "menuCategoryItemHeader");
            if (!showPromotionAsPage)
            {
                RenderCategoryNavigation(builder);
            }
            builder.CloseElement();
            // Numbering resumes at 146 because RenderCategoryNavigation uses 36 through 145 inside
            // the sticky section. No number is reused in the tree.
            builder.OpenElement(146, "div");
            builder.AddAttribute(147, "class", "product-listing-block");
            builder.OpenElement(148, "div");
            builder.AddAttribute(149, "class", "container");
            // Rewards and top-placed promotions need operationSetup and are never shown on the
            // display-only menu page.
            if (operationSetup != null && !isDisplayMenuPage)
            {
                // The rewards section shows only after the Rewards button sets
                // isUserRewardMenuCategoryClick. Any category or popup click clears that flag
                // again.
                if (isUserRewardExist && isUserRewardMenuCategoryClick)
                {
                    RenderRewards(builder);
                }
                // && binds before ||. Promotions render when they are configured as a top
                // category, or when the promotions page is shown. They never render while the
                // rewards view is active.
                if (operationSetup.PromoAsCategory == "1" && operationSetup.PromoCategoryOnTop == "1" || showPromotionAsPage)
                {
                    if (!isUserRewardMenuCategoryClick)
                    {
                        RenderPromotions(builder);
                    }
                }
            }
            // isMenuSetupAlreadyLoaded chooses the data source: categories with categoryItems, or
            // menuCategorySetup. RenderCategoryNavigation makes the same choice, so the nav hrefs
            // and the section ids come from the same names.
            if (isMenuSetupAlreadyLoaded)
            {
                // The chosen list must be non-null. An empty list renders no item sections, and
                // the promotions check that follows still runs.
                if (categories.Any() && !showPromotionAsPage && !isUserRewardMenuCategoryClick)
                {
                    RenderMenuCategories(builder);
                }
            }
            else if (menuCategorySetup.Category.Any() && !showPromotionAsPage && !isUserRewardMenuCategoryClick)
            {
                // Uses menuCategorySetup.Category, which must be non-null whenever
                // isMenuSetupAlreadyLoaded is false.
                RenderMenuSetupCategories(builder);
            }
            // Promotions configured as the last category follow the others, where the category
            // bar's Promotions link points.
            if (operationSetup != null && !isDisplayMenuPage && operationSetup.PromoAsCategory == "1" && operationSetup.PromoCategoryOnTop == "0" &&
                !showPromotionAsPage && !isUserRewardMenuCategoryClick)
            {
                RenderPromotions(builder);
            }
            // Closes the inner container and then the product-listing-block div, in that order.
            builder.CloseElement();
            builder.CloseElement();
        }

        // Top category bar and category popup
        private void RenderCategoryNavigation(RenderTreeBuilder builder)
        {
            // Nesting from the outside in: spacer, category-menu, container and category-menu-sub.
            // The last holds the Rewards button, the popup icon, the popup with its list, and the
            // horizontal nav list. The five closes at the end of the method match these four divs
            // plus the nav list.
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "abs-spacer");
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "category-menu");
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "container");
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "category-menu-sub");
            if (isUserRewardExist && !isDisplayMenuPage)
            {
                // The #loyalty href scrolls to the reward card that RenderRewards tags with id
                // "loyalty". The click also switches to the rewards view.
                builder.OpenElement(44, "a");
                builder.AddAttribute(45, "href", "#loyalty");
                builder.AddAttribute(46, "data-testid", "top-menu-category-btn-click");
                builder.AddAttribute(47, "class", "btn sm-btn loyalty-btn");
                builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnTopMenuCategoryClick(false)));
                builder.AddContent(49, "Rewards");
                builder.CloseElement();
            }
            builder.OpenElement(50, "a");
            builder.AddAttribute(51, "href", "javascript:;");
            builder.AddAttribute(52, "data-testid", "menu-popup-btn-click");
            builder.AddAttribute(53, "class", "category-menu-icon");
            builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnMenuPopUpClick));
            // Static icon inside the toggle link. Clicking the link runs OnMenuPopUpClick.
            builder.AddMarkupContent(55, "<img src=\"images/list.png\">");
            builder.CloseElement();
            builder.AddMarkupContent(56, "\n                            ");
            builder.OpenElement(57, "div");
            // Receives the current popup class, either closed or "show-pop", on every render.
            builder.AddAttribute(58, "class", menuPopUpShow);
            builder.OpenElement(59, "a");
            builder.AddAttribute(60, "href", "javascript:;");
            builder.AddAttribute(61, "data-testid", "menu-popup-close-btn-click");
            builder.AddAttribute(62, "class", "close-pop");
            builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnMenuPopupCloseClick));
            // Static close icon as inline SVG. Its embedded style block also defines a .disabled
            // rule, the same class name the Add to cart links receive when disableAddtoOrderBtn is
            // set.
            builder.AddMarkupContent(64, "<svg viewBox=\"0 0 32 32\" xmlns=\"http://www.w3.org/2000/svg\"><defs><style>\n                                                .cls-1 {\n                                                    fill: none;\n                                                    stroke: #ffffff;\n                                                    stroke-linecap: round;\n                                                    stroke-linejoin: round;\n                                                    stroke-width: 2px;\n                                                }\n\n                                                .disabled {\n                                                    pointer-events: none;\n                                                    cursor: not-allowed;\n                                                    opacity: 0.65;\n                                                    filter: alpha(opacity=65);\n                                                    -webkit-box-shadow: none;\n                                                    box-shadow: none;\n                                                }\n                                            </style></defs>\n                                        <title></title>\n                                        <g id=\"cross\"><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"7\" y2=\"25\"></line><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"25\" y2=\"7\"></line></g></svg>");
            builder.CloseElement();
            builder.AddMarkupContent(65, "\n                                ");
            // The popup's vertical list: an optional Promotions entry on top, one entry per
            // non-empty category, then an optional Promotions entry at the bottom.
            builder.OpenElement(66, "ul");
            // Promotions are listed before the categories when PromoCategoryOnTop is "1", and
            // after them when it is "0" (below).
            if (operationSetup != null && operationSetup.PromoAsCategory == "1" && operationSetup.PromoCategoryOnTop == "1" && !isDisplayMenuPage)
            {
                builder.OpenElement(67, "li");
                builder.OpenElement(68, "a");
                builder.AddAttribute(69, "href", "#Promotions");
                builder.AddAttribute(70, "data-testid", "menu-popup-link-one-btn-click");
                builder.AddAttribute(71, "class", "navigation__link");
                builder.AddAttribute(72, "data-name", "Promotions");
                builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnMenuPopUpLinkClick));
                builder.AddContent(74, "Promotions");
                builder.OpenElement(75, "span");
                // The count comes from coupons, which must be set whenever promotions are shown as
                // a category.
                builder.AddContent(76, coupons.Count);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            if (isMenuSetupAlreadyLoaded)
            {
                // Null entries in categories are skipped. A category also needs at least one
                // matching item in categoryItems to get an entry.
                foreach (var catrgoryItem in categories)
                {
                    // Only categories with at least one item appear, labeled with that item count.
                    if (catrgoryItem != null && categoryItems.Any(s => s.ParentId == catrgoryItem.MenuCategoryId))
                    {
                        // A second pass over categoryItems counts the matches. With three items
                        // whose ParentId equals the category's id, the span shows 3.
                        int itemCount = categoryItems.Count(s => s.ParentId == catrgoryItem.MenuCategoryId);
                        // "&amp;" is decoded before the name is used both as the label and for the
                        // anchor id. The sections are built the same way, so the href and the
                        // section id match.
                        string categoryName = catrgoryItem.MenuCategoryName.Replace("&amp;", "&");
                        builder.OpenElement(77, "li");
                        builder.OpenElement(78, "a");
                        builder.AddAttribute(79, "href", "#" + GetSectionId(categoryName));
                        builder.AddAttribute(80, "data-testid", "menu-popup-link-two-btn-click");
                        builder.AddAttribute(81, "class", "navigation__link");
                        builder.AddAttribute(82, "data-name", categoryName);
                        builder.AddAttribute(83, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnMenuPopUpLinkClick));
                        builder.AddContent(84, categoryName);
                        builder.OpenElement(85, "span");
                        builder.AddContent(86, itemCount);
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }
            }
            else
            {
                // This path takes the count straight from each category's own item list, with no
                // separate item collection involved.
                foreach (var category in menuCategorySetup.Category)
                {
                    // A missing ItemList or Item list counts as zero items, and the category is
                    // skipped.
                    int itemCount = category.ItemList?.Item?.Count ?? 0;
                    if (itemCount > 0)
                    {
                        string categoryName = category.MenuCategoryName.Replace("&amp;", "&");
                        builder.OpenElement(87, "li");
                        builder.OpenElement(88, "a");
                        builder.AddAttribute(89, "href", "#" + GetSectionId(categoryName));
                        builder.AddAttribute(90, "data-testid", "menu-popup-link-two-btn-click");
                        builder.AddAttribute(91, "class", "navigation__link");
                        builder.AddAttribute(92, "data-name", categoryName);
                        builder.AddAttribute(93, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnMenuPopUpLinkClick));
                        builder.AddContent(94, categoryName);
                        builder.OpenElement(95, "span");
                        builder.AddContent(96, itemCount);
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }
            }
            // Mirrors the top-placed entry with its own sequence numbers and test id, so only one
            // of the two Promotions entries exists for a given setup.
            if (operationSetup != null && operationSetup.PromoAsCategory == "1" && operationSetup.PromoCategoryOnTop == "0" && !isDisplayMenuPage)
            {
                builder.OpenElement(97, "li");
                builder.OpenElement(98, "a");
                builder.AddAttribute(99, "href", "#Promotions");
                builder.AddAttribute(100, "data-testid", "menu-popup-link-three-btn-click");
                builder.AddAttribute(101, "class", "navigation__link");
                builder.AddAttribute(102, "data-name", "Promotions");
                builder.AddAttribute(103, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnMenuPopUpLinkClick));
                builder.AddContent(104, "Promotions");
                builder.OpenElement(105, "span");
                // Shows the coupon count, as the top-placed entry does, so coupons must be set in
                // this configuration as well.
                builder.AddContent(106, coupons.Count);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            // Closes the popup list and then the popup div.
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(107, "\n                            ");
            // The horizontal category bar. Its links carry data-slide numbers and move the active
            // highlight through OnTopMenuCategoryClick.
            builder.OpenElement(108, "ul");
            builder.AddAttribute(109, "class", "navigation");
            // Top-bar slide numbering starts at 1 and is used by a Promotions link shown on top.
            // Categories then count upward from 2. With Promotions on top and three categories the
            // slides are 1, 2, 3, 4. With Promotions at the bottom the categories get 2, 3, 4,
            // Promotions gets 5, and 1 is never used.
            int slide = 1;
            if (operationSetup != null && operationSetup.PromoAsCategory == "1" && operationSetup.PromoCategoryOnTop == "1" && !isDisplayMenuPage)
            {
                builder.OpenElement(110, "li");
                builder.OpenElement(111, "a");
                builder.AddAttribute(112, "href", "#Promotions");
                builder.AddAttribute(113, "class", "navigation__link");
                builder.AddAttribute(114, "data-name", "Promotions");
                // Always 1 here, because no category has been counted yet.
                builder.AddAttribute(115, "data-slide", slide);
                builder.AddAttribute(116, "data-testid", "top-menu-category-one-btn-click");
                builder.AddAttribute(117, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnTopMenuCategoryClick(true)));
                builder.AddContent(118, "Promotions");
                builder.CloseElement();
                builder.CloseElement();
            }
            if (isMenuSetupAlreadyLoaded)
            {
                foreach (var catrgoryItem in categories)
                {
                    if (catrgoryItem != null && categoryItems.Any(s => s.ParentId == catrgoryItem.MenuCategoryId))
                    {
                        // The counter moves up only for categories that render, so skipped empty
                        // categories leave no gaps in the slide numbers.
                        slide++;
                        string categoryName = catrgoryItem.MenuCategoryName.Replace("&amp;", "&");
                        builder.OpenElement(119, "li");
                        builder.OpenElement(120, "a");
                        builder.AddAttribute(121, "href", "#" + GetSectionId(categoryName));
                        builder.AddAttribute(122, "class", "navigation__link");
                        builder.AddAttribute(123, "data-name", categoryName);
                        // The test id uses the decoded name as it is, with spaces and punctuation.
                        // Only the href goes through GetSectionId.
                        builder.AddAttribute(124, "data-testid", "menu-" + categoryName);
                        builder.AddAttribute(125, "data-slide", slide);
                        builder.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnTopMenuCategoryClick(true)));
                        builder.AddContent(127, categoryName);
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }
            }
            else
            {
                foreach (var category in menuCategorySetup.Category)
                {
                    // Applies the same non-empty rule as the popup list, so the popup and the bar
                    // list the same categories.
                    if ((category.ItemList?.Item?.Count ?? 0) > 0)
                    {
                        slide++;
                        string categoryName = category.MenuCategoryName.Replace("&amp;", "&");
                        builder.OpenElement(128, "li");
                        builder.OpenElement(129, "a");
                        builder.AddAttribute(130, "href", "#" + GetSectionId(categoryName));
                        builder.AddAttribute(131, "class", "navigation__link");
                        builder.AddAttribute(132, "data-name", categoryName);
                        builder.AddAttribute(133, "data-testid", "menu-" + categoryName);
                        builder.AddAttribute(134, "data-slide", slide);
                        builder.AddAttribute(135, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnTopMenuCategoryClick(true)));
                        builder.AddContent(136, categoryName);
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }
            }
            if (operationSetup != null && operationSetup.PromoAsCategory == "1" && operationSetup.PromoCategoryOnTop == "0" && !isDisplayMenuPage)
            {
                // Incremented before use, so the bottom Promotions link gets the number after the
                // last category.
                slide++;
                builder.OpenElement(137, "li");
                builder.OpenElement(138, "a");
                builder.AddAttribute(139, "href", "#Promotions");
                builder.AddAttribute(140, "data-testid", "top-menu-category-two-btn-click");
                builder.AddAttribute(141, "class", "navigation__link");
                builder.AddAttribute(142, "data-name", "Promotions");
                builder.AddAttribute(143, "data-slide", slide);
                builder.AddAttribute(144, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnTopMenuCategoryClick(true)));
                builder.AddContent(145, "Promotions");
                builder.CloseElement();
                builder.CloseElement();
            }
            // Closes the navigation list, category-menu-sub, container, category-menu and
            // abs-spacer, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Rewards section
        private void RenderRewards(RenderTreeBuilder builder)
        {
            // With no rewards, the heading is left out and a "no rewards" message is shown
            // instead.
            bool hasRewards = userRewards != null && userRewards.Count > 0;
            // The section id "Rewards" is separate from the "loyalty" id on a single card.
            builder.OpenElement(150, "div");
            builder.AddAttribute(151, "class", "page-section");
            builder.AddAttribute(152, "id", "Rewards");
            builder.OpenElement(153, "div");
            // This title row always renders, but holds its heading only when there are rewards.
            builder.AddAttribute(154, "class", "pagination-wt-title d-flex justify-between align-center");
            if (hasRewards)
            {
                builder.AddMarkupContent(155, "<h3>Rewards</h3>");
            }
            builder.CloseElement();
            builder.AddMarkupContent(156, "\n                        ");
            builder.OpenElement(157, "div");
            builder.AddAttribute(158, "class", "product-listing-boxes");
            builder.OpenElement(159, "div");
            // The empty class when there are no rewards keeps the message out of the row grid.
            builder.AddAttribute(160, "class", hasRewards ? "row" : "");
            if (hasRewards)
            {
                // The id "loyalty" (the target of the Rewards button's #loyalty href) goes on the
                // last reward by RewardType, chosen from all rewards including redeemed ones. If
                // that reward is redeemed it is filtered out below, and no element carries the id.
                var lastReward = userRewards.OrderBy(m => m.RewardType).LastOrDefault();
                // OrderBy is stable, so rewards with the same RewardType stay in their userRewards
                // order. The same ordering drives lastReward, so the last card listed is the one
                // tagged, as long as it is unredeemed.
                foreach (var item in userRewards.Where(s => !s.IsRedeemed).OrderBy(m => m.RewardType))
                {
                    // The index is the reward's position in the unfiltered userRewards list, not
                    // in the filtered loop. It goes into the button ids and the CheckChanged
                    // callback, so the parent can index userRewards directly.
                    int currentIndex = userRewards.IndexOf(item);
                    // Compared with Equals. When several rewards share the highest RewardType,
                    // lastReward is the later of them in list order.
                    bool isLastReward = item.Equals(lastReward);
                    builder.OpenElement(161, "div");
                    builder.AddAttribute(162, "class", "col-lg-6 col-md-12 col-sm-12");
                    // Cards that are not the last reward get an empty id attribute rather than no
                    // attribute.
                    builder.AddAttribute(163, "id", isLastReward ? "loyalty" : "");
                    builder.OpenElement(164, "div");
                    builder.AddAttribute(165, "class", "reward-listing-box active");
                    builder.AddMarkupContent(166, "<div class=\"reward-list-icon\"><img src=\"images/reward.png\"></div>\n                                                ");
                    builder.OpenElement(167, "div");
                    builder.AddAttribute(168, "class", "reward-list-content");
                    builder.OpenElement(169, "h5");
                    builder.AddContent(170, item.Name);
                    builder.CloseElement();
                    // RewardType 1 shows a dollar value and expiry. Type 2 shows only an expiry,
                    // when one is present. Every other type shows the remaining points.
                    switch (item.RewardType)
                    {
                        case 1:
                            builder.OpenElement(171, "p");
                            builder.AddContent(172, "$");
                            // The cast truncates the value, so a reward worth 12.99 is shown as
                            // "$12".
                            builder.AddContent(173, (int)item.Value);
                            builder.AddContent(174, " Value, Expire on : ");
                            builder.AddContent(175, item.Expires);
                            builder.CloseElement();
                            break;
                        case 2:
                            if (!string.IsNullOrWhiteSpace(item.Expires))
                            {
                                builder.OpenElement(176, "p");
                                builder.AddContent(177, "Expire on : ");
                                builder.AddContent(178, item.Expires);
                                builder.CloseElement();
                            }
                            break;
                        default:
                            builder.OpenElement(179, "p");
                            // Points are printed with their default formatting, followed by "
                            // Points".
                            builder.AddContent(180, item.RemainingPoints);
                            builder.AddContent(181, " Points");
                            builder.CloseElement();
                            break;
                    }
                    builder.OpenElement(182, "div");
                    builder.AddAttribute(183, "class", "reward-redeem");
                    builder.OpenElement(184, "button");
                    builder.AddAttribute(185, "data-testid", "check-changed-redeem-btn-click");
                    builder.AddAttribute(186, "class", "btn sm-btn");
                    // Redeem shows for unredeemed rewards, or for rewards that still have
                    // remaining points.
                    builder.AddAttribute(187, "style", "margin-right: 1em; " + (!item.IsRedeemed || item.RemainingPoints > 0 ? "display:block;" : "display:none;"));
                    // The ids use the unfiltered index. If the reward is the third entry of
                    // userRewards, the ids are btn-redeem-2 and btn-remove-2, even when earlier
                    // entries were filtered out.
                    builder.AddAttribute(188, "id", "btn-redeem-" + currentIndex.ToString());
                    builder.AddAttribute(189, "value", currentIndex);
                    // The lambdas capture item and currentIndex from inside the loop body, so each
                    // button keeps its own reward and index.
                    builder.AddAttribute(190, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnCheckChanged(item, currentIndex, true)));
                    builder.AddContent(191, "Redeem");
                    builder.CloseElement();
                    builder.AddMarkupContent(192, "\n                                                        ");
                    builder.OpenElement(193, "button");
                    builder.AddAttribute(194, "data-testid", "check-changed-remove-btn-click");
                    builder.AddAttribute(195, "class", "btn sm-btn");
                    // Remove shows for redeemed rewards, or for rewards that have used points.
                    builder.AddAttribute(196, "style", "margin-right: 1em; " + (item.IsRedeemed || item.UsedPoints > 0 ? "display:block;" : "display:none;"));
                    builder.AddAttribute(197, "id", "btn-remove-" + currentIndex.ToString());
                    builder.AddAttribute(198, "value", currentIndex);
                    builder.AddAttribute(199, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnCheckChanged(item, currentIndex, false)));
                    builder.AddContent(200, "Remove");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            else
            {
                // Static message shown in place of the cards when userRewards is null or empty.
                builder.AddMarkupContent(201, "<h4 class=\"text-center text-danger\">\n                                        No rewards available. Place order to start getting rewards\n                                    </h4>");
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Promotions section
        private void RenderPromotions(RenderTreeBuilder builder)
        {
            // The id "Promotions" is the target of every #Promotions link in the popup and the
            // bar.
            builder.OpenElement(202, "div");
            builder.AddAttribute(203, "class", "page-section");
            builder.AddAttribute(204, "id", "Promotions");
            builder.AddMarkupContent(205, "<div class=\"pagination-wt-title d-flex justify-between align-center\"><h3>Promotions</h3></div>\n                        ");
            builder.OpenElement(206, "div");
            builder.AddAttribute(207, "class", "product-listing-boxes");
            builder.OpenElement(208, "div");
            builder.AddAttribute(209, "class", "row");
            // Iterates coupons directly, so the list must be non-null whenever this section
            // renders. One card is rendered per coupon, in list order.
            foreach (var coupon in coupons)
            {
                builder.OpenElement(210, "div");
                builder.AddAttribute(211, "class", "col-lg-6 col-md-12");
                builder.OpenElement(212, "div");
                builder.AddAttribute(213, "class", "product-box");
                builder.AddAttribute(214, "data-toggle", "tooltip");
                builder.AddAttribute(215, "data-placement", "top");
                // The coupon definition is the tooltip text for the whole card and for the "?"
                // badge.
                builder.AddAttribute(216, "title", coupon.CouponDefinition);
                builder.AddAttribute(217, "style", "border-radius:15px!important");
                builder.OpenElement(218, "span");
                builder.AddAttribute(219, "class", "question-desc");
                builder.AddAttribute(220, "data-toggle", "tooltip");
                builder.AddAttribute(221, "data-placement", "top");
                builder.AddAttribute(222, "title", coupon.CouponDefinition);
                builder.AddContent(223, "?");
                builder.CloseElement();
                builder.AddMarkupContent(224, "\n                                            ");
                // This link has no content and carries the card's click. It passes the coupon
                // captured for this iteration.
                builder.OpenElement(225, "a");
                builder.AddAttribute(226, "href", "javascript:;");
                builder.AddAttribute(227, "data-testid", "coupon-btn-click");
                builder.AddAttribute(228, "data-toggle", "modal");
                builder.AddAttribute(229, "class", "overlay-link");
                builder.AddAttribute(230, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnCouponClick(coupon)));
                builder.CloseElement();
                builder.AddMarkupContent(231, "\n                                            ");
                builder.OpenElement(232, "div");
                builder.AddAttribute(233, "class", "product-img");
                builder.OpenElement(234, "img");
                // Images load from amazonURL plus "/Web/". If loading fails, the browser swaps in
                // product_default.jpg from the same folder.
                builder.AddAttribute(235, "src", amazonURL + "/Web/" + coupon.ImageFile);
                // The fallback runs in the browser's onerror handler, so a missing image file
                // shows the default picture without any server round trip.
                builder.AddAttribute(236, "onerror", "this.src = '" + amazonURL + "/Web/product_default.jpg'");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(237, "\n                                            ");
                builder.OpenElement(238, "div");
                builder.AddAttribute(239, "class", "product-bottom-content");
                builder.OpenElement(240, "h5");
                builder.AddContent(241, coupon.CouponName);
                builder.CloseElement();
                builder.AddMarkupContent(242, "\n                                                ");
                // Static link text. It has no click handler of its own.
                builder.AddMarkupContent(243, "<a href=\"javascript:;\" class=\"link-btn\">Add Coupon<span>></span></a>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Item sections from the already loaded menu
        private void RenderMenuCategories(RenderTreeBuilder builder)
        {
            // Walks categories in list order, and the sections appear on the page in that order.
            foreach (var category in categories)
            {
                // Categories with no items are skipped so that they match the navigation, which
                // lists only non-empty categories.
                if (!categoryItems.Any(s => s.ParentId == category.MenuCategoryId))
                {
                    continue;
                }
                // Decoded the same way as in the navigation, so GetSectionId produces the same id
                // the links point to.
                string categoryName = category.MenuCategoryName.Replace("&amp;", "&");
                builder.OpenElement(244, "div");
                builder.AddAttribute(245, "class", "page-section");
                builder.AddAttribute(246, "id", GetSectionId(categoryName));
                builder.OpenElement(247, "div");
                builder.AddAttribute(248, "class", "pagination-wt-title d-flex justify-between align-center");
                builder.OpenElement(249, "h3");
                builder.AddContent(250, categoryName);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(251, "\n\n                                ");
                builder.OpenElement(252, "div");
                builder.AddAttribute(253, "class", "product-listing-boxes");
                builder.OpenElement(254, "div");
                builder.AddAttribute(255, "class", "row");
                // Items appear in categoryItems order, selected by ParentId.
                foreach (var categoryItem in categoryItems.Where(s => s.ParentId == category.MenuCategoryId))
                {
                    builder.OpenElement(256, "div");
                    builder.AddAttribute(257, "class", "col-lg-6 col-md-12");
                    bool hasDescription = true;
                    string description = "";
                    // Text is used as a description only when it is non-empty, is not a single
                    // space, does not contain "AccessDenied", and does not contain ".txt" in any
                    // case. Otherwise the "?" badge is omitted.
                    if (!string.IsNullOrEmpty(categoryItem.TextFile) && !categoryItem.TextFile.Contains("AccessDenied") && categoryItem.TextFile != " " && !categoryItem.TextFile.ToLower().Contains(".txt"))
                    {
                        hasDescription = true;
                        description = categoryItem.TextFile;
                    }
                    else
                    {
                        hasDescription = false;
                    }
                    // An item is unavailable when it is listed as excluded, or when it is not
                    // available for the order type the parent selected.
                    bool isExcluded = IsExcluded(categoryItem.MenuItemId);
                    bool isUnavailable = isExcluded || !categoryItem.ItemAvailableForSelectedOrderType;
                    bool isOrderable = !isUnavailable;
                    builder.OpenElement(258, "div");
                    // Unavailable items get the "unavailable-product" class and an overlay label,
                    // and keep their image and name.
                    builder.AddAttribute(259, "class", "product-box " + (isUnavailable ? "unavailable-product" : ""));
                    builder.AddAttribute(260, "data-toggle", "tooltip");
                    builder.AddAttribute(261, "data-placement", "top");
                    // The title attribute is added with no value, and the tooltip text goes in
                    // data-original-title. Its value is empty when there is no description.
                    builder.AddAttribute(262, "title");
                    builder.AddAttribute(263, "data-original-title", description);
                    if (isUnavailable)
                    {
                        builder.AddMarkupContent(264, "<div class=\"not-available-product\"><h4 style=\"transform: rotate(-14deg);color:red\">Not Available</h4></div>");
                    }
                    if (hasDescription)
                    {
                        builder.OpenElement(265, "span");
                        builder.AddAttribute(266, "class", "question-desc");
                        builder.AddAttribute(267, "data-toggle", "tooltip");
                        builder.AddAttribute(268, "data-placement", "top");
                        builder.AddAttribute(269, "title");
                        builder.AddAttribute(270, "data-original-title", description);
                        builder.AddContent(271, "?");
                        builder.CloseElement();
                    }
                    // Display-only pages and unavailable items get no overlay link, so their cards
                    // cannot be clicked through.
                    if (isOrderable && !isDisplayMenuPage)
                    {
                        builder.OpenElement(272, "a");
                        builder.AddAttribute(273, "href", "javascript:;");
                        builder.AddAttribute(274, "data-testid", "check-and-show-health-warning-one-btn-click");
                        builder.AddAttribute(275, "data-toggle", "modal");
                        builder.AddAttribute(276, "class", "overlay-link");
                        builder.AddAttribute(277, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnCheckAndShowHealthWarning(category.MenuCategoryId, categoryItem.MenuItemId, true, false, false, categoryItem.ItemAvailableForSelectedOrderType)));
                        builder.CloseElement();
                    }
                    builder.OpenElement(278, "div");
                    builder.AddAttribute(279, "class", "product-img");
                    builder.OpenElement(280, "img");
                    // Same image rule as the coupons: amazonURL, "/Web/", then the file name, with
                    // the default image as fallback.
                    builder.AddAttribute(281, "src", amazonURL + "/Web/" + categoryItem.ImageFile);
                    builder.AddAttribute(282, "onerror", "this.src = '" + amazonURL + "/Web/product_default.jpg'");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(283, "\n                                                    ");
                    builder.OpenElement(284, "div");
                    builder.AddAttribute(285, "class", "product-bottom-content");
                    builder.OpenElement(286, "h5");
                    // The test id is built from the item name even though the element shows the
                    // name.
                    builder.AddAttribute(287, "data-testid", "item-price-" + categoryItem.ItemName);
                    builder.AddContent(288, categoryItem.ItemName);
                    builder.CloseElement();

                    // If OriginalItemPrices is set, the single ItemPrice is ignored. If ItemPrices
                    // is null or holds neither, the freshly created Price is what gets converted
                    // below.
                    List<Price> originalPrices = new List<Price>();
                    Price itemPrice = new Price();
                    if (categoryItem.ItemPrices != null)
                    {
                        if (categoryItem.ItemPrices.OriginalItemPrices != null)
                        {
                            originalPrices = categoryItem.ItemPrices.OriginalItemPrices;
                        }
                        else if (categoryItem.ItemPrices.ItemPrice != null)
                        {
                            itemPrice = categoryItem.ItemPrices.ItemPrice;
                        }
                    }
                    decimal? startingPrice = null;
                    string orderType = customerOrder.OrderType;
                    if (string.IsNullOrEmpty(orderType))
                    {
                        // An order with no order type yet is priced as DineIn.
                        orderType = "DineIn";
                    }
                    if (originalPrices.Count > 0)
                    {
                        // Takes the lowest price for the current order type. If no price matches
                        // that type, it takes the lowest of all prices. For example, DineIn 8 and
                        // 10 with TakeOut 6 gives 8 for DineIn, and 6 for an order type with no
                        // prices of its own.
                        var orderTypePrices = originalPrices.Where(s => s.OrderType == orderType).Select(s => Convert.ToDecimal(s.Value)).ToList();
                        if (orderTypePrices.Count > 0)
                        {
                            startingPrice = orderTypePrices.Min();
                        }
                        else if (originalPrices.Any())
                        {
                            startingPrice = originalPrices.Select(s => Convert.ToDecimal(s.Value)).Min();
                        }
                    }
                    else
                    {
                        // Single-price items get no order-type choice. The one Value becomes the
                        // starting price.
                        startingPrice = Convert.ToDecimal(itemPrice.Value);
                    }

                    // A zero starting price shows "Price not available", just as a non-orderable
                    // item does.
                    if (isOrderable && startingPrice != 0)
                    {
                        // HideStartingAtPrice "1" hides the price span and shows no fallback text
                        // in its place.
                        if (operationSetup.HideStartingAtPrice != "1")
                        {
                            builder.OpenElement(289, "span");
                            // The test id carries the same text that is displayed, for example
                            // "starting-price-8".
                            builder.AddAttribute(290, "data-testid", "starting-price-" + startingPrice.ToString());
                            builder.AddAttribute(291, "class", "price");
                            builder.AddContent(292, "Starting at $");
                            builder.AddContent(293, startingPrice.ToString());
                            builder.CloseElement();
                        }
                    }
                    else
                    {
                        builder.AddMarkupContent(294, "<span data-testid=\"not-available\" class=\"price\">Price not available</span>");
                    }
                    // Even on the display-only page, orderable items keep the Add to cart block
                    // here.
                    if (isOrderable)
                    {
                        builder.OpenElement(295, "div");
                        builder.AddAttribute(296, "class", "inline-btn--block");
                        builder.OpenElement(297, "a");
                        builder.AddAttribute(298, "href", "javascript:;");
                        // The class string keeps a trailing space when disabled is not added,
                        // which has no effect on styling.
                        builder.AddAttribute(299, "class", "btn text--with-icon " + (disableAddtoOrderBtn ? "disabled" : ""));
                        builder.AddAttribute(300, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnCheckAndShowHealthWarning(category.MenuCategoryId, categoryItem.MenuItemId, false, false, false, categoryItem.ItemAvailableForSelectedOrderType)));
                        // Test ids use MenuItemId, so they stay unique even when two items share a
                        // name.
                        builder.AddAttribute(301, "data-testid", "add-to-cart-" + categoryItem.MenuItemId);
                        builder.AddMarkupContent(302, "<i class=\"fas fa-shopping-cart\"></i>");
                        builder.AddMarkupContent(303, "<span>Add to cart</span>");
                        builder.CloseElement();
                        // Convert.ToInt32 turns a null NumOfSections into 0, so categories without
                        // pizza attributes never get the Halves button. Only categories with
                        // MenuType "P" and at least two sections qualify.
                        if (category.MenuType == "P" && Convert.ToInt32(category.PizzaAttributes?.NumOfSections) > 1
                            && ShowHalvesButton(categoryItem.MenuItemId, category.PizzaAttributes?.PizzaBaseId))
                        {
                            builder.OpenElement(304, "a");
                            builder.AddAttribute(305, "href", "javascript:;");
                            builder.AddAttribute(306, "data-testid", "check-and-show-health-warning-two-btn-click");
                            builder.AddAttribute(307, "class", "btn text--with-icon");
                            builder.AddAttribute(308, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnCheckAndShowHealthWarning(category.MenuCategoryId, categoryItem.MenuItemId, true, false, true, categoryItem.ItemAvailableForSelectedOrderType)));
                            builder.AddMarkupContent(309, "<img src=\"images/circle_half_icon.svg\">");
                            builder.AddMarkupContent(310, "<span>Halves</span>");
                            builder.CloseElement();
                        }
                        // Closes the inline button block, which holds Add to cart and any Halves
                        // button.
                        builder.CloseElement();
                    }
                    // Closes product-bottom-content, the product box and the column div.
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                // Closes the row, the listing boxes and the category's page-section.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        // Item sections from the menu category setup
        private void RenderMenuSetupCategories(RenderTreeBuilder builder)
        {
            // Iterates over a snapshot, so the loop does not run over the live collection while
            // rendering.
            foreach (var category in menuCategorySetup.Category.ToList())
            {
                // Skips categories whose ItemList or Item list is missing or empty, matching the
                // navigation, so no link points to a missing section.
                if ((category.ItemList?.Item?.Count ?? 0) <= 0)
                {
                    continue;
                }
                // Decoded the same way as in the navigation, so the section id matches the link's
                // href.
                string categoryName = category.MenuCategoryName.Replace("&amp;", "&");
                builder.OpenElement(311, "div");
                builder.AddAttribute(312, "class", "page-section");
                builder.AddAttribute(313, "id", GetSectionId(categoryName));
                builder.OpenElement(314, "div");
                builder.AddAttribute(315, "class", "pagination-wt-title d-flex justify-between align-center");
                builder.OpenElement(316, "h3");
                builder.AddContent(317, categoryName);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(318, "\n\n                                ");
                builder.OpenElement(319, "div");
                builder.AddAttribute(320, "class", "product-listing-boxes");
                builder.OpenElement(321, "div");
                builder.AddAttribute(322, "class", "row");
                // Items with Invisible "1" are skipped here, but the navigation counts take
                // ItemList.Item.Count and include them.
                foreach (var categoryItem in category.ItemList.Item.Where(s => s.Invisible != "1").ToList())
                {
                    // Each visible item gets a column div. Invisible items produce no markup at
                    // all.
                    builder.OpenElement(323, "div");
                    builder.AddAttribute(324, "class", "col-lg-6 col-md-12");
                    bool hasDescription = true;
                    string description = "";
                    // Same description rules as RenderMenuCategories, applied to ItemText.
                    if (!string.IsNullOrEmpty(categoryItem.ItemText) && !categoryItem.ItemText.Contains("AccessDenied") && categoryItem.ItemText != " " && !categoryItem.ItemText.ToLower().Contains(".txt"))
                    {
                        hasDescription = true;
                        description = categoryItem.ItemText;
                    }
                    else
                    {
                        hasDescription = false;
                    }
                    // This path identifies items by ItemId, for exclusion checks and for every
                    // callback.
                    bool isExcluded = IsExcluded(categoryItem.ItemId);
                    bool isUnavailable = isExcluded || !categoryItem.ItemAvailableForSelectedOrderType;
                    bool isOrderable = !isUnavailable;
                    builder.OpenElement(325, "div");
                    builder.AddAttribute(326, "class", "product-box " + (isUnavailable ? "unavailable-product" : ""));
                    builder.AddAttribute(327, "data-toggle", "tooltip");
                    builder.AddAttribute(328, "data-placement", "top");
                    builder.AddAttribute(329, "title");
                    builder.AddAttribute(330, "data-original-title", description);
                    if (isUnavailable)
                    {
                        builder.AddMarkupContent(331, "<div class=\"not-available-product\"><h4 style=\"transform: rotate(-14deg);color:red\">Not Available</h4></div>");
                    }
                    if (hasDescription)
                    {
                        builder.OpenElement(332, "span");
                        builder.AddAttribute(333, "class", "question-desc");
                        builder.AddAttribute(334, "data-toggle", "tooltip");
                        builder.AddAttribute(335, "data-placement", "top");
                        builder.AddAttribute(336, "title");
                        builder.AddAttribute(337, "data-original-title", description);
                        builder.AddContent(338, "?");
                        builder.CloseElement();
                    }
                    if (isOrderable && !isDisplayMenuPage)
                    {
                        builder.OpenElement(339, "a");
                        builder.AddAttribute(340, "href", "javascript:;");
                        builder.AddAttribute(341, "data-testid", "check-and-show-health-warning-one-btn-click");
                        builder.AddAttribute(342, "data-toggle", "modal");
                        builder.AddAttribute(343, "class", "overlay-link");
                        builder.AddAttribute(344, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnCheckAndShowHealthWarning(category.MenuCategoryId, categoryItem.ItemId, true, false, false, categoryItem.ItemAvailableForSelectedOrderType)));
                        builder.CloseElement();
                    }
                    builder.OpenElement(345, "div");
                    builder.AddAttribute(346, "class", "product-img");
                    builder.OpenElement(347, "img");
                    // Uses ItemImage, this path's image field, with the same base address and
                    // fallback.
                    builder.AddAttribute(348, "src", amazonURL + "/Web/" + categoryItem.ItemImage);
                    builder.AddAttribute(349, "onerror", "this.src = '" + amazonURL + "/Web/product_default.jpg'");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(350, "\n                                                            ");
                    builder.OpenElement(351, "div");
                    builder.AddAttribute(352, "class", "product-bottom-content");
                    builder.OpenElement(353, "h5");
                    // The test id uses the raw name with its placeholders still in it.
                    builder.AddAttribute(354, "data-testid", "item-price-" + categoryItem.ItemName);
                    // Expands the {tm} and {r} placeholders for display. The data-testid above
                    // keeps the raw name.
                    builder.AddContent(355, categoryItem.ItemName.Replace("{tm}", "™").Replace("{r}", "®"));
                    builder.CloseElement();

                    // Empty strings mean no price for that order type. Convert.ToDecimal parses
                    // with the current culture.
                    decimal? minTakeOutPrice = string.IsNullOrEmpty(categoryItem.MinTakeOutPrice) ? null : Convert.ToDecimal(categoryItem.MinTakeOutPrice);
                    decimal? minDeliveryPrice = string.IsNullOrEmpty(categoryItem.MinDeliveryPrice) ? null : Convert.ToDecimal(categoryItem.MinDeliveryPrice);
                    decimal? minDineInPrice = string.IsNullOrEmpty(categoryItem.MinDineInPrice) ? null : Convert.ToDecimal(categoryItem.MinDineInPrice);
                    // Only prices that were set go into the list, so a missing price for one order
                    // type cannot become the minimum.
                    List<decimal?> prices = new List<decimal?>();
                    if (minTakeOutPrice.HasValue)
                    {
                        prices.Add(minTakeOutPrice);
                    }
                    if (minDeliveryPrice.HasValue)
                    {
                        prices.Add(minDeliveryPrice);
                    }
                    if (minDineInPrice.HasValue)
                    {
                        prices.Add(minDineInPrice);
                    }
                    // Stays 0 when none of the three minimum prices is set, which leads to "Price
                    // not available". For example, "9.5", "" and "7.25" give 7.25.
                    decimal? startingPrice = 0;
                    if (prices.Any())
                    {
                        // Ascending order puts the lowest price first. Unlike the other path, this
                        // ignores the order type.
                        startingPrice = prices.OrderBy(s => s).FirstOrDefault();
                    }

                    if (isOrderable && startingPrice != 0)
                    {
                        if (operationSetup.HideStartingAtPrice != "1")
                        {
                            builder.OpenElement(356, "span");
                            // Shows the decimal as it was parsed. "7.25" is displayed as 7.25.
                            builder.AddAttribute(357, "data-testid", "starting-price-" + startingPrice.ToString());
                            builder.AddAttribute(358, "class", "price");
                            builder.AddContent(359, "Starting at $");
                            builder.AddContent(360, startingPrice.ToString());
                            builder.CloseElement();
                        }
                    }
                    else
                    {
                        builder.AddMarkupContent(361, "<span data-testid=\"not-available\" class=\"price\">Price not available</span>");
                    }
                    // Unlike RenderMenuCategories, the Add to cart block here is also left out on
                    // the display-only menu page.
                    if (isOrderable && !isDisplayMenuPage)
                    {
                        builder.OpenElement(362, "div");
                        builder.AddAttribute(363, "class", "inline-btn--block");
                        builder.OpenElement(364, "a");
                        builder.AddAttribute(365, "href", "javascript:;");
                        builder.AddAttribute(366, "class", "btn text--with-icon " + (disableAddtoOrderBtn ? "disabled" : ""));
                        builder.AddAttribute(367, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnCheckAndShowHealthWarning(category.MenuCategoryId, categoryItem.ItemId, false, false, false, categoryItem.ItemAvailableForSelectedOrderType)));
                        builder.AddAttribute(368, "data-testid", "add-to-cart-" + categoryItem.ItemId);
                        builder.AddMarkupContent(369, "<i class=\"fas fa-shopping-cart\"></i>");
                        builder.AddMarkupContent(370, "<span>Add to cart</span>");
                        builder.CloseElement();
                        // The explicit null check and ">= 2" select the same categories as the
                        // other path's "> 1" on a converted null.
                        if (category.MenuType == "P" && category.PizzaAttributes != null && Convert.ToInt32(category.PizzaAttributes.NumOfSections) >= 2
                            && ShowHalvesButton(categoryItem.ItemId, category.PizzaAttributes?.PizzaBaseId))
                        {
                            builder.OpenElement(371, "a");
                            builder.AddAttribute(372, "href", "javascript:;");
                            builder.AddAttribute(373, "data-testid", "check-and-show-health-warning-two-btn-click");
                            builder.AddAttribute(374, "class", "btn text--with-icon");
                            builder.AddAttribute(375, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnCheckAndShowHealthWarning(category.MenuCategoryId, categoryItem.ItemId, true, false, true, categoryItem.ItemAvailableForSelectedOrderType)));
                            builder.AddMarkupContent(376, "<img src=\"images/circle_half_icon.svg\">");
                            builder.AddMarkupContent(377, "<span>Halves</span>");
                            builder.CloseElement();
                        }
                        // Closes the inline button block.
                        builder.CloseElement();
                    }
                    // Closes product-bottom-content, the product box and the column div.
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                // Closes the row, the listing boxes and the category's page-section.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
    }
}
