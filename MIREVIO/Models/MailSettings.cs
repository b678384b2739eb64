/*
 * Holds the host, port, login credentials and sender address used for sending mail.
 */
namespace MIREVIO.Models
{
    public class MailSettings
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
        public string FromEmail { get; set; }

        public string Host { get; set; }
    }
}
