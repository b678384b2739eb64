/*
 * Declares the store-setup operations: loading the operation setup, its secured part, contacts,
 * holiday and timeouts. It also turns a setup and a date into the restaurant's hours text.
 */
using MIREVIO.Model.Models.OperationSetup;
using DayOfWeek = MIREVIO.Model.Models.OperationSetup.DayOfWeek;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.OperationSetupService"/>, as the pages and components call them.
    /// </summary>
    public interface IOperationSetupService
    {
        Task<Model.Models.OperationSetup.OperationSetup> GetOperationSetup();
        Task<SecuredOperationSetup> GetSecuredOperationSetup();
        string GetRestaurantTimings(Model.Models.OperationSetup.OperationSetup operationSetup, DateTime selectedDate);
        Task<Model.Models.ContactUs.Contacts> GetContacts();
        Task<Model.Models.OperationSetup.OperationSetup> GetSetupDataConfig(Model.Models.OperationSetup.OperationSetup operationSetup = null);
        Task<Holidays?> GetHoliday();
        Task<string> GetCheckoutTimeout();
        Task<string> GetKioskTimeout();
        /// <summary>
        /// Every argument and the result are nullable, so callers must handle a missing order
        /// period.
        /// </summary>
        string? GetOrderPeriod(Schedule? schedule, string? orderDate, string? orderTime);
    }
}
