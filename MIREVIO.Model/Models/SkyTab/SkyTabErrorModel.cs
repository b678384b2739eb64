/*
 * Wraps one error object that holds a numeric code, a message and a friendly message.
 */
namespace MIREVIO.Model.Models.SkyTab
{
    public class ErrorModel
    {
        public ErrorDetails Error { get; set; }
    }
    public class ErrorDetails
    {
        public int Code { get; set; }

        public string Message { get; set; }

        public string FriendlyError { get; set; }
    }
}
