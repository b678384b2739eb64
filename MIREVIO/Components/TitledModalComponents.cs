using Microsoft.AspNetCore.Components;

namespace MIREVIO.Components
{
    /// <summary>
    /// The modal pop-ups whose callers pass only a Body: each is a TableDetailsComponent with its own title.
    /// </summary>
    public class OrderTypeTimeChangeErrorComponent : TableDetailsComponent
    {
        protected override void OnParametersSet() => Title ??= builder => builder.AddMarkupContent(0, "<h2>Attention!</h2>");
    }

    public class OrderPricingDetailComponent : TableDetailsComponent
    {
        protected override void OnParametersSet() => Title ??= builder => builder.AddMarkupContent(0, "<h2>Price Details</h2>");
    }

    public class CheckoutAddInstructionsComponent : TableDetailsComponent
    {
        protected override void OnParametersSet() => Title ??= builder => builder.AddMarkupContent(0, "<h2>Add Instructions</h2>");
    }
}
