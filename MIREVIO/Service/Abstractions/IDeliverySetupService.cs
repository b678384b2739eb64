namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.DeliverySetupService"/>, as the pages and components call them.
    /// </summary>
    public interface IDeliverySetupService
    {

    }
}
