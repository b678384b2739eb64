using MIREVIO.Model.Models.ShiftPayment;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.ShiftPaymentService"/>, as the pages and components call them.
    /// </summary>
    public interface IShiftPaymentService
    {
        Task<PreauthorizeClientResponceAPIModel> PreauthorizeClient(PreauthorizeClientRequestAPIModel model);
        Task<string> AddShiftPaymentLog(ShiftPaymentLogModel shiftPaymentLog);
        Task<IPAddress> GetUserIPAsync();
        Task<ShiftPaymentMobileModel> GetMobileShiftPayment(string mobileShiftPaymentId);
    }
}
