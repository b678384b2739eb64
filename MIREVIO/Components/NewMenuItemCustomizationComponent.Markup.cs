using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Order;
using MIREVIO.Model.Models.Pricing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;
using System.Linq.Expressions;

namespace MIREVIO.Components
{
    public partial class NewMenuItemCustomizationComponent : ComponentBase
    {
        /// <summary>
        /// Hand-written render tree for the customisation dialog. The integer passed to each
        /// builder call is a sequence number that Blazor's diffing uses to match frames between
        /// renders. Each number must stay fixed at its call site and never be reused by another
        /// call, or the diff will misattribute attributes and elements.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
        // Nothing is rendered until a model with a MenuItemId exists. Every later access to
        // customizeMenuModel in this block relies on that guard.
        if ((customizeMenuModel != null && !string.IsNullOrEmpty(customizeMenuModel.MenuItemId))) {__builder.OpenElement(0, "div");
// The show and modalShow fields feed the modal's CSS classes. Together with display, areaHidden
// and showBackdrop they decide whether the dialog is visible.
__builder.AddAttribute(1, "class", "modal fade product-detail-modal " + (
                 show +( " " +
                              modalShow 
                        ) 
                  ));
// The id joins ModalId, category id and item id with underscores, for example "M" + "_" + "3" +
// "_" + "12" gives "M_3_12". This keeps ids unique when several dialogs are on the page.
__builder.AddAttribute(2, "id", 
                    ModalId +( "_" +(
                      customizeMenuModel.MenuCategoryId +( "_" +(
                        customizeMenuModel.MenuItemId 
                    )))) 
                   );
// A tabindex of -1 lets script move focus onto the dialog element while keeping it out of the
// keyboard tab order, which suits a container that is shown and hidden by state rather than
// reached by tabbing.
__builder.AddAttribute(3, "tabindex", "-1");
__builder.AddAttribute(4, "aria-labelledby", "attentionTitle");
// aria-modal and role="dialog" are fixed for the lifetime of the element and describe it to
// assistive technology as a modal dialog. Whether it is exposed at all is decided by aria-hidden,
// which is set from a field next.
__builder.AddAttribute(5, "aria-modal", "true");
__builder.AddAttribute(6, "role", "dialog");
// areaHidden is written out verbatim, so its text is exactly what the browser sees. It changes
// independently of display, so the two fields have to be updated together to keep the accessible
// state and the visible state in agreement.
__builder.AddAttribute(7, "aria-hidden", areaHidden);
// The style always ends in padding-right:17px, whatever display holds. For example, display
// "block" yields "display:block;padding-right:17px;". An empty display yields
// "display:;padding-right:17px;", and CSS drops the invalid empty declaration, so the stylesheet's
// display rule applies instead.
__builder.AddAttribute(8, "style", "display:" +(
                    display +( ";" +(
                      "padding-right:17px;" 
                )) 
                 ));
// The modal-dialog wrapper is the direct child of the modal element; modal-lg picks the larger
// dialog width from the stylesheet, and the inline width set a few calls later narrows it further.
__builder.OpenElement(9, "div");
__builder.AddAttribute(10, "class", "modal-dialog modal-lg");
__builder.AddAttribute(11, "role", "document");
// The inline style caps the dialog at 680px wide and, on narrower viewports, lets it take 94% of
// the available width, so a small margin remains on both sides on phones.
__builder.AddAttribute(12, "style", "max-width: 680px;width: 94%;");
__builder.OpenElement(13, "div");
// modal-content wraps the top bar, the body and the bottom bar. The mouse handlers attached to it
// therefore see pointer movement over all three areas.
__builder.AddAttribute(14, "class", "modal-content");
__builder.AddAttribute(15, "style", " position: static");
// Mouse over/out on the whole modal content is forwarded to the component so it can track whether
// the pointer is inside the dialog.
__builder.AddAttribute(16, "onmouseover", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                 () => OnModalMouseOver()
                 ));
// mouseover and mouseout bubble and fire each time the pointer crosses from one child element to
// another. OnModalMouseOver and OnModalMouseOut can therefore run many times while the pointer
// stays inside the dialog, and each run re-renders this component.
__builder.AddAttribute(17, "onmouseout", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                 () => OnModalMouseOut()
                 ));
// The top bar holds the category heading and the close button, followed by the static navigation
// and the optional half navigation. It is closed only after that optional block, so both paths
// share one closing call.
__builder.OpenElement(18, "div");
__builder.AddAttribute(19, "class", "top_bar");
__builder.OpenElement(20, "div");
__builder.AddAttribute(21, "class", "section-title");
__builder.OpenElement(22, "h2");
// AddContent inserts the category name as encoded text, so any markup characters in it are shown
// literally rather than parsed as HTML.
__builder.AddContent(23, customizeMenuModel.MenuCategoryName);
__builder.CloseElement();
// Whitespace-only markup frames like this one keep the spacing that the inline elements had in the
// original template. They carry no behaviour, and editing nearby calls does not require touching
// them.
__builder.AddMarkupContent(24, @"
                            ");
// type="button" keeps the close button from submitting any enclosing form when clicked, so the
// only effect is the Hide call and the data-dismiss attribute.
__builder.OpenElement(25, "button");
__builder.AddAttribute(26, "type", "button");
__builder.AddAttribute(27, "class", "btn btn-danger");
__builder.AddAttribute(28, "data-dismiss", "modal");
// The close button calls Hide directly, so closing goes through the component's own state rather
// than only the data-dismiss attribute.
__builder.AddAttribute(29, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Hide));
// The close icon is static SVG passed as a single markup frame. Blazor compares it as one piece of
// text, so its inner elements are not tracked one by one and it costs nothing to re-render.
__builder.AddMarkupContent(30, "<svg viewBox=\"0 0 32 32\" xmlns=\"http://www.w3.org/2000/svg\"><defs><style>\n                                            .cls-1 {\n                                                fill: none;\n                                                stroke: #ffffff;\n                                                stroke-linecap: round;\n                                                stroke-linejoin: round;\n                                                stroke-width: 4px;\n                                            }</style></defs>\n                                    <title></title>\n                                    <g id=\"cross\"><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"7\" y2=\"25\"></line><line class=\"cls-1\" x1=\"7\" x2=\"25\" y1=\"25\" y2=\"7\"></line></g></svg>");
__builder.CloseElement();
__builder.CloseElement();
__builder.AddMarkupContent(31, @"
                        ");
// This one-link navigation is emitted for every item that passes the model guard, whatever its
// kind. Its anchor points at the #whole-pizza block in the body, so the browser scrolls there on
// click instead of calling a component method.
__builder.AddMarkupContent(32, @"<div class=""product-detail-modal-menu other-menu-item""><ul><li><a href=""#whole-pizza"" data-rel=""whole-pizza"" class>Size &amp; Crust</a></li></ul></div>");

// The half navigation bar appears only for a half-and-half order when the half-moon layout is off.
// With the half-moon layout, halves are chosen per option instead.
if ( customerOrder.IsHalfAndHalfPizza && !isHalfMoonOptionDisplay ) {__builder.OpenElement(33, "div");
// When it is shown, this second list sits in the top bar beside the static link above. It offers
// Size & Crust and the two halves as links that call component methods instead of following
// fragment anchors.
__builder.AddAttribute(34, "class", "product-detail-modal-menu");
__builder.OpenElement(35, "ul");
__builder.OpenElement(36, "li");
__builder.OpenElement(37, "a");
// href="javascript:;" gives the anchor link styling and focusability without navigating anywhere,
// so only the attached onclick handler acts when it is clicked.
__builder.AddAttribute(38, "href", "javascript:;");
// The data-testid values give test code a stable handle on each navigation link; they have no
// effect on rendering or behaviour.
__builder.AddAttribute(39, "data-testid", "whole-pizza-navigation");
__builder.AddAttribute(40, "data-rel", "whole-pizza");
// The active highlight follows activeAccordian for Size & Crust and halfAndHalfAccordian (1 or 2)
// for the halves.
__builder.AddAttribute(41, "class", activeAccordian == "SizeAndCrust" ? "active" : string.Empty);
// Clicking calls ShowSizeAndCrustSection. The link's active class is worked out from
// activeAccordian on the next render, so the highlight moves only if some handler changes that
// field.
__builder.AddAttribute(42, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                      
                                    () =>  
                                        ShowSizeAndCrustSection()
                                   ));
__builder.AddContent(43, "Size & Crust");
__builder.CloseElement();
__builder.CloseElement();
__builder.AddMarkupContent(44, @"
                                        ");
__builder.OpenElement(45, "li");
__builder.OpenElement(46, "a");
__builder.AddAttribute(47, "href", "javascript:;");
__builder.AddAttribute(48, "data-testid", "halves-pizza-one-navigation");
__builder.AddAttribute(49, "data-rel", "halves-pizza");
// halfAndHalfAccordian starts at 0, so neither half link is highlighted when the dialog first
// renders. One is highlighted only after a handler sets the field to 1 or 2.
__builder.AddAttribute(50, "class", halfAndHalfAccordian == 1 ? "active" : string.Empty);
// Clicking calls ShowHalfOneSection. The per-section blocks further down read the same
// halfAndHalfAccordian value to decide which half is expanded, so this link and the Half One block
// open together.
__builder.AddAttribute(51, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                      
                                    () =>  
                                        ShowHalfOneSection()
                                    ));
__builder.AddContent(52, "Half One");
__builder.CloseElement();
__builder.CloseElement();
__builder.AddMarkupContent(53, @"
                                        ");
__builder.OpenElement(54, "li");
__builder.OpenElement(55, "a");
__builder.AddAttribute(56, "href", "javascript:;");
__builder.AddAttribute(57, "data-testid", "halves-pizza-two-navigation");
__builder.AddAttribute(58, "data-rel", "halves-pizza");
// Half Two mirrors Half One with the value 2, which matches section 2 in the per-section loop
// below, so this highlight and the expanded second half stay in step.
__builder.AddAttribute(59, "class", halfAndHalfAccordian == 2 ? "active" : string.Empty);
__builder.AddAttribute(60, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                      
                                    () =>  
                                        ShowHalfTwoSection()
                                    ));
__builder.AddContent(61, "Half Two");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}

// This closes the top bar opened at the start of the dialog content, whether or not the half
// navigation was emitted, so the open and close calls stay balanced on both paths.
__builder.CloseElement();
__builder.AddMarkupContent(62, @"
                    ");
// The modal body holds one product block. In order, it contains the image and description,
// size/crust choices, whole-pizza options, the per-section option lists and the
// special-instructions selector.
__builder.OpenElement(63, "div");
__builder.AddAttribute(64, "class", "modal-body");
__builder.OpenElement(65, "div");
// Items that are not half-and-half get the extra "other-menu-item" class, which switches to the
// simpler single-item layout.
__builder.AddAttribute(66, "class", "product-detail-block " + ((!customerOrder.IsHalfAndHalfPizza) ? "other-menu-item" : string.Empty));
// The image and description column sits above all option lists, inside the product block whose
// class depends on whether the order is half-and-half.
__builder.OpenElement(67, "div");
__builder.AddAttribute(68, "class", "product-detail-food-img-content");
__builder.OpenElement(69, "div");
__builder.AddAttribute(70, "class", "food-img");
__builder.OpenElement(71, "img");
__builder.AddAttribute(72, "class", "menu-customization-Img");
// The image URL is Repository + "/Web/" + ImageFile. For example, a Repository of "R" and an
// ImageFile of "a.jpg" give "R/Web/a.jpg". The onerror handler next replaces it if the browser
// cannot load that URL.
__builder.AddAttribute(73, "src", 
                                             OperationSetupModel.Repository +( "/Web/" +(
                                               customizeMenuModel.ImageFile 
                                  ))
                                  );
// If the item image fails to load, the browser swaps in the repository's default product image.
// The whole handler is an inline JavaScript string, so Repository must not contain a single quote.
__builder.AddAttribute(74, "onerror", "this.src = '" +(
                                                OperationSetupModel.Repository +( 
                                                    "/Web/product_default.jpg'" 
                                        ))
                                      );
__builder.CloseElement();
__builder.CloseElement();
__builder.AddMarkupContent(75, @"
                                ");
__builder.OpenElement(76, "div");
__builder.AddAttribute(77, "class", "create-own");
__builder.OpenElement(78, "h5");
// The item name is shown in the heading as encoded text, independent of the category name in the
// top bar.
__builder.AddContent(79, customizeMenuModel.ItemName);
__builder.CloseElement();
// TextFile is shown as a description only when it is not a reference to a .txt file. The check is
// case-insensitive.
if ( !string.IsNullOrEmpty(customizeMenuModel.TextFile) && !customizeMenuModel.TextFile.ToLower().Contains(".txt") ) {__builder.OpenElement(80, "p");
// Only reached when TextFile holds text that is not a .txt reference. The value is then shown as
// the item's description in a paragraph below the name.
__builder.AddContent(81, customizeMenuModel.TextFile);
__builder.CloseElement();
}
// The link calls RemoveAllCustomization. Its href does nothing, so clicking it never leaves the
// dialog, and the component re-renders after the handler runs.
__builder.OpenElement(82, "a");
__builder.AddAttribute(83, "href", "javascript:;");
__builder.AddAttribute(84, "class", "refresh-btn");
__builder.AddAttribute(85, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                     
                                    () =>  
                                            RemoveAllCustomization()
                                ));
__builder.AddContent(86, "Remove all customization");
// The refresh icon is static markup inside the same anchor. A click on the icon bubbles up to the
// anchor and also triggers RemoveAllCustomization.
__builder.AddMarkupContent(87, "<span><i class=\"fas fa-sync-alt\"></i></span>");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();

// The error block, with a leading line break, appears only while optionErrorMessage has text.
// Setting the field back to null or empty removes it on the next render.
if ( !string.IsNullOrEmpty(optionErrorMessage) ) {__builder.AddMarkupContent(88, @"<br>
                                ");
__builder.OpenElement(89, "div");
__builder.AddAttribute(90, "class", "blink-text");
// The error is cast to MarkupString, so it is rendered as raw HTML, not encoded text. Only
// component-built messages should reach optionErrorMessage.
__builder.AddContent(91, (Microsoft.AspNetCore.Components.MarkupString)optionErrorMessage);
__builder.CloseElement();
}
__builder.OpenElement(92, "div");
// The whole-pizza block switches its class with the half-moon layout, which changes the stylesheet
// rules applied to everything inside it. Its id and its display stay the same in both layouts.
__builder.AddAttribute(93, "class", isHalfMoonOptionDisplay ? "for-pizza-seletion-only" : "pizza--block");
// The id whole-pizza is the fragment target of the static Size & Crust link in the top bar, so
// renaming it breaks that link.
__builder.AddAttribute(94, "id", "whole-pizza");
__builder.AddAttribute(95, "style", "display: block;");
__builder.OpenElement(96, "div");
__builder.AddAttribute(97, "class", "detail-section");
// These nested set and set-content wrappers are always open. Collapsing happens only in the inner
// set blocks that follow, each of which has its own display rule.
__builder.OpenElement(98, "div");
__builder.AddAttribute(99, "class", "set");
__builder.OpenElement(100, "div");
__builder.AddAttribute(101, "class", "set-content");
__builder.AddAttribute(102, "style", "display:block");
__builder.OpenElement(103, "div");
__builder.AddAttribute(104, "class", "detail-section");
// choose-options-tabs wraps the size/crust accordion, the whole-pizza categories and every
// per-section block. All of these are closed together by the run of six closing calls after the
// section loop.
__builder.OpenElement(105, "div");
__builder.AddAttribute(106, "class", "choose-options-tabs");

// The size/crust accordion is emitted only when the item has at least one display size or crust.
if ( customizeMenuModel.MenuItemAttributes.AvailableDisplaySizes.Any() || customizeMenuModel.MenuItemAttributes.AvailableDisplayCrusts.Any() ) {__builder.OpenElement(107, "div");
// data-rel whole-pizza groups this block with the whole-pizza navigation entries, which carry the
// same data-rel value.
__builder.AddAttribute(108, "class", "set");
__builder.AddAttribute(109, "data-rel", "whole-pizza");
__builder.OpenElement(110, "div");
// A section counts as open either when it is the active accordion or when the model says the
// size/crust accordion must not collapse. The same rule drives the display style below, so the two
// must change together.
__builder.AddAttribute(111, "class", "content-title " + (( activeAccordian == "SizeAndCrust" || !customizeMenuModel.MenuItemAttributes.isCollaspeSizeCrustAccordian ) ? "active" : string.Empty));
// Clicking anywhere on the header calls ToggleSizeCrustAccordian. When
// isCollaspeSizeCrustAccordian is false, the section stays shown whatever the toggle does, because
// both the class and the display rule evaluate to true in that case.
__builder.AddAttribute(112, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                  
                                    () =>  
                                        ToggleSizeCrustAccordian()
                               ));
__builder.OpenElement(113, "h6");
// The heading says "Size And Crust" only when both lists are non-empty; otherwise it says "Size".
__builder.AddContent(114, customizeMenuModel.MenuItemAttributes.AvailableDisplaySizes.Any() && customizeMenuModel.MenuItemAttributes.AvailableDisplayCrusts.Any() ? "Size And Crust":"Size");
__builder.AddContent(115, " ");
__builder.OpenElement(116, "span");
__builder.AddAttribute(117, "class", "choosed-category-option-span");
// SelectedSizeCrust is shown in parentheses when it has text; for example "X" shows as "(X)". A
// null or empty value renders an empty span.
__builder.AddContent(118, !string.IsNullOrEmpty(customizeMenuModel.MenuItemAttributes.SelectedSizeCrust) ? "(" + ( customizeMenuModel.MenuItemAttributes.SelectedSizeCrust )  + ")" : string.Empty);
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.AddMarkupContent(119, @"
                                                            ");
__builder.OpenElement(120, "div");
// This content block is hidden only through inline display, so its radios stay in the render tree
// while collapsed and keep their checked state.
__builder.AddAttribute(121, "class", "set-content");
__builder.AddAttribute(122, "style", "display : " + (( activeAccordian == "SizeAndCrust" || !customizeMenuModel.MenuItemAttributes.isCollaspeSizeCrustAccordian ) ? "block":"none"));
__builder.OpenElement(123, "div");
__builder.AddAttribute(124, "class", "choose-option-block");

if ( customizeMenuModel.MenuItemAttributes!= null ) {
// When crusts exist, the grid shows every size × crust pair. Without crusts, the loop below shows
// sizes alone.
if ( customizeMenuModel.MenuItemAttributes.AvailableDisplayCrusts != null && customizeMenuModel.MenuItemAttributes.AvailableDisplayCrusts.Any() ) {

// Each size gets its own heading followed by one radio per crust that has a price. The result is a
// size-by-crust grid grouped under size headings, and a size with no priced crust shows a heading
// with nothing under it.
foreach ( var size in customizeMenuModel.MenuItemAttributes.AvailableDisplaySizes ) {__builder.OpenElement(125, "h6");
__builder.AddContent(126, size.Text);
__builder.CloseElement();

foreach ( var crust in customizeMenuModel.MenuItemAttributes.AvailableDisplayCrusts ) {
 // Display lists and their underlying lists are matched by position. The index of the display size
 // is used to pick the entry from AvailableSizes, and the same is done for crusts. Both pairs of
 // lists must therefore have the same order and length. The price lookup uses the original item
 // prices for this size and crust pair, and a radio is rendered only when such a price exists. So
 // a combination with no price is simply not offered.
 var indexOfdisplaySize = customizeMenuModel?.MenuItemAttributes?.AvailableDisplaySizes?.FindIndex(a => a.Id == size.Id);var sizeSelect = customizeMenuModel?.MenuItemAttributes?.AvailableSizes?.ElementAt((int)indexOfdisplaySize);var indexOfdisplayCrust = customizeMenuModel?.MenuItemAttributes?.AvailableDisplayCrusts?.FindIndex(a => a.Id == crust.Id);var crustSelect = customizeMenuModel?.MenuItemAttributes?.AvailableCrusts?.ElementAt((int)indexOfdisplayCrust);var menuItemPrices = MenuModel?.MenuItems?.Item?.FirstOrDefault(i => i.MenuItemId == customizeMenuModel.MenuItemId)?.ItemPrices?.OriginalItemPrices?.FirstOrDefault(s => s.PizzaSizeId == sizeSelect?.PizzaSizeId && s.PizzaCrustId == crustSelect?.PizzaCrustId);
if ( menuItemPrices != null ) {__builder.OpenElement(127, "div");
__builder.AddAttribute(128, "class", "form-group");
__builder.OpenElement(129, "div");
__builder.AddAttribute(130, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(131, "input");
__builder.AddAttribute(132, "type", "radio");
__builder.AddAttribute(133, "class", "custom-control-input");
// The id "Size-Crust" links the label to its input. It must match the label's "for" value built
// below.
__builder.AddAttribute(134, "id", size.Text +( "-" +(
                                                                                  crust.Text 
                                  )));
// Each pair gets its own name, so the browser does not group these radios. The checked state comes
// solely from crust.Selected && size.Selected on each render.
__builder.AddAttribute(135, "name", size.Text +( "-" +(
                                                                                    crust.Text +( "-" +(
                                                                                      "radio" 
                                 ))))
                               );
// A pair is checked only when both its size and its crust are flagged Selected.
__builder.AddAttribute(136, "checked", crust.Selected && size.Selected);
__builder.AddAttribute(137, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, 
                                                   
                                                () => 
                                                    {
                                                        // The change is delegated to the crust's own Change
                                                        // task. An unfinished task is returned so the event
                                                        // callback awaits it and re-renders afterwards. A
                                                        // task that already completed is replaced by
                                                        // Task.CompletedTask.
                                                        var task = crust.Change(size);
                                                        if (task.Status != TaskStatus.RanToCompletion)
                                                            return task;
                                                        return Task.CompletedTask;
                                                    }
                                                ));
__builder.CloseElement();
__builder.AddMarkupContent(138, @"
                                                                                                ");
// The label shows only the crust text, because the size is already named by the heading above this
// group of radios.
__builder.OpenElement(139, "label");
__builder.AddAttribute(140, "class", "custom-control-label");
__builder.AddAttribute(141, "for", size.Text +( "-" +(
                                                                                  crust.Text 
                                  )));
__builder.AddContent(142, crust.Text);
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
}
}
}
else {

// The size-only list is reached when the crust list is null or empty. A null or empty size list
// also renders nothing here, leaving the accordion content empty.
if ( customizeMenuModel.MenuItemAttributes.AvailableDisplaySizes != null && customizeMenuModel.MenuItemAttributes.AvailableDisplaySizes.Any() ) {

foreach ( var size in customizeMenuModel.MenuItemAttributes.AvailableDisplaySizes ) {

// Same positional mapping as above: the index in AvailableDisplaySizes picks the entry from
// AvailableSizes. A size without any original price entry is skipped.
var indexOfdisplaySizes = customizeMenuModel?.MenuItemAttributes?.AvailableDisplaySizes?.FindIndex(a => a.Id == size.Id);var onlySize = customizeMenuModel?.MenuItemAttributes?.AvailableSizes?.ElementAt((int)indexOfdisplaySizes);var oMenuItemSizePrice = MenuModel?.MenuItems?.Item?.FirstOrDefault(i => i.MenuItemId == customizeMenuModel.MenuItemId)?.ItemPrices?.OriginalItemPrices?.FirstOrDefault(s => s.PizzaSizeId == onlySize?.PizzaSizeId);
if ( oMenuItemSizePrice != null ) {__builder.OpenElement(143, "div");
__builder.AddAttribute(144, "class", "form-group");
__builder.OpenElement(145, "div");
__builder.AddAttribute(146, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(147, "input");
__builder.AddAttribute(148, "type", "radio");
__builder.AddAttribute(149, "class", "custom-control-input");
// The size text alone becomes the element id, and the label below points at it. Size texts
// therefore need to be distinct within an item, because two equal texts would produce two elements
// with one id.
__builder.AddAttribute(150, "id", size.Text);
// The name is the size text plus "--radio", so each size radio has its own group. The checked
// state is driven by size.Selected.
__builder.AddAttribute(151, "name", size.Text +( "" +(
                                                                                    "--radio" 
                                 ))
                               );
__builder.AddAttribute(152, "checked", size.Selected);
__builder.AddAttribute(153, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, 
                                                ()=>
                                                {
                                                    // Delegates to size.Change. An unfinished task is
                                                    // returned so the handler awaits it before
                                                    // re-rendering.
                                                    var task = size.Change();
                                                    if (task.Status != TaskStatus.RanToCompletion)
                                                        return task;
                                                    return Task.CompletedTask;
                                                }
                                                ));
__builder.CloseElement();
__builder.AddMarkupContent(154, @"
                                                                                            ");
__builder.OpenElement(155, "label");
__builder.AddAttribute(156, "class", "custom-control-label");
// The label's for value equals the input id, so clicking the size text checks the radio and fires
// its onchange, which delegates to size.Change.
__builder.AddAttribute(157, "for", size.Text);
__builder.AddContent(158, size.Text);
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
}
}
}
}
// These three calls close the choose-option-block, the set-content and the size/crust set, in
// reverse order of opening.
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}

// The whole-pizza options block (Section 0) appears when either the order or the item is
// half-and-half. When sauce and cheese are allowed per section, it is skipped, because those
// options are shown inside each half instead.
if ( customerOrder.IsHalfAndHalfPizza || customizeMenuModel.IsHalfAndHalfPizza ) {

if ( !customizeMenuModel.AllowSauceCheeseBySection ) {__builder.OpenElement(159, "div");
__builder.AddAttribute(160, "class", "set");
__builder.AddAttribute(161, "data-rel", "halves-pizza");
__builder.OpenElement(162, "div");
// The inline style forces this outer block open and removes its padding. Whole-pizza categories
// are never collapsed at this level; each category inside has its own accordion.
__builder.AddAttribute(163, "style", "display: block;padding:unset !important");
__builder.OpenElement(164, "div");
__builder.OpenElement(165, "div");
__builder.AddAttribute(166, "class", "choose-options-tabs");

// Section 0 holds the options that apply to the whole pizza. They are listed in DisplayOrder.
foreach ( var item in customizeMenuModel.CustomizeMenuOptions.Where(m => m.Section == 0).OrderBy(m => m.DisplayOrder) ) {

// Categories with no options produce no markup at all.
if ( item.CustomizeMenuCategoryOptionsList.Any() ) {__builder.OpenElement(167, "div");
__builder.AddAttribute(168, "class", "set");
__builder.OpenElement(169, "div");
// A category header is active when it is the open accordion, or when the category's
// IsCollaspeCategoryAccordian is false. The content block below uses the same expression for its
// display, so the header and the content agree.
__builder.AddAttribute(170, "class", "content-title " + (( activeAccordian == item.DisplayOptionCategoryName || !item.IsCollaspeCategoryAccordian ) ? "active" : string.Empty));
// The whole category object is passed to ToggleOptionCategoryAccordian, so the handler has both
// its name and its collapse flag. The header's active state is recomputed from activeAccordian on
// the next render.
__builder.AddAttribute(171, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                    
                                        () =>  
                                            ToggleOptionCategoryAccordian(item)
                                    ));
__builder.OpenElement(172, "h6");
__builder.AddContent(173, item.DisplayOptionCategoryName);
// A line break separates the category name from the summary spans, so the selections sit under the
// name inside the same heading element.
__builder.AddMarkupContent(174, " <br>");
__builder.OpenElement(175, "span");
__builder.AddAttribute(176, "class", "choosed-category-option-span");
// SelectedOptions is shown in parentheses when it has text; for example "X" becomes "(X)".
// Otherwise the span is still rendered, but empty.
__builder.AddContent(177, !string.IsNullOrEmpty(item.SelectedOptions ) ? "(" + ( item.SelectedOptions )  + ")": string.Empty);
__builder.CloseElement();

// The second summary line is rendered only when SelectedOptionOptions has text, so the inner test
// in the span repeats the outer one and always takes its first branch.
if ( !string.IsNullOrEmpty(item.SelectedOptionOptions) ) {__builder.AddMarkupContent(178, @"<br>
                                                                                                ");
__builder.OpenElement(179, "span");
__builder.AddAttribute(180, "class", "choosed-category-option-span");
__builder.AddContent(181, !string.IsNullOrEmpty(item.SelectedOptionOptions) ? "(" + ( item.SelectedOptionOptions )  + ")":string.Empty);
__builder.CloseElement();
}
__builder.CloseElement();

// The search box appears only for categories with more than 10 options, and only while that
// category is the open accordion.
if ( item.CustomizeMenuCategoryOptionsList.Count() > 10 && activeAccordian == item.DisplayOptionCategoryName ) {__builder.OpenElement(182, "input");
__builder.AddAttribute(183, "type", "search");
__builder.AddAttribute(184, "class", "form-control");
__builder.AddAttribute(185, "placeholder", "Search Here..");
__builder.AddAttribute(186, "onmouseout", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                      
                                                    () =>  
                                                        OnSearchMouseOut()
                                                    ));
// oninput fires on every keystroke and passes this category and the box's current text to
// OnSearchOptions. The child option loop below re-evaluates IsShow on the next render.
__builder.AddAttribute(187, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, 
                                      
                                        (ChangeEventArgs arg) =>  
                                            OnSearchOptions(item, arg.Value.ToString())
                                    ));
__builder.CloseElement();
}
__builder.CloseElement();
__builder.AddMarkupContent(188, @"
                                                                                    ");
// The category content is hidden only through inline display, so a collapsed category keeps its
// option markup and state in the tree.
__builder.OpenElement(189, "div");
__builder.AddAttribute(190, "class", "set-content");
__builder.AddAttribute(191, "style", "display : " + (( activeAccordian == item.DisplayOptionCategoryName || !item.IsCollaspeCategoryAccordian ) ? "block":"none"));

// Here an option is included when its HalfMoonSelection is empty or "0". The per-section list
// further down accepts only "0". Both list only the options the search box leaves shown.
foreach ( var childItem in item.CustomizeMenuCategoryOptionsList.Where(a => (string.IsNullOrEmpty(a.HalfMoonSelection) || a.HalfMoonSelection == "0") && a.IsShow) ) 
{

// The half-moon layout needs both the flag and a PizzaBaseId. Otherwise the option falls back to
// the expandable radio list.
if ( isHalfMoonOptionDisplay && !string.IsNullOrEmpty(customizeMenuModel.PizzaBaseId) ) {__builder.OpenElement(192, "div");
// In the half-moon layout each option is a compact row: a label, an amount select that appears
// once the option is selected, and, with half specials, a full-moon toggle.
__builder.AddAttribute(193, "class", "choose-options-box");
__builder.OpenElement(194, "div");
__builder.AddAttribute(195, "class", "choose-option-form");
__builder.OpenElement(196, "div");
__builder.AddAttribute(197, "class", "form-group");
__builder.OpenElement(198, "label");
// The "for" value ends in "-1". No element in this block renders that exact id, so the label is
// not tied to an input.
__builder.AddAttribute(199, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                               childItem.OptionName +( "-" +(
                                                                                                 item.OptionCategoryId +( "-" +(
                                                                                                   childItem.OptionId +( "-" +(
                                                                                                     1 
                                                                                   )))))))) 
                                                 );
// The option name is shown as encoded text inside the label.
__builder.AddContent(200, childItem.OptionName);
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.AddMarkupContent(201, @"
                                                                                                    ");
__builder.OpenElement(202, "div");
// The amount selector is shown only for a selected option.
__builder.AddAttribute(203, "class", "moon-selection-options " +(childItem.Selected ? "active_opt":string.Empty));
__builder.OpenElement(204, "select");
__builder.AddAttribute(205, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                                                       childItem.OptionName +( "-" +(
                                                                                                                         1 
                                                                                                       ))))
                                                              );
// value follows SelectedOptionType, so after each render the select shows the current amount,
// including changes made by other handlers.
__builder.AddAttribute(206, "value", childItem.SelectedOptionType);
__builder.AddAttribute(207, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, 
                                                                               
                                                                                (ChangeEventArgs arg) =>  
                                                                                    { 
                                                                                        // The chosen amount is written straight into
                                                                                        // SelectedOptionType. The value is one of the option
                                                                                        // texts rendered below.
                                                                                        childItem.SelectedOptionType = arg.Value.ToString(); 
                                                                                    }
                                                                                ));
// The select is hidden while the option is not selected. The fixed 33px height and inherited line
// height are marked !important so they take precedence over stylesheet rules for selects.
__builder.AddAttribute(208, "style", "display : " +(
                                                                                                                                (childItem.Selected ? "block" : "none") +( 
                                                                                                                                ";height:33px !important; line-height: inherit !important" 
                                                                        ))
                                                                    );
// Each amount appears only when its category flag is exactly "1". Any other value hides it.
if ( item.Normal == "1" ) {__builder.OpenElement(209, "option");
__builder.AddAttribute(210, "value", "Normal");
__builder.AddContent(211, "Normal");
__builder.CloseElement();
}

// The amount choices are emitted in a fixed order: Normal, Lite, Extra, Side, Double, Triple. Each
// is gated by its own flag on the category, so a category with no flag set to "1" yields an empty
// select.
if ( item.Lite == "1" ) {__builder.OpenElement(212, "option");
__builder.AddAttribute(213, "value", "Lite");
__builder.AddContent(214, "Lite");
__builder.CloseElement();
}

if ( item.Extra == "1" ) {__builder.OpenElement(215, "option");
__builder.AddAttribute(216, "value", "Extra");
__builder.AddContent(217, "Extra");
__builder.CloseElement();
}

if ( item.Side == "1" ) {__builder.OpenElement(218, "option");
__builder.AddAttribute(219, "value", "Side");
__builder.AddContent(220, "Side");
__builder.CloseElement();
}

if ( item.Double == "1" ) {__builder.OpenElement(221, "option");
__builder.AddAttribute(222, "value", "Double");
__builder.AddContent(223, "Double");
__builder.CloseElement();
}

if ( item.Triple == "1" ) {__builder.OpenElement(224, "option");
__builder.AddAttribute(225, "value", "Triple");
__builder.AddContent(226, "Triple");
__builder.CloseElement();
}
// Closing the select here ends the amount list before the optional moon toggle, which sits in the
// same moon-selection-options block.
__builder.CloseElement();

// The full-moon toggle for whole-pizza options appears only when half specials are allowed.
if ( isAllowHalfSpecial ) {__builder.OpenElement(227, "div");
__builder.AddAttribute(228, "class", "custom-control custom-radio form-group");
// When the category does not allow removal ("0" or empty) and the option is already selected,
// pointer events are turned off. This way a required option cannot be toggled off by clicking the
// moon.
__builder.AddAttribute(229, "style", "pointer-events : " +(((item.Remove == "0" || string.IsNullOrEmpty(item.Remove)) && childItem.Selected)? "none":""));
// The radio input has no change handler of its own. Selected changes only through the moon image's
// click handler below, and checked is recomputed from it on each render.
__builder.OpenElement(230, "input");
__builder.AddAttribute(231, "type", "radio");
__builder.AddAttribute(232, "class", "custom-control-input");
__builder.AddAttribute(233, "checked", childItem.Selected );
// The id joins category name, option name, category id and option id, then "-moon". For example,
// "Cheese", "Mozz", "5" and "9" give "Cheese-Mozz-5-9-moon".
__builder.AddAttribute(234, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                childItem.OptionName +( "-" +(
                                                                                                                                  item.OptionCategoryId +( "-" +(
                                                                                                                                    childItem.OptionId +( "-moon" 
                                                                                                                  )))))))
                                                                );
// All radios in a category share the category name, so the browser treats them as one group.
__builder.AddAttribute(235, "name", 
                                                                             item.DisplayOptionCategoryName
                                                                );
__builder.CloseElement();
__builder.AddMarkupContent(236, @"
                                                                                                                ");
// The label wraps the moon image, so the image is the visible click target for this toggle.
__builder.OpenElement(237, "label");
__builder.AddAttribute(238, "class", "custom-control-label");
// When removal is allowed, the label points at "Category-OptionId-moon". Otherwise it points at
// the input's full id.
__builder.AddAttribute(239, "for", item.Remove == "1" ? item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                                          childItem.OptionId +( "-moon" 
                                                                                                                        ))) : item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                                          childItem.OptionName +( "-" +(
                                                                                                                                                            item.OptionCategoryId +( "-" +(
                                                                                                                                                              childItem.OptionId +( "-moon" 
                                                                                                                                            ))))))) 
                                                               );
__builder.OpenElement(240, "img");
__builder.AddAttribute(241, "src", "images/full-moon-circle.svg");
// Clicking the moon image flips Selected directly, without going through RemoveOption.
__builder.AddAttribute(242, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                  () => childItem.Selected = !childItem.Selected
                                                ));
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
// These close the moon-selection-options block and the option box for one option in the half-moon
// layout.
__builder.CloseElement();
__builder.CloseElement();
}
else {__builder.OpenElement(243, "div");
// A selected option's box gets choosed-category-option, which marks it through the stylesheet. The
// class is recomputed from Selected on every render, so it follows any handler that changes
// Selected.
__builder.AddAttribute(244, "class", "choose-options-box " +(childItem.Selected ? "choosed-category-option" :string.Empty));
// Clicking the option box expands or collapses it. Only one option, keyed by OptionName, is open
// at a time through activeChildAccordian. Two options with the same name would open together.
__builder.AddAttribute(245, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                          
                                            () =>  
                                                ToggleChildAccordian(childItem.OptionName)
                                    ));
// The option heading gets open-choose-box only while activeChildAccordian holds this option's
// name, so it matches the visibility of the amount block below.
__builder.OpenElement(246, "h6");
__builder.AddAttribute(247, "class", activeChildAccordian == childItem.OptionName ? "open-choose-box" :string.Empty);
__builder.AddContent(248, childItem.OptionName);
__builder.CloseElement();

// The "x" remove link is offered only when the category allows removal and the option is selected.
if ( item.Remove == "1" && childItem.Selected ) {__builder.OpenElement(249, "a");
__builder.AddAttribute(250, "href", "javascript:;");
__builder.AddAttribute(251, "class", "remove-icon");
__builder.AddAttribute(252, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                     () => { RemoveOption(item, childItem); }));
// The option box around it selects on click, so the remove click stops here.
__builder.AddEventStopPropagationAttribute(252, "onclick", true);
// The remove link's content is a plain "x". Its click is stopped before reaching the box, so
// removing does not also toggle the box open or closed.
__builder.AddContent(253, "x");
__builder.CloseElement();
}
// The amount radios live in this block, which is displayed only for the option whose name is in
// activeChildAccordian. Its markup is still rendered while hidden, so the radios keep their state.
__builder.OpenElement(254, "div");
__builder.AddAttribute(255, "class", "options-list-block");
__builder.AddAttribute(256, "style", "display:" + (activeChildAccordian == childItem.OptionName ? "block" : "none"));

// Each amount block is emitted only when the category's flag for that amount is exactly "1". Null,
// empty or any other value omits it.
if ( item.Normal == "1" ) {__builder.OpenElement(257, "div");
__builder.AddAttribute(258, "class", "form-group");
__builder.OpenElement(259, "div");
__builder.AddAttribute(260, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(261, "input");
__builder.AddAttribute(262, "type", "radio");
__builder.AddAttribute(263, "class", "custom-control-input");
// The id is category-option-normalradio_1, for example "Cheese-Mozz-normalradio_1". The label
// below uses the same text, so clicking "Normal" checks this radio and runs its click handler.
__builder.AddAttribute(264, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                    childItem.OptionName +( "-" +(
                                                                                      "normalradio_" +(
                                                                                        1 
                                                                    ))))) 
                                    );
// All amount radios of one option share the name "Category-Option-1", so they form one group per
// option.
__builder.AddAttribute(265, "name", item.DisplayOptionCategoryName +( "-" +(
                                                                                                      childItem.OptionName +( "-" +(
                                                                                                        1 
                                                                                      ))))
                                                  );
// A radio is checked only when the option is selected and its SelectedOptionType equals this
// amount.
__builder.AddAttribute(266, "checked", childItem.Selected && childItem.SelectedOptionType == "Normal");
__builder.AddAttribute(267, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                    
                                                            () =>  
                                                            { 
                                                                    // Clicking an amount sets SelectedOptionType and
                                                                    // nothing else. Whether this also selects the option
                                                                    // is left to the model.
                                                                    childItem.SelectedOptionType = "Normal"; }                     ));
__builder.CloseElement();
__builder.AddMarkupContent(268, @"
                                                                                                            ");
__builder.OpenElement(269, "label");
__builder.AddAttribute(270, "class", "custom-control-label");
__builder.AddAttribute(271, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-" +(
                                                                                        "normalradio_" +(
                                                                                          1 
                                                                      ))))) 
                                     );
__builder.AddContent(272, "Normal");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}

// Lite repeats the Normal structure with the literadio_ suffix. It shares the option's radio name,
// so clicking Lite unchecks any other amount radio of this option in the browser until the next
// render recomputes every checked value.
if ( item.Lite == "1" ) {__builder.OpenElement(273, "div");
__builder.AddAttribute(274, "class", "form-group");
__builder.OpenElement(275, "div");
__builder.AddAttribute(276, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(277, "input");
__builder.AddAttribute(278, "type", "radio");
__builder.AddAttribute(279, "class", "custom-control-input");
__builder.AddAttribute(280, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                     childItem.OptionName +( "-" +(
                                                                                       "literadio_" +(
                                                                                         1 
                                                                     ))))) 
                                     );
__builder.AddAttribute(281, "name", item.DisplayOptionCategoryName +( "-" +(
                                                                                                       childItem.OptionName +( "-" +(
                                                                                                         1 
                                                                                       ))))
                                                  );
__builder.AddAttribute(282, "checked", childItem.Selected && childItem.SelectedOptionType == "Lite");
__builder.AddAttribute(283, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                    
                                                            () =>  
                                                            { 
                                                                    childItem.SelectedOptionType = "Lite"; }                     ));
__builder.CloseElement();
__builder.AddMarkupContent(284, @"
                                                                                                            ");
__builder.OpenElement(285, "label");
__builder.AddAttribute(286, "class", "custom-control-label");
__builder.AddAttribute(287, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-" +(
                                                                                        "literadio_" +(
                                                                                          1 
                                                                      ))))) 
                                     );
__builder.AddContent(288, "Lite");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}

// Extra follows the same pattern with the extraradio_ suffix and the value Extra, gated by the
// category's Extra flag.
if ( item.Extra == "1" ) {__builder.OpenElement(289, "div");
__builder.AddAttribute(290, "class", "form-group");
__builder.OpenElement(291, "div");
__builder.AddAttribute(292, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(293, "input");
__builder.AddAttribute(294, "type", "radio");
__builder.AddAttribute(295, "class", "custom-control-input");
__builder.AddAttribute(296, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                     childItem.OptionName +( "-" +(
                                                                                       "extraradio_" +(
                                                                                         1 
                                                                     ))))) 
                                     );
__builder.AddAttribute(297, "name", item.DisplayOptionCategoryName +( "-" +(
                                                                                                      childItem.OptionName +( "-" +(
                                                                                                        1 
                                                                                      ))))
                                                  );
__builder.AddAttribute(298, "checked", childItem.Selected && childItem.SelectedOptionType == "Extra");
__builder.AddAttribute(299, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                    
                                                            () =>  
                                                            { 
                                                                    childItem.SelectedOptionType = "Extra"; }                     ));
__builder.CloseElement();
__builder.AddMarkupContent(300, @"
                                                                                                            ");
__builder.OpenElement(301, "label");
__builder.AddAttribute(302, "class", "custom-control-label");
__builder.AddAttribute(303, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-" +(
                                                                                        "extraradio_" +(
                                                                                          1 
                                                                      ))))) 
                                     );
__builder.AddContent(304, "Extra");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}

// Side follows the same pattern with the sideradio_ suffix and the value Side, gated by the
// category's Side flag.
if ( item.Side == "1" ) {__builder.OpenElement(305, "div");
__builder.AddAttribute(306, "class", "form-group");
__builder.OpenElement(307, "div");
__builder.AddAttribute(308, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(309, "input");
__builder.AddAttribute(310, "type", "radio");
__builder.AddAttribute(311, "class", "custom-control-input");
__builder.AddAttribute(312, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                     childItem.OptionName +( "-" +(
                                                                                       "sideradio_" +(
                                                                                         1 
                                                                     ))))) 
                                     );
__builder.AddAttribute(313, "name", item.DisplayOptionCategoryName +( "-" +(
                                                                                                      childItem.OptionName +( "-" +(
                                                                                                        1 
                                                                                      ))))
                                                  );
__builder.AddAttribute(314, "checked", childItem.Selected && childItem.SelectedOptionType == "Side");
__builder.AddAttribute(315, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                    
                                                            () =>  
                                                            { 
                                                                    childItem.SelectedOptionType = "Side"; }                     ));
__builder.CloseElement();
__builder.AddMarkupContent(316, @"
                                                                                                            ");
__builder.OpenElement(317, "label");
__builder.AddAttribute(318, "class", "custom-control-label");
__builder.AddAttribute(319, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-" +(
                                                                                        "sideradio_" +(
                                                                                          1 
                                                                      ))))) 
                                     );
__builder.AddContent(320, "Side");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}

// Double follows the same pattern with the doubleradio_ suffix. Unlike the per-section half-moon
// select, choosing Double here sets only SelectedOptionType and leaves IsEveryItemOnEntirePizza
// untouched.
if ( item.Double == "1" ) {__builder.OpenElement(321, "div");
__builder.AddAttribute(322, "class", "form-group");
__builder.OpenElement(323, "div");
__builder.AddAttribute(324, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(325, "input");
__builder.AddAttribute(326, "type", "radio");
__builder.AddAttribute(327, "class", "custom-control-input");
__builder.AddAttribute(328, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                     childItem.OptionName +( "-" +(
                                                                                       "doubleradio_" +(
                                                                                         1 
                                                                     ))))) 
                                     );
__builder.AddAttribute(329, "name", item.DisplayOptionCategoryName +( "-" +(
                                                                                                      childItem.OptionName +( "-" +(
                                                                                                        1 
                                                                                      ))))
                                                  );
__builder.AddAttribute(330, "checked", childItem.Selected && childItem.SelectedOptionType == "Double");
__builder.AddAttribute(331, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                    
                                                            () =>  
                                                            { 
                                                                    childItem.SelectedOptionType = "Double"; }                     ));
__builder.CloseElement();
__builder.AddMarkupContent(332, @"
                                                                                                            ");
__builder.OpenElement(333, "label");
__builder.AddAttribute(334, "class", "custom-control-label");
__builder.AddAttribute(335, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-" +(
                                                                                        "doubleradio_" +(
                                                                                          1 
                                                                      ))))) 
                                     );
__builder.AddContent(336, "Double");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}

// Triple completes the amount list with the tripleradio_ suffix and the value Triple, gated by the
// category's Triple flag.
if ( item.Triple == "1" ) {__builder.OpenElement(337, "div");
__builder.AddAttribute(338, "class", "form-group");
__builder.OpenElement(339, "div");
__builder.AddAttribute(340, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(341, "input");
__builder.AddAttribute(342, "type", "radio");
__builder.AddAttribute(343, "class", "custom-control-input");
__builder.AddAttribute(344, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                     childItem.OptionName +( "-" +(
                                                                                       "tripleradio_" +(
                                                                                         1 
                                                                     ))))) 
                                     );
__builder.AddAttribute(345, "name", item.DisplayOptionCategoryName +( "-" +(
                                                                                                      childItem.OptionName +( "-" +(
                                                                                                        1 
                                                                                      ))))
                                                  );
__builder.AddAttribute(346, "checked", childItem.Selected && childItem.SelectedOptionType == "Triple");
__builder.AddAttribute(347, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                                     
                                                            () =>  
                                                            { 
                                                                    childItem.SelectedOptionType = "Triple"; } 
                                                    ));
__builder.CloseElement();
__builder.AddMarkupContent(348, @"
                                                                                                            ");
__builder.OpenElement(349, "label");
__builder.AddAttribute(350, "class", "custom-control-label");
__builder.AddAttribute(351, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-" +(
                                                                                        "tripleradio_" +(
                                                                                          1 
                                                                      ))))) 
                                     );
__builder.AddContent(352, "Triple");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
// These close the options-list-block and the option box for one option in the expandable layout.
__builder.CloseElement();
__builder.CloseElement();
}
}
// These close the category's set-content and set blocks. The loop then moves on to the next
// Section 0 category in DisplayOrder.
__builder.CloseElement();
__builder.CloseElement();
}
}
// These four calls close the choose-options-tabs, its two wrappers and the halves-pizza set that
// this whole-pizza options block opened.
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
}

// Renders one block per section, numbered from 1. If ItemSections is 0, nothing is rendered. If it
// is 1, there is a single block with no header, always visible. If it is 2, there are two
// collapsible halves.
foreach ( var section in Enumerable.Range(1, customizeMenuModel.ItemSections)) {__builder.OpenElement(353, "div");
__builder.AddAttribute(354, "class", "set");
// Every section block carries data-rel halves-pizza, the same value as the half navigation links
// in the top bar.
__builder.AddAttribute(355, "data-rel", "halves-pizza");

// Headers are rendered only for two-section items. A one-section item shows its content directly,
// with no clickable title.
if ( customizeMenuModel.ItemSections == 2) {__builder.OpenElement(356, "div");
// A half is open when it is the active half, or when its own "collapse" flag is off.
// isCollapseHalfOneModifier applies only to section 1, and isCollapseHalfTwoModifier only to
// section 2.
__builder.AddAttribute(357, "class", "content-title " + ((halfAndHalfAccordian == section || (!isCollapseHalfOneModifier && section == 1) || (!isCollapseHalfTwoModifier && section == 2)) ? "active" :string.Empty));
// Each header passes its own section number. Because a C# foreach variable is fresh on each
// iteration, the closure for section 1 keeps 1 and the one for section 2 keeps 2.
__builder.AddAttribute(358, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                  
                                    () =>  
                                        ToggleHalfSection(section)
                               ));
__builder.OpenElement(359, "h6");
// The heading text is "Half " followed by the section number in words, then the chosen recipe name
// in a span.
__builder.AddMarkupContent(360, @"
                                                                        Half ");
// The heading reads "Half" followed by the section number in words from promotionService, for
// example 1 becomes "One".
__builder.AddContent(361, promotionService.ConvertDigitToWords(section));
__builder.AddMarkupContent(362, @"
                                                                        ");
__builder.OpenElement(363, "span");
__builder.AddAttribute(364, "class", "choosed-category-option-span");
__builder.AddMarkupContent(365, "\n                                                                            (");
// Section 1 shows HalfOneSelectedItemName and any other section shows HalfTwoSelectedItemName. The
// name is wrapped in parentheses after the heading; a null name renders as "()".
__builder.AddContent(366, section == 1 ? customizeMenuModel.HalfOneSelectedItemName : customizeMenuModel.HalfTwoSelectedItemName);
__builder.AddMarkupContent(367, ")\n                                                                        ");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
__builder.OpenElement(368, "div");
// With two sections the content gets set-content so it collapses like the other accordions. With
// one section it has no class and the display rule keeps it shown.
__builder.AddAttribute(369, "class", customizeMenuModel.ItemSections == 2 ? "set-content" :string.Empty);
// The display rule must match the header's active rule above, so that the open header and the
// visible content agree. A single-section item is always shown.
__builder.AddAttribute(370, "style", 
                                                                "display: " +
                                                                ((customizeMenuModel.ItemSections != 1) ? (halfAndHalfAccordian == section || 
                                                                                        (!isCollapseHalfOneModifier && section == 1) || 
                                                                                        (!isCollapseHalfTwoModifier && section == 2) ? "block" : "none") : "block")
                                                            +";");

if ( customizeMenuModel.ItemSections == 2 ) {

// hasid is true for a create-your-own pizza outside the half-moon and half-special modes. In that
// case the recipe selector is disabled and lists only the order's current item.
bool hasid = !isHalfMoonOptionDisplay && !isAllowHalfSpecial && isCYOPizzaSelected;__builder.OpenElement(371, "div");
// The recipe selector for a half sits in its own detail section, above that half's options and
// below its header.
__builder.AddAttribute(372, "class", "detail-section");
__builder.OpenElement(373, "div");
__builder.AddAttribute(374, "class", "row");
__builder.OpenElement(375, "div");
__builder.AddAttribute(376, "class", "col-lg-12 col-md-12 col-sm-12");
__builder.OpenElement(377, "div");
__builder.AddAttribute(378, "class", "choose-item-form-grp whole-choose-item active");
__builder.OpenElement(379, "div");
__builder.AddAttribute(380, "class", "section-group");
__builder.OpenElement(381, "img");
// Each half shows its own half picture, chosen by this section.
__builder.AddAttribute(382, "src", section == 1 ? "images/half-pizza.svg" : "images/half-pizza-1.svg");
__builder.CloseElement();
__builder.CloseElement();
__builder.AddMarkupContent(383, @"
                                                                                    ");
__builder.OpenElement(384, "div");
__builder.AddAttribute(385, "class", "form-group");
// The select's value is set from the model, not two-way bound. A change reaches the model only
// through OnHalfItemChanged, which receives the chosen option value and the section number.
__builder.OpenElement(386, "select");
__builder.AddAttribute(387, "class", "form-control");
// The selected recipe comes from HalfOneSelectedItemId or HalfTwoSelectedItemId, depending on the
// section.
__builder.AddAttribute(388, "value", section == 1 ? customizeMenuModel.HalfOneSelectedItemId : customizeMenuModel.HalfTwoSelectedItemId);
// For example, with half-moon display off, half specials off and a create-your-own pizza selected,
// hasid is true and the select is disabled. Turning on either flag makes hasid false and the
// select editable.
__builder.AddAttribute(389, "disabled", hasid);
// Changing the recipe passes the section number, so the handler knows which half to update.
__builder.AddAttribute(390, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, 
                                      
                                    (ChangeEventArgs arg) =>  
                                        OnHalfItemChanged(arg, section)
                                   ));

// With hasid, only items whose ItemId equals customerOrder.MenuItemId are listed; if none match,
// the select is empty. Otherwise every item in halfAndHalfPizzaItems is listed, in that list's own
// order.
foreach ( var item in halfAndHalfPizzaItems) {

if ( hasid ) {

if ( customerOrder.MenuItemId == item.ItemId ) {__builder.OpenElement(391, "option");
// The option value is the item id, so OnHalfItemChanged receives an ItemId through the change
// event, while the visible text and aria-label carry the item name.
__builder.AddAttribute(392, "value", item.ItemId);
__builder.AddAttribute(393, "aria-label", item.ItemName);
__builder.AddContent(394, item.ItemName);
__builder.CloseElement();
}
}
else {__builder.OpenElement(395, "option");
__builder.AddAttribute(396, "value", item.ItemId);
__builder.AddAttribute(397, "aria-label", item.ItemName);
__builder.AddContent(398, item.ItemName);
__builder.CloseElement();
}
}
// These close the select, its form group, the item form group, the column, the row and the detail
// section opened for the recipe selector.
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
// The options container gets detail-section only for two-section items. With one section its class
// is empty.
__builder.OpenElement(399, "div");
__builder.AddAttribute(400, "class", customizeMenuModel.ItemSections == 2 ? "detail-section" :string.Empty);
__builder.OpenElement(401, "div");
__builder.AddAttribute(402, "class", "choose-options-tabs");

// Each half lists its own options plus the whole-pizza (Section 0) options, merged and ordered by
// DisplayOrder. Section 0 options therefore appear in both halves.
foreach ( var item in customizeMenuModel.CustomizeMenuOptions.Where(m => (m.Section == section || m.Section == 0)).OrderBy(m => m.DisplayOrder) ) {

// Empty categories are skipped here as well, so a category with no options shows no header in
// either half.
if ( item.CustomizeMenuCategoryOptionsList.Any() ) {__builder.OpenElement(403, "div");
__builder.AddAttribute(404, "class", "set");
__builder.OpenElement(405, "div");
// Header activation uses the same activeAccordian name and collapse flag as the whole-pizza list.
// A Section 0 category opened in one half therefore also opens in the other half and in the
// whole-pizza block.
__builder.AddAttribute(406, "class", "content-title " + (( activeAccordian == item.DisplayOptionCategoryName || !item.IsCollaspeCategoryAccordian ) ? "active" : string.Empty));
__builder.AddAttribute(407, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                     
                                        () => ToggleOptionCategoryAccordian(item)
                                   ));
__builder.OpenElement(408, "h6");
__builder.AddContent(409, item.DisplayOptionCategoryName);
__builder.AddMarkupContent(410, " <br>");
__builder.OpenElement(411, "span");
__builder.AddAttribute(412, "class", "choosed-category-option-span");
__builder.AddContent(413, !string.IsNullOrEmpty(item.SelectedOptions) ? "(" + ( item.SelectedOptions )  + ")" : string.Empty);
__builder.CloseElement();

if ( !string.IsNullOrEmpty(item.SelectedOptionOptions) ) {__builder.AddMarkupContent(414, @"<br>
                                                                                                ");
__builder.OpenElement(415, "span");
__builder.AddAttribute(416, "class", "choosed-category-option-span");
__builder.AddContent(417, !string.IsNullOrEmpty(item.SelectedOptionOptions) ? "(" + ( item.SelectedOptionOptions )  + ")": string.Empty);
__builder.CloseElement();
}
__builder.CloseElement();

if ( item.CustomizeMenuCategoryOptionsList.Count() > 10 && activeAccordian == item.DisplayOptionCategoryName ) {__builder.OpenElement(418, "input");
__builder.AddAttribute(419, "type", "search");
__builder.AddAttribute(420, "class", "form-control");
__builder.AddAttribute(421, "placeholder", "Search Here..");
// Only this per-section search box reports mouse-over. The whole-pizza search box above reports
// only mouse-out.
__builder.AddAttribute(422, "onmouseover", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                     
                                                    () =>  
                                                        OnSearchMouseOver()
                                                    ));
// Leaving the box calls OnSearchMouseOut, paired with the mouse-over handler just above.
__builder.AddAttribute(423, "onmouseout", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                      
                                                    () =>  
                                                        OnSearchMouseOut()
                                                    ));
// Typing passes this category and the current text to OnSearchOptions. A Section 0 category is the
// same object in both halves, so filtering it in one half changes the listed options in the other
// half too.
__builder.AddAttribute(424, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, 
                                      
                                        (ChangeEventArgs arg) =>  
                                            OnSearchOptions(item, arg.Value.ToString())
                                    ));
__builder.CloseElement();
}
__builder.CloseElement();
__builder.AddMarkupContent(425, @"
                                                                                    ");
__builder.OpenElement(426, "div");
__builder.AddAttribute(427, "class", "set-content");
// The visible value is " block" with a leading space. CSS accepts it the same as "block".
__builder.AddAttribute(428, "style", "display : " + (( activeAccordian == item.DisplayOptionCategoryName || !item.IsCollaspeCategoryAccordian ) ? " block":"none"));

// Only options whose HalfMoonSelection is exactly "0" are listed. A null or empty value is
// excluded here, unlike in the whole-pizza list above.
foreach ( var childItem in item.CustomizeMenuCategoryOptionsList.Where(a => a.HalfMoonSelection == "0" && a.IsShow) ) 
{

// The half-moon branch uses the same condition as in the whole-pizza list: the half-moon flag
// together with a non-empty PizzaBaseId.
if ( isHalfMoonOptionDisplay && !string.IsNullOrEmpty(customizeMenuModel.PizzaBaseId) ) {__builder.OpenElement(429, "div");
// Here the option box itself also gets active_opt when the option is selected, besides the amount
// block inside it.
__builder.AddAttribute(430, "class", "choose-options-box " +(childItem.Selected ? "active_opt":string.Empty));
__builder.OpenElement(431, "div");
__builder.AddAttribute(432, "class", "choose-option-form");
__builder.OpenElement(433, "div");
__builder.AddAttribute(434, "class", "form-group");
__builder.OpenElement(435, "label");
__builder.AddAttribute(436, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                               childItem.OptionName +( "-" +(
                                                                                                 item.OptionCategoryId +( "-" +(
                                                                                                   childItem.OptionId +( "-" +(
                                                                                                     1 
                                                                                   )))))))) 
                                                 );
__builder.AddContent(437, childItem.OptionName);
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.AddMarkupContent(438, @"
                                                                                                    ");
__builder.OpenElement(439, "div");
__builder.AddAttribute(440, "class", "moon-selection-options " +(childItem.Selected ? "active_opt":string.Empty));
__builder.OpenElement(441, "select");
// The select id includes the section, so the same option in two halves gets distinct ids.
__builder.AddAttribute(442, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                               childItem.OptionName +( "-" +(
                                                                                                                                             section 
                                                                           ))))
                                                              );
// As in the whole-pizza list, the select reflects SelectedOptionType on each render, so an amount
// set elsewhere is shown here after re-render.
__builder.AddAttribute(443, "value", childItem.SelectedOptionType);
__builder.AddAttribute(444, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, 
                                                                               
                                                                                (ChangeEventArgs arg) =>  
                                                                                    { 
                                                                                        childItem.SelectedOptionType = arg.Value.ToString(); 
                                                                                        // Choosing "Double" on an option with
                                                                                        // AllowToSectionEighty "1" marks it as covering the
                                                                                        // entire pizza. Choosing any other amount, or using
                                                                                        // an option without that flag, clears the mark. So
                                                                                        // the mark always follows the latest choice.
                                                                                        if (!string.IsNullOrEmpty(childItem.AllowToSectionEighty) && childItem.AllowToSectionEighty == "1" && childItem.SelectedOptionType == "Double")
                                                                                        {
                                                                                            childItem.IsEveryItemOnEntirePizza = true;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            childItem.IsEveryItemOnEntirePizza = false;
                                                                                        }
                                                                                    }
                                                                                ));
// The amount select is hidden while the option is unselected and uses the same fixed 33px height
// as the whole-pizza select.
__builder.AddAttribute(445, "style", "display : " +(
                                                                                                                                (childItem.Selected ? "block" : "none") +( 
                                                                                                                                ";height:33px !important; line-height: inherit !important" 
                                                                        ))
                                                                    );
// The amount choices follow the same flags and the same order as in the whole-pizza select.
if ( item.Normal == "1" ) {__builder.OpenElement(446, "option");
__builder.AddAttribute(447, "value", "Normal");
__builder.AddContent(448, "Normal");
__builder.CloseElement();
}

if ( item.Lite == "1" ) {__builder.OpenElement(449, "option");
__builder.AddAttribute(450, "value", "Lite");
__builder.AddContent(451, "Lite");
__builder.CloseElement();
}

if ( item.Extra == "1" ) {__builder.OpenElement(452, "option");
__builder.AddAttribute(453, "value", "Extra");
__builder.AddContent(454, "Extra");
__builder.CloseElement();
}

if ( item.Side == "1" ) {__builder.OpenElement(455, "option");
__builder.AddAttribute(456, "value", "Side");
__builder.AddContent(457, "Side");
__builder.CloseElement();
}

if ( item.Double == "1" ) {__builder.OpenElement(458, "option");
__builder.AddAttribute(459, "value", "Double");
__builder.AddContent(460, "Double");
__builder.CloseElement();
}

if ( item.Triple == "1" ) {__builder.OpenElement(461, "option");
__builder.AddAttribute(462, "value", "Triple");
__builder.AddContent(463, "Triple");
__builder.CloseElement();
}
__builder.CloseElement();
__builder.AddMarkupContent(464, @"
                                                                                                        ");
// The moon list element is always rendered, but it holds controls only in the cases handled below.
__builder.OpenElement(465, "ul");
__builder.AddAttribute(466, "class", "moon-selection");

// The moon placement controls appear only with half specials on, a NumOfSections above 1, and
// either a half-and-half order or a create-your-own pizza. Convert.ToInt32 throws if NumOfSections
// is not numeric.
if ( isAllowHalfSpecial && !string.IsNullOrEmpty(customizeMenuModel.NumOfSections) && Convert.ToInt32(customizeMenuModel.NumOfSections) > 1 && (customerOrder.IsHalfAndHalfPizza || isCYOPizzaSelected) ) 
{

// A create-your-own pizza gets the full left/whole/right picker. Other half-and-half pizzas get
// one moon icon, which shows the current placement.
if ( isCYOPizzaSelected ) {

// For single-selection categories, the left and right moons are shown only when sauce and cheese
// may be placed per section. Otherwise such options can only go on the whole pizza.
if ( (!customizeMenuModel.AllowSauceCheeseBySection && item.TypeOFOption.ToLower() != "single selection" ) || customizeMenuModel.AllowSauceCheeseBySection ) {__builder.OpenElement(467, "div");
__builder.AddAttribute(468, "class", "custom-control custom-radio form-group");
// This is the same lock as in the whole-pizza list. A selected option in a category whose Remove
// is "0" or empty cannot be clicked, so its placement cannot be changed either.
__builder.AddAttribute(469, "style", "pointer-events : " +(((item.Remove == "0" || string.IsNullOrEmpty(item.Remove)) && childItem.Selected)? "none":""));
__builder.OpenElement(470, "input");
__builder.AddAttribute(471, "type", "radio");
__builder.AddAttribute(472, "class", "custom-control-input");
// HalfMoonSelectedSection uses 0 for the whole pizza, 1 for the left half and 2 for the right
// half. A moon is checked only when the option is selected and the value matches.
__builder.AddAttribute(473, "checked", childItem.Selected && (childItem.HalfMoonSelectedSection == 1));
// The left moon id is option id, section and "leftmoon"; for example, option "9" in section 1
// gives "9-1-leftmoon".
__builder.AddAttribute(474, "id", 
                                                                                                                                            childItem.OptionId +( "-" +(
                                                                                                                                              section +( "-" +(
                                                                                                                                                "leftmoon" 
                                                                             ))))
                                                                    );
// Single-selection categories share one group name per side ("Category-leftmoon"), so only one
// option in the category can take that side. Multi-selection categories get a group per option and
// section.
__builder.AddAttribute(475, "name", 
                                                                                                                                item.TypeOFOption.ToLower() == "single selection" ? item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                                                                                      "leftmoon" 
                                                                                               )) : item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                        childItem.OptionName +( "-" +(
                                                                                                                                          section +( "-" +(
                                                                                                                                            "leftmoon" 
                                                                                         )))))) 
                                                                );
__builder.CloseElement();
__builder.AddMarkupContent(476, @"
                                                                                                                            ");
__builder.OpenElement(477, "label");
__builder.AddAttribute(478, "class", "custom-control-label");
__builder.AddAttribute(479, "for", item.TypeOFOption.ToLower() == "single selection" ? childItem.OptionId +( "-" +(
                                                                                                                                                                     section +( "-" +(
                                                                                                                                                                       "leftmoon" 
                                                                                                      )))) : childItem.OptionId +( "-" +(
                                                                                                                                                                     childItem.OptionName +( "-" +(
                                                                                                                                                                       section +( "-" +(
                                                                                                                                                                         "leftmoon" 
                                                                                                       )))))) 
                                                               );
__builder.OpenElement(480, "img");
__builder.AddAttribute(481, "src", "images/half-moon-left.svg");
// Clicking left again returns the option to the whole pizza (1 becomes 0). Clicking it once moves
// the option to the left half (any other value becomes 1).
__builder.AddAttribute(482, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                                                () => childItem.HalfMoonSelectedSection = childItem.HalfMoonSelectedSection == 1 ? 0 : 1
                                                                            ));
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
// The full moon is shown for every option in the create-your-own case, so whole-pizza placement
// stays reachable even when the left and right moons are hidden.
__builder.OpenElement(483, "div");
__builder.AddAttribute(484, "class", "custom-control custom-radio form-group");
__builder.AddAttribute(485, "style", "pointer-events : " +(((item.Remove == "0" || string.IsNullOrEmpty(item.Remove)) && childItem.Selected)? "none":""));
__builder.OpenElement(486, "input");
__builder.AddAttribute(487, "type", "radio");
__builder.AddAttribute(488, "class", "custom-control-input");
// The full moon is checked when the option is selected and its placement is the whole pizza, 0.
__builder.AddAttribute(489, "checked", childItem.Selected && (childItem.HalfMoonSelectedSection == 0));
__builder.AddAttribute(490, "id", 
                                                                                                                                            childItem.OptionId +( "-" +(
                                                                                                                                              section +( "-" +(
                                                                                                                                                "fullmoon" 
                                                                             ))))
                                                                    );
// Group names follow the same single/multi rule as the left moon, with fullmoon in place of
// leftmoon. A single-selection category therefore shares one full-moon group across both halves.
__builder.AddAttribute(491, "name", 
                                                                                                                                item.TypeOFOption.ToLower() == "single selection" ? item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                                                                                      "fullmoon" 
                                                                                               )) : item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                        childItem.OptionName +( "-" +(
                                                                                                                                          section +( "-" +(
                                                                                                                                            "fullmoon" 
                                                                                         )))))) 
                                                                );
__builder.CloseElement();
__builder.AddMarkupContent(492, @"
                                                                                                                        ");
__builder.OpenElement(493, "label");
__builder.AddAttribute(494, "class", "custom-control-label");
__builder.AddAttribute(495, "for", item.TypeOFOption.ToLower() == "single selection" ? item.OptionCategoryId +( "-" +(
                                                                                                                                                                 childItem.OptionId +( "-" +(
                                                                                                                                                                   section +( "-" +(
                                                                                                                                                                     "fullmoon" 
                                                                                                   )))))) : childItem.OptionId +( "-" +(
                                                                                                                                                                 childItem.OptionName +( "-" +(
                                                                                                                                                                   section +( "-" +(
                                                                                                                                                                     "fullmoon" 
                                                                                                   )))))) 
                                                               );
__builder.OpenElement(496, "img");
__builder.AddAttribute(497, "src", "images/full-moon-circle.svg");
// The full moon always resets the placement to whole (0).
__builder.AddAttribute(498, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                                             () => childItem.HalfMoonSelectedSection = 0
                                                                            ));
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
// The right moon uses the same test as the left moon in another order. A or (not A and B) reduces
// to A or B, so the left and right moons always appear together.
if ( customizeMenuModel.AllowSauceCheeseBySection || (!customizeMenuModel.AllowSauceCheeseBySection && item.TypeOFOption.ToLower() != "single selection") ) {__builder.OpenElement(499, "div");
__builder.AddAttribute(500, "class", "custom-control custom-radio form-group");
__builder.AddAttribute(501, "style", "pointer-events : " +(((item.Remove == "0" || string.IsNullOrEmpty(item.Remove)) && childItem.Selected)? "none":""));
__builder.OpenElement(502, "input");
__builder.AddAttribute(503, "type", "radio");
__builder.AddAttribute(504, "class", "custom-control-input");
// The right moon is checked when the option is selected and placed on the right half, 2.
__builder.AddAttribute(505, "checked", childItem.Selected && (childItem.HalfMoonSelectedSection == 2));
__builder.AddAttribute(506, "id", 
                                                                                                                                            childItem.OptionId +( "-" +(
                                                                                                                                              section +( "-" +(
                                                                                                                                                "rightmoon" 
                                                                             ))))
                                                                    );
__builder.AddAttribute(507, "name", 
                                                                                                                                item.TypeOFOption.ToLower() == "single selection" ? item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                                                                                      "rightmoon" 
                                                                                               )) : item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                        childItem.OptionName +( "-" +(
                                                                                                                                          section +( "-" +(
                                                                                                                                            "rightmoon" 
                                                                                         )))))) 
                                                                );
__builder.CloseElement();
__builder.AddMarkupContent(508, @"
                                                                                                                            ");
__builder.OpenElement(509, "label");
__builder.AddAttribute(510, "class", "custom-control-label");
__builder.AddAttribute(511, "for", item.TypeOFOption.ToLower() == "single selection" ? childItem.OptionId +( "-" +(
                                                                                                                                                                     section +( "-" +(
                                                                                                                                                                       "rightmoon" 
                                                                                                      )))) : childItem.OptionId +( "-" +(
                                                                                                                                                                     childItem.OptionName +( "-" +(
                                                                                                                                                                       section +( "-" +(
                                                                                                                                                                         "rightmoon" 
                                                                                                       )))))) 
                                                               );
__builder.OpenElement(512, "img");
__builder.AddAttribute(513, "src", "images/half-moon-right.svg");
// Right works like left: clicking it once sets 2, and clicking it again sets 0.
__builder.AddAttribute(514, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                                                () => childItem.HalfMoonSelectedSection = childItem.HalfMoonSelectedSection == 2 ? 0 : 2
                                                                            ));
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
}
else if ( childItem.HalfMoonSelectedSection == 1 ) {__builder.OpenElement(515, "div");
__builder.AddAttribute(516, "class", "custom-control custom-radio form-group");
__builder.AddAttribute(517, "style", "pointer-events : " +(((item.Remove == "0" || string.IsNullOrEmpty(item.Remove)) && childItem.Selected)? "none":""));
__builder.OpenElement(518, "input");
__builder.AddAttribute(519, "type", "radio");
__builder.AddAttribute(520, "class", "custom-control-input");
// Inside this branch HalfMoonSelectedSection is already 1, so checked reduces to
// childItem.Selected.
__builder.AddAttribute(521, "checked", childItem.Selected && (childItem.HalfMoonSelectedSection == 1));
__builder.AddAttribute(522, "id", 
                                                                                                                                    childItem.OptionId +( "-" +(
                                                                                                                                      section +( "-" +(
                                                                                                                                        "moon" 
                                                                     ))))
                                                                );
// Here a single-selection category groups by section, for example "Cheese-1-moon". The
// create-your-own groups instead use one name across sections.
__builder.AddAttribute(523, "name", 
                                                                                                                        item.TypeOFOption.ToLower() == "single selection" ? item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                                                                              section +( "-" +(
                                                                                                                                                                                                "moon" 
                                                                                       )))) : item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                childItem.OptionName +( "-" +(
                                                                                                                                  section +( "-" +(
                                                                                                                                    "moon" 
                                                                                 )))))) 
                                                        );
__builder.CloseElement();
__builder.AddMarkupContent(524, @"
                                                                                                                            ");
__builder.OpenElement(525, "label");
__builder.AddAttribute(526, "class", "custom-control-label");
__builder.AddAttribute(527, "for", item.TypeOFOption.ToLower() == "single selection" ? item.OptionCategoryId +( "-" +(
                                                                                                                                                                 childItem.OptionId +( "-" +(
                                                                                                                                                                   section +( "-" +(
                                                                                                                                                                     "moon" 
                                                                                                   )))))) : childItem.OptionId +( "-" +(
                                                                                                                                                                 childItem.OptionName +( "-" +(
                                                                                                                                                                   section +( "-" +(
                                                                                                                                                                     "moon" 
                                                                                                   )))))) 
                                                               );
__builder.OpenElement(528, "img");
__builder.AddAttribute(529, "src", "images/half-moon-left.svg");
__builder.AddAttribute(530, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                                     () => childItem.HalfMoonSelectedSection = 0
                                                                    ));
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
else if ( childItem.HalfMoonSelectedSection == 2) {__builder.OpenElement(531, "div");
__builder.AddAttribute(532, "class", "custom-control custom-radio form-group");
__builder.AddAttribute(533, "style", "pointer-events : " +(((item.Remove == "0" || string.IsNullOrEmpty(item.Remove)) && childItem.Selected)? "none":""));
__builder.OpenElement(534, "input");
__builder.AddAttribute(535, "type", "radio");
__builder.AddAttribute(536, "class", "custom-control-input");
// Inside this branch the placement is already 2, so checked reduces to childItem.Selected.
__builder.AddAttribute(537, "checked", childItem.Selected && (childItem.HalfMoonSelectedSection == 2));
__builder.AddAttribute(538, "id", 
                                                                                                                                    childItem.OptionId +( "-" +(
                                                                                                                                      section +( "-" +(
                                                                                                                                        "moon" 
                                                                     ))))
                                                                );
__builder.AddAttribute(539, "name", 
                                                                                                                        item.TypeOFOption.ToLower() == "single selection" ? item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                                                                              section +( "-" +(
                                                                                                                                                                                                "moon" 
                                                                                       )))) : item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                childItem.OptionName +( "-" +(
                                                                                                                                  section +( "-" +(
                                                                                                                                    "moon" 
                                                                                 )))))) 
                                                        );
__builder.CloseElement();
__builder.AddMarkupContent(540, @"
                                                                                                                            ");
__builder.OpenElement(541, "label");
__builder.AddAttribute(542, "class", "custom-control-label");
__builder.AddAttribute(543, "for", item.TypeOFOption.ToLower() == "single selection" ? item.OptionCategoryId +( "-" +(
                                                                                                                                                                 childItem.OptionId +( "-" +(
                                                                                                                                                                   section +( "-" +(
                                                                                                                                                                     "moon" 
                                                                                                   )))))) : childItem.OptionId +( "-" +(
                                                                                                                                                                 childItem.OptionName +( "-" +(
                                                                                                                                                                   section +( "-" +(
                                                                                                                                                                     "moon" 
                                                                                                   )))))) 
                                                               );
__builder.OpenElement(544, "img");
__builder.AddAttribute(545, "src", "images/half-moon-right.svg");
__builder.AddAttribute(546, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                                     () => childItem.HalfMoonSelectedSection =0
                                                                    ));
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
else {__builder.OpenElement(547, "div");
__builder.AddAttribute(548, "class", "custom-control custom-radio form-group");
__builder.AddAttribute(549, "style", "pointer-events : " +(((item.Remove == "0" || string.IsNullOrEmpty(item.Remove)) && childItem.Selected)? "none":""));
__builder.OpenElement(550, "input");
__builder.AddAttribute(551, "type", "radio");
__builder.AddAttribute(552, "class", "custom-control-input");
// This radio has no checked attribute and renders unchecked. Once a click sets the placement to 1
// or 2, one of the branches above renders it instead.
__builder.AddAttribute(553, "id", 
                                                                                                                                    childItem.OptionId +( "-" +(
                                                                                                                                      section +( "-" +(
                                                                                                                                        "moon" 
                                                                     ))))
                                                                );
__builder.AddAttribute(554, "name", 
                                                                                                                        item.TypeOFOption.ToLower() == "single selection" ? item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                                                                              section +( "-" +(
                                                                                                                                                                                                "moon" 
                                                                                       )))) : item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                childItem.OptionName +( "-" +(
                                                                                                                                  section +( "-" +(
                                                                                                                                    "moon" 
                                                                                 )))))) 
                                                        );
__builder.CloseElement();
__builder.AddMarkupContent(555, @"
                                                                                                                            ");
__builder.OpenElement(556, "label");
__builder.AddAttribute(557, "class", "custom-control-label");
__builder.AddAttribute(558, "for", item.TypeOFOption.ToLower() == "single selection" ? item.OptionCategoryId +( "-" +(
                                                                                                                                                                 childItem.OptionId +( "-" +(
                                                                                                                                                                   section +( "-" +(
                                                                                                                                                                     "moon" 
                                                                                                   )))))) : childItem.OptionId +( "-" +(
                                                                                                                                                                 childItem.OptionName +( "-" +(
                                                                                                                                                                   section +( "-" +(
                                                                                                                                                                     "moon" 
                                                                                                   )))))) 
                                                               );
__builder.OpenElement(559, "img");
// The icon is the left moon for section 1 categories. Every other section shows the right moon.
__builder.AddAttribute(560, "src", item.Section == 1 ? "images/half-moon-left.svg": "images/half-moon-right.svg");
__builder.AddAttribute(561, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                             () => childItem.HalfMoonSelectedSection = item.Section
                                                            ));
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
}
else {__builder.OpenElement(562, "div");
__builder.AddAttribute(563, "class", "custom-control custom-radio form-group");
__builder.AddAttribute(564, "style", "pointer-events : " +(((item.Remove == "0" || string.IsNullOrEmpty(item.Remove)) && childItem.Selected)? "none":""));
__builder.OpenElement(565, "input");
__builder.AddAttribute(566, "type", "radio");
__builder.AddAttribute(567, "class", "custom-control-input");
__builder.AddAttribute(568, "checked", childItem.Selected && (childItem.HalfMoonSelectedSection == 0));
__builder.AddAttribute(569, "id", 
                                                                                                                                    childItem.OptionId +( "-" +(
                                                                                                                                      section +( "-" +(
                                                                                                                                        "fullmoon" 
                                                                     ))))
                                                                );
__builder.AddAttribute(570, "name", 
                                                                                                                        item.TypeOFOption.ToLower() == "single selection" ? item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                                                                              "fullmoon" 
                                                                                       )) : item.DisplayOptionCategoryName +( "-" +(
                                                                                                                                childItem.OptionName +( "-" +(
                                                                                                                                  section +( "-" +(
                                                                                                                                    "fullmoon" 
                                                                                 )))))) 
                                                        );
__builder.CloseElement();
__builder.AddMarkupContent(571, @"
                                                                                                                    ");
__builder.OpenElement(572, "label");
__builder.AddAttribute(573, "class", "custom-control-label");
__builder.AddAttribute(574, "for", item.TypeOFOption.ToLower() == "single selection" ? item.OptionCategoryId +( "-" +(
                                                                                                                                                                 childItem.OptionId +( "-" +(
                                                                                                                                                                   section +( "-" +(
                                                                                                                                                                     "fullmoon" 
                                                                                                   )))))) : childItem.OptionId +( "-" +(
                                                                                                                                                                 childItem.OptionName +( "-" +(
                                                                                                                                                                   section +( "-" +(
                                                                                                                                                                     "fullmoon" 
                                                                                                   )))))) 
                                                               );
__builder.OpenElement(575, "img");
__builder.AddAttribute(576, "src", "images/full-moon-circle.svg");
__builder.AddAttribute(577, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                                 () => childItem.HalfMoonSelectedSection = 0
                                                                ));
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
// These close the moon list, the amount block and the option box for one option in the half-moon
// layout.
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
else {__builder.OpenElement(578, "div");
__builder.AddAttribute(579, "class", "choose-options-box " +(childItem.Selected ? "choosed-category-option" : string.Empty));
__builder.AddAttribute(580, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                          
                                            () =>  
                                                ToggleChildAccordian(childItem.OptionName)
                                    ));
__builder.OpenElement(581, "h6");
__builder.AddAttribute(582, "class", activeChildAccordian == childItem.OptionName ? "open-choose-box":string.Empty);
__builder.AddContent(583, childItem.OptionName);
__builder.CloseElement();

if ( item.Remove == "1" && childItem.Selected ) {__builder.OpenElement(584, "a");
__builder.AddAttribute(585, "href", "javascript:;");
__builder.AddAttribute(586, "class", "remove-icon");
__builder.AddAttribute(587, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                     () => { RemoveOption(item, childItem); }));
// The option box around it selects on click, so the remove click stops here.
__builder.AddEventStopPropagationAttribute(587, "onclick", true);
__builder.AddContent(588, "x");
__builder.CloseElement();
}
__builder.OpenElement(589, "div");
__builder.AddAttribute(590, "class", "options-list-block");
// The amount radios are visible only for the option named in activeChildAccordian. A Section 0
// option appears in both halves under the same name, so opening it in one half also opens it in
// the other.
__builder.AddAttribute(591, "style", "display:" + (activeChildAccordian == childItem.OptionName ? "block" : "none"));

if ( item.Normal == "1" ) {__builder.OpenElement(592, "div");
__builder.AddAttribute(593, "class", "form-group");
__builder.OpenElement(594, "div");
__builder.AddAttribute(595, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(596, "input");
__builder.AddAttribute(597, "type", "radio");
__builder.AddAttribute(598, "class", "custom-control-input");
// Ids and names include the section, so the same option in Half One and Half Two keeps separate
// radio groups. This prevents choosing an amount in one half from unchecking it in the other.
__builder.AddAttribute(599, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                    childItem.OptionName +( "-normalradio_" +(
                                                                                      section 
                                                                      )))));
// The group name is category-option-section, for example "Cheese-Mozz-2". All amount radios of one
// option within one half form a single browser group.
__builder.AddAttribute(600, "name", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-" +(
                                                                                        section 
                                                                     )))));
__builder.AddAttribute(601, "checked", childItem.Selected && childItem.SelectedOptionType == "Normal");
__builder.AddAttribute(602, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                    
                                                            () =>  
                                                            { 
                                                                    childItem.SelectedOptionType = 
                                                                                "Normal"; }                     ));
__builder.CloseElement();
__builder.AddMarkupContent(603, @"
                                                                                                                    ");
__builder.OpenElement(604, "label");
__builder.AddAttribute(605, "class", "custom-control-label");
__builder.AddAttribute(606, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-normalradio_" +(
                                                                                        section 
                                                                       )))));
__builder.AddContent(607, "Normal");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}

// Lite, Extra, Side, Double and Triple repeat the Normal block with their own id suffix and value.
// All of them share the section's group name and are gated by the matching category flag.
if ( item.Lite == "1" ) {__builder.OpenElement(608, "div");
__builder.AddAttribute(609, "class", "form-group");
__builder.OpenElement(610, "div");
__builder.AddAttribute(611, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(612, "input");
__builder.AddAttribute(613, "type", "radio");
__builder.AddAttribute(614, "class", "custom-control-input");
__builder.AddAttribute(615, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                    childItem.OptionName +( "-literadio_" +(
                                                                                      section 
                                                                      )))));
__builder.AddAttribute(616, "name", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-" +(
                                                                                        section 
                                                                     )))));
__builder.AddAttribute(617, "checked", childItem.Selected && childItem.SelectedOptionType == "Lite");
__builder.AddAttribute(618, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                    
                                                            () =>  
                                                            { 
                                                                    childItem.SelectedOptionType = 
                                                                                "Lite"; }                     ));
__builder.CloseElement();
__builder.AddMarkupContent(619, @"
                                                                                                                    ");
__builder.OpenElement(620, "label");
__builder.AddAttribute(621, "class", "custom-control-label");
__builder.AddAttribute(622, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-literadio_" +(
                                                                                        section 
                                                                       )))));
__builder.AddContent(623, "Lite");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}

if ( item.Extra == "1" ) {__builder.OpenElement(624, "div");
__builder.AddAttribute(625, "class", "form-group");
__builder.OpenElement(626, "div");
__builder.AddAttribute(627, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(628, "input");
__builder.AddAttribute(629, "type", "radio");
__builder.AddAttribute(630, "class", "custom-control-input");
__builder.AddAttribute(631, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                    childItem.OptionName +( "-extraradio_" +(
                                                                                      section 
                                                                      )))));
__builder.AddAttribute(632, "name", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-" +(
                                                                                        section 
                                                                     )))));
__builder.AddAttribute(633, "checked", childItem.Selected && childItem.SelectedOptionType == "Extra");
__builder.AddAttribute(634, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                    
                                                            () =>  
                                                            { 
                                                                    childItem.SelectedOptionType = 
                                                                                "Extra"; }                     ));
__builder.CloseElement();
__builder.AddMarkupContent(635, @"
                                                                                                                    ");
__builder.OpenElement(636, "label");
__builder.AddAttribute(637, "class", "custom-control-label");
__builder.AddAttribute(638, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-extraradio_" +(
                                                                                        section 
                                                                       )))));
__builder.AddContent(639, "Extra");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}

if ( item.Side == "1" ) {__builder.OpenElement(640, "div");
__builder.AddAttribute(641, "class", "form-group");
__builder.OpenElement(642, "div");
__builder.AddAttribute(643, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(644, "input");
__builder.AddAttribute(645, "type", "radio");
__builder.AddAttribute(646, "class", "custom-control-input");
__builder.AddAttribute(647, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                    childItem.OptionName +( "-sideradio_" +(
                                                                                      section 
                                                                      )))));
__builder.AddAttribute(648, "name", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-" +(
                                                                                        section 
                                                                     )))));
__builder.AddAttribute(649, "checked", childItem.Selected && childItem.SelectedOptionType == "Side");
__builder.AddAttribute(650, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                    
                                                            () =>  
                                                            { 
                                                                    childItem.SelectedOptionType = 
                                                                                "Side"; }                     ));
__builder.CloseElement();
__builder.AddMarkupContent(651, @"
                                                                                                                    ");
__builder.OpenElement(652, "label");
__builder.AddAttribute(653, "class", "custom-control-label");
__builder.AddAttribute(654, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-sideradio_" +(
                                                                                        section 
                                                                       )))));
__builder.AddContent(655, "Side");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}

// Choosing Double through this radio sets only SelectedOptionType. The IsEveryItemOnEntirePizza
// mark is changed only by the half-moon amount select.
if ( item.Double == "1" ) {__builder.OpenElement(656, "div");
__builder.AddAttribute(657, "class", "form-group");
__builder.OpenElement(658, "div");
__builder.AddAttribute(659, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(660, "input");
__builder.AddAttribute(661, "type", "radio");
__builder.AddAttribute(662, "class", "custom-control-input");
__builder.AddAttribute(663, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                    childItem.OptionName +( "-doubleradio_" +(
                                                                                      section 
                                                                      )))));
__builder.AddAttribute(664, "name", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-" +(
                                                                                        section 
                                                                     )))));
__builder.AddAttribute(665, "checked", childItem.Selected && childItem.SelectedOptionType == "Double");
__builder.AddAttribute(666, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                    
                                                            () =>  
                                                            { 
                                                                    childItem.SelectedOptionType = 
                                                                                "Double"; }                     ));
__builder.CloseElement();
__builder.AddMarkupContent(667, @"
                                                                                                                    ");
__builder.OpenElement(668, "label");
__builder.AddAttribute(669, "class", "custom-control-label");
__builder.AddAttribute(670, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-doubleradio_" +(
                                                                                        section 
                                                                       )))));
__builder.AddContent(671, "Double");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}

if ( item.Triple == "1" ) {__builder.OpenElement(672, "div");
__builder.AddAttribute(673, "class", "form-group");
__builder.OpenElement(674, "div");
__builder.AddAttribute(675, "class", "custom-control custom-radio custom-control-inline");
__builder.OpenElement(676, "input");
__builder.AddAttribute(677, "type", "radio");
__builder.AddAttribute(678, "class", "custom-control-input");
__builder.AddAttribute(679, "id", item.DisplayOptionCategoryName +( "-" +(
                                                                                    childItem.OptionName +( "-tripleradio_" +(
                                                                                      section 
                                                                      )))));
__builder.AddAttribute(680, "name", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-" +(
                                                                                        section 
                                                                     )))));
__builder.AddAttribute(681, "checked", childItem.Selected && childItem.SelectedOptionType == "Triple");
__builder.AddAttribute(682, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                                    
                                                            () =>  
                                                            { 
                                                                    childItem.SelectedOptionType = 
                                                                                "Triple"; }                     ));
__builder.CloseElement();
__builder.AddMarkupContent(683, @"
                                                                                                                    ");
__builder.OpenElement(684, "label");
__builder.AddAttribute(685, "class", "custom-control-label");
__builder.AddAttribute(686, "for", item.DisplayOptionCategoryName +( "-" +(
                                                                                      childItem.OptionName +( "-tripleradio_" +(
                                                                                        section 
                                                                       )))));
__builder.AddContent(687, "Triple");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
// These close the options-list-block and the option box for one option in the expandable
// per-section layout.
__builder.CloseElement();
__builder.CloseElement();
}
}
// These close the category's content and set blocks, ending one category inside the current
// section.
__builder.CloseElement();
__builder.CloseElement();
}
}
// These four calls close choose-options-tabs, the options container, the section's content block
// and the section's set, ending one iteration of the section loop.
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
// These six calls close choose-options-tabs, the inner detail section, set-content, set, the outer
// detail section and the whole-pizza block, in that order.
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();

// The special-instructions block is omitted only when ItemInstructionMethod is exactly "No".
if ( OperationSetupModel.ItemInstructionMethod != "No" ) {__builder.OpenElement(688, "div");
__builder.AddAttribute(689, "class", "detail-section");
// The heading is static markup, so its text is fixed and cheap to re-render.
__builder.AddMarkupContent(690, "<div class=\"title\"><h5>Special Instructions:</h5></div>\n                                    ");
__builder.OpenElement(691, "div");
__builder.AddAttribute(692, "class", "form-group");
__builder.OpenElement(693, "div");
__builder.AddAttribute(694, "class", "multi-select-block");
// No value or change handler is attached to this multi-select. Blazor does not track which
// instructions are chosen, and the selection exists only in the browser element.
__builder.OpenElement(695, "select");
// The select id is ModalId + "_" + MenuItemId. It identifies this item's instruction control
// within the page.
__builder.AddAttribute(696, "data-testid", ModalId +( "_" + customizeMenuModel.MenuItemId ));
__builder.AddAttribute(697, "id", ModalId +( "_" + customizeMenuModel.MenuItemId ));
__builder.AddAttribute(698, "class", "multi-select-control");
// The name ends in [] as for a multi-value form field. It has no effect on how Blazor renders or
// diffs the element.
__builder.AddAttribute(699, "name", "orderInstruction[]");
__builder.AddAttribute(700, "multiple", "multiple");

// One option is emitted per entry in itemInstructionData, with the same text as value and label.
// An empty list gives an empty select, and repeated entries give repeated options.
foreach ( var instruction in itemInstructionData ) {__builder.OpenElement(701, "option");
__builder.AddAttribute(702, "value", instruction);
__builder.AddContent(703, instruction);
__builder.CloseElement();
}
__builder.CloseElement();
__builder.CloseElement();
__builder.AddMarkupContent(704, "\n                                        ");
__builder.OpenElement(705, "label");
__builder.AddAttribute(706, "for", "inputname");
// Both error labels are shown or hidden through display values held in fields. Their messages fix
// the rules at 200 characters and no special characters.
__builder.AddAttribute(707, "style", "color:red;display:" + specialInstructionsLengthShow);
__builder.AddContent(708, "Special Instructions cannot be longer than 200 characters.");
__builder.CloseElement();
__builder.AddMarkupContent(709, "\n                                        ");
__builder.OpenElement(710, "label");
__builder.AddAttribute(711, "for", "inputname");
// The special-character error uses specialInstructionsSpecialChar in the same way the length error
// uses its field. Both fields are written straight into the display rule, so their text becomes
// the CSS display value.
__builder.AddAttribute(712, "style", "color:red;display:" + specialInstructionsSpecialChar);
__builder.AddContent(713, "Special Instructions cannot allow special character");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
// These close the product block and the modal body. The bottom bar follows as the last child of
// modal-content.
__builder.CloseElement();
__builder.CloseElement();
__builder.AddMarkupContent(714, "\n                    ");
__builder.OpenElement(715, "div");
// The bottom bar holds the quantity controls, the add button and the price, and each part is shown
// or hidden by its own condition.
__builder.AddAttribute(716, "class", "bottom-bar");

// Quantity controls and the price are hidden when the dialog is customising an option as a menu
// item. The button then reads "Add".
if ( !isOptionAsMenuItemCustomizationOpen ) {__builder.OpenElement(717, "div");
__builder.AddAttribute(718, "class", "bottom-bar-col");
__builder.OpenElement(719, "div");
__builder.AddAttribute(720, "class", "quantity-box");
__builder.OpenElement(721, "div");
__builder.AddAttribute(722, "class", "numberstyle-qty");
__builder.OpenElement(723, "div");
__builder.AddAttribute(724, "class", "qty-btn qty-rem");
// The minus button calls DecreaseQuantity. The number field cannot be edited directly, so any
// lower limit comes from that method rather than from the input's min attribute.
__builder.AddAttribute(725, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                      
                                    () =>  
                                        DecreaseQuantity()
                                   ));
__builder.AddContent(726, "-");
__builder.CloseElement();
__builder.OpenElement(727, "input");
__builder.AddAttribute(728, "class", "numberstyle");
// The number field ignores pointer input, so the quantity changes only through the − and +
// buttons.
__builder.AddAttribute(729, "style", "pointer-events:none");
__builder.AddAttribute(730, "type", "number");
// min 1 and step 1 describe whole quantities of at least one to the browser. They do not stop the
// component from setting some other value.
__builder.AddAttribute(731, "min", "1");
__builder.AddAttribute(732, "step", "1");
// The value is formatted with the invariant culture; for example, a Quantity of 3 gives "3",
// whatever the browser locale.
__builder.AddAttribute(733, "value", 
                                              Microsoft.AspNetCore.Components.BindConverter.FormatValue(customizeMenuModel.Quantity, System.Globalization.CultureInfo.InvariantCulture)
                                           );
// The binder parses and formats the quantity with the invariant culture, so the value does not
// depend on the browser locale.
__builder.AddAttribute(734, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, 
                                                                                        __value => customizeMenuModel.Quantity = __value, 
                                                                                        customizeMenuModel.Quantity, System.Globalization.CultureInfo.InvariantCulture));
// SetUpdatesAttributeName tells the renderer that the onchange binder updates value, so Blazor
// keeps the DOM value and Quantity in step across renders.
__builder.SetUpdatesAttributeName("value");
__builder.CloseElement();
__builder.OpenElement(735, "div");
__builder.AddAttribute(736, "class", "qty-btn qty-add");
// The plus button calls IncreaseQuantity, and the number field shows the new value after the
// re-render that follows the click.
__builder.AddAttribute(737, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                      
                                () => 
                                    IncreaseQuantity()
                                ));
__builder.AddContent(738, "+");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
__builder.OpenElement(739, "div");
__builder.AddAttribute(740, "class", "bottom-bar-col");

// With no price, and outside option-as-item mode, the button is rendered disabled and has no click
// handler. Whether it can be clicked through pointer-events depends on showPrice.
if ( string.IsNullOrWhiteSpace(customizeMenuModel.ItemPrice) && !isOptionAsMenuItemCustomizationOpen ) {__builder.OpenElement(741, "a");
__builder.AddAttribute(742, "href", "#");
__builder.AddAttribute(743, "class", "btn add-order-btn disabled");
__builder.AddAttribute(744, "style", "pointer-events:" + (showPrice ? "auto" : "none"));
__builder.AddContent(745, "Add To Order");
__builder.CloseElement();
}
else {__builder.OpenElement(746, "a");
__builder.AddAttribute(747, "href", "#");
__builder.AddAttribute(748, "class", "btn add-order-btn");
// Clicking calls AddToOrder, and the component re-renders after the handler completes.
__builder.AddAttribute(749, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                          
                                            () => AddToOrder()
                                    ));
// The button reads "Add To Order" normally and "Add" in option-as-item mode.
__builder.AddContent(750, !isOptionAsMenuItemCustomizationOpen ? "Add To Order" : "Add");
__builder.CloseElement();
}

if ( !isOptionAsMenuItemCustomizationOpen ) {__builder.OpenElement(751, "div");
__builder.AddAttribute(752, "class", "total-order-price load-price");
__builder.OpenElement(753, "span");
__builder.AddAttribute(754, "class", "price-loader");
// The loader and the price text are toggled independently by showPriceLoader and showPrice.
__builder.AddAttribute(755, "style", "display:" + (showPriceLoader ? "block" : "none"));
__builder.AddMarkupContent(756, "<img src=\"/images/Loader-Circle.gif\">");
__builder.CloseElement();
__builder.AddMarkupContent(757, @"
                                    ");
__builder.OpenElement(758, "span");
__builder.AddAttribute(759, "class", "price-amount");
__builder.AddAttribute(760, "style", "display:" + (showPrice ? "block" : "none"));
// The price is shown as "$ " followed by ItemPrice as stored; for example, "12.50" gives "$
// 12.50". No number formatting is applied here.
__builder.AddContent(761, "$ ");
__builder.AddContent(762, customizeMenuModel.ItemPrice);
__builder.CloseElement();
__builder.CloseElement();
}
// These close the price column, the bottom bar, modal-content, modal-dialog and the modal element.
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
// The warning dialog and the sauce-and-cheese dialog are rendered after the guarded block. They
// therefore exist even when no item model with a MenuItemId is loaded.
__builder.OpenComponent<MIREVIO.Components.WarningComponent>(763);
// The Body fragment shows warningError as encoded text inside an error note. It is rendered by the
// warning component wherever that component places its body.
__builder.AddAttribute(764, "Body", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
__builder2.OpenElement(765, "div");
__builder2.AddAttribute(766, "class", "middle-modal-content");
__builder2.OpenElement(767, "div");
__builder2.AddAttribute(768, "class", "error-note");
__builder2.AddContent(769, warningError);
__builder2.CloseElement();
__builder2.CloseElement();
}));
// These captures keep references to the child dialogs so the component can call them directly. The
// references are only set after the first render.
__builder.AddComponentReferenceCapture(770, (__value) => {
 warningComponent = (MIREVIO.Components.WarningComponent)__value; }
);
__builder.CloseComponent();
__builder.AddMarkupContent(771, "\n\n");
// The sauce and cheese dialog gets the same menu setup and half-moon flag. It reports back through
// SelectSauceAndCheese, and it can replace the model through
// SetMenuModelFromSauceAndCheeseSelection.
__builder.OpenComponent<MIREVIO.Components.SauceAndCheeseSelectionComponent>(772);
// MenuModel is passed unchanged to the child dialog, which receives a new parameter value whenever
// this component re-renders with a different MenuModel.
__builder.AddAttribute(773, "MenuModel", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MIREVIO.Model.Models.Menu.MenuSetup>(
                                           MenuModel));
// OptionItem comes from the optionItem field, so the child sees whatever that field holds at the
// moment this component renders.
__builder.AddAttribute(774, "OptionItem", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MIREVIO.Model.Models.Pricing.OptionItem>(
                                           optionItem));
// TypeCheck only checks the parameter type at compile time. The callback is created with this
// component as receiver, so SelectSauceAndCheese runs here and this component re-renders
// afterwards.
__builder.AddAttribute(775, "SelectSauceAndCheese", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<MIREVIO.Model.Models.Menu.SauceAndCheeseSelectionReturnModel>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MIREVIO.Model.Models.Menu.SauceAndCheeseSelectionReturnModel>(this, 
                                                  SelectSauceAndCheese)));
__builder.AddAttribute(776, "IsHalfMoonOptionDisplay", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
                                              isHalfMoonOptionDisplay));
__builder.AddAttribute(777, "SetMenuModelFromSauceAndCheeseSelection", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<MIREVIO.Model.Models.Menu.CustomizeMenuModel>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MIREVIO.Model.Models.Menu.CustomizeMenuModel>(this, 
                                              SetMenuModelFromSauceAndCheeseSelection)));
// The captured reference is assigned only after the child component has been created, so
// sauceAndCheeseSelectionComponent is null until the first render of this component completes.
__builder.AddComponentReferenceCapture(778, (__value) => {
 sauceAndCheeseSelectionComponent = (MIREVIO.Components.SauceAndCheeseSelectionComponent)__value; }
);
__builder.CloseComponent();
// The backdrop is rendered by this component, not by the browser's modal script, so it follows
// showBackdrop.
if ( showBackdrop ) {__builder.AddMarkupContent(779, "<div class=\"modal-backdrop fade show\"></div>");
}
    }
    }
}
