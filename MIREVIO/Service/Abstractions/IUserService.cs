/*
 * Declares the account operations: logging in with a serial number, registering, and updating the
 * profile or the customer for a saved card. It also covers password requests, e-mail checks,
 * fetching a captcha, and the POS customer update and account deletion, which both take a token.
 */
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Model.Models.User;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.UserService"/>, as the pages and components call them.
    /// </summary>
    public interface IUserService
    {
        Task<LoginResponse?> Login(LoginRequest loginRequest, string serialNo);
        Task<RegisterResponse?> Register(RegisterRequest registerRequest);
        Task<ResponseStaus?> UpdateUser(Model.Models.User.UpdateUser updateUser, OperationSetup operationSetup = null);
        Task<ForgotPasswordResponse?> ForgorPassword(Model.Models.User.ForgotPassword forgotPassword);
        Task<ForgotPasswordResponse?> RequestPassword(RequestPassword requestPassword);
        /// <summary>
        /// The e-mail parameter is nullable, so this must also give an answer for null.
        /// </summary>
        bool CheckEmailIsValid(string? email);
        Task<string> GetDecodedCaptcha();
        Task<UpdatePOSCustomerResponse?> UpdatePOSCustomer(UpdatePOSCustomerRequest updatePOSCustomerRequest, string token);
        Task DeleteAccount(string token);
        Task<ResponseStaus?> UpdateCustomerForSaveCard(Model.Models.User.UpdateUser updateUser);
    }
}
