// Stand-in for the Blazored.Typeahead package, which no package registry here serves.
// Only the members the MIREVIO client uses: a text box that calls SearchMethod as the user types,
// lists the results through ResultTemplate, and sets Value when one is chosen.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;

namespace Blazored.Typeahead
{
    public class BlazoredTypeahead<TItem, TValue> : ComponentBase
    {
        [Parameter] public Func<string, Task<IEnumerable<TItem>>> SearchMethod { get; set; }
        [Parameter] public TValue Value { get; set; }
        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
        [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }
        [Parameter] public RenderFragment<TValue> SelectedTemplate { get; set; }
        [Parameter] public RenderFragment<TItem> ResultTemplate { get; set; }
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object> AdditionalAttributes { get; set; }

        private string searchText = "";
        private List<TItem> results = new List<TItem>();

        /// <summary>
        /// Searches on every keystroke with no debounce and no cap on results. Blazored.Typeahead
        /// waits 300 ms by default and shows at most 10 suggestions.
        /// </summary>
        private async Task Search(ChangeEventArgs e)
        {
            searchText = e.Value?.ToString() ?? "";
            results = string.IsNullOrWhiteSpace(searchText) ? new List<TItem>() : (await SearchMethod(searchText))?.ToList() ?? new List<TItem>();
        }

        private async Task Select(TItem item)
        {
            results = new List<TItem>();
            searchText = "";
            // Casts the item straight to TValue. Blazored.Typeahead uses its ConvertMethod
            // parameter when TItem and TValue differ.
            await ValueChanged.InvokeAsync((TValue)(object)item);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "blazored-typeahead");
            if (Value != null && SelectedTemplate != null && searchText.Length == 0)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "blazored-typeahead__selected");
                builder.AddContent(4, SelectedTemplate(Value));
                builder.CloseElement();
            }
            builder.OpenElement(5, "input");
            builder.AddMultipleAttributes(6, AdditionalAttributes);
            builder.AddAttribute(7, "class", "form-control");
            builder.AddAttribute(8, "value", searchText);
            builder.AddAttribute(9, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, Search));
            builder.CloseElement();
            if (results.Count > 0)
            {
                builder.OpenElement(10, "ul");
                builder.AddAttribute(11, "class", "blazored-typeahead__results list-group");
                foreach (var item in results)
                {
                    builder.OpenElement(12, "li");
                    builder.AddAttribute(13, "class", "list-group-item");
                    builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(item)));
                    builder.AddContent(15, ResultTemplate?.Invoke(item));
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
