/*
 * Drives a modal that either lists the sections a coupon requires or offers suggested menu items,
 * and moves the items picked in it from a pending order in session storage into the customer's
 * order and cart. Show loads the pending order and the image base URL. It then either opens the
 * modal or applies at once a coupon that needs no items, and sets the flags BuildRenderTree reads.
 * Picking an item goes through OnAddClick, which either hands it to the nested customization
 * popup's AddToCart or opens that popup, whose callback TempCouponCartChanged marks the option as
 * added. OnAddToCouponClick merges the pending lines into customerOrder, submits it through the
 * cart service and persists the result, while the close paths undo pending work through
 * RemoveItemsFromObj.
 */
using Item = MIREVIO.Model.Models.Menu.Item;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Blazored.Toast;
using Blazored.Toast.Services;
using MIREVIO.Shared;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Service.Abstractions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http;
using Blazored.Toast.Configuration;
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.Promotions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Coupon = MIREVIO.Model.Models.CustomerOrder.Coupon;

namespace MIREVIO.Components
{
    /// <summary>
    /// Built by hand with RenderTreeBuilder rather than markup. The parent must call Show before
    /// the modal appears, and the child references captured during render must exist before any add
    /// or close handler runs.
    /// </summary>
    public class CouponWarningComponent : ComponentBase
    {
        [Inject] private IMenuService menuService { get; set; }
        [Inject] private IPromotionService promotionService { get; set; }
        [Inject] private ICartService cartService { get; set; }
        [Inject] private ILocalStorageService localStorage { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }
        [Inject] private IToastService toastService { get; set; }
        /// <summary>
        /// Menu items searched for every choice list; each list filters it by ParentId against an
        /// option's MenuCategoryId, and the suggestion loops skip every option when it is empty.
        /// </summary>
        [Parameter] public List<Item> CategoryItems { get; set; }        
        [Parameter] public MenuSetup MenuModel { get; set; }
        /// <summary>
        /// The live order that this component changes directly (coupon flags, lines, coupon
        /// records) and serialises to the CustomerOrder session key; it is also passed to the
        /// customization popup.
        /// </summary>
        [Parameter] public CustomerOrder customerOrder { get; set; }
        /// <summary>
        /// Raised after a successful cart update with the number of items in the returned cart.
        /// </summary>
        [Parameter] public EventCallback<int> OnCartChange { get; set; }
        [Parameter] public OperationSetup OperationSetup { get; set; }
        /// <summary>
        /// Item ids listed here are removed from every choice list; a null object or a null Item
        /// list excludes nothing.
        /// </summary>
        [Parameter] public MenuExclusions notAvailableMenuItems { get; set; }

        /// <summary>
        /// Describes the coupon or suggestion being shown. Show replaces this default with the
        /// caller's object, and later steps set IsAdded, IsPartiallyAdded, MenuItemId and
        /// SelectedItemImage on its options.
        /// </summary>
        ValidateCoupon validateCoupon = new ValidateCoupon();
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it exists only after the first
        /// render; OnAddClick, TempCouponCartChanged, RemoveItemsFromObj and OnAddToCouponClick all
        /// call into it.
        /// </summary>
        private NewMenuItemCustomizationComponent newMenuItemCustomizationComponentPopup { get; set; }
        private OrderTypeTimeChangeErrorComponent orderTypeTimeChangeErrorComponent { get; set; }

        /// <summary>
        /// show, display and modalShow are spliced into the modal's class and style attributes;
        /// Show fills them to open the dialog and Hide blanks them to close it.
        /// </summary>
        private string show = "";
        private string display = "none";
        private string modalShow = "";
        /// <summary>
        /// Failure reason from the cart service, rendered by RenderCartErrorBody inside the error
        /// dialog; Show clears it when the modal opens.
        /// </summary>
        private string cartError = "";
        /// <summary>
        /// Pending coupon order loaded from the CustomerCouponOrder session key in Show and passed
        /// to the popup as customerCouponOrder; it stays the empty default when that key is empty.
        /// </summary>
        private CustomerOrder couponCustomerOrder = new CustomerOrder();
        /// <summary>
        /// Image base read from local storage in Show; every image source is this value plus
        /// "/Web/" plus a file name, with product_default.jpg as the onerror fallback.
        /// </summary>
        private string amazonURL { get; set; }
        /// <summary>
        /// Taken from Show's isRewardApplied; when true, pending lines are marked as reward items
        /// and the success toast names a reward instead of a coupon.
        /// </summary>
        private bool isCouponRewardApply { get; set; } = false;

        /// <summary>
        /// Gates the coupon Add To Cart block; Show turns it on when the modal opens and off when a
        /// coupon is applied without the modal.
        /// </summary>
        private bool showAddCouponBtn;
        /// <summary>
        /// Renders the toast host in the coupon and checkout layout; set only after a successful
        /// cart update and reset by every Show.
        /// </summary>
        private bool showCouponToaster;
        /// <summary>
        /// True while OnAddToCouponClick runs; it shows a loader image and adds disable-btn to the
        /// coupon button.
        /// </summary>
        private bool showLoader;
        /// <summary>
        /// Copied from IsItemSuggestions in Show; it selects which of the two modal layouts
        /// BuildRenderTree emits.
        /// </summary>
        private bool isItemSuggestion;
        /// <summary>
        /// Switches the coupon button text from the reminder to Add To Cart once every required
        /// section counts as added or partially added; the click handler checks the counts again on
        /// its own.
        /// </summary>
        private bool showAddToCartButton;

        /// <summary>
        /// Cascaded handler that OnAddToCouponClick passes any exception to.
        /// </summary>
        [CascadingParameter]
        private Error error { get; set; }
        /// <summary>
        /// Raised with true when CouponWarningClose runs for anything that is not a coupon.
        /// </summary>
        [Parameter] public EventCallback<bool> IsSuggestiveCouponclose { get; set; }

        /// <summary>
        /// Emits one of two modal layouts, chosen by isItemSuggestion, followed in both cases by
        /// the customization popup, the cart error dialog and an optional backdrop. Sequence
        /// numbers are fixed literals that the diff uses to match frames between renders, so each
        /// source position keeps its own number, and loops reuse that number on every pass.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (isItemSuggestion)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "modal fade product-detail-modal add--coupon-modal single_add_coupon_modal " + show + " " + modalShow);
                builder.AddAttribute(2, "id", "single_add_coupon_modal");
                builder.AddAttribute(3, "tabindex", "-1");
                builder.AddAttribute(4, "role", "dialog");
                builder.AddAttribute(5, "aria-labelledby", "attentionTitle");
                builder.AddAttribute(6, "aria-modal", "true");
                builder.AddAttribute(7, "style", "padding-right: 17px; display: " + display + ";");
                // Clicks inside the dialog bubble up to this outer element, so OnclickToClosePopup
                // relies on the MouseIn and MouseOut flag to close only on clicks over the area
                // outside the content.
                builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnclickToClosePopup));
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "modal-dialog modal-lg");
                builder.AddAttribute(11, "role", "document");
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "modal-content");
                builder.AddAttribute(14, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, MouseIn));
                builder.AddAttribute(15, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, MouseOut));
                // The spinner is on only while CouponWarningClose or ActiveAccordian is running.
                if (displaySpinner)
                {
                    builder.OpenComponent<LoaderComponent>(16);
                    builder.AddAttribute(17, "isDisplaySpinner", displaySpinner);
                    builder.CloseComponent();
                }
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "top_bar");
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "section-title");
                builder.AddMarkupContent(22, "<h2>Would you like to add this item ?</h2>\n                        ");
                builder.OpenElement(23, "button");
                builder.AddAttribute(24, "type", "button");
                builder.AddAttribute(25, "class", "btn btn-danger");
                builder.AddAttribute(26, "data-dismiss", "modal");
                builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CouponWarningClose));
                builder.AddMarkupContent(28, "<svg viewBox=\"0 0 32 32\" xmlns=\"http://www.w3.org/2000/svg\"><defs><style>\n                                        .cls-1 {\n                                            fill: none;\n                                            stroke: #ffffff;\n                                            stroke-linecap: round;\n                                            stroke-linejoin: round;\n                                            stroke-width: 4px;\n                                        }</style></defs>\n                                <title></title>\n                                <g id=\"cross\"><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"7\" y2=\"25\"></line><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"25\" y2=\"7\"></line></g></svg>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(29, "\n                ");
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "modal-body");
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "product__vertical_listing");
                foreach (var item in validateCoupon.ValidateCouponOptions.ToList())
                {
                    // With no category items no card can be built, so every option is skipped.
                    if (CategoryItems.Count == 0)
                    {
                        continue;
                    }
                    // Each item returned by GetSuggestedCategoryItems gets a card, but an option
                    // without a MenuItemId produces no card even when items match.
                    foreach (var categoryItem in GetSuggestedCategoryItems(item))
                    {
                        if (string.IsNullOrEmpty(item.MenuItemId))
                        {
                            continue;
                        }
                        builder.OpenElement(34, "div");
                        builder.AddAttribute(35, "class", "col-lg-12 col-md-12 col-sm-12");
                        builder.OpenElement(36, "div");
                        builder.AddAttribute(37, "class", "product_vert_box");
                        // An option already flagged IsAdded gets a green card that ignores clicks
                        // and shows Selected in place of the buttons.
                        builder.AddAttribute(38, "style", item.IsAdded ? "background:palegreen;pointer-events:none" : "");
                        builder.OpenElement(39, "div");
                        builder.AddAttribute(40, "class", "product__img");
                        builder.OpenElement(41, "img");
                        builder.AddAttribute(42, "src", amazonURL + "/Web/" + categoryItem.ImageFile);
                        builder.AddAttribute(43, "onerror", "this.src = '" + amazonURL + "/Web/product_default.jpg'");
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.AddMarkupContent(44, "\n                                                                    ");
                        builder.OpenElement(45, "div");
                        builder.AddAttribute(46, "class", "product__content");
                        builder.OpenElement(47, "h5");
                        builder.AddContent(48, categoryItem.ItemName);
                        builder.CloseElement();
                        string startingPrice = GetStartingPrice(categoryItem);
                        // A HideStartingAtPrice of "1" hides the price label; any other value,
                        // null included, shows it.
                        if (OperationSetup.HideStartingAtPrice != "1")
                        {
                            builder.OpenElement(49, "span");
                            builder.AddAttribute(50, "class", "price");
                            builder.AddContent(51, "Starting at $");
                            builder.AddContent(52, startingPrice);
                            builder.CloseElement();
                        }
                        if (!item.IsAdded)
                        {
                            builder.OpenElement(53, "div");
                            builder.AddAttribute(54, "class", "inline-btn--block");
                            builder.OpenElement(55, "a");
                            builder.AddAttribute(56, "href", "javascript:;");
                            builder.AddAttribute(57, "data-testid", "add-" + item.MenuItem);
                            builder.AddAttribute(58, "class", "btn sm-btn");
                            // The lambda captures this pass's categoryItem and item, so each card
                            // submits its own pairing.
                            builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnAddClick(categoryItem, item)));
                            builder.AddContent(60, "Select");
                            builder.CloseElement();
                            if (validateCoupon.IsItemSuggestions)
                            {
                                builder.OpenElement(61, "a");
                                builder.AddAttribute(62, "href", "javascript:;");
                                builder.AddAttribute(63, "data-testid", "add-" + item.MenuItem);
                                builder.AddAttribute(64, "class", "btn btn-danger sm-btn");
                                // No thanks only calls Hide, so unlike the close button it leaves
                                // pending session lines and partial coupon links in place.
                                builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Hide));
                                builder.AddContent(66, "No thanks");
                                builder.CloseElement();
                            }
                            builder.CloseElement();
                        }
                        else
                        {
                            builder.AddMarkupContent(67, "<a href=\"javascript:;\" class=\"btn sm-btn\" style=\"pointer-events:none;\">Selected</a>");
                        }
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                // Coupon and checkout layout: a coupon shows one accordion section per required
                // option, anything else shows a two-column grid of suggested items.
                builder.OpenElement(68, "div");
                builder.AddAttribute(69, "data-testid", "close-popup-btn-click");
                builder.AddAttribute(70, "class", "modal fade product-detail-modal product-details add--coupon-modal " + show + " " + modalShow);
                builder.AddAttribute(71, "id", "add_coupon_modal");
                builder.AddAttribute(72, "tabindex", "-1");
                builder.AddAttribute(73, "aria-labelledby", "attentionTitle");
                builder.AddAttribute(74, "style", "display:" + display + ";padding-right:17px;");
                builder.AddAttribute(75, "aria-modal", "true");
                builder.AddAttribute(76, "role", "dialog");
                builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnclickToClosePopup));
                builder.OpenElement(78, "div");
                builder.AddAttribute(79, "class", "modal-dialog modal-lg");
                builder.AddAttribute(80, "role", "document");
                builder.OpenElement(81, "div");
                builder.AddAttribute(82, "class", "modal-content");
                builder.AddAttribute(83, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, MouseIn));
                builder.AddAttribute(84, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, MouseOut));
                if (displaySpinner)
                {
                    builder.OpenComponent<LoaderComponent>(85);
                    builder.AddAttribute(86, "isDisplaySpinner", displaySpinner);
                    builder.CloseComponent();
                }
                builder.OpenElement(87, "div");
                builder.AddAttribute(88, "class", "top_bar");
                builder.OpenElement(89, "div");
                builder.AddAttribute(90, "class", "section-title");
                if (validateCoupon.IsCoupon)
                {
                    builder.OpenElement(91, "h2");
                    builder.AddContent(92, validateCoupon.CouponName);
                    builder.CloseElement();
                }
                else
                {
                    builder.AddMarkupContent(93, "<h2>Would you like to add suggested items?</h2>");
                }
                builder.OpenElement(94, "button");
                builder.AddAttribute(95, "type", "button");
                builder.AddAttribute(96, "data-testid", "coupon-popup-close");
                builder.AddAttribute(97, "class", "btn btn-danger");
                builder.AddAttribute(98, "data-dismiss", "modal");
                builder.AddAttribute(99, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CouponWarningClose));
                builder.AddMarkupContent(100, "<svg viewBox=\"0 0 32 32\" xmlns=\"http://www.w3.org/2000/svg\"><defs><style>\n                                        .cls-1 {\n                                            fill: none;\n                                            stroke: #ffffff;\n                                            stroke-linecap: round;\n                                            stroke-linejoin: round;\n                                            stroke-width: 4px;\n                                        }\n                                    </style></defs>\n                                <title></title>\n                                <g id=\"cross\"><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"7\" y2=\"25\"></line><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"25\" y2=\"7\"></line></g></svg>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(101, "\n                ");
                builder.OpenElement(102, "div");
                builder.AddAttribute(103, "class", "modal-body");
                builder.OpenElement(104, "div");
                builder.AddAttribute(105, "class", "add_coupon_accordian_block");
                // Each coupon option is drawn by RenderCouponOption, whose sequence numbers 106 to
                // 155 belong to this position.
                if (validateCoupon.IsCoupon)
                {
                    foreach (var item in validateCoupon.ValidateCouponOptions.ToList())
                    {
                        RenderCouponOption(builder, item);
                    }
                }
                else
                {
                    builder.OpenElement(180, "div");
                    builder.AddAttribute(181, "class", "set");
                    builder.OpenElement(182, "div");
                    builder.AddAttribute(183, "class", "set-content");
                    builder.AddAttribute(184, "style", "display:block!important");
                    builder.OpenElement(185, "div");
                    builder.AddAttribute(186, "class", "product__vertical_listing");
                    builder.OpenElement(187, "div");
                    builder.AddAttribute(188, "class", "row");
                    foreach (var item in validateCoupon.ValidateCouponOptions.ToList())
                    {
                        if (CategoryItems.Count == 0)
                        {
                            continue;
                        }
                        foreach (var categoryItem in GetSuggestedCategoryItems(item))
                        {
                            if (string.IsNullOrEmpty(item.MenuItemId))
                            {
                                continue;
                            }
                            builder.OpenElement(189, "div");
                            builder.AddAttribute(190, "class", "col-lg-6 col-md-6 col-sm-12");
                            builder.OpenElement(191, "div");
                            builder.AddAttribute(192, "class", "product_vert_box");
                            builder.AddAttribute(193, "style", item.IsAdded ? "background:palegreen;pointer-events:none" : "");
                            builder.OpenElement(194, "div");
                            builder.AddAttribute(195, "class", "product__img");
                            builder.OpenElement(196, "img");
                            builder.AddAttribute(197, "src", amazonURL + "/Web/" + categoryItem.ImageFile);
                            builder.AddAttribute(198, "onerror", "this.src = '" + amazonURL + "/Web/product_default.jpg'");
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.AddMarkupContent(199, "\n                                                                    ");
                            builder.OpenElement(200, "div");
                            builder.AddAttribute(201, "class", "product__content");
                            builder.OpenElement(202, "h5");
                            builder.AddContent(203, categoryItem.ItemName);
                            builder.CloseElement();
                            string startingPrice = GetStartingPrice(categoryItem);
                            if (OperationSetup.HideStartingAtPrice != "1")
                            {
                                builder.OpenElement(204, "span");
                                builder.AddAttribute(205, "class", "price");
                                builder.AddContent(206, "Starting at $");
                                builder.AddContent(207, startingPrice);
                                builder.CloseElement();
                            }
                            if (!item.IsAdded)
                            {
                                builder.OpenElement(208, "a");
                                builder.AddAttribute(209, "href", "javascript:;");
                                builder.AddAttribute(210, "data-testid", "add-" + item.MenuItem);
                                builder.AddAttribute(211, "class", "btn sm-btn");
                                builder.AddAttribute(212, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnAddClick(categoryItem, item)));
                                builder.AddContent(213, "Select");
                                builder.CloseElement();
                                if (validateCoupon.IsItemSuggestions)
                                {
                                    builder.OpenElement(214, "a");
                                    builder.AddAttribute(215, "href", "javascript:;");
                                    builder.AddAttribute(216, "data-testid", "add-" + item.MenuItem);
                                    builder.AddAttribute(217, "class", "btn sm-btn");
                                    builder.AddAttribute(218, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Hide));
                                    builder.AddContent(219, "No thanks");
                                    builder.CloseElement();
                                }
                            }
                            else
                            {
                                builder.AddMarkupContent(220, "<a href=\"javascript:;\" class=\"btn sm-btn\" style=\"pointer-events:none;\">Selected</a>");
                            }
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                // The coupon button is always wired to OnAddToCouponClick. While sections are
                // missing it only shows the reminder text, and the handler then does nothing
                // because its own count check fails.
                if (validateCoupon.IsCoupon && showAddCouponBtn)
                {
                    builder.OpenElement(221, "div");
                    builder.AddAttribute(222, "class", "add_coupon_accordian_block");
                    builder.AddAttribute(223, "style", "padding-top:0px;");
                    builder.OpenElement(224, "div");
                    builder.AddAttribute(225, "class", "set");
                    builder.OpenElement(226, "div");
                    builder.AddAttribute(227, "class", "form-group");
                    if (showLoader)
                    {
                        builder.AddMarkupContent(228, "<span class=\"price-loader\"><img src=\"/images/Loader-Circle.gif\"></span>");
                    }
                    builder.OpenElement(229, "input");
                    builder.AddAttribute(230, "type", "button");
                    builder.AddAttribute(231, "class", "btn " + (!showAddToCartButton ? "btn-danger" : string.Empty) + " sm-btn " + (showLoader ? "disable-btn" : ""));
                    builder.AddAttribute(232, "value", showAddToCartButton ? "Add To Cart" : "please select all the required items");
                    builder.AddAttribute(233, "data-testid", "add-coupon-one-btn-click");
                    builder.AddAttribute(234, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAddToCouponClick));
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else if (!validateCoupon.IsCoupon && !validateCoupon.IsItemSuggestions)
                {
                    builder.OpenElement(235, "div");
                    builder.AddAttribute(236, "class", "add_coupon_accordian_block");
                    builder.AddAttribute(237, "style", "padding-top:0px;");
                    builder.OpenElement(238, "div");
                    builder.AddAttribute(239, "class", "set");
                    builder.OpenElement(240, "div");
                    builder.AddAttribute(241, "class", "form-group");
                    if (validateCoupon.ValidateCouponOptions.Any(s => s.IsAdded))
                    {
                        builder.OpenElement(242, "input");
                        builder.AddAttribute(243, "type", "button");
                        builder.AddAttribute(244, "class", "btn sm-btn");
                        builder.AddAttribute(245, "data-testid", "suggestive-add-to-cart");
                        builder.AddAttribute(246, "value", "Continue To Checkout");
                        builder.AddAttribute(247, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAddToCouponClick));
                        builder.AddAttribute(248, "style", "background:green");
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.OpenElement(249, "input");
                        builder.AddAttribute(250, "type", "button");
                        builder.AddAttribute(251, "data-testid", "continue-checkout");
                        builder.AddAttribute(252, "class", "btn sm-btn");
                        builder.AddAttribute(253, "value", "Continue To Checkout");
                        builder.AddAttribute(254, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CouponWarningClose));
                        builder.AddAttribute(255, "style", "background:green");
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                // The toast host exists only in this layout and only after a successful submit, so
                // the success toasts there appear inside the modal area.
                if (showCouponToaster)
                {
                    builder.OpenComponent<BlazoredToasts>(256);
                    builder.AddAttribute(257, "Position", ToastPosition.BottomRight);
                    builder.AddAttribute(258, "SuccessClass", "success-toast-override");
                    builder.AddAttribute(259, "SuccessIcon", "fa-ticket");
                    builder.AddAttribute(260, "ErrorIcon", "fa fa-times");
                    builder.AddAttribute(261, "InfoIcon", "fa fa-info");
                    builder.AddAttribute(262, "WarningIcon", "fa fa-warning");
                    builder.AddAttribute(263, "IconType", (IconType?)IconType.Blazored);
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }
            // The customization popup is rendered in both layouts so its reference is available to
            // OnAddClick; it reports a finished item to TempCouponCartChanged with the chosen menu
            // item id.
            builder.OpenComponent<NewMenuItemCustomizationComponent>(264);
            builder.AddAttribute(265, "MenuModel", MenuModel);
            builder.AddAttribute(266, "customerOrder", customerOrder);
            builder.AddAttribute(267, "OperationSetupModel", OperationSetup);
            builder.AddAttribute(268, "IsCartEdit", false);
            builder.AddAttribute(269, "OnCouponTempCartChange", EventCallback.Factory.Create<string>(this, TempCouponCartChanged));
            builder.AddAttribute(270, "ModalId", "CustomizeCouponModel");
            builder.AddAttribute(271, "customerCouponOrder", couponCustomerOrder);
            builder.AddComponentReferenceCapture(272, value => newMenuItemCustomizationComponentPopup = (NewMenuItemCustomizationComponent)value);
            builder.CloseComponent();
            builder.AddMarkupContent(273, "\n\n");
            // Error dialog whose body shows cartError; OnAddToCouponClick opens it when the cart
            // service reports Fail.
            builder.OpenComponent<OrderTypeTimeChangeErrorComponent>(274);
            builder.AddAttribute(275, "Body", (RenderFragment)RenderCartErrorBody);
            builder.AddComponentReferenceCapture(281, value => orderTypeTimeChangeErrorComponent = (OrderTypeTimeChangeErrorComponent)value);
            builder.CloseComponent();
            // The backdrop follows showBackdrop, which Show sets together with the open strings
            // and Hide clears.
            if (showBackdrop)
            {
                builder.AddMarkupContent(282, "<div class=\"modal-backdrop fade show\"></div>");
            }
        }

        /// <summary>
        /// Renders one accordion section of a coupon with the items that can be chosen for it
        /// </summary>
        private void RenderCouponOption(RenderTreeBuilder builder, ValidateCouponOption item)
        {
            builder.OpenElement(106, "div");
            builder.AddAttribute(107, "class", "set " + (item.IsAdded ? "coupon-added" : ""));
            builder.AddAttribute(108, "data-testid", "active-accordian-btn-click");
            // Clicking a section opens or closes its item list through ActiveAccordian; sections
            // already added or partly added block clicks with pointer-events:none, and
            // ActiveAccordian also returns early for them.
            builder.AddAttribute(109, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ActiveAccordian(item.ItemNumber, item)));
            builder.AddAttribute(110, "style", item.IsAdded ? "pointer-events:none" : "");
            builder.OpenElement(111, "div");
            // Only the section whose ItemNumber equals activeAccordion is marked active and has
            // its content forced to display:block; 0 means no section is open.
            builder.AddAttribute(112, "class", "content-title " + (item.ItemNumber == activeAccordion ? "active" : ""));
            builder.AddAttribute(113, "style", item.IsAdded || item.IsPartiallyAdded ? "background:palegreen;pointer-events:none" : "");
            // The right-hand label is a green check for a finished section, Close for the open one
            // and Add for the rest; these anchors carry no handler, so the click is handled by the
            // section element.
            if (item.IsAdded || item.IsPartiallyAdded)
            {
                builder.AddMarkupContent(114, "<span class=\"close-set\" style=\"color:green!important\"><i class=\"fa fa-check-circle\" style=\"font-size:35px !important\"></i></span>");
            }
            else if (activeAccordion == item.ItemNumber)
            {
                builder.AddMarkupContent(115, "<span class=\"close-set\"><a href=\"javascript:;\" data-testid=\"active-accordian-add-btn-click\" class=\"btn btn-danger sm-btn\">Close</a></span>");
            }
            else
            {
                builder.AddMarkupContent(116, "<span class=\"close-set\"><a href=\"javascript:;\" data-testid=\"active-accordian-close-btn-click\" class=\"btn sm-btn\">Add</a></span>");
            }
            // If the selected image fails to load, the browser swaps in the category picture
            // worked out by CheckImageIsExist.
            string fallbackImage = CheckImageIsExist(item);
            builder.OpenElement(117, "img");
            builder.AddAttribute(118, "class", "set-content-bg");
            builder.AddAttribute(119, "src", amazonURL + "/Web/" + item.SelectedItemImage);
            builder.AddAttribute(120, "onerror", "this.src = '" + fallbackImage + "'");
            builder.CloseElement();
            // The create-your-own id for this category feeds both the description wording and the
            // item filter.
            string cyoId = menuService.GetCreateYourOwnPizzaId(MenuModel, item.MenuCategoryId);
            builder.OpenElement(121, "h6");
            builder.AddContent(122, BuildCouponDescription(item, cyoId));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(123, "\n                                    ");
            builder.OpenElement(124, "div");
            builder.AddAttribute(125, "class", "set-content");
            builder.AddAttribute(126, "style", "display: " + (item.ItemNumber == activeAccordion ? "block" : "") + ";");
            builder.OpenElement(127, "div");
            builder.AddAttribute(128, "class", "product__vertical_listing");
            builder.OpenElement(129, "div");
            builder.AddAttribute(130, "class", "row");
            // showItems is false only when the option names a specific item other than "L-1", has
            // no NumberOfOptions and is already added; in that case the section body stays empty.
            bool showItems = string.IsNullOrEmpty(item.MenuItemId) || item.MenuItemId == "L-1" || !string.IsNullOrEmpty(item.NumberOfOptions) || !string.IsNullOrEmpty(item.MenuItemId) && !item.IsAdded;
            foreach (var categoryItem in GetCouponOptionItems(item, cyoId))
            {
                if (!showItems)
                {
                    continue;
                }
                builder.OpenElement(131, "div");
                builder.AddAttribute(132, "class", "col-lg-6 col-md-6 col-sm-12");
                builder.OpenElement(133, "div");
                builder.AddAttribute(134, "class", "product_vert_box");
                builder.OpenElement(135, "div");
                builder.AddAttribute(136, "class", "product__img");
                builder.OpenElement(137, "img");
                builder.AddAttribute(138, "src", amazonURL + "/Web/" + categoryItem.ImageFile);
                builder.AddAttribute(139, "onerror", "this.src = '" + amazonURL + "/Web/product_default.jpg'");
                // Clicking a picture resets activeAccordion to 0, which closes the open section on
                // the next render.
                builder.AddAttribute(140, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => activeAccordion = 0));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(141, "\n                                                                    ");
                builder.OpenElement(142, "div");
                builder.AddAttribute(143, "class", "product__content");
                builder.OpenElement(144, "h5");
                builder.AddContent(145, categoryItem.ItemName);
                builder.CloseElement();
                string startingPrice = GetStartingPrice(categoryItem);
                if (OperationSetup.HideStartingAtPrice != "1")
                {
                    builder.OpenElement(146, "span");
                    builder.AddAttribute(147, "class", "price");
                    builder.AddContent(148, "Starting at $");
                    builder.AddContent(149, startingPrice);
                    builder.CloseElement();
                }
                builder.OpenElement(150, "a");
                builder.AddAttribute(151, "href", "javascript:;");
                builder.AddAttribute(152, "data-testid", "add-" + item.MenuItem);
                builder.AddAttribute(153, "class", "btn sm-btn");
                // Add passes the card's item and this option to OnAddClick, which decides between
                // opening customization and adding directly.
                builder.AddAttribute(154, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnAddClick(categoryItem, item)));
                builder.AddContent(155, "Add");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the text describing what a coupon section requires
        /// </summary>
        private string BuildCouponDescription(ValidateCouponOption item, string cyoId)
        {
            // The option-menu entry only decides which option-category source is used; the
            // categories themselves come from the menu item matched by both id and parent
            // category.
            var optionMenuItem = MenuModel.MenuOptions.MenuItem.FirstOrDefault(s => s.MenuItemId == item.MenuItemId);
            var menuItem = MenuModel.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == item.MenuItemId && s.ParentId == item.MenuCategoryId);
            OptionCategory optionCategory = new OptionCategory();
            List<OptionCategory> optionCategories = new List<OptionCategory>();
            if (optionMenuItem != null)
            {
                if (optionMenuItem.OriginalOptionCategories != null || optionMenuItem.OriginalOptionCategory != null)
                {
                    // The list is taken only when both the option entry's list and the menu item's
                    // nested list exist; the single-category path runs only when the option entry
                    // has neither.
                    if (optionMenuItem.OriginalOptionCategories != null && menuItem.OriginalOptionCategory.OriginalOptionCategories != null)
                    {
                        optionCategories = menuItem.OriginalOptionCategory.OriginalOptionCategories;
                    }
                }
                else if (menuItem.OriginalOptionCategory != null && menuItem.OriginalOptionCategory.OriginalOptionCategory != null)
                {
                    optionCategory = menuItem.OriginalOptionCategory.OriginalOptionCategory;
                }
            }

            // Category "C1" with a named item other than cyoId reads " Specialty pizza", "C1" with
            // no item reads " pizza", the cyoId item reads " create your own pizza", and
            // everything else reads " item(s)".
            string itemType = item.MenuCategoryId == "C1" && item.MenuItemId != null && item.MenuItemId != cyoId ? " Specialty pizza"
                : item.MenuCategoryId == "C1" && item.MenuItemId == null && item.MenuItemId != cyoId ? " pizza"
                : item.MenuItemId == cyoId ? " create your own pizza"
                : " item(s)";

            string optionText = "";
            // When a list was found, the name comes from the entry with the option's
            // OptionCategoryId; otherwise it comes from the single category.
            if (!string.IsNullOrEmpty(item.NumberOfOptions) && optionCategories != null && optionCategories.Any())
            {
                optionText = " with " + item.NumberOfOptions + " " + optionCategories.FirstOrDefault(s => s.OptionCategoryId == item.OptionCategoryId)?.OptionCategoryName;
            }
            else if (!string.IsNullOrEmpty(item.NumberOfOptions) && optionCategory != null)
            {
                optionText = " with " + item.NumberOfOptions + " " + optionCategory.OptionCategoryName;
            }

            // An added option is marked as pending addition, and a partly added one as already in
            // the cart.
            string status = item.IsAdded ? " (Will be added)" : item.IsPartiallyAdded ? " (Already in the cart)" : "";

            // With Quantity 2, DisplaySize "Large", a non-create-your-own item in "C1",
            // NumberOfOptions "3" and a category named "Toppings", the text is the word form of 2
            // followed by "  Large Specialty pizza with 3 Toppings from ", the Menucategory, "
            // menu  " and the status.
            return promotionService.ConvertDigitToWords(item.Quantity) + "  " + item.DisplaySize + itemType + optionText + " from " + item.Menucategory + " menu  " + status;
        }

        /// <summary>
        /// Gets the category items that can be chosen for a coupon section
        /// </summary>
        private List<Item> GetCouponOptionItems(ValidateCouponOption item, string cyoId)
        {
            List<Item> categoryItems;
            // A display size limits candidates to items that carry Attributes, which the size
            // filter below reads.
            if (!string.IsNullOrEmpty(item.DisplaySize))
            {
                categoryItems = CategoryItems.Where(s => s.ParentId == item.MenuCategoryId && s.Attributes != null).ToList();
            }
            else
            {
                categoryItems = CategoryItems.Where(s => s.ParentId == item.MenuCategoryId).ToList();
            }

            // Only one of these filters applies. "L-1" keeps every item except the create-your-own
            // one. An option count, or a named item not yet added, narrows the list to that single
            // item. Otherwise a display size keeps items whose AvailableDisplaySizes text contains
            // it.
            if (item.MenuItemId == "L-1")
            {
                categoryItems = categoryItems.Where(s => s.MenuItemId != cyoId).ToList();
            }
            else if (!string.IsNullOrEmpty(item.NumberOfOptions) || !string.IsNullOrEmpty(item.MenuItemId) && !item.IsAdded)
            {
                categoryItems = categoryItems.Where(s => s.MenuItemId == item.MenuItemId).ToList();
            }
            else if (!string.IsNullOrEmpty(item.DisplaySize))
            {
                // Contains here is a substring test on the trimmed text, and the == true check
                // drops items with no size text.
                categoryItems = categoryItems.Where(s => s.Attributes.AvailableDisplaySizes?.Trim().Contains(item.DisplaySize) == true).ToList();
            }

            // Exclusions run last, so an unavailable item disappears whichever filter picked it.
            if (notAvailableMenuItems != null && notAvailableMenuItems.Item != null)
            {
                categoryItems = categoryItems.Where(s => !notAvailableMenuItems.Item.Contains(s.MenuItemId)).ToList();
            }
            return categoryItems;
        }

        /// <summary>
        /// Gets the category items offered as a suggestion
        /// </summary>
        private List<Item> GetSuggestedCategoryItems(ValidateCouponOption item)
        {
            // Unlike the coupon filter, these steps stack: category, then the named item if there
            // is one, then only items with Attributes when a size is given. DisplaySize is only
            // checked for null and is never compared.
            var categoryItems = CategoryItems.Where(s => s.ParentId == item.MenuCategoryId).ToList();
            if (item.MenuItemId != null)
            {
                categoryItems = categoryItems.Where(s => s.MenuItemId == item.MenuItemId).ToList();
            }
            if (item.DisplaySize != null)
            {
                categoryItems = categoryItems.Where(s => s.ParentId == item.MenuCategoryId && s.Attributes != null).ToList();
            }
            if (notAvailableMenuItems != null && notAvailableMenuItems.Item != null)
            {
                categoryItems = categoryItems.Where(s => !notAvailableMenuItems.Item.Contains(s.MenuItemId)).ToList();
            }
            return categoryItems;
        }

        /// <summary>
        /// Gets the lowest price of an item for the "Starting at" label
        /// </summary>
        private static string GetStartingPrice(Item categoryItem)
        {
            List<Price> originalPrices = new List<Price>();
            Price itemPrice = new Price();
            // OriginalItemPrices takes priority over the single ItemPrice; when neither exists,
            // the fresh Price is returned and the label shows its Value.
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
            if (originalPrices.Count > 0)
            {
                // Values are parsed with the invariant culture, and unparsable ones sort last as
                // decimal.MaxValue. For "12.50", "9.75" and "n/a" the result is "9.75", returned
                // as its original text.
                return originalPrices
                    .OrderBy(s => decimal.TryParse(s.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal price) ? price : decimal.MaxValue)
                    .FirstOrDefault().Value;
            }
            return itemPrice.Value;
        }

        /// <summary>
        /// Passed as the error dialog's Body and reads cartError at render time, which is why
        /// OnAddToCouponClick sets cartError before opening the dialog.
        /// </summary>
        private void RenderCartErrorBody(RenderTreeBuilder builder)
        {
            builder.OpenElement(276, "div");
            builder.AddAttribute(277, "class", "middle-modal-content");
            builder.OpenElement(278, "div");
            builder.AddAttribute(279, "class", "error-note");
            builder.AddContent(280, cartError);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Show popup modal and initialize variables and values
        /// </summary>
        public async Task Show(ValidateCoupon validateCouponModal, bool isRewardApplied = false)
        {
            // The button starts disabled on every Show and is enabled below when the counts
            // already match.
            showAddToCartButton = false;
            isItemSuggestion = validateCouponModal.IsItemSuggestions;
            validateCoupon = validateCouponModal;
            isCouponRewardApply = isRewardApplied;
            // Pending lines from an earlier selection are reloaded, so reopening the modal keeps
            // the items picked before.
            string orderSessionStringResult = await sessionStorage.GetItemAsync<string>("CustomerCouponOrder");
            if (!string.IsNullOrEmpty(orderSessionStringResult))
            {
                couponCustomerOrder = cartService.GetCustomerOrderDeserializeObj(orderSessionStringResult);
            }
            var addCouponOption = validateCoupon.ValidateCouponOptions.Where(s => s.IsAdded).ToList();
            var addPartialCoupon = validateCoupon.ValidateCouponOptions.Where(s => s.IsPartiallyAdded).ToList();

            amazonURL = await localStorage.GetItemAsStringAsync("AmazonURL");

            // Raw option counts are used here: with TotalItems 3, two IsAdded options and one
            // IsPartiallyAdded option give 3 and enable the button, and so do three partially
            // added options.
            if (validateCouponModal.TotalItems == addCouponOption.Count() + addPartialCoupon.Count() || validateCouponModal.TotalItems == addPartialCoupon.Count())
            {
                showAddToCartButton = true;
            }
            // The modal opens for every non-coupon and for a coupon with at least one required
            // item; a coupon whose TotalItems is 0 or less skips the modal and is applied to the
            // order at once.
            if ((validateCoupon.TotalItems > 0 && validateCoupon.IsCoupon) || !validateCoupon.IsCoupon)
            {
                show = "show";
                display = "block";
                modalShow = "modal-open-overflow";
                activeAccordion = 0;
                showBackdrop = true;
                cartError = "";
                showAddCouponBtn = true;
            }
            else
            {
                // With an empty CouponId, nothing is applied and no toast appears.
                if (!string.IsNullOrEmpty(validateCoupon.CouponId))
                {
                    var isCouponOrderTypeAvailable = await IsCouponValidForOrderType(validateCoupon.CouponId);
                    if (isCouponOrderTypeAvailable)
                    {
                        // This direct path adds a coupon record and persists the order without
                        // calling the cart service and without a CouponGuid.
                        Coupon coupon = new Coupon();
                        coupon.CouponCode = validateCoupon.CouponId;
                        coupon.IsRewardApplied = isCouponRewardApply;
                        customerOrder.NumOfCoupons += 1;
                        customerOrder.IsCouponOrder = false;
                        customerOrder.CouponInfo.Coupon.Add(coupon);
                        string orderSerializeObj = cartService.GetCustomerOrderserializeObj(customerOrder);
                        await sessionStorage.SetItemAsync<string>("CustomerOrder", orderSerializeObj);
                        toastService.ShowSuccess("Coupon has been added!", "Coupon Added!");
                    }
                    else
                    {
                        toastService.ShowError($"Coupon is not available for {DisplayOrderTypeText()} Order!", "Invalid Coupon!");
                    }
                }
                showAddCouponBtn = false;
            }
            showCouponToaster = false;
        }
        /// <summary>
        /// Drives the backdrop div rendered after the popups.
        /// </summary>
        bool showBackdrop = false;
        /// <summary>
        /// Hides the form when clicked on close button
        /// </summary>
        public void Hide()
        {
            // Resets only the view state and the IsCouponOrder flag; pending lines in session
            // storage stay until RemoveItemsFromObj or OnAddToCouponClick clears them.
            show = "";
            display = "none";
            modalShow = "";
            showLoader = false;
            showBackdrop = false;
            customerOrder.IsCouponOrder = false;
        }

        /// <summary>
        /// Sets the flag on cursor is inside the modal using onmouseover event
        /// </summary>
        public void MouseIn()
        {
            isInsideMainContentBlock = true;
        }

        /// <summary>
        /// Clears the flag when the cursor leaves the modal using onmouseout event
        /// </summary>
        public void MouseOut()
        {
            isInsideMainContentBlock = false;
        }

        /// <summary>
        /// Hides the form when clicked outside the modal content
        /// </summary>
        public async Task OnclickToClosePopup()
        {
            // Closing from outside first drops this coupon's pending lines, but unlike
            // CouponWarningClose it never raises IsSuggestiveCouponclose.
            if (isInsideMainContentBlock == false)
            {
                await RemoveItemsFromObj(validateCoupon.CouponId);
                Hide();
            }
        }

        /// <summary>
        /// Model is hidden when clicked on close button.
        /// </summary>
        public async Task CouponWarningClose()
        {
            // OnAddToCouponClick also calls this after submitting a checkout suggestion, so the
            // close callback fires on that path too.
            displaySpinner = true;
            await RemoveItemsFromObj(validateCoupon.CouponId);
            Hide();
            displaySpinner = false;
            if (!validateCoupon.IsCoupon)
            {
                await IsSuggestiveCouponclose.InvokeAsync(true);
            }
        }

        /// <summary>
        /// Set by MouseIn and MouseOut and read by OnclickToClosePopup.
        /// </summary>
        bool isInsideMainContentBlock = false;
        /// <summary>
        /// ItemNumber of the open accordion section, or 0 when none is open.
        /// </summary>
        int activeAccordion = 0;
        bool displaySpinner = false;
        
        public async Task ActiveAccordian(int itemNumber, ValidateCouponOption validateCouponOption)
        {
            if (validateCouponOption.IsAdded || validateCouponOption.IsPartiallyAdded)
            {
                return;
            }
            displaySpinner = true;
            // A create-your-own option is not expanded; its item is looked up and sent straight to
            // OnAddClick, which opens the customization popup when that item has menu options.
            var menuOption = menuService.GetCreateYourOwnPizzaId(MenuModel, validateCouponOption.MenuCategoryId);
            if (validateCouponOption.MenuItemId != menuOption)
            {
                // Clicking section 2 while section 2 is open closes it; clicking section 2 while
                // section 1 is open switches to section 2.
                if (activeAccordion != itemNumber)
                {
                    activeAccordion = itemNumber;
                }
                else
                {
                    activeAccordion = 0;
                }
            }
            else
            {
                var item = CategoryItems.FirstOrDefault(s => s.ParentId == validateCouponOption.MenuCategoryId
              && s.Attributes != null
              && s.MenuItemId == validateCouponOption.MenuItemId
              );
                await OnAddClick(item, validateCouponOption);
            }
            // CallOnAddToCouponClick acts only for item suggestions that are not coupons.
            await CallOnAddToCouponClick();
            displaySpinner = false;

        }

        /// <summary>
        /// ItemNumber of the option last passed to OnAddClick; TempCouponCartChanged uses it to
        /// find the option the popup's result belongs to, so OnAddClick must run first.
        /// </summary>
        int addedItem = 0;
        public async Task TempCouponCartChanged(string menuItemId)
        {
            var validCouponOption = validateCoupon.ValidateCouponOptions.FirstOrDefault(s => s.ItemNumber == addedItem);

            // The chosen menu item's picture becomes the section image, and a partly added option
            // keeps that state instead of becoming IsAdded.
            validCouponOption.SelectedItemImage = MenuModel.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == menuItemId).ImageFile;

            if (!validCouponOption.IsPartiallyAdded)
            {
                validCouponOption.IsAdded = true;
            }
            activeAccordion = 0;
            // The popup closes before this modal is shown again, so the two are not open together.
            await newMenuItemCustomizationComponentPopup.Hide();
            if (validateCoupon.IsCoupon)
            {
                // Show reruns its raw count and reloads pending lines; the grouped count below can
                // then also enable the button.
                await Show(validateCoupon, isCouponRewardApply);

                var checkAddItem = validateCoupon.ValidateCouponOptions.Where(s => s.IsAdded).
               GroupBy(s => new { s.MenuItemId, s.ItemNumber, s.MenuCategoryId }).ToList();

                var checkAddPartialItem = validateCoupon.ValidateCouponOptions.Where(s => s.IsPartiallyAdded).
                   GroupBy(s => new { s.MenuItemId, s.ItemNumber, s.MenuCategoryId }).ToList();

                // Added options that share MenuItemId, ItemNumber and MenuCategoryId form one
                // group, so two such options count as 1 against TotalItems.
                if (checkAddItem.Count() + checkAddPartialItem.Count() == validateCoupon.TotalItems)
                {
                    showAddToCartButton = true;
                }
            }
            else if (validateCoupon.IsItemSuggestions)
            {
                // An item suggestion is submitted as soon as one item is chosen.
                await CallOnAddToCouponClick();
            }
            else
            {
                // A checkout suggestion comes back, hidden for its item's customization, so that
                // Continue To Checkout can add the pending item.
                await Show(validateCoupon, isCouponRewardApply);
            }

        }

        public async Task OnAddClick(Item menuCategoryItem, ValidateCouponOption couponOption)
        {
            // A null card item falls back to the option's own MenuItemId, which is the case when
            // ActiveAccordian finds no matching item.
            string menuItemId = menuCategoryItem?.MenuItemId ?? couponOption.MenuItemId;
            customerOrder.MenuCategoryId = couponOption.MenuCategoryId;
            customerOrder.MenuItemId = menuItemId;
            // These order fields and addedItem tell the popup and TempCouponCartChanged which
            // coupon and option are being filled.
            customerOrder.CouponId = validateCoupon.CouponId;
            addedItem = couponOption.ItemNumber;
            bool isPopUpOpen = false;
            // When GetMenuOptions returns any options for the item, the item needs customization,
            // so the option is bound to it and the popup opens in place of this modal.
            if (menuService.GetMenuOptions(menuItemId, MenuModel, 1, false, false).Any())
            {
                couponOption.MenuItemId = menuItemId;
                isPopUpOpen = true;
            }
            if (isPopUpOpen)
            {
                Hide();
                customerOrder.IsCouponOrder = true;
                newMenuItemCustomizationComponentPopup.Show(couponOption);
            }
            else
            {
                // Without options, the item goes straight to the popup's AddToCart tagged with the
                // reward state, and for non-coupons the completion step runs here at once.
                customerOrder.IsCouponOrder = true;
                couponOption.MenuItemId = menuCategoryItem.MenuItemId;
                couponOption.IsRewardCouponApplied = isCouponRewardApply;
                await newMenuItemCustomizationComponentPopup.AddToCart(couponOption);
                if (!validateCoupon.IsCoupon)
                {
                    await TempCouponCartChanged(couponOption.MenuItemId);
                }
            }
        }

        public async Task OnAddToCouponClick()
        {
            try
            {
                showLoader = true;
                // A new group id for this coupon's lines; it is replaced below by the id of lines
                // already partly attached to the coupon.
                Guid CouponGuid = Guid.NewGuid();
                Coupon coupon = new();
                // Options are grouped by item, number and category, so duplicates count once
                // against TotalItems.
                var addCouponOption = validateCoupon.ValidateCouponOptions.Where(s => s.IsAdded).
                    GroupBy(s => new { s.MenuItemId, s.ItemNumber, s.MenuCategoryId }).ToList();

                var addPartialCoupon = validateCoupon.ValidateCouponOptions.Where(s => s.IsPartiallyAdded).
                          GroupBy(s => new { s.MenuItemId, s.ItemNumber, s.MenuCategoryId }).ToList();

                // && binds tighter than ||, so this passes for any non-coupon, and for a coupon
                // only when the grouped added and partial counts equal TotalItems; otherwise only
                // the loader is reset.
                if ((addCouponOption.Count() + addPartialCoupon.Count()) == validateCoupon.TotalItems && validateCoupon.IsCoupon || !validateCoupon.IsCoupon)
                {
                    CustomerOrder couponOrderSessionObj = new CustomerOrder();
                    string orderSessionStringResult = await sessionStorage.GetItemAsync<string>("CustomerCouponOrder");
                    if (!string.IsNullOrEmpty(orderSessionStringResult))
                    {
                        couponOrderSessionObj = cartService.GetCustomerOrderDeserializeObj(orderSessionStringResult);
                    }

                    // Reward marking happens before merging, so both merged and appended lines
                    // carry it.
                    if (isCouponRewardApply)
                    {
                        couponOrderSessionObj.MenuItemCustomizations.ForEach(s =>
                        {
                            s.IsRewardCouponItem = true;
                        });
                    }


                    // Collects pending lines that were folded into an existing order line so they
                    // are not appended a second time.
                    var mergedCouponItems = new List<CustomizeMenuModel>();
                    if (couponOrderSessionObj.MenuItemCustomizations != null && couponOrderSessionObj.MenuItemCustomizations.Count > 0)
                    {
                        foreach (var customizeMenuModel in couponOrderSessionObj.MenuItemCustomizations)
                        {
                            bool isNewCouponItemNotExists = true;
                            // A stored line is a candidate when category, item, menu type, coupon
                            // id and SelectedSizeCrust all match the pending line.
                            List<CustomizeMenuModel> lstExistCustomizeMenuModels = customerOrder.MenuItemCustomizations.Where(x => x.MenuCategoryId == customizeMenuModel.MenuCategoryId && x.MenuItemId == customizeMenuModel.MenuItemId
                                                                    && x.MenuType == customizeMenuModel.MenuType
                                                                     && x.CouponId == customizeMenuModel.CouponId
                                                                     && x.MenuItemAttributes?.SelectedSizeCrust == customizeMenuModel.MenuItemAttributes?.SelectedSizeCrust).ToList();

                            if (lstExistCustomizeMenuModels != null && lstExistCustomizeMenuModels.Count > 0)
                            {

                                foreach (CustomizeMenuModel customizeMenuModel1 in lstExistCustomizeMenuModels)
                                {

                                    // A stored line with no option list merges at once through the
                                    // fall-through at the end of this loop.
                                    if (customizeMenuModel1.CustomizeMenuOptions != null && customizeMenuModel1.CustomizeMenuOptions.Count > 0)
                                    {
                                        List<CustomizeMenuCategoryOptions> customizeMenuCategoryOptions =
                                            customizeMenuModel1.CustomizeMenuOptions
                                                              .SelectMany(x => x.CustomizeMenuCategoryOptionsList.Where(y => y.Selected))
                                                              .ToList();

                                        if (customizeMenuCategoryOptions != null && customizeMenuCategoryOptions.Count > 0)
                                        {
                                            var newCustomizeMenuCategoryOptions = customizeMenuModel.CustomizeMenuOptions
                                                                 .SelectMany(x => x.CustomizeMenuCategoryOptionsList.Where(y => y.Selected))
                                                                 .ToList();

                                            // Different counts of selected options mean a
                                            // different build, so the next candidate is tried.
                                            if (newCustomizeMenuCategoryOptions.Count != customizeMenuCategoryOptions.Count)
                                            {
                                                continue;
                                            }

                                            // Counts stored selections that have an exact match
                                            // among the pending ones on all eight fields. Stored
                                            // {A,B} against pending {A,B} gives 2, which equals
                                            // the pending count, so they merge; pending {A,C}
                                            // gives 1, so they do not.
                                            int intcustomizeOptions = customizeMenuCategoryOptions
                                                                   .Count(x => newCustomizeMenuCategoryOptions
                                                                              .Any(z => (z.OptionId == x.OptionId
                                                                                    && z.HalfMoonSelectedSection == x.HalfMoonSelectedSection
                                                                                    && z.IncludedInItem == x.IncludedInItem
                                                                                    && z.IsShow == x.IsShow
                                                                                    && z.OptionMenuItemId == x.OptionMenuItemId
                                                                                    && z.OptionName == x.OptionName
                                                                                    && z.Selected == x.Selected
                                                                                    && z.SelectedOptionType == x.SelectedOptionType)
                                                                                      ));

                                            if (intcustomizeOptions == newCustomizeMenuCategoryOptions.Count)
                                            {
                                                isNewCouponItemNotExists = false;
                                            }

                                            if (isNewCouponItemNotExists)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                //Add Menu Option Quantity
                                                customizeMenuModel1.Quantity += customizeMenuModel.Quantity;
                                                // Quantity is held in three places, the line, its
                                                // Item and its OptionItem, so all three get the new
                                                // sum: 1 stored plus 2 pending gives 3.
                                                customizeMenuModel1.Item.Quantity = customizeMenuModel1.Quantity;
                                                customizeMenuModel1.OptionItem.Quantity = customizeMenuModel1.Quantity;
                                                break;
                                            }
                                        }
                                        // A stored line with nothing selected is the same line
                                        // only when the pending line has nothing selected either.
                                        else if (customizeMenuModel.CustomizeMenuOptions.Any(x => x.CustomizeMenuCategoryOptionsList.Any(y => y.Selected)))
                                        {
                                            continue;
                                        }

                                        //Add Menu Option Quantity
                                        isNewCouponItemNotExists = false;
                                        customizeMenuModel1.Quantity += customizeMenuModel.Quantity;
                                        customizeMenuModel1.Item.Quantity = customizeMenuModel1.Quantity;
                                        customizeMenuModel1.OptionItem.Quantity = customizeMenuModel1.Quantity;
                                        break;
                                    }

                                    //Add Menu Option Quantity
                                    isNewCouponItemNotExists = false;
                                    customizeMenuModel1.Quantity += customizeMenuModel.Quantity;
                                    customizeMenuModel1.Item.Quantity = customizeMenuModel1.Quantity;
                                    customizeMenuModel1.OptionItem.Quantity = customizeMenuModel1.Quantity;
                                    break;
                                }
                            }
                            // The flag becomes false only after a merge, and the break then leaves
                            // the candidate loop, so a pending line merges into at most one stored
                            // line.
                            if (!isNewCouponItemNotExists)
                            {
                                mergedCouponItems.Add(customizeMenuModel);
                            }
                        }
                    }



                    // A pending line that merged into a stored line only raised its quantity; the
                    // other pending lines are appended, and a real coupon is counted each time.
                    {
                        // Order lines already partly attached to this coupon stop being partial
                        // and lend their CouponGuid, so old and new lines of the coupon share one
                        // group id.
                        List<CustomizeMenuModel> lstPartialAddedCouponMenu = customerOrder.MenuItemCustomizations.Where(s => s.IsPartiallyAddedCoupon && s.CouponId == validateCoupon.CouponId).ToList();
                        if (lstPartialAddedCouponMenu.Count > 0)
                        {
                            lstPartialAddedCouponMenu.ForEach(s =>
                            {
                                s.IsPartiallyAddedCoupon = false;
                            });
                            CouponGuid = lstPartialAddedCouponMenu[0].CouponGuid;
                        }

                        couponOrderSessionObj.MenuItemCustomizations.ForEach(s =>
                        {
                            s.CouponGuid = CouponGuid;
                        });
                        // Except leaves out the merged pending lines, which are the same objects
                        // held in mergedCouponItems.
                        customerOrder.MenuItemCustomizations.AddRange(couponOrderSessionObj.MenuItemCustomizations.Except(mergedCouponItems));

                        customerOrder.IsCouponOrder = false;
                        // A real coupon adds one Coupon record carrying the shared CouponGuid and
                        // leaves IsCouponOrder true for the cart call.
                        if (validateCoupon.IsCoupon)
                        {
                            customerOrder.NumOfCoupons += 1;
                            coupon.CouponCode = validateCoupon.CouponId;
                            coupon.IsRewardApplied = isCouponRewardApply;
                            coupon.CouponGuid = CouponGuid;
                            customerOrder.CouponInfo.Coupon.Add(coupon);
                            customerOrder.IsCouponOrder = true;
                        }
                    }

                    // AddToCart gets true when there were no pending lines. On Fail the reason
                    // goes to the error dialog and the modal stays open.
                    var cart = await cartService.AddToCart(customerOrder, !couponOrderSessionObj.MenuItemCustomizations.Any());


                    if (cart.Status == "Fail")
                    {
                        cartError = cart.Reason;
                        orderTypeTimeChangeErrorComponent.Show();
                    }
                    else
                    {
                        // On success the order and the returned cart are persisted, and the parent
                        // receives the new item count.
                        customerOrder.IsCouponOrder = false;
                        string orderSerializeObj = cartService.GetCustomerOrderserializeObj(customerOrder); ;
                        string cartSerializeObj = cartService.GetCartserializeObj(cart);
                        await sessionStorage.SetItemAsync<string>("CustomerOrder", orderSerializeObj);
                        await sessionStorage.SetItemAsync<string>("Cart", cartSerializeObj);
                        await OnCartChange.InvokeAsync(cart.MenuChoosedItems.Count());

                        if (isCouponRewardApply)
                        {
                            toastService.ClearAll();
                            toastService.ShowSuccess("Reward has been applied!", "Reward Added!");
                        }
                        else
                        {
                            if (validateCoupon.IsValid || validateCoupon.IsCoupon)
                            {
                                // The coupon is checked against the order type after the cart
                                // update. If it does not fit, the error toast shows and
                                // RemoveCoupon takes back the record added above; the CouponCode
                                // guard skips this when no record was added.
                                var isCouponOrderTypeAvailable = await IsCouponValidForOrderType(validateCoupon.CouponId);
                                if (isCouponOrderTypeAvailable)
                                {
                                    toastService.ClearAll();
                                    toastService.ShowSuccess("Coupon has been added!", "Coupon Added!");
                                }
                                else
                                {
                                    toastService.ShowError($"Coupon is not available for {DisplayOrderTypeText()} Order!", "Invalid Coupon!");
                                    if (coupon != null && !string.IsNullOrEmpty(coupon.CouponCode))
                                    {
                                        await RemoveCoupon(coupon);
                                    }
                                }
                            }
                            else if (!validateCoupon.IsCoupon)
                            {
                                toastService.ClearAll();
                                toastService.ShowSuccess("Suggestive Item(s) has been added!", "Suggestion(s) Added!");
                            }
                        }
                        showCouponToaster = true;
                        Hide();
                    }
                    // Whether the cart call succeeded or failed, the pending order in session
                    // storage is reset to an empty one and the popup's copy is cleared.
                    couponOrderSessionObj.MenuItemCustomizations = new List<CustomizeMenuModel>();
                    couponOrderSessionObj = new CustomerOrder();
                    string couponOrderSerializeObj = cartService.GetCustomerOrderserializeObj(couponOrderSessionObj);
                    await sessionStorage.SetItemAsync<string>("CustomerCouponOrder", couponOrderSerializeObj);
                    await newMenuItemCustomizationComponentPopup.ClearCustomerCouponOrder();

                    // A checkout suggestion also runs the full close path, which raises
                    // IsSuggestiveCouponclose.
                    if (!validateCoupon.IsCoupon && !validateCoupon.IsItemSuggestions)
                    {
                        await CouponWarningClose();
                    }
                }
                showLoader = false;
            }
            catch (Exception ex)
            {
                // Any exception resets the loader and goes to the cascaded handler; session writes
                // made before the throw remain.
                showLoader = false;
                error.ProcessError(ex);
            }

        }

        public async Task CallOnAddToCouponClick()
        { 
            // Used by ActiveAccordian and TempCouponCartChanged so that an item suggestion submits
            // right after a pick.
            if (validateCoupon.IsItemSuggestions && !validateCoupon.IsCoupon)
            {
                await OnAddToCouponClick(); 
            }
        }

        public async Task RemoveItemsFromObj(string couponId)
        {
            CustomerOrder couponOrderSessionObj = new CustomerOrder();
            string orderSessionStringResult = await sessionStorage.GetItemAsync<string>("CustomerCouponOrder");
            if (!string.IsNullOrEmpty(orderSessionStringResult))
            {
                couponOrderSessionObj = cartService.GetCustomerOrderDeserializeObj(orderSessionStringResult);
            }
            // ToList copies the matches first, so removing from the same list does not disturb the
            // enumeration.
            foreach (var customizeInfoRemove in couponOrderSessionObj.MenuItemCustomizations.Where(s => s.CouponId == couponId).ToList())
            {
                couponOrderSessionObj.MenuItemCustomizations.Remove(customizeInfoRemove);
            }
            string couponOrderSerializeObj = cartService.GetCustomerOrderserializeObj(couponOrderSessionObj);
            await sessionStorage.SetItemAsync<string>("CustomerCouponOrder", couponOrderSerializeObj);
            await newMenuItemCustomizationComponentPopup.ClearCustomerCouponOrder();

            // The order's coupon context is cleared even when no pending lines matched.
            customerOrder.IsCouponOrder = false;
            customerOrder.CouponId = "";

            // Order lines partly attached to this coupon are detached and become ordinary items,
            // with no coupon id, flag, option or group id.
            var customerOrderMenuItemPartialyAddedCoupon = customerOrder.MenuItemCustomizations.Where(s => s.IsPartiallyAddedCoupon && s.CouponId == couponId).ToList();
            if (customerOrderMenuItemPartialyAddedCoupon != null && customerOrderMenuItemPartialyAddedCoupon.Count() > 0)
            {
                foreach (var customizeMenuModel in customerOrderMenuItemPartialyAddedCoupon)
                {
                    customizeMenuModel.CouponId = "";
                    customizeMenuModel.IsPartiallyAddedCoupon = false;
                    customizeMenuModel.couponOption = null;
                    customizeMenuModel.CouponGuid = Guid.Empty;
                }
            }

            // The detached state is persisted so a reload sees these lines without the coupon.
            string orderSerializeObj = cartService.GetCustomerOrderserializeObj(customerOrder);
            await sessionStorage.SetItemAsync<string>("CustomerOrder", orderSerializeObj);
        }

        /// <summary>
        /// Returns the picture used when a section's selected image fails. It is the default
        /// product image unless the category's MenuType is "P". There it is the create-your-own
        /// item's picture, or for "C1" with another item that item's picture, and the default stays
        /// when the chosen name is blank.
        /// </summary>
        private string CheckImageIsExist(ValidateCouponOption couponOption)
        {
            string imagePath = "/Web/";
            string imagePath1 = $"{amazonURL}{imagePath}product_default.jpg";

            if ((MenuModel?.MenuConfig?.Category?.FirstOrDefault(c => c.MenuCategoryId == couponOption.MenuCategoryId)?.MenuType ?? "") == "P")
            {
                string cyoId = menuService.GetCreateYourOwnPizzaId(MenuModel, couponOption.MenuCategoryId);
                string image = MenuModel?.MenuItems?.Item?.FirstOrDefault(c => c.MenuItemId == cyoId)?.ImageFile;
                if(image == null) {
                    image = string.Empty;
                }                
                if (couponOption.MenuCategoryId == "C1" && couponOption.MenuItemId != cyoId)
                {
                    image = MenuModel?.MenuItems?.Item?.FirstOrDefault(c => c.MenuItemId == couponOption.MenuItemId)?.ImageFile;
                    if (image == null) {
                        image = string.Empty;
                    }
                }
                if (!string.IsNullOrWhiteSpace(image))
                {
                    imagePath1 = $"{amazonURL}{imagePath}{image}";
                }
            }

            return imagePath1;
        }
        /// <summary>
        /// Reads the coupon list cached in local storage under AllCouponUpdata. The coupon is valid
        /// only if an entry with this id has Visible "1" and an OrderType containing the order's
        /// type, and a missing or empty cache gives false.
        /// </summary>
        private async Task<bool> IsCouponValidForOrderType(string couponId)
        {
            var orderTypeResult = await localStorage.GetItemAsync<MIREVIO.Model.Models.Promotions.CouponInfo>("AllCouponUpdata");
           var showCouponOption = orderTypeResult != null && orderTypeResult?.Coupon != null && orderTypeResult?.Coupon?.Count > 0
                && orderTypeResult.Coupon.FirstOrDefault(s => s.Visible == "1" && s.CouponId == couponId && s.OrderType.Contains(customerOrder.OrderType)) != null ? true : false;
            return showCouponOption;
        }

        /// <summary>
        /// Reverses the record added in OnAddToCouponClick; List.Remove finds the entry by
        /// equality, which the same object passed back satisfies.
        /// </summary>
        private async Task RemoveCoupon(Coupon coupon)
        {
            if (customerOrder != null)
            {
                customerOrder.IsCouponOrder = false;
                // NumOfCoupons 1 becomes 0, 3 becomes 2, and 0 stays 0.
                customerOrder.NumOfCoupons = customerOrder.NumOfCoupons > 1 ? customerOrder.NumOfCoupons - 1 : 0;
                customerOrder.CouponInfo.Coupon.Remove(coupon);
                string orderSerializeObj = cartService.GetCustomerOrderserializeObj(customerOrder);
                await sessionStorage.SetItemAsync<string>("CustomerOrder", orderSerializeObj);                
            }
        }

        /// <summary>
        /// Turns the order type code into toast text: "TakeOut" gains a space, and any unlisted or
        /// null type reads "Dine In".
        /// </summary>
        private string DisplayOrderTypeText()
        {
            string orderType = "Dine In";
            switch (customerOrder.OrderType)
            {
                case "TakeOut":
                    orderType = "Take Out";
                    break;
                case "Delivery":
                    orderType = "Delivery";
                    break;
                case "Curbside":
                    orderType = "Curbside";
                    break;
                default:
                    orderType = "Dine In";
                    break;
            }
            return orderType;
        }
    }
}
