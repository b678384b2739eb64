/*
 * Holds the email, activation code, new password twice and session id used to set a new password.
 */
namespace MIREVIO.Model.Models.User
{
    public class RequestPassword
    {
        public string Email { get; set; }

        public string ActivationCode { get; set; }

        public string NewPassword { get; set; }

        public string ConfirmPassword { get; set; }

        public string SessionId { get; set; }
    }
}
