using MIREVIO.Model.Models.Mail;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.User;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.MailService"/>, as the pages and components call them.
    /// </summary>
    public interface IMailService
    {
        Task<MailResponce> SendContactEmail(MailContactUs mailContactUs);
        Task<MailResponce?> SendEmailAsync(string toEmail, string subject, MailOrderDetails mailOrderDetails);
    }
}
