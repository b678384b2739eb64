/*
 * Backs a Blazor page where a signed-in member edits name, email, phone, notification choices and
 * password, can drop a saved card, can join the store's loyalty program, or can delete the
 * account. Member, operation setup and cart data are read from browser local and session storage
 * once, on the first render after initialization. Form edits are checked by ValidatePassword,
 * which switches the display flags of the error messages. They are then sent through
 * UpdateProfileApi, which writes the accepted values back into the stored member JSON. Joining
 * loyalty calls the loyalty service first and then uses the same update path, while deletion
 * clears the stored session and reloads the app.
 */
namespace MIREVIO.Pages.User
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using MIREVIO;
    using MIREVIO.Shared;
    using MIREVIO.Components;
    using Model.Models.User;
    using Model.Models.OperationSetup;
    using Model.Models.CustomerOrder;
    using Model.Models.ProcessTime;
    using Newtonsoft.Json;
    using Service.Abstractions;
    using Blazored.Toast.Services;
    using MIREVIO.Service;
    using MIREVIO.Model.Models.Reward;
    using Blazored.LocalStorage;
    using Blazored.SessionStorage;

    /// <summary>
    /// This is the edit profile page.
    /// </summary>
    public class EditprofileComponent : Microsoft.AspNetCore.Components.ComponentBase
    {
        /// <summary>
        /// Holds the signed-in member read from the LoginResponseModal local storage entry. The
        /// update, loyalty and delete actions take the member id, auth token and membership id from
        /// here.
        /// </summary>
        protected LoginResponse loginResponse = new LoginResponse();
        protected string loggedInUserName = string.Empty;
        protected string name = string.Empty;
        /// <summary>
        /// The three phone parts are used only while reformatting the loaded phone number into the
        /// dashed form the validator and key-up handler work with.
        /// </summary>
        private string primaryPhoneNumber1 = string.Empty;
        private string primaryPhoneNumber2 = string.Empty;
        private string primaryPhoneNumber3 = string.Empty;
        protected string email = string.Empty;
        protected string phoneNumber = string.Empty;
        /// <summary>
        /// Default phone type, also used when the stored member's Phone_Type is zero or negative.
        /// </summary>
        protected int phoneType = 3;
        protected string phoneExt = string.Empty;
        protected OperationSetup operationSetup = new OperationSetup();
        protected ProcessTimes processTime = new ProcessTimes();
        protected CustomerOrder customerOrder = new CustomerOrder();
        /// <summary>
        /// An empty password skips the length and match checks in ValidatePassword, and the empty
        /// value is still sent in the update.
        /// </summary>
        protected string password = string.Empty;
        protected string cPassword = string.Empty;
        /// <summary>
        /// These flags hold CSS display values: "block" shows the matching validation message and
        /// "none" hides it.
        /// </summary>
        protected string passwordInvalidShow = "none";
        protected string confirmPasswordNotMatchedShow = "none";
        protected string nameRequiredShow = "none";
        protected string nameLengthShow = "none";
        protected string primaryPhoneNumberRequiredShow = "none";
        protected string primaryPhoneNumberValidShow = "none";
        protected string emailRequiredShow = "none";
        protected string emailInvalidShow = "none";
        private string emailLengthShow = "none";
        /// <summary>
        /// Cascaded error handler that receives exceptions caught in UpdateProfile and
        /// DeleteAccountEvent.
        /// </summary>
        [CascadingParameter]
        Error error { get; set; }
        protected bool displaySpinner;
        /// <summary>
        /// Set in OnInitializedAsync and cleared after the first load in OnAfterRenderAsync, so
        /// storage is read only once per component instance.
        /// </summary>
        private bool pageLoad;
        protected bool emailNotification;
        protected bool SMSNotification;
        private MIREVIO.Components.CartComponent cartComponent { get; set; }
        protected string loyaltyErrorMessage = string.Empty;

        protected bool isNotLoyaltyUser
        {
            // True when the member is missing or has a blank MembershipId, meaning the member has
            // not joined loyalty.
            get { return string.IsNullOrWhiteSpace(loginResponse?.member?.MembershipId ?? string.Empty) ? true : false; }
        }

        protected bool isLoyaltyExistsForStore
        {
            // Only the string "1" in LoyaltyExists counts as enabled, and a null setup or missing
            // value gives false.
            get { return operationSetup != null ? ((operationSetup?.LoyaltyExists ?? "0") == "1" ? true : false) : false; }
        }

        protected bool isDeleteAccnt;
        /// <summary>
        /// True only when the store's CardOnFile is "1" and the member has both a non-blank
        /// CofToken and non-blank Last4Digits.
        /// </summary>
        protected bool isCofTokenExist
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(operationSetup.CardOnFile) && operationSetup.CardOnFile == "1" && loginResponse != null && loginResponse.member != null)
                {
                    if (!string.IsNullOrWhiteSpace(loginResponse.member?.CofToken ?? string.Empty) && !string.IsNullOrWhiteSpace(loginResponse.member?.Last4Digits ?? string.Empty))
                        return true;
                }
                return false;
            }
        }
        protected MIREVIO.Components.TableDetailsComponent confirmDialog { get; set; }

        protected bool isInit;
        /// <summary>
        /// When set, UpdateProfile sends empty card fields in the next update.
        /// </summary>
        protected bool isRemovedSaveCard;

        [Inject]
        private ILoyaltyServerService loyaltyServerService { get; set; }
        [Inject]
        private ILocalSetupDataService localSetupDataService { get; set; }
        [Inject]
        private IOperationSetupService operationSetupService { get; set; }
        [Inject]
        private ICartService cartService { get; set; }
        [Inject]
        private IUserService userService { get; set; }
        [Inject]
        private IToastService toastService { get; set; }
        [Inject]
        private ISessionStorageService sessionStorage { get; set; }
        [Inject]
        private ILocalStorageService localStorage { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Loads page data after rendering, because browser storage calls need the rendered page,
        /// and only while pageLoad is set. Later renders just pass through to the base class.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (pageLoad)
            {
                displaySpinner = true;

                processTime = await localSetupDataService.GetAllSetupData();
                var getOperationSetup = await localStorage.GetItemAsync<string>("OperationSetup");
                // The stored OperationSetup JSON is deserialized before restaurant hours are
                // computed from it for customerOrder's OrderDate.
                operationSetup = JsonConvert.DeserializeObject<OperationSetup>(getOperationSetup);
                operationSetup.RestaurentSpecificHours = operationSetupService.GetRestaurantTimings(operationSetup, customerOrder.OrderDate);
                var loginMembername = await localStorage.GetItemAsync<string>("LoginMemberName");
                if (!String.IsNullOrEmpty(loginMembername))
                {
                    loggedInUserName = loginMembername;
                }

                // Must run before the member fields are copied below, since it fills
                // loginResponse.member from storage.
                await GetLoggedUserModal();

                if (loginResponse.member != null)
                {
                    name = loginResponse.member.Name;
                    email = loginResponse.member.Email;
                    phoneNumber = loginResponse.member.Phone;
                    if (!string.IsNullOrWhiteSpace(phoneNumber))
                    {
                        // A number with no dashes is split 3/3/rest. For example, "5551234567"
                        // becomes "555", "123" and "4567", giving "555-123-4567". A number that
                        // already contains a dash is kept as stored.
                        string[] phoneParts = phoneNumber.Split("-", StringSplitOptions.None);
                        if (phoneParts != null && phoneParts.Length==1)
                        {
                            primaryPhoneNumber1 = phoneNumber.Substring(0, 3);
                            primaryPhoneNumber2 = phoneNumber.Substring(3, 3);
                            primaryPhoneNumber3 = phoneNumber.Substring(6, phoneNumber.Length - 6);
                            phoneNumber =primaryPhoneNumber1+"-"+ primaryPhoneNumber2 + "-" + primaryPhoneNumber3;
                        }
                    }
                    emailNotification = loginResponse.member.EmailNotification;
                    SMSNotification = loginResponse.member.SMSNotification;
                    phoneExt = string.IsNullOrWhiteSpace(loginResponse.member.Phone_Ext) ? "" : loginResponse.member.Phone_Ext;
                    // A stored type of 0 falls back to 3, matching the field default.
                    phoneType = loginResponse.member.Phone_Type > 0 ? loginResponse.member.Phone_Type : 3;
                }
                var customerorderjson = await sessionStorage.GetItemAsync<string>("CustomerOrder");
                if (!String.IsNullOrEmpty(customerorderjson))
                {
                    customerOrder = cartService.GetCustomerOrderDeserializeObj(customerorderjson);
                }
                displaySpinner = false;
                pageLoad = false;
                isInit = true;
                // Password fields and their messages are reset so a reload never shows a previous
                // entry or error.
                password = "";
                cPassword = "";
                passwordInvalidShow = "none";
                confirmPasswordNotMatchedShow = "none";
                // Needed because the data changes after the render that triggered this method, and
                // Blazor does not re-render on its own here.
                StateHasChanged();

            }
            await base.OnAfterRenderAsync(firstRender);
        }
        protected override async Task OnInitializedAsync()
        {
            // Only arms the load, since the storage reads happen in OnAfterRenderAsync.
            pageLoad = true;
            await base.OnInitializedAsync();
        }

        #region CallAPIMethods
        public async Task GetLoggedUserModal()
        {
            // An empty or missing stored value, as written on account deletion, leaves
            // loginResponse.member as it was.
            var loginResponseModaljson = await localStorage.GetItemAsync<string>("LoginResponseModal");
            if (!String.IsNullOrEmpty(loginResponseModaljson))
            {
                loginResponse.member = JsonConvert.DeserializeObject<LoginMember>(loginResponseModaljson);
            }
        }

        /// <summary>
        /// Sends the edited form fields only when ValidatePassword passes. Otherwise nothing is
        /// sent and the shown messages explain why. The spinner is cleared on every path by the
        /// finally block.
        /// </summary>
        public async Task UpdateProfile()
        {
            try
            {
                displaySpinner = true;
                passwordInvalidShow = "none";
                confirmPasswordNotMatchedShow = "none";
                bool valid = ValidatePassword();
                if (valid)
                {

                    UpdateUser updateUser = new UpdateUser();
                    updateUser.user.id = loginResponse.member.MemberId;
                    updateUser.user.name = name;
                    updateUser.user.email = email;
                    // The dashed phone number is sent both as the SMS number and as the phone
                    // entry.
                    updateUser.user.smsCelPhone = phoneNumber;
                    updateUser.user.enableEmailNotifications = emailNotification;
                    updateUser.user.enableSMSNotifications = SMSNotification;
                    updateUser.user.password = password;
                    // The member's auth token goes into csrf_token, so a member without a stored
                    // token sends an empty one.
                    updateUser.user.csrf_token = loginResponse.member.AuthToken;
                    updateUser.user.membershipId = loginResponse.member.MembershipId;
                    // Blank card fields are sent only when removal is ticked; otherwise the stored
                    // member keeps its card.
                    if (isRemovedSaveCard)
                    {
                        updateUser.user.cofToken = string.Empty;
                        updateUser.user.last4Digits = string.Empty;
                    }
                    Phone phone = new Phone();
                    phone.number = phoneNumber;
                    phone.extension = phoneExt;
                    phone.phone_type = phoneType;
                    updateUser.phones.Add(phone);
                    await UpdateProfileApi(updateUser);
                }
                displaySpinner = false;
            }
            catch (Exception ex)
            {
                // Exceptions from validation or the update call are passed to the cascaded Error
                // handler instead of being thrown to the page.
                error.ProcessError(ex);
            }
            finally
            {
                displaySpinner = false;
            }

        }
        /// <summary>
        /// Checks every field and never stops at the first failure, so all messages are updated at
        /// once. Each check sets its flag to "block" or "none", and the method returns false if any
        /// check failed. It also clears any earlier loyalty error.
        /// </summary>
        public bool ValidatePassword()
        {
            loyaltyErrorMessage = string.Empty;
            bool valid = true;
            if (string.IsNullOrWhiteSpace(name))
            {
                nameRequiredShow = "block";
                valid = false;
            }
            else
            {
                nameRequiredShow = "none";
            }
            // Names longer than 100 characters are rejected.
            if (name.Length <= 100)
            {
                nameLengthShow = "none";
            }
            else
            {
                nameLengthShow = "block";
                valid = false;
            }
            if (string.IsNullOrWhiteSpace(phoneNumber))
            {
                primaryPhoneNumberRequiredShow = "block";
                valid = false;
            }
            else
            {
                // Dashes are removed, and the remaining text must parse as a long, be exactly 10
                // characters long and not start with "1". For example, "555-123-4567" passes,
                // while "155-123-4567" and "555-123-456" fail.
                if (!long.TryParse(phoneNumber.Replace("-",string.Empty), out long phonenumberresult) || phoneNumber.Replace("-", string.Empty).Length != 10 || phoneNumber.Replace("-", string.Empty).StartsWith("1")) 
                {
                    primaryPhoneNumberValidShow = "block";
                    valid = false;
                }
                else
                {
                    primaryPhoneNumberValidShow = "none";
                }
                primaryPhoneNumberRequiredShow = "none";
            }
            if (string.IsNullOrWhiteSpace(email))
            {
                emailRequiredShow = "block";
                valid = false;
            }
            else
            {
                // Email format is checked through the user service only when the address is within
                // 120 characters. A longer address shows only the length message.
                if (email.Length <= 120)
                {
                    emailLengthShow = "none";
                    if (!userService.CheckEmailIsValid(email))
                    {
                        emailInvalidShow = "block";
                        valid = false;
                    }
                    else
                    {
                        emailInvalidShow = "none";
                    }
                }
                else
                {
                    emailLengthShow = "block";
                    valid = false;
                }
                emailRequiredShow = "none";
            }
            // Password rules apply only when a new password is typed: at least 6 characters and
            // equal to the confirmation.
            if (!String.IsNullOrEmpty(password))
            {
                if (password.Length < 6)
                {
                    passwordInvalidShow = "block";
                    valid = false;
                }
                else
                {
                    passwordInvalidShow = "none";
                }
                if (password != cPassword)
                {
                    confirmPasswordNotMatchedShow = "block";
                    valid = false;
                }
                else
                {
                    confirmPasswordNotMatchedShow = "none";
                }
            }
            return valid;
        }
        /// <summary>
        /// Re-reads the cart order from session storage and leaves the current order in place when
        /// none is stored.
        /// </summary>
        public async Task GetCustomerOrderObjOnCartEdit()
        {
            var customerorderjson = await sessionStorage.GetItemAsync<string>("CustomerOrder");
            if (!String.IsNullOrEmpty(customerorderjson))
            {
                customerOrder = cartService.GetCustomerOrderDeserializeObj(customerorderjson);
            }
        }

        /// <summary>
        /// Adds a dash after the 3rd and 6th digit while the user types. For example, "555" becomes
        /// "555-" and "555-123" becomes "555-123-". It acts only when the typed value differs from
        /// the bound phoneNumber.
        /// </summary>
        public void OnPhoneKeyUp(string number)
        {
            if (phoneNumber != null)
            {
                if (phoneNumber != number)
                {
                    if (number.Replace("-", string.Empty).Length == 3|| number.Replace("-", string.Empty).Length == 6)
                    {
                        phoneNumber = number+"-";
                    }
                }
            }
            loyaltyErrorMessage = string.Empty;
        }

        /// <summary>
        /// Stores the delete-account checkbox state from the event value, which must be a bool, and
        /// clears the loyalty error.
        /// </summary>
        public void CheckboxClicked(object checkedValue)
        {
            isDeleteAccnt = (bool)checkedValue;
            loyaltyErrorMessage = string.Empty;
        }

        /// <summary>
        /// Hides the confirmation dialog and deletes the account when an auth token is stored. A
        /// missing token only shows the session timeout message, but the stored session is still
        /// cleared below.
        /// </summary>
        public async Task DeleteAccountEvent()
        {
            confirmDialog.Hide();
            if (!string.IsNullOrWhiteSpace(loginResponse?.member?.AuthToken ?? string.Empty))
            {
                displaySpinner = true;
                try
                {
                    await userService.DeleteAccount(loginResponse.member.AuthToken);
                }
                catch (HttpRequestException ex)
                {
                    // A refused delete leaves the member signed in.
                    displaySpinner = false;
                    error.ProcessError(ex);
                    return;
                }
                displaySpinner = false;
                toastService.ShowSuccess(CommonConstant.AccountDeleted, "My Profile");
            }
            else
            {
                toastService.ShowError(CommonConstant.LoginSessionTimeOut, "My Profile");
            }
            // An empty serialized order replaces both the cart and coupon orders, and each sign-in
            // entry in local storage is blanked.
            CustomerOrder newCustomerOrder = new CustomerOrder();
            var customerOrderObjString = cartService.GetCustomerOrderserializeObj(newCustomerOrder);
            await sessionStorage.SetItemAsync("CustomerOrder", customerOrderObjString);
            await sessionStorage.SetItemAsync("CustomerCouponOrder", customerOrderObjString);
            await localStorage.SetItemAsync("LoginResponseModal", string.Empty);
            await localStorage.SetItemAsync("LoginMemberName", string.Empty);
            await localStorage.SetItemAsync<string>("CustomerId", string.Empty);
            await localStorage.SetItemAsync<string>("OrderAsGuestModal", string.Empty);
            await localStorage.SetItemAsync("LoginUserRewards", new List<UserReward>());
            await localStorage.SetItemAsync("LoginMemberId", string.Empty);
            // Waits five seconds before a forced reload of the root page. The reload restarts the
            // app and drops all in-memory state.
            await Task.Delay(TimeSpan.FromSeconds(5));
            NavigationManager.NavigateTo("/", true);
        }

        /// <summary>
        /// Enrolls the member in loyalty using the values already stored for the member, not the
        /// unsaved form fields. A null service response shows nothing, and a response without an
        /// account number shows its error message, if any.
        /// </summary>
        public async Task AddCustomerAsLoyalty()
        {
            loyaltyErrorMessage = string.Empty;
            displaySpinner = true;

            UpdateUser updateUser = new UpdateUser();
            updateUser.user.id = loginResponse.member.MemberId;
            updateUser.user.name = loginResponse.member.Name;
            updateUser.user.email = loginResponse.member.Email;
            updateUser.user.smsCelPhone = loginResponse.member.Phone;
            updateUser.user.enableEmailNotifications = loginResponse.member.EmailNotification;
            updateUser.user.enableSMSNotifications = loginResponse.member.SMSNotification;
            updateUser.user.csrf_token = loginResponse.member.AuthToken;
            Phone phone = new Phone();
            phone.number = loginResponse.member.Phone;
            phone.extension = loginResponse.member.Phone_Ext;
            phone.phone_type = loginResponse.member.Phone_Type;
            updateUser.phones.Add(phone);

            LoyaltyServerUserRewardResponse loyaltyServerUserRewardResponse = await loyaltyServerService.UpdateLoyaltyServerUser(updateUser);
            if (loyaltyServerUserRewardResponse != null)
            {
                if (!string.IsNullOrWhiteSpace(loyaltyServerUserRewardResponse?.AccountNo))
                {
                    // The new account number becomes the member's MembershipId, which turns
                    // isNotLoyaltyUser to false.
                    loginResponse.member.MembershipId = loyaltyServerUserRewardResponse.AccountNo;
                    string loginResponseModaljson = JsonConvert.SerializeObject(loginResponse.member);

                    // This write must happen before UpdateProfileApi, because that method reloads
                    // the member from storage and would otherwise lose the new MembershipId.
                    await localStorage.SetItemAsync("LoginResponseModal", loginResponseModaljson);

                    await localStorage.SetItemAsync("LoginMemberId", loyaltyServerUserRewardResponse.AccountNo);
                    if (loyaltyServerUserRewardResponse?.Rewards != null)
                    {
                        // Rewards are stored only when the response includes them, and any earlier
                        // stored list is kept otherwise.
                        await localStorage.SetItemAsync("LoginUserRewards", loyaltyServerUserRewardResponse.Rewards);
                    }
                    updateUser.user.membershipId = loyaltyServerUserRewardResponse.AccountNo;
                    // The profile update carries the new membership id, with askForLoyalty set to
                    // "0", and uses the loyalty success message.
                    updateUser.user.askForLoyalty = "0";
                    await UpdateProfileApi(updateUser, true);
                }
                else if (!string.IsNullOrWhiteSpace(loyaltyServerUserRewardResponse.ErrorMessage))
                {
                    loyaltyErrorMessage = loyaltyServerUserRewardResponse.ErrorMessage;
                }
            }

            displaySpinner = false;
        }

        /// <summary>
        /// Sends the update and, when the returned status equals the success constant, shows the
        /// matching toast, updates the stored member and reloads the profile route. Any other or
        /// null response shows a retry error and changes nothing stored.
        /// </summary>
        private async Task UpdateProfileApi(UpdateUser updateUser, bool isJoinUsClick = false)
        {
            ResponseStaus responseStaus = await userService.UpdateUser(updateUser);
            if (responseStaus != null && responseStaus.status == CommonConstant.SuccessStatus)
            {
                if (isJoinUsClick)
                    toastService.ShowSuccess(CommonConstant.RegisterLoyaltyUserSuccessfully, "My Profile");
                else
                    toastService.ShowSuccess(CommonConstant.UpdateProfileSuccessfully, "My Profile");

                // Reloads the member from storage first, so fields not set on updateUser, such as
                // MembershipId, keep their stored values.
                await GetLoggedUserModal();
                if (loginResponse.member != null)
                {
                    loginResponse.member.Name = updateUser.user.name;
                    loginResponse.member.Email = updateUser.user.email;
                    loginResponse.member.Phone = updateUser.user.smsCelPhone;
                    loginResponse.member.EmailNotification = updateUser.user.enableEmailNotifications;
                    loginResponse.member.SMSNotification = updateUser.user.enableSMSNotifications;
                    // With no phone entry, the type falls back to 3 and the extension to empty.
                    loginResponse.member.Phone_Type = updateUser.phones?.FirstOrDefault()?.phone_type ?? 3;
                    loginResponse.member.Phone_Ext = updateUser.phones?.FirstOrDefault()?.extension ?? string.Empty;

                    // Card fields left null on updateUser keep the stored card, while the empty
                    // strings sent for a removed card overwrite it.
                    loginResponse.member.CofToken = updateUser.user.cofToken ?? loginResponse.member.CofToken;
                    loginResponse.member.Last4Digits = updateUser.user.last4Digits ?? loginResponse.member.Last4Digits;
                }
                string loginResponseModaljson = JsonConvert.SerializeObject(loginResponse.member);
                await localStorage.SetItemAsync("LoginResponseModal", loginResponseModaljson);
                await localStorage.SetItemAsync("LoginMemberName", updateUser.user.name);
                // Navigates to the same page without a forced reload, so the browser app keeps
                // running with the updated stored member.
                NavigationManager.NavigateTo("/editprofile",false,false);
            }
            else 
            {
                toastService.ShowError(CommonConstant.ErrorTryAgainMsg, "My Profile");
            }
        }
        #endregion
    }
}
