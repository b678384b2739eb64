/*
 * Renders a modal menu of point-coupon items for Blazor, building the markup by hand with
 * RenderTreeBuilder instead of a Razor template. Nothing is emitted until Show sets
 * ShowConfirmation. BuildRenderTree then writes the dialog frame and hands each item to
 * RenderItem, which shows an optional tooltip, an image with a fallback, the name, and either a
 * starting price from GetStartingPrice or "Not available". Dismissing the dialog and clicking Add
 * both end in OnConfirmationChange, which hides the modal and passes either null or the chosen
 * item to ConfirmationChanged.
 */
using System.Globalization;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace MIREVIO.Components;

#region snippet_ComponentClass
public class PointCouponMenuComponent : ComponentBase
{
    /// <summary>
    /// Inline SVG of two crossing white strokes, written as raw markup inside the close button so
    /// that no separate icon file is needed.
    /// </summary>
    private const string CloseIconMarkup =
        "<svg viewBox=\"0 0 32 32\" xmlns=\"http://www.w3.org/2000/svg\"><defs><style>\n                                        .cls-1 {\n                                            fill: none;\n                                            stroke: #ffffff;\n                                            stroke-linecap: round;\n                                            stroke-linejoin: round;\n                                            stroke-width: 4px;\n                                        }\n                                    </style></defs>\n                                <title></title>\n                                <g id=\"cross\"><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"7\" y2=\"25\"></line><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"25\" y2=\"7\"></line></g></svg>";

    private bool isInsideMainContentBlock;
    private string cartError = "";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returning early writes nothing at all, so when the modal is hidden both the dialog and
        // its backdrop are removed from the DOM, not just made invisible.
        if (!ShowConfirmation)
        {
            return;
        }

        // The overlay and the header button share this one callback, and both pass null, so the
        // parent can tell a dismissal from a selection.
        var closeCallback = EventCallback.Factory.Create<MouseEventArgs>(this, () => OnConfirmationChange(null));

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "data-testid", "confirmation-btn-click");
        builder.AddAttribute(2, "class", "modal fade product-detail-modal product-details add--coupon-modal show modal-open-overflow");
        builder.AddAttribute(3, "id", "add_coupon_modal");
        builder.AddAttribute(4, "tabindex", "-1");
        builder.AddAttribute(5, "aria-labelledby", "attentionTitle");
        builder.AddAttribute(6, "style", "display:block;padding-right:17px;");
        builder.AddAttribute(7, "aria-modal", "true");
        builder.AddAttribute(8, "role", "dialog");
        // This handler sits on the outer overlay element and only the Add link stops
        // propagation, so a click anywhere else inside the dialog also bubbles up here and fires
        // a null close.
        builder.AddAttribute(9, "onclick", closeCallback);

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "modal-dialog modal-lg");
        builder.AddAttribute(12, "role", "document");

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "modal-content");

        // Header with title and close button.
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "modal-header modal-header--sticky");
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "section-title");
        builder.AddMarkupContent(19, "<h2>Menu</h2>\n                        ");
        builder.OpenElement(20, "button");
        builder.AddAttribute(21, "type", "button");
        builder.AddAttribute(22, "class", "btn btn-danger");
        builder.AddAttribute(23, "data-dismiss", "modal");
        builder.AddAttribute(24, "data-testid", "confirmation-one-btn-click");
        builder.AddAttribute(25, "onclick", closeCallback);
        builder.AddMarkupContent(26, CloseIconMarkup);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(27, "\n\n                ");

        // Body with the item list.
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "modal-body");
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "add_coupon_accordian_block");
        builder.AddAttribute(32, "style", "padding-top:30px !important;");
        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "set-content");
        builder.AddAttribute(35, "style", "display: block");
        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "product__vertical_listing");
        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "row");

        // A null PointCouponCategoryItems throws here once the modal is shown, while an empty list
        // renders an empty row.
        foreach (var categoryItem in PointCouponCategoryItems)
        {
            RenderItem(builder, categoryItem);
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // This is written after all eight open elements are closed, so the backdrop is a sibling
        // of the dialog and not inside the overlay that handles clicks.
        builder.AddMarkupContent(71, "<div class=\"modal-backdrop fade show\"></div>");
    }

    /// <summary>
    /// Every item reuses sequence numbers 40 to 71, which is allowed because the diff matches by
    /// position within the loop. The sequence numbers must stay constant per call site and must not
    /// depend on the data.
    /// </summary>
    private void RenderItem(RenderTreeBuilder builder, Item categoryItem)
    {
        // At lg and md widths each item takes half the row, and at sm widths it takes the full
        // row.
        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "col-lg-6 col-md-6 col-sm-12");

        // The tooltip appears only for non-empty TextFile values that do not contain
        // "AccessDenied". For example, null, "" or any text holding "AccessDenied" all leave out
        // the "?" span.
        bool hasTooltip = !string.IsNullOrEmpty(categoryItem.TextFile) && !categoryItem.TextFile.Contains("AccessDenied");
        string tooltipText = hasTooltip ? categoryItem.TextFile : "";

        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "product_vert_box");
        if (hasTooltip)
        {
            builder.OpenElement(44, "span");
            builder.AddAttribute(45, "class", "question-desc");
            builder.AddAttribute(46, "data-toggle", "tooltip");
            builder.AddAttribute(47, "title");
            // The tooltip text goes in data-original-title, where Bootstrap's tooltip plugin
            // (enabled by data-toggle) reads it.
            builder.AddAttribute(48, "data-original-title", tooltipText);
            builder.AddContent(49, "?");
            builder.CloseElement();
        }

        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "product__img");
        builder.OpenElement(52, "img");
        // The URL is plain string concatenation. For example, AmazonURL "A" and ImageFile "b.jpg"
        // give "A/Web/b.jpg", and a null ImageFile gives "A/Web/".
        builder.AddAttribute(53, "src", AmazonURL + "/Web/" + categoryItem.ImageFile);
        // This is a plain string attribute, so it reaches the browser as inline JavaScript rather
        // than a Blazor event. A broken image falls back to product_default.jpg under the same
        // base.
        builder.AddAttribute(54, "onerror", "this.src = '" + AmazonURL + "/Web/product_default.jpg'");
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(55, "\n                                                ");

        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "product__content");
        builder.OpenElement(58, "h5");
        builder.AddContent(59, categoryItem.ItemName);
        builder.CloseElement();

        // Items marked NotAvailable get no price and no Add link, so they cannot be chosen from
        // this menu.
        if (!categoryItem.NotAvailable)
        {
            builder.OpenElement(60, "span");
            builder.AddAttribute(61, "class", "price");
            builder.AddContent(62, "Starting at $");
            builder.AddContent(63, GetStartingPrice(categoryItem));
            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(64, "<span class=\"price\">Not available</span>");
        }

        if (!categoryItem.NotAvailable)
        {
            builder.OpenElement(65, "a");
            builder.AddAttribute(66, "href", "#");
            builder.AddAttribute(67, "data-testid", "confirmation-two-btn-click");
            builder.AddAttribute(68, "class", "btn sm-btn");
            builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnConfirmationChange(categoryItem)));
            // Without this, the click would also reach the overlay's handler, and
            // OnConfirmationChange would run twice: first with the item, then with null.
            builder.AddEventStopPropagationAttribute(70, "onclick", true);
            builder.AddContent(71, "Add");
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// OriginalItemPrices takes precedence, and ItemPrice is used only when OriginalItemPrices is
    /// null. A non-null but empty list skips ItemPrice too and returns the Value of a freshly
    /// constructed Price.
    /// </summary>
    private static string GetStartingPrice(Item categoryItem)
    {
        var originalPrices = new List<Price>();
        var itemPrice = new Price();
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
            // Prices are sorted by their invariant-culture numeric value, and unparsable strings
            // are pushed last through decimal.MaxValue. For example, "12.50", "9.99" and "n/a"
            // yield "9.99". The string is returned exactly as stored, without reformatting.
            return originalPrices
                .OrderBy(s => decimal.TryParse(s.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out var amount) ? amount : decimal.MaxValue)
                .ThenBy(s => s.Value)
                .First().Value;
        }

        return itemPrice.Value;
    }

    /// <summary>
    /// This only flips the flag. It does not call StateHasChanged, so no re-render follows.
    /// </summary>
    public void MouseIn()
    {
        isInsideMainContentBlock = true;
    }

    public void MouseOut()
    {
        isInsideMainContentBlock = false;
    }

    // Show the modal.
    public void Show()
    {
        ShowConfirmation = true; // Show the dialog.
        StateHasChanged(); // Call StateHasChanged to update the UI.
    }
    /// <summary>
    /// Only "/Web/" is appended, so a base ending in a slash produces a double slash in every image
    /// path.
    /// </summary>
    [Parameter] public string AmazonURL { get; set; }
    [Parameter] public List<Item> PointCouponCategoryItems { get; set; }
    /// <summary>
    /// The parent receives the selected Item, or null when the modal was dismissed.
    /// </summary>
    [Parameter] public EventCallback<Item> ConfirmationChanged { get; set; }
    /// <summary>
    /// Set to true only by Show and to false only by OnConfirmationChange, it gates the whole
    /// render tree.
    /// </summary>
    protected bool ShowConfirmation { get; set; }
    [CascadingParameter] Error? error { get; set; }
    protected async Task OnConfirmationChange(Item value)
    {
        // The modal is hidden before the parent is awaited, so it is already closed when the
        // parent's handler runs. The event callback's re-render of this component then removes the
        // markup.
        ShowConfirmation = false;
        await ConfirmationChanged.InvokeAsync(value);
    }
}
#endregion
