/*
 * Wraps the account endpoints of a web API behind IUserService, using one named HttpClient taken
 * from the factory at construction. Login, Register and RequestPassword join their fields into one
 * separated string, Base64-encode it twice and post the result as a JSON string. The other calls
 * post their model objects, or a bare email, as JSON. Most methods return null for any status
 * other than 200 and otherwise deserialize the body, while DeleteAccount and GetDecodedCaptcha
 * throw instead. CheckEmailIsValid runs locally and sends no request.
 */
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Model.Models.User;
using MIREVIO.Service.Abstractions;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.RegularExpressions;

namespace MIREVIO.Services
{
    public class UserService : IUserService
    {
        private readonly HttpClient _httpClient;
        public UserService(IHttpClientFactory httpClientFactory)
        {
            // Every relative path below resolves against whatever base address is configured for
            // this named client.
            _httpClient = httpClientFactory.CreateClient("balzorapi");
        }

        public async Task<LoginResponse?> Login(LoginRequest loginRequest, string serialNo)
        {
            // Fields are joined with the literal separator "@valvirel@", so the server must split
            // on exactly that token; a separator inside an email or password would shift the
            // fields.
            string stringToEncode = loginRequest.Email + "@valvirel@" + loginRequest.Password + "@valvirel@" + serialNo;
            // The UTF-8 bytes of the joined text are Base64-encoded, and then that Base64 text is
            // encoded again, so the length grows twice: a 30-byte string becomes 40 characters and
            // then 56.
            var firstEncodedstr = Convert.ToBase64String(Encoding.UTF8.GetBytes(stringToEncode));
            var secondEncodedstr = Convert.ToBase64String(Encoding.UTF8.GetBytes(firstEncodedstr));
            // PostAsJsonAsync serializes a plain string as a JSON string literal, so the body is
            // the encoded text in quotes.
            var response = await _httpClient.PostAsJsonAsync("api/User/Login", secondEncodedstr);
            // Only exactly 200 counts as success, so a 201 or 204 yields null, the same as a
            // failure.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }
            // Nullable because a body of JSON null deserializes to null.
            return await response.Content.ReadFromJsonAsync<LoginResponse>();
        }

        public async Task<RegisterResponse?> Register(RegisterRequest registerRequest)
        {
            // The order is fixed at 11 fields: name, email, password, phone, IsResend, OTP,
            // csrf_token, LoyaltySignup, OptedForEmail, OptedForSMS and Source. Dashes are
            // stripped from the phone, so "555-123-4567" becomes "5551234567", and a null phone
            // throws before any request is sent. A missing OTP or token becomes an empty field,
            // which keeps the field count fixed. Other values use their ToString text.
            string stringToEncode = registerRequest.Name + "@valvirel@" + registerRequest.Email + "@valvirel@" + registerRequest.Password + "@valvirel@" + registerRequest.PrimaryPhoneNumber.Replace("-", "")
                                    + "@valvirel@" + registerRequest.IsResend + "@valvirel@" + (!string.IsNullOrEmpty(registerRequest.OTP) ? registerRequest.OTP : string.Empty)
                                    + "@valvirel@" + (!string.IsNullOrEmpty(registerRequest.csrf_token) ? registerRequest.csrf_token : string.Empty)
                                    + "@valvirel@" + registerRequest.LoyaltySignup + "@valvirel@" + registerRequest.OptedForEmail.ToString() + "@valvirel@" + registerRequest.OptedForSMS.ToString()
                                    + "@valvirel@" + registerRequest.Source;
            var firstEncodedstr = Convert.ToBase64String(Encoding.UTF8.GetBytes(stringToEncode));
            var secondEncodedstr = Convert.ToBase64String(Encoding.UTF8.GetBytes(firstEncodedstr));
            var response = await _httpClient.PostAsJsonAsync("api/User/Register", secondEncodedstr);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }
            return await response.Content.ReadFromJsonAsync<RegisterResponse>();
        }

        public async Task<ResponseStaus?> UpdateUser(Model.Models.User.UpdateUser updateUser, OperationSetup operationSetup = null)
        {
            var response = await _httpClient.PostAsJsonAsync("api/User/UpdateUser", updateUser);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }
            return await response.Content.ReadFromJsonAsync<ResponseStaus>();
        }

        public async Task<ForgotPasswordResponse?> ForgorPassword(Model.Models.User.ForgotPassword forgotPassword)
        {
            // Only the email is sent, as a JSON string, and the route spelling must match the
            // server's.
            var response = await _httpClient.PostAsJsonAsync("api/User/ForgorPassword", forgotPassword.Email);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }
            return await response.Content.ReadFromJsonAsync<ForgotPasswordResponse>();
        }

        public async Task<ForgotPasswordResponse?> RequestPassword(RequestPassword requestPassword)
        {
            // The fields are email, session id, new password and activation code, in that order,
            // and they are posted to the ResetPassword route.
            string stringToEncode = requestPassword.Email + "@valvirel@" + requestPassword.SessionId + "@valvirel@" + requestPassword.NewPassword + "@valvirel@" + requestPassword.ActivationCode;
            var firstEncodedstr = Convert.ToBase64String(Encoding.UTF8.GetBytes(stringToEncode));
            var secondEncodedstr = Convert.ToBase64String(Encoding.UTF8.GetBytes(firstEncodedstr));
            var response = await _httpClient.PostAsJsonAsync("api/User/ResetPassword", secondEncodedstr);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }
            return await response.Content.ReadFromJsonAsync<ForgotPasswordResponse>();
        }

        public bool CheckEmailIsValid(string? email)
        {
            var reg = new Regex(@"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
            // A null email short-circuits to false, and an empty one fails the match.
            return email != null && reg.Match(email).Success;
        }

        public async Task<string> GetDecodedCaptcha()
        {
            // GetStringAsync throws on a non-success status instead of returning null.
            return await _httpClient.GetStringAsync("api/User/GetDecodedCaptcha");
        }

        public async Task<UpdatePOSCustomerResponse?> UpdatePOSCustomer(UpdatePOSCustomerRequest updatePOSCustomerRequest, string token)
        {
            // The token is appended to the query string as is, so the caller must pass text that
            // is already valid in a URL.
            var response = await _httpClient.PostAsJsonAsync("api/User/UpdatePOSCustomer?userToken=" + token, updatePOSCustomerRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }
            return await response.Content.ReadFromJsonAsync<UpdatePOSCustomerResponse>();
        }

        public async Task DeleteAccount(string token)
        {
            // A non-success status is raised to the caller as an HttpRequestException.
            var response = await _httpClient.PostAsync("api/User/DeleteAccount?userToken=" + token, null);
            response.EnsureSuccessStatusCode();
        }

        public async Task<ResponseStaus?> UpdateCustomerForSaveCard(Model.Models.User.UpdateUser updateUser)
        {
            // It follows the same status handling as UpdateUser but posts to a different route.
            var response = await _httpClient.PostAsJsonAsync("api/User/UpdateCustomerForSaveCard", updateUser);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }
            return await response.Content.ReadFromJsonAsync<ResponseStaus>();
        }
    }
}
