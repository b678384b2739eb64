/*
 * Holds the email for a password reset, a wrapper carrying one requestData string, and a response
 * with status, session id and message strings.
 */
namespace MIREVIO.Model.Models.User
{
    public class ForgotPassword
    {
        public string Email { get; set; }
    }

    public class ForgotPasswordRequestData
    {
       public string requestData { get; set; }
    }

    public class ForgotPasswordResponse
    {
        public string status { get; set; }

        public string session_id { get; set; }

        public string message { get; set; }
    }
}
