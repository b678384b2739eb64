/*
 * Shows a modal that lists menu items priced in loyalty points alongside reward coupons, and lets
 * the user redeem one through a nested NewMenuItemCustomizationComponent that adds it to the cart.
 * Show builds the rows with BindCategoryItemList and opens the dialog. OnAddClick stores the
 * chosen row in selectedCategoryItem and then sends it to cart one of two ways: a plain point item
 * goes straight through UpdateUserRewardLoyalty, while a coupon first has its menu item and
 * discounted price worked out by ShowMenuCategoryDialog, PointCouponMenuComponent,
 * ButtonClickEvent and CalculatePointCouponDiscountPrice. When the nested component reports a cart
 * change, CartChanged takes the spent points off the matching stored user reward and off
 * TotalPoints. Show must run before an add, because it fills the rows and sets userpointReward,
 * which both the add and CartChanged read.
 */
using Item = MIREVIO.Model.Models.Menu.Item;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Service.Abstractions;
using MIREVIO.Shared;
using static System.Net.WebRequestMethods;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Newtonsoft.Json;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Models;
using Blazored.Toast;
using Blazored.Toast.Configuration;
using Blazored.Toast.Services;
using MIREVIO.Model.Models.Cart;
using System.ComponentModel;


namespace MIREVIO.Components
{
    /// <summary>
    /// Renders itself through the BuildRenderTree override below rather than from a markup
    /// template, so every element, attribute and child component is emitted in code with fixed
    /// sequence numbers.
    /// </summary>
    public class PointMenuItemCustomizationComponent : ComponentBase
    {
        /// <summary>
        /// Source menu items; only those that pass the pointCategory filter and have positive
        /// points on their first price entry become rows. Null or empty still leaves the reward
        /// coupon rows.
        /// </summary>
        [Parameter]
        public List<Item> CategoryItems { get; set; }

        /// <summary>
        /// Searched by ShowMenuCategoryDialog for a coupon's item or category, and passed through
        /// to the nested customization component.
        /// </summary>
        [Parameter]
        public MenuSetup MenuModel { get; set; }

        /// <summary>
        /// Shared with the nested component. UpdateUserRewardLoyalty writes MenuItemId and
        /// MenuCategoryId into it before adding to cart, and Hide clears IsCouponOrder, so it must
        /// be set before the dialog is closed.
        /// </summary>
        [Parameter]
        public CustomerOrder customerOrder { get; set; }
        /// <summary>
        /// Raised by CartChanged with the number of MenuChoosedItems in the cart stored in session.
        /// </summary>
        [Parameter]
        public EventCallback<int> OnCartChange { get; set; }

        [Parameter]
        public MIREVIO.Model.Models.OperationSetup.OperationSetup OperationSetup { get; set; }

        /// <summary>
        /// Base for image paths. Each image is loaded from AmazonURL + "/Web/" + ImageFile and
        /// falls back to product_default.jpg under the same base when loading fails.
        /// </summary>
        [Parameter]
        public string AmazonURL { get; set; }

        [Parameter]
        public List<MIREVIO.Model.Models.Menu.Category> Categories { get; set; }

        /// <summary>
        /// Every coupon becomes a row whatever its point value, priced "0.00" until its target item
        /// is resolved.
        /// </summary>
        [Parameter]
        public List<MIREVIO.Model.Models.Promotions.Coupon> RewardCoupons { get; set; }

        /// <summary>
        /// Ids in Item are compared with MenuItemId, or with a coupon's Item1MenuItemId, to mark
        /// rows and coupon category items as unavailable.
        /// </summary>
        [Parameter]
        public MenuExclusions NotAvailableMenuItems { get; set; }

        /// <summary>
        /// Points balance compared with each row's ItemPoints at render time. CartChanged lowers it
        /// locally after a redemption.
        /// </summary>
        [Parameter]
        public int TotalPoints { get; set; }

        /// <summary>
        /// CSS class fragments and the inline display value that Show and Hide switch between the
        /// open and closed states.
        /// </summary>
        string show = "";
        string display = "none";
        string modalShow = "";
        /// <summary>
        /// Toggled by ActiveAccordian and reset to empty by Show.
        /// </summary>
        string activeAccordion = "";
        /// <summary>
        /// Text placed inside the body fragment handed to OrderTypeTimeChangeErrorComponent.
        /// </summary>
        string cartError = "";
        bool showBackdrop;
        /// <summary>
        /// While true, a backdrop LoaderComponent is rendered over the modal content during
        /// OnAddClick and ParmTwistChangedEvent.
        /// </summary>
        bool displaySpinner;
        /// <summary>
        /// Point figure from the last Parm Twist radio clicked; ParmTwistChangedEvent overwrites
        /// the row's points with the stored size points right after.
        /// </summary>
        int parmTwistPoints;
        /// <summary>
        /// Child component references captured during rendering through
        /// AddComponentReferenceCapture; they stay null until the first render has happened.
        /// </summary>
        OrderTypeTimeChangeErrorComponent orderTypeTimeChangeErrorComponent { get; set; }
        PointCouponMenuComponent pointCouponMenuComponent { get; set; }  
        NewMenuItemCustomizationComponent newMenuItemCustomizationComponentPopup { get; set; }

        [CascadingParameter] private Error error { get; set; }
        [Inject] private ICartService cartService { get; set; }

        [Inject] private ILocalStorageService localStorage { get; set; }

        [Inject] private ISessionStorageService sessionStorage { get; set; }

        /// <summary>
        /// Rows rendered in the modal, rebuilt on every Show. ParmTwistChangedEvent edits the Parm
        /// Twist row in place, so its changes last until the next Show.
        /// </summary>
        private List<PointMenuCategoryItem> pointMenuCategoryItems { get; set; } = new List<PointMenuCategoryItem>();

        /// <summary>
        /// Reward passed to Show. It is forwarded to AddToCart, and CartChanged uses its
        /// LoyaltyProgramId and Points to find the stored reward to charge.
        /// </summary>
        private MIREVIO.Model.Models.Reward.UserReward userpointReward { get; set; }

        /// <summary>
        /// Row chosen in OnAddClick. The coupon pricing steps change its price, ids and points, and
        /// CartChanged reads it to know how many points were spent.
        /// </summary>
        private PointMenuCategoryItem selectedCategoryItem { get; set; }

        [Inject] private IToastService toastService { get; set; }

        /// <summary>
        /// Items of a coupon's category offered in PointCouponMenuComponent; OnAddClick empties it
        /// on each add so a previous coupon's list is not reused.
        /// </summary>
        public List<Item> pointCouponCategoryItems { get; set; } = new List<Item>();

        /// <summary>
        /// Rows are emitted inside a loop with the same sequence numbers each time, which Blazor's
        /// diffing accepts for repeated regions; the three child components sit after the modal so
        /// they render whether or not it is open.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "data-testid", "confirmation-btn-click");
            // The show and modalShow fields are appended to the modal's class list; Show and Hide
            // toggle them together with display and showBackdrop to open and close the dialog.
            builder.AddAttribute(2, "class", "modal fade product-detail-modal product-details add--coupon-modal " + show + " " + modalShow);
            builder.AddAttribute(3, "id", "add_coupon_modal");
            builder.AddAttribute(4, "tabindex", "-1");
            builder.AddAttribute(5, "aria-labelledby", "attentionTitle");
            builder.AddAttribute(6, "style", "display:" + display + ";padding-right:17px;");
            builder.AddAttribute(7, "aria-modal", "true");
            builder.AddAttribute(8, "role", "dialog");
            // OnclickToClosePopup has an empty body, so clicking anywhere on the modal wrapper
            // changes no state.
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnclickToClosePopup));

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "modal-dialog modal-lg");
            builder.AddAttribute(12, "role", "document");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "modal-content");
            // Hovering sets isInsideMainContentBlock, which the mouse handlers set true on entry
            // and false on exit.
            builder.AddAttribute(15, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, MouseIn));
            builder.AddAttribute(16, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, MouseOut));

            // Present only while an add or a Parm Twist size change is running.
            if (displaySpinner)
            {
                builder.OpenComponent<LoaderComponent>(17);
                builder.AddAttribute(18, "isDisplaySpinner", displaySpinner);
                builder.AddAttribute(19, "isBackdropSpinner", true);
                builder.CloseComponent();
            }

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "modal-header modal-header--sticky");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "section-title");
            builder.AddMarkupContent(24, "<h2>Menu</h2>\n                    ");
            builder.OpenElement(25, "button");
            builder.AddAttribute(26, "type", "button");
            builder.AddAttribute(27, "data-testid", "coupon-warning-close-btn-click");
            builder.AddAttribute(28, "class", "btn btn-danger");
            builder.AddAttribute(29, "data-dismiss", "modal");
            builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CouponWarningClose));
            builder.AddMarkupContent(31, "<svg viewBox=\"0 0 32 32\" xmlns=\"http://www.w3.org/2000/svg\"><defs><style>\n                                    .cls-1 {\n                                        fill: none;\n                                        stroke: #ffffff;\n                                        stroke-linecap: round;\n                                        stroke-linejoin: round;\n                                        stroke-width: 4px;\n                                    }\n                                </style></defs>\n                            <title></title>\n                            <g id=\"cross\"><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"7\" y2=\"25\"></line><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"25\" y2=\"7\"></line></g></svg>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(32, "\n\n            ");

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "modal-body");
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "add_coupon_accordian_block");
            builder.AddAttribute(37, "style", "padding-top:30px !important;");
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "set-content");
            builder.AddAttribute(40, "style", "display: block");
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "product__vertical_listing");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "row");

            // Rows come out of BindCategoryItemList already sorted from most to fewest points.
            foreach (var categoryItem in pointMenuCategoryItems)
            {
                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "col-lg-6 col-md-6 col-sm-12");
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "product_vert_box");

                // The Parm Twist row gets three size radios sharing the group name twist_points in
                // place of a plain image; the radio whose size text equals ParmTwistSize is
                // rendered checked.
                if (categoryItem.IsParmTwistMenu)
                {
                    builder.OpenElement(49, "div");
                    builder.AddAttribute(50, "class", "product__img__r_btns");
                    builder.OpenElement(51, "div");
                    builder.AddAttribute(52, "class", "product__img");
                    builder.OpenElement(53, "img");
                    builder.AddAttribute(54, "src", AmazonURL + "/Web/" + categoryItem.ImageFile);
                    builder.AddAttribute(55, "onerror", "this.src = '" + AmazonURL + "/Web/product_default.jpg'");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(56, "\n                                                    ");

                    builder.OpenElement(57, "div");
                    builder.AddAttribute(58, "class", "product__select_r_btn");

                    builder.OpenElement(59, "div");
                    builder.AddAttribute(60, "class", "custom-control custom-radio custom-control-inline");
                    builder.OpenElement(61, "input");
                    builder.AddAttribute(62, "type", "radio");
                    builder.AddAttribute(63, "class", "custom-control-input");
                    builder.AddAttribute(64, "id", "twist-point1");
                    builder.AddAttribute(65, "name", "twist_points");
                    builder.AddAttribute(66, "checked", categoryItem.ParmTwistSize == "12 Twists");
                    // Each radio passes the display size, the menu size key that must match an
                    // OriginalItemPrices Size, and a point figure. ParmTwistChangedEvent then
                    // replaces that point figure with the Points stored for the size.
                    builder.AddAttribute(67, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => ParmTwistChangedEvent("12 Twists", "12 pc", "100")));
                    builder.CloseElement();
                    builder.AddMarkupContent(68, "\n                                                            ");
                    // The label text is fixed markup, so the shown point figures do not follow the
                    // stored prices that ParmTwistChangedEvent applies.
                    builder.AddMarkupContent(69, "<label class=\"custom-control-label\" for=\"twist-point1\">12 Twists <br>100 Points</label>");
                    builder.CloseElement();
                    builder.AddMarkupContent(70, "\n                                                        ");

                    builder.OpenElement(71, "div");
                    builder.AddAttribute(72, "class", "custom-control custom-radio custom-control-inline");
                    builder.OpenElement(73, "input");
                    builder.AddAttribute(74, "type", "radio");
                    builder.AddAttribute(75, "class", "custom-control-input");
                    builder.AddAttribute(76, "id", "twist-point2");
                    builder.AddAttribute(77, "name", "twist_points");
                    builder.AddAttribute(78, "checked", categoryItem.ParmTwistSize == "6 Twists");
                    builder.AddAttribute(79, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => ParmTwistChangedEvent("6 Twists", "6 pc", "50")));
                    builder.CloseElement();
                    builder.AddMarkupContent(80, "\n                                                            ");
                    builder.AddMarkupContent(81, "<label class=\"custom-control-label\" for=\"twist-point2\">6 Twists <br>50 Points</label>");
                    builder.CloseElement();
                    builder.AddMarkupContent(82, "\n                                                        ");

                    builder.OpenElement(83, "div");
                    builder.AddAttribute(84, "class", "custom-control custom-radio custom-control-inline");
                    builder.OpenElement(85, "input");
                    builder.AddAttribute(86, "type", "radio");
                    builder.AddAttribute(87, "class", "custom-control-input");
                    builder.AddAttribute(88, "id", "twist-point3");
                    builder.AddAttribute(89, "name", "twist_points");
                    builder.AddAttribute(90, "checked", categoryItem.ParmTwistSize == "3 Twists");
                    builder.AddAttribute(91, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => ParmTwistChangedEvent("3 Twists", "3 pc", "25")));
                    builder.CloseElement();
                    builder.AddMarkupContent(92, "\n                                                            ");
                    builder.AddMarkupContent(93, "<label class=\"custom-control-label\" for=\"twist-point3\">3 Twists <br>25 Points</label>");
                    builder.CloseElement();

                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(94, "div");
                    builder.AddAttribute(95, "class", "product__img");
                    builder.OpenElement(96, "img");
                    builder.AddAttribute(97, "src", AmazonURL + "/Web/" + categoryItem.ImageFile);
                    builder.AddAttribute(98, "onerror", "this.src = '" + AmazonURL + "/Web/product_default.jpg'");
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.OpenElement(99, "div");
                builder.AddAttribute(100, "class", "product__content");
                builder.OpenElement(101, "h5");
                builder.AddContent(102, categoryItem.ItemName);
                builder.CloseElement();
                builder.AddMarkupContent(103, "\n                                                ");
                builder.OpenElement(104, "span");
                builder.AddAttribute(105, "class", "prod-points");
                builder.AddContent(106, categoryItem.ItemPoints);
                builder.AddContent(107, " Points");
                builder.CloseElement();

                // Three outcomes: unavailable items are disabled, a covered balance gives an Add
                // link, otherwise the shortfall is shown; e.g. ItemPoints 100 with TotalPoints 60
                // renders "Need 40 More Points".
                if (categoryItem.IsDisable)
                {
                    builder.AddMarkupContent(108, "<button class=\"btn sm-btn\" disabled>Currently Unavailable</button>");
                }
                else if (TotalPoints >= categoryItem.ItemPoints)
                {
                    builder.OpenElement(109, "a");
                    builder.AddAttribute(110, "href", "#");
                    builder.AddAttribute(111, "data-testid", "add-btn-click");
                    builder.AddAttribute(112, "class", "btn sm-btn");
                    // The foreach variable is fresh for each iteration, so each Add link passes
                    // its own row to OnAddClick.
                    builder.AddAttribute(113, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnAddClick(categoryItem)));
                    builder.AddContent(114, "Add");
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(115, "button");
                    builder.AddAttribute(116, "class", "btn sm-btn");
                    builder.AddAttribute(117, "disabled");
                    builder.AddContent(118, "Need ");
                    builder.AddContent(119, categoryItem.ItemPoints - TotalPoints);
                    builder.AddContent(120, " More Points");
                    builder.CloseElement();
                }

                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The toast host is rendered only while showCouponToaster is true; Show resets it to
            // false.
            if (showCouponToaster)
            {
                builder.OpenComponent<BlazoredToasts>(121);
                builder.AddAttribute(122, "Position", ToastPosition.BottomRight);
                builder.AddAttribute(123, "SuccessClass", "success-toast-override");
                builder.AddAttribute(124, "SuccessIcon", "fa-ticket");
                builder.AddAttribute(125, "ErrorIcon", "fa fa-times");
                builder.AddAttribute(126, "InfoIcon", "fa fa-info");
                builder.AddAttribute(127, "WarningIcon", "fa fa-warning");
                builder.AddAttribute(128, "IconType", (IconType?)IconType.Blazored);
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.AddMarkupContent(129, "\n\n");

            // The nested component does the actual cart add. Its OnCartChange runs CartChanged,
            // IsRewardAdded reopens this modal with a reward through Show, and RewardPopupClose
            // closes it through Hide.
            builder.OpenComponent<NewMenuItemCustomizationComponent>(130);
            builder.AddAttribute(131, "MenuModel", MenuModel);
            builder.AddAttribute(132, "customerOrder", customerOrder);
            builder.AddAttribute(133, "OperationSetupModel", OperationSetup);
            builder.AddAttribute(134, "OnCartChange", EventCallback.Factory.Create<int>(this, CartChanged));
            builder.AddAttribute(135, "IsCartEdit", false);
            builder.AddAttribute(136, "IsRewardAdded", EventCallback.Factory.Create<MIREVIO.Model.Models.Reward.UserReward>(this, IsRewardAdded));
            builder.AddAttribute(137, "RewardPopupClose", EventCallback.Factory.Create<bool>(this, Hide));
            builder.AddAttribute(138, "ModalId", "LoyaltyPointModel");
            builder.AddComponentReferenceCapture(139, value => newMenuItemCustomizationComponentPopup = (NewMenuItemCustomizationComponent)value);
            builder.CloseComponent();
            builder.AddMarkupContent(140, "\n\n");

            // Used for coupons that leave the item open: the user picks from
            // pointCouponCategoryItems, and the pick comes back through ConfirmationChanged to
            // ButtonClickEvent.
            builder.OpenComponent<PointCouponMenuComponent>(141);
            builder.AddAttribute(142, "ConfirmationChanged", EventCallback.Factory.Create<Item>(this, ButtonClickEvent));
            builder.AddAttribute(143, "AmazonURL", AmazonURL);
            builder.AddAttribute(144, "PointCouponCategoryItems", pointCouponCategoryItems);
            builder.AddComponentReferenceCapture(145, value => pointCouponMenuComponent = (PointCouponMenuComponent)value);
            builder.CloseComponent();
            builder.AddMarkupContent(146, "\n\n\n");

            // The error dialog's body is built from cartError each time this component renders.
            builder.OpenComponent<OrderTypeTimeChangeErrorComponent>(147);
            RenderFragment body = bodyBuilder =>
            {
                bodyBuilder.OpenElement(149, "div");
                bodyBuilder.AddAttribute(150, "class", "middle-modal-content");
                bodyBuilder.OpenElement(151, "div");
                bodyBuilder.AddAttribute(152, "class", "error-note");
                bodyBuilder.AddContent(153, cartError);
                bodyBuilder.CloseElement();
                bodyBuilder.CloseElement();
            };
            builder.AddAttribute(148, "Body", body);
            builder.AddComponentReferenceCapture(154, value => orderTypeTimeChangeErrorComponent = (OrderTypeTimeChangeErrorComponent)value);
            builder.CloseComponent();

            // Backdrop markup sits outside the modal div and follows showBackdrop, which Show and
            // Hide set together with the modal classes.
            if (showBackdrop)
            {
                builder.AddMarkupContent(155, "<div class=\"modal-backdrop fade show\"></div>");
            }
        }

        // Filter categories to only include items with non-zero Points in ItemPrices
        List<Item> pointCategory => CategoryItems
        .Where(s => s.ItemPrices != null && ((s.ItemPrices?.ItemPrice?.Points ?? "0") != "0" || (s.ItemPrices.OriginalItemPrices?.Any(x => (x.Points ?? "0") != "0")) == true)).ToList();

        /// <summary>
        /// Only defers to the base class; rows are not built until Show is called.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Set by MouseIn and MouseOut as the pointer enters or leaves the modal content.
        /// </summary>
        bool isInsideMainContentBlock = false;
        public void MouseIn() => isInsideMainContentBlock = true;

        public void MouseOut() => isInsideMainContentBlock = false;


        /// <summary>
        /// Rebuilds the rows from the current parameters, so items, coupons and availability are
        /// reread each time the modal opens, then stores the reward that later adds and point
        /// deductions are charged against.
        /// </summary>
        public void Show(MIREVIO.Model.Models.Reward.UserReward userReward)
        {
            pointMenuCategoryItems = BindCategoryItemList();
            show = "show";
            display = "block";
            modalShow = "modal-open-overflow";
            activeAccordion = "";
            userpointReward = userReward;
            showBackdrop = true;
            showCouponToaster = false;
        }
        /// <summary>
        /// Closes the modal and clears customerOrder.IsCouponOrder; the rows and the selected item
        /// are left as they are.
        /// </summary>
        public void Hide()
        {
            show = "";
            display = "none";
            modalShow = "";
            showBackdrop = false;
            customerOrder.IsCouponOrder = false;
        }

        public void OnclickToClosePopup()
        {
        }

        /// <summary>
        /// Resolves a coupon's target. When the coupon names a category and an item other than
        /// "L-1", that item is priced at once; otherwise the category's items are listed in
        /// PointCouponMenuComponent and the flow resumes in ButtonClickEvent once one is picked.
        /// </summary>
        private async Task ShowMenuCategoryDialog()
        {
            // Points charged for a coupon come from its RewardPoints, replacing the row's value.
            selectedCategoryItem.ItemPoints = Convert.ToInt32(selectedCategoryItem.rewardCoupon.RewardPoints);
            if (!string.IsNullOrWhiteSpace(selectedCategoryItem.rewardCoupon.Item1MenuCategoryId) && !string.IsNullOrWhiteSpace(selectedCategoryItem.rewardCoupon.Item1MenuItemId) && selectedCategoryItem.rewardCoupon.Item1MenuItemId != "L-1")
            {
                // menuItem is dereferenced without a check, so the coupon's Item1MenuItemId must exist
                // in MenuModel.
                var menuItem = MenuModel.MenuItems.Item.Where(x => x.MenuItemId == selectedCategoryItem.rewardCoupon.Item1MenuItemId).FirstOrDefault();
                var sizePrice = menuItem.ItemPrices.OriginalItemPrices?.FirstOrDefault();
                // A coupon size narrows the price to that size. If no size matches, sizePrice
                // becomes null and the single ItemPrice value is used instead of the first size.
                if (!string.IsNullOrWhiteSpace(selectedCategoryItem.rewardCoupon.Item1Size))
                {
                    sizePrice = menuItem.ItemPrices.OriginalItemPrices?.Where(x => x.Size == selectedCategoryItem.rewardCoupon.Item1Size).FirstOrDefault();
                }
                // When a size price is found it is used; otherwise the single item price is
                // used.
                selectedCategoryItem.ItemPrice = sizePrice != null ? sizePrice.Value : menuItem.ItemPrices.ItemPrice.Value;
                selectedCategoryItem.MenuItemId = menuItem.MenuItemId;
                selectedCategoryItem.MenuCategoryId = menuItem.ParentId;
                await CalculatePointCouponDiscountPrice();
            }
            else
            {
                // Each listed item is flagged NotAvailable when its id appears in
                // NotAvailableMenuItems, or false when that list is null.
                pointCouponCategoryItems = MenuModel.MenuItems.Item.Where(x => x.ParentId == selectedCategoryItem.rewardCoupon.Item1MenuCategoryId).ToList();
                pointCouponCategoryItems.ForEach(x => x.NotAvailable = NotAvailableMenuItems?.Item?.Any(n => n == x.MenuItemId) ?? false);
                pointCouponMenuComponent.Show();
            }
        }

        /// <summary>
        /// Merges point-priced menu items and reward coupons into one list sorted by points,
        /// highest first. OrderByDescending is stable, so on equal points the menu items stay ahead
        /// of the coupons in their original order.
        /// </summary>
        private List<PointMenuCategoryItem> BindCategoryItemList()
        {
            var dataList = new List<PointMenuCategoryItem>();
            if (CategoryItems != null)
            {
                if (CategoryItems?.Count > 0)
                {
                    foreach (var item in pointCategory)
                    {
                        // Only the first size entry sets a row's points and price; e.g. sizes [6
                        // pc: 50, 12 pc: 100] make a 50-point row, and ItemPrice is used only when
                        // there are no size entries.
                        var sizePrice = item.ItemPrices.OriginalItemPrices?.FirstOrDefault();
                        // Points are strings here; a null value converts to 0, while text that is
                        // not a number throws and aborts the whole list.
                        int points = Convert.ToInt32(sizePrice != null ? sizePrice.Points : item.ItemPrices.ItemPrice.Points);
                        string value = sizePrice != null ? sizePrice.Value : item.ItemPrices.ItemPrice.Value;
                        var IsMenuItemNotAvailable = NotAvailableMenuItems?.Item?.Any(x => x == item.MenuItemId) ?? false;
                        // Only an exact ItemName of "Parm Twist" gets the size radios and the
                        // ParmTwistChangedEvent repricing.
                        var isParmTwistMenu = (item?.ItemName ?? string.Empty) == "Parm Twist";
                        // pointCategory accepts an item if any size has points, but points here
                        // come from the first size only; e.g. sizes with points "0" then "50" pass
                        // the filter yet are dropped here.
                        if (points > 0)
                        {
                            dataList.Add(new PointMenuCategoryItem()
                            {
                                ImageFile = item.ImageFile,
                                MenuItemId = item.MenuItemId,
                                ItemName = item.ItemName,
                                MenuCategoryId = item.ParentId,
                                ItemPoints = points,
                                ItemPrice = value,
                                ItemPointPrice = value,
                                IsMenuItemNotAvailable = IsMenuItemNotAvailable,
                                IsDisable=IsMenuItemNotAvailable,
                                IsParmTwistMenu= isParmTwistMenu
                            });
                        }
                    }
                }
            }

            // Coupon rows keep the coupon itself in rewardCoupon, which is how OnAddClick tells
            // them apart from plain point items.
            if (RewardCoupons != null)
            {
                if (RewardCoupons?.Count > 0)
                {
                    foreach (var item in RewardCoupons)
                    {
                        var IsMenuItemNotAvailable = NotAvailableMenuItems?.Item?.Any(x => x == item.Item1MenuItemId) ?? false;
                        dataList.Add(new PointMenuCategoryItem()
                        {
                            ImageFile = item.ImageFile,
                            MenuItemId = item.Item1MenuItemId,
                            ItemName = item.CouponName,
                            MenuCategoryId = item.Item1MenuCategoryId,
                            ItemPoints = Convert.ToInt32(item.RewardPoints),
                            ItemPrice = "0.00",
                            ItemPointPrice = "0.00",
                            IsMenuItemNotAvailable = IsMenuItemNotAvailable,
                            IsDisable=IsMenuItemNotAvailable,
                            rewardCoupon = item
                        });
                    }
                }
            }

            return dataList.OrderByDescending(x => x.ItemPoints).ToList();
        }

        /// <summary>
        /// Starts a redemption. A plain row goes straight to cart, while a coupon row first
        /// resolves its item and price. On any exception the error is written to the console and
        /// the spinner cleared, so the modal stays usable.
        /// </summary>
        public async Task OnAddClick(PointMenuCategoryItem categoryItem)
        {
            try
            {
                this.displaySpinner = true;
                // AddToCart receives this value as the price, so an empty value becomes "0.00".
                if (string.IsNullOrWhiteSpace(categoryItem.ItemPointPrice))
                {
                    categoryItem.ItemPointPrice = "0.00";
                }
                selectedCategoryItem = categoryItem;
                pointCouponCategoryItems = new List<Item>();
                if (categoryItem.rewardCoupon != null)
                {
                    await ShowMenuCategoryDialog();
                }
                else
                {
                    await UpdateUserRewardLoyalty();
                }
                // Store the object into local storage
               await localStorage.SetItemAsync<PointMenuCategoryItem>("PointMenuCategoryItem", selectedCategoryItem);
               this.displaySpinner = false;

            }
            catch (Exception ex)
            {
                Console.WriteLine("Point Event error:" + ex);
                this.displaySpinner = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Toggles one section open; passing the same value twice gives "" again, and a different
        /// value switches to it.
        /// </summary>
        public void ActiveAccordian(string itemNumber)
        {
            if (activeAccordion == itemNumber)
                activeAccordion = "";
            else
                activeAccordion = itemNumber;
        }

        /// <summary>
        /// Finishes the category path of a coupon after the user picks an item; a null pick does
        /// nothing. Sizing follows the same rules as ShowMenuCategoryDialog, and
        /// selectedCategoryItem must still hold the coupon row.
        /// </summary>
        private async Task ButtonClickEvent(Item categoryItems)
        {

            if (categoryItems != null)
            {
                var sizePrice = categoryItems.ItemPrices.OriginalItemPrices?.FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(selectedCategoryItem.rewardCoupon.Item1Size))
                {
                    sizePrice = categoryItems.ItemPrices.OriginalItemPrices?.Where(x => x.Size == selectedCategoryItem.rewardCoupon.Item1Size).FirstOrDefault();
                }

                selectedCategoryItem.ItemPrice = sizePrice != null ? sizePrice.Value : categoryItems.ItemPrices.ItemPrice.Value;
                selectedCategoryItem.MenuItemId = categoryItems.MenuItemId;
                selectedCategoryItem.MenuCategoryId = categoryItems.ParentId;
                await CalculatePointCouponDiscountPrice();
            }
        }

        /// <summary>
        /// Sets the price charged for a coupon item from its discount type, compared
        /// case-insensitively after ToUpper, so CouponPriceDiscountType must not be null. The
        /// result is rounded to two decimals before the cart add.
        /// </summary>
        private async Task CalculatePointCouponDiscountPrice()
        {

            switch (selectedCategoryItem.rewardCoupon.CouponPriceDiscountType.ToUpper())
            {
                case "FIX DISCOUNT":
                    // The charged price is the fixed amount itself, not the item price minus it.
                    selectedCategoryItem.ItemPointPrice = selectedCategoryItem.rewardCoupon.FixedDiscountAmount ?? "0.00";
                    break;
                case "FIX PERCENTAGE":
                    // Percentage of the item price; e.g. 12.00 at "25" gives 3.00. A missing
                    // percentage counts as 1%.
                    selectedCategoryItem.ItemPointPrice = ((Convert.ToDecimal(selectedCategoryItem.ItemPrice) * Convert.ToDecimal(selectedCategoryItem.rewardCoupon.PercentageDiscountAmount ?? "1")) / 100).ToString();
                    break;
                case "FIXED PRICE":
                    // Item price minus the coupon's price; e.g. 10.00 and 7.50 give 2.50. A
                    // missing DiscountedItemPrice leaves the full price.
                    selectedCategoryItem.ItemPointPrice = (Convert.ToDecimal(selectedCategoryItem.ItemPrice) - Convert.ToDecimal(selectedCategoryItem.rewardCoupon.DiscountedItemPrice ?? "0")).ToString();
                    break;
                default:
                    selectedCategoryItem.ItemPointPrice = selectedCategoryItem.ItemPrice;
                    break;
            }


            if (!string.IsNullOrWhiteSpace(selectedCategoryItem.ItemPointPrice))
            {
                // Decimal.Round defaults to banker's rounding, so 3.3333 becomes "3.33" and 2.345
                // becomes "2.34".
                selectedCategoryItem.ItemPointPrice = Decimal.Round(Convert.ToDecimal(selectedCategoryItem.ItemPointPrice), 2).ToString("0.00");
            }
            await UpdateUserRewardLoyalty();
        }

        /// <summary>
        /// Copies the selected ids into customerOrder, then asks the nested component to add the
        /// item with the row's points and point price. The display size comes from the coupon, or
        /// from the chosen radio for Parm Twist. The nested component reference must already be
        /// captured.
        /// </summary>
        private async Task UpdateUserRewardLoyalty()
        {
            var displaySize = selectedCategoryItem?.rewardCoupon?.Item1DispSize ?? string.Empty;
            customerOrder.MenuItemId = selectedCategoryItem.MenuItemId;
            customerOrder.MenuCategoryId = selectedCategoryItem.MenuCategoryId;
            if (selectedCategoryItem.IsParmTwistMenu)
            {
                displaySize = selectedCategoryItem.ParmTwistSize;
            }
            await newMenuItemCustomizationComponentPopup.AddToCart(null, true, userpointReward, selectedCategoryItem.ItemPoints, selectedCategoryItem.ItemPointPrice, null, 0, displaySize,selectedCategoryItem.IsParmTwistMenu);
        }

        /// <summary>
        /// Charges the redeemed points once the cart in session storage is non-empty. The matching
        /// entry in LoginUserRewards gets ItemPoints added to UsedPoints and is saved back,
        /// TotalPoints drops by the same amount, and the parent receives the cart item count.
        /// </summary>
        public async Task CartChanged()
        {
            string cartSessionObj = await sessionStorage.GetItemAsync<string>("Cart");
            if (!string.IsNullOrEmpty(cartSessionObj))
            {
                if (selectedCategoryItem.IsParmTwistMenu)
                {
                    //Retrieve the object from local storage
                    selectedCategoryItem = await localStorage.GetItemAsync<PointMenuCategoryItem>("PointMenuCategoryItem");
                }
                Cart cart = cartService.GetCartDeserializeObj(cartSessionObj);
                var userRewards = await localStorage.GetItemAsync<List<MIREVIO.Model.Models.Reward.UserReward>>("LoginUserRewards");
                // The entry must match both LoyaltyProgramId and Points of the reward given to
                // Show; with no match FirstOrDefault returns null and this line throws.
                userRewards.Where(x => x.LoyaltyProgramId == userpointReward.LoyaltyProgramId && x.Points == userpointReward.Points).FirstOrDefault().UsedPoints += selectedCategoryItem.ItemPoints;
                await localStorage.SetItemAsync<List<MIREVIO.Model.Models.Reward.UserReward>>("LoginUserRewards", userRewards);
                // e.g. 300 points less a 100-point item leaves 200; since TotalPoints is a
                // parameter, the parent can replace this value when it next renders.
                TotalPoints -= selectedCategoryItem.ItemPoints;
                await OnCartChange.InvokeAsync(cart.MenuChoosedItems.Count());
                await localStorage.RemoveItemAsync("PointMenuCategoryItem");
            }
        }

        /// <summary>
        /// Reprices the first Parm Twist row for the chosen size. The stored Points and Value of
        /// the size entry matching the size key replace the radio's figure, so the row and its Add
        /// button follow the menu data.
        /// </summary>
        private void ParmTwistChangedEvent(string displaySize,string size, string point)
        {
            this.displaySpinner = true;
            parmTwistPoints=Convert.ToInt32(point);
            // A Parm Twist row and a "Parm Twist" item in pointCategory must both exist, because
            // neither lookup result is checked for null.
            var parmTwist=pointMenuCategoryItems.Where(x => x.IsParmTwistMenu).FirstOrDefault();
            parmTwist.ParmTwistSize = displaySize;
            parmTwist.ItemPoints = parmTwistPoints;

            var parmTwistMenu=pointCategory.Where(x => x.ItemName == "Parm Twist").FirstOrDefault();
            // The size key must match an OriginalItemPrices Size exactly; if none matches, the
            // single item price is used.
            var sizePrice = parmTwistMenu.ItemPrices.OriginalItemPrices?.Where(x => x.Size == size).FirstOrDefault();
            int points = Convert.ToInt32(sizePrice != null ? sizePrice.Points : parmTwistMenu.ItemPrices.ItemPrice.Points);
            string value = sizePrice != null ? sizePrice.Value : parmTwistMenu.ItemPrices.ItemPrice.Value;

            parmTwist.ItemPoints = points;
            parmTwist.ItemPrice = value;
            parmTwist.ItemPointPrice = value;
            this.displaySpinner = false;
            StateHasChanged();
        }

        /// <summary>
        /// Read by BuildRenderTree to decide whether to render the toast host.
        /// </summary>
        bool showCouponToaster = false;

        /// <summary>
        /// Handler for the modal's close button.
        /// </summary>
        public void CouponWarningClose()
        {
            Hide();
        }

        /// <summary>
        /// Called by the nested component after a reward is added; reopens the modal with a freshly
        /// built list for that reward.
        /// </summary>
        private void IsRewardAdded(MIREVIO.Model.Models.Reward.UserReward userReward)
        {
            Show(userReward);
        }
    }
}
