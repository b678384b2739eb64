/*
 * Drives a login modal whose visibility is held in CSS string fields. Show resets the form and
 * messages and opens it; Hide closes it. OnLoginClick validates the email and password, calls
 * userService.Login with serialNumber, and reformats a ten-digit phone, sending it back through
 * UpdateUser. It then writes member data to local and session storage, loads rewards and raises
 * OpenOrderTime. MouseIn and MouseOut track whether the pointer is over the dialog content, so a
 * backdrop click closes it only from outside. The sign-up and forgot-password buttons hand control
 * to the parent through callbacks.
 */
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Blazored.Toast.Services;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Service;
using MIREVIO.Service.Abstractions;
using MIREVIO.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Model.Models.User;

namespace MIREVIO.Components;

public partial class LoginComponent : ComponentBase
{
    [Parameter]
    public string serialNumber { get; set; }

    [Parameter]
    public string ToasterSuccess { get; set; }

    [Inject]
    private ISessionStorageService sessionStorage { get; set; } = null!;

    [Inject]
    private IToastService toastService { get; set; }

    [Inject]
    private ILocalStorageService localStorage { get; set; } = null!;

    [Parameter]
    public EventCallback<bool> OpenOrderTime { get; set; }

    [Parameter]
    public EventCallback<bool> OpenSignUp { get; set; }

    [Parameter]
    public EventCallback<bool> OpenForgotPassword { get; set; }

    /// <summary>
    /// Cascaded error handler; OnLoginClick passes any caught exception to its ProcessError.
    /// </summary>
    [CascadingParameter]
    private MIREVIO.Shared.Error error { get; set; }

    [Inject]
    private ILoyaltyServerService loyaltyServerService { get; set; } = null!;

    [Inject]
    private IUserService userService { get; set; } = null!;
    string show = "";
    string modalShow = "";
    private bool areaHidden = true;
    /// <summary>
    /// The message fields hold CSS display values: "none" hides a message and "block" shows it.
    /// </summary>
    string display = "none";
    LoginRequest loginRequest = new LoginRequest();
    string emailRequiredShow = "none";
    string emailInvalidShow = "none";
    string passwordRequiredShow = "none";
    string invalidCreds = "none";

    private bool showBackdrop;
    /// <summary>
    /// Set by MouseIn and MouseOut; OnclickToClosePopup closes the modal only while this is false.
    /// </summary>
    private bool isInsideMainContentBlock;
    /// <summary>
    /// While this is true, mouse movement leaves isInsideMainContentBlock unchanged.
    /// </summary>
    private bool displaySpinner = false;
    /// <summary>
    /// showLoader and loginBtnShow are toggled as a pair: during a login attempt the loader is on
    /// and the button is off, and every exit path restores them.
    /// </summary>
    private bool showLoader;
    private bool loginBtnShow = true;

    public void Show()
    {
        // A fresh request clears any email or password typed when the modal was last open.
        loginRequest = new LoginRequest();
        emailRequiredShow = "none";
        emailInvalidShow = "none";
        passwordRequiredShow = "none";
        invalidCreds = "none";

        show = "show";
        modalShow = "modal-open-overflow";
        display = "block";

        // ToasterSuccess is used once: the password-changed toast appears only when it equals
        // "ForgotPassword", and clearing it keeps a later Show from repeating the toast.
        if (!string.IsNullOrEmpty(ToasterSuccess) && ToasterSuccess == "ForgotPassword")
        {
            toastService.ShowSuccess("Your password has been changed please try to login with new password", "Password Changed!");
        }
        ToasterSuccess = "";
        showBackdrop = true;
        StateHasChanged();
    }
    public void Hide()
    {
        show = "";
        modalShow = "";
        display = "none";
        showBackdrop = false;
        StateHasChanged();
    }

    public void MouseIn()
    {
        if (!displaySpinner)
        {
            isInsideMainContentBlock = true;
        }
    }

    public void MouseOut()
    {
        if (!displaySpinner)
        {
            isInsideMainContentBlock = false;
        }
    }

    /// <summary>
    /// Backdrop click handler: it does nothing while the pointer is inside the content; otherwise
    /// it resets the loader and button, then closes.
    /// </summary>
    public void OnclickToClosePopup()
    {
        if (!isInsideMainContentBlock)
        {
            showLoader = false;
            loginBtnShow = true;
            Hide();
        }
    }

    public void ClosePopUp()
    {
        Hide();
    }
    public async Task OnLoginClick()
    {
        try
        {
            bool validate = true;
            invalidCreds = "none";
            showLoader = true;
            loginBtnShow = false;
            // Format is checked only when an email is present. All checks run before deciding, so
            // every field's message is updated in the same pass.
            if (string.IsNullOrEmpty(loginRequest.Email))
            {
                emailRequiredShow = "block";
                validate = false;
            }
            else
            {
                if(!userService.CheckEmailIsValid(loginRequest.Email))
                {
                    emailInvalidShow = "block";
                    validate = false;
                }
                else
                {
                    emailInvalidShow = "none";
                }
                emailRequiredShow = "none";
            }

            if (string.IsNullOrEmpty(loginRequest.Password))
            {
                passwordRequiredShow = "block";
                validate = false;
            }
            else
            {
                passwordRequiredShow = "none";
            }

            if (validate)
            {
                // Success requires a non-null response carrying a member; anything else shows the
                // invalid-credentials message.
                LoginResponse loginResponse = await userService.Login(loginRequest, serialNumber);

                if (loginResponse != null && loginResponse.member != null)
                {
                    // A ten-digit phone such as 1234567890 becomes 123-456-7890 (3 + 1 + 3 + 1 + 4
                    // = 12 characters). It is saved on the member and sent back through UpdateUser
                    // with the member's AuthToken as csrf_token; other lengths stay as returned.
                    if (!string.IsNullOrEmpty(loginResponse.member.Phone) && loginResponse.member.Phone.Length == 10)
                    {
                        string phoneString = string.Format("{0}-{1}-{2}", loginResponse.member.Phone.Substring(0, 3), loginResponse.member.Phone.Substring(3, 3), loginResponse.member.Phone.Substring(6, 4));
                        if (phoneString.Length == 12)
                        {
                            loginResponse.member.Phone = phoneString;
                            UpdateUser updateUser = new UpdateUser();
                            updateUser.user.id = loginResponse.member.MemberId;
                            updateUser.user.name = loginResponse.member.Name;
                            updateUser.user.email = loginResponse.member.Email;
                            updateUser.user.smsCelPhone = loginResponse.member.Phone;
                            updateUser.user.enableEmailNotifications = loginResponse.member.EmailNotification;
                            updateUser.user.enableSMSNotifications = loginResponse.member.SMSNotification;
                            updateUser.user.csrf_token = loginResponse.member.AuthToken;

                            Phone phoneObj = new Phone();
                            phoneObj.number = phoneString;
                            phoneObj.extension = loginResponse.member.Phone_Ext;
                            phoneObj.phone_type = loginResponse.member.Phone_Type;
                            updateUser.phones.Add(phoneObj);

                            await userService.UpdateUser(updateUser, null);
                        }
                    }
                    // The current tick count, stored in session storage, gives each login a
                    // distinct value.
                    await sessionStorage.SetItemAsync("UniqUserId", DateTime.Now.Ticks);
                    await localStorage.GetItemAsync<string>("CustomerId");
                    await localStorage.SetItemAsync("CustomerId", "1");
                    invalidCreds = "none";

                    // The whole member is stored as JSON, and its name, the login time and the
                    // membership id are also stored under separate keys; a missing MembershipId is
                    // stored as an empty string.
                    var loginResponseModalString = JsonConvert.SerializeObject(loginResponse.member);
                    await localStorage.SetItemAsync("LoginResponseModal", loginResponseModalString);
                    await localStorage.SetItemAsync("LoginMemberName", loginResponse.member.Name);
                    await localStorage.SetItemAsync("LoggedInTime", DateTime.Now.ToString());
                    await localStorage.SetItemAsync("LoginMemberId", loginResponse?.member?.MembershipId ?? "");

                    // Rewards are fetched only when a membership id exists, and they are stored
                    // only when the result is non-null.
                    if (loginResponse != null && loginResponse.member != null && !string.IsNullOrWhiteSpace(loginResponse.member.MembershipId))
                    {
                        var loginUserRewards= await loyaltyServerService.GetUserRewards(loginResponse.member.MembershipId, null, loginResponse.member.Email);
                        if(loginUserRewards != null)
                        {
                            await localStorage.SetItemAsync("LoginUserRewards", loginUserRewards);
                        }
                    }
                    // Raised only after every storage write and the rewards lookup have completed.
                    await OpenOrderTime.InvokeAsync(true);
                }
                else
                {
                    invalidCreds = "block";
                }
            }
            // Reached after a validation failure, rejected credentials or a successful login, so
            // the button returns in every case.
            showLoader = false;
            loginBtnShow = true;
        }
        catch (Exception ex)
        {
            showLoader = false;
            loginBtnShow = true;
            error.ProcessError(ex);
        }
    }

    /// <summary>
    /// The sign-up and forgot-password handlers only raise their parent callbacks with true; the
    /// parent decides what opens.
    /// </summary>
    public async Task OnSignUpClick()
    {
        await OpenSignUp.InvokeAsync(true);
    }

    public async Task OnForgotPasswordClick()
    {
        await OpenForgotPassword.InvokeAsync(true);
    }
}
