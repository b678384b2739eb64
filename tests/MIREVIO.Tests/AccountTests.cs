/*
 * Tests the account, contact and policy pages with bUnit against a TestSite, and checks results in
 * the rendered markup, browser storage and a mail folder for each test. Page tests open pop-ups
 * from the header menu with HeaderMenu, wait for the one visible pop-up with Shown, and fill
 * fields found by data-testid. Codes that a flow mails out are read back from that folder with
 * LastCode. Other tests call IUserService or IMailService directly, and Login checks stored
 * credentials after a page flow has run. Each test builds and disposes its own TestSite.
 */
using System.Text.RegularExpressions;
using Blazored.LocalStorage;
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MIREVIO.Components;
using MIREVIO.Model.Models.ContactUs;
using MIREVIO.Model.Models.Mail;
using MIREVIO.Model.Models.User;
using MIREVIO.Pages;
using MIREVIO.Pages.User;
using MIREVIO.Service.Abstractions;
using Index = MIREVIO.Pages.Index;

namespace MIREVIO.Tests
{
    /// <summary>
    /// Accounts, contact and policy pages as a visitor uses them from the menu
    /// page's header, against the backend stand-in; its mails go to a folder of the test's own.
    /// </summary>
    public class AccountTests
    {
        /// <summary>
        /// Upper bound for every WaitForAssertion and SpinUntil here, because pop-ups and storage
        /// writes finish asynchronously after a click.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        /// <summary>
        /// Each site gets a fresh temporary folder name, passed in as the "Outbox" setting after
        /// any caller settings, so LastCode and the contact test read only this test's mail. Only
        /// the path is built here; RegisterChecksItsFieldsBeforeSendingAnything depends on the
        /// folder not existing until a mail is written.
        /// </summary>
        private static TestSite NewSite(out string outbox, params (string Key, string Value)[] settings)
        {
            outbox = Path.Combine(Path.GetTempPath(), "mirevio-outbox-" + Guid.NewGuid().ToString("N"));
            return new TestSite(settings.Append(("Outbox", outbox)).ToArray());
        }

        private static void HeaderMenu(IRenderedComponent<Index> page, string choice)
        {
            // Clicking the header name opens the user menu. The option is then matched by its
            // exact link text, and First throws if no such link is shown.
            page.Find(".user--nametxt").Click();
            page.FindAll(".userloginoptions a").First(a => a.TextContent == choice).Click();
        }

        // The one pop-up of its kind that is open (the header and the order-type pop-up each hold one).
        private static IRenderedComponent<T> Shown<T>(IRenderedComponent<Index> page) where T : IComponent
        {
            // Single throws when no instance, or more than one, carries "display:block;", so the
            // assertion keeps retrying until exactly one pop-up of type T is open. The closure
            // captures that instance for the caller.
            IRenderedComponent<T> shown = null;
            page.WaitForAssertion(() => shown = page.FindComponents<T>().Single(c => c.Markup.Contains("display:block;")), Wait);
            return shown;
        }

        /// <summary>
        /// Counts a message only when a label or error note has exactly that trimmed text and its
        /// style does not hide it. A missing style attribute is treated as an empty string, so the
        /// message counts as visible.
        /// </summary>
        private static bool Says<T>(IRenderedComponent<T> part, string message) where T : IComponent =>
            part.FindAll("label, div.error-note").Any(e => e.TextContent.Trim() == message && !(e.GetAttribute("style") ?? "").Contains("display:none"));

        /// <summary>
        /// Reads the header's name label. It stays as it is until a login has finished, which is
        /// why the tests wait for it before reading storage.
        /// </summary>
        private static string HeaderName(IRenderedComponent<Index> page) => page.Find(".user--nametxt label").TextContent;

        /// <summary>
        /// Opens the login pop-up from the header and submits it without waiting. Callers confirm
        /// success by waiting for HeaderName to change.
        /// </summary>
        private static void LogIn(IRenderedComponent<Index> page, string email, string password)
        {
            HeaderMenu(page, "Login");
            var login = Shown<LoginComponent>(page);
            login.Find("[data-testid=login-email]").Change(email);
            login.Find("[data-testid=login-password]").Change(password);
            login.Find("[data-testid=login-btn-click]").Click();
        }

        /// <summary>
        /// Takes the file that sorts last by name, meaning the newest if names sort in send order,
        /// and returns its first standalone six-digit number. If there is none, the result is an
        /// empty string.
        /// </summary>
        private static string LastCode(string outbox) =>
            Regex.Match(File.ReadAllText(Directory.GetFiles(outbox).OrderBy(f => f).Last()), @"\b\d{6}\b").Value;

        /// <summary>
        /// Logs in through the service rather than the page, with a fixed serial number. The tests
        /// treat a null member in the response as a refused login.
        /// </summary>
        private static Task<LoginResponse> Login(TestSite site, string email, string password) =>
            site.Get<IUserService>().Login(new LoginRequest { Email = email, Password = password }, "MRV-0001");

        /// <summary>
        /// Blocks on the async storage read. A key that was never written comes back null, as
        /// LoginChecksItsFieldsAndRefusesAWrongPassword expects.
        /// </summary>
        private static string Stored(TestSite site, string key) => site.Get<ILocalStorageService>().GetItemAsync<string>(key).AsTask().Result;

        [Fact]
        public void LoginFromTheHeaderShowsTheMembersNameAndLoadsTheirRewards()
        {
            using var site = NewSite(out _);
            var page = site.OpenMenu();
            LogIn(page, "pat@example.test", "secret1");
            page.WaitForAssertion(() => Assert.Equal("Pat Doe", HeaderName(page)), Wait);
            // After the header shows the name, the member id and the rewards JSON must already be
            // in local storage.
            Assert.Equal("L1001", Stored(site, "LoginMemberId"));
            Assert.Contains("CASH5", site.Get<ILocalStorageService>().GetItemAsStringAsync("LoginUserRewards").AsTask().Result);
        }

        [Fact]
        public void LogoutForgetsTheMemberAndReloadsTheMenu()
        {
            using var site = NewSite(out _);
            var page = site.OpenMenu();
            LogIn(page, "pat@example.test", "secret1");
            page.WaitForAssertion(() => Assert.Equal("Pat Doe", HeaderName(page)), Wait);
            HeaderMenu(page, "Logout");
            var navigation = (BunitNavigationManager)site.Get<NavigationManager>();
            // The newest history entry must be a forced load, which means the menu is reloaded
            // from scratch rather than re-rendered.
            page.WaitForAssertion(() => Assert.True(navigation.History.First().Options.ForceLoad), Wait);
            // Logout blanks these keys to empty strings rather than leaving them absent, so the
            // test expects "" and not null.
            Assert.Equal("", Stored(site, "CustomerId"));
            Assert.Equal("", Stored(site, "LoginMemberName"));
        }

        [Fact]
        public async Task RegisterMailsACodeWhoseEntryCreatesTheMemberAndLogsThemIn()
        {
            using var site = NewSite(out var outbox);
            var page = site.OpenMenu();
            HeaderMenu(page, "Register");
            var form = Shown<RegisterComponent>(page);
            form.Find("[data-testid=register-name]").Change("Sam Rivera");
            form.Find("[data-testid=register-email]").Change("sam@example.test");
            form.Find("[data-testid=register-phone]").Change("217-555-0199");
            form.Find("[data-testid=register-password]").Change("sunny22");
            form.Find("[data-testid=register-confirmpassword]").Change("sunny22");
            form.Find("[data-testid=register-termsandcondition]").Change(true);
            form.Find("[data-testid=register-btn-click]").Click();

            // A valid registration form closes and opens the code pop-up. The code comes from the
            // newest mail in this test's outbox.
            var code = Shown<RegisterOTPComponent>(page);
            code.Find("[data-testid=register-otp]").Change(LastCode(outbox));
            code.Find("[data-testid=register-btn-click]").Click();
            page.WaitForAssertion(() => Assert.Equal("Sam Rivera", HeaderName(page)), Wait);
            // A fresh service login proves the account was really created, with the phone number
            // exactly as it was entered.
            Assert.Equal("217-555-0199", (await Login(site, "sam@example.test", "sunny22")).member.Phone);
        }

        [Fact]
        public async Task ForgotPasswordMailsACodeThatSetsANewPassword()
        {
            using var site = NewSite(out var outbox);
            var page = site.OpenMenu();
            HeaderMenu(page, "Login");
            // The reset flow starts from the login pop-up. Each step replaces the visible pop-up,
            // which is why Shown is called again for every step.
            Shown<LoginComponent>(page).Find("[data-testid=forgot-pass-btn-click]").Click();
            var forgot = Shown<ForgotPasswordComponent>(page);
            forgot.Find("input.email").Change("pat@example.test");
            forgot.Find("[data-testid=send-btn-click]").Click();

            var reset = Shown<RequestPasswordComponent>(page);
            reset.Find("[data-testid=requestpassword-email]").Change("pat@example.test");
            reset.Find("[data-testid=requestpassword-activationcode]").Change(LastCode(outbox));
            reset.Find("[data-testid=requestpassword-password]").Change("newpass9");
            reset.Find("[data-testid=requestpassword-confirmpassword]").Change("newpass9");
            reset.Find("[data-testid=reset-pass-btn-click]").Click();
            // Waiting for the login pop-up to reappear shows that the reset was accepted. After
            // that, the old password must fail and the new one must succeed.
            Shown<LoginComponent>(page);
            Assert.Null((await Login(site, "pat@example.test", "secret1")).member);
            Assert.Equal("Pat Doe", (await Login(site, "pat@example.test", "newpass9")).member.Name);
        }

        [Fact]
        public async Task ProfileUpdateRemovesTheSavedCardAndJoiningLoyaltyOpensAnAccount()
        {
            // CardOnFile=1 gives this member a saved card, so the profile page offers to remove
            // it.
            using var site = NewSite(out _, ("Store:CardOnFile", "1"));
            var page = site.OpenMenu();
            LogIn(page, "kim@example.test", "secret2");
            page.WaitForAssertion(() => Assert.Equal("Kim Lee", HeaderName(page)), Wait);
            var profile = site.Context.Render<Editprofile>();
            profile.WaitForAssertion(() => Assert.Contains("I want to remove saved credit card 4242", profile.Markup), Wait);
            Assert.Equal("Kim Lee", profile.Find(".user--nametxt label").TextContent);
            // The delete checkbox is found through its label's for attribute because the box has
            // no test id of its own.
            var delete = "#" + profile.FindAll("label").Single(l => l.TextContent == "I want to delete my account").GetAttribute("for");
            profile.Find(delete).Change(true);
            // Ticking delete shows the proceed button. It is unticked again before saving, so the
            // update below stays a plain profile edit.
            Assert.NotEmpty(profile.FindAll("[data-testid=delete-accnt-proceed]"));
            profile.Find(delete).Change(false);
            profile.Find("input[placeholder='Enter Name']").Change("Kim Park");
            profile.Find("[data-testid=update-accnt]").Click();
            profile.WaitForAssertion(() => Assert.Equal("Kim Park", Stored(site, "LoginMemberName")), Wait);
            // The first update renames the member but keeps the card, as the stored login response
            // still holds last digits 4242. Ticking #customCheck5 and saving again removes the
            // card.
            Assert.Contains("\"Last4Digits\":\"4242\"", Stored(site, "LoginResponseModal"));
            profile.Find("#customCheck5").Change(true);
            profile.Find("[data-testid=update-accnt]").Click();
            profile.WaitForAssertion(() => Assert.DoesNotContain("I want to remove saved credit card", profile.Markup), Wait);

            profile.Find("[data-testid=joinnow]").Click();
            profile.WaitForAssertion(() => Assert.DoesNotContain("Join Now", profile.Markup), Wait);
            var member = (await Login(site, "kim@example.test", "secret2")).member;
            // After Join Now, the service login returns the new name, no card digits and a
            // membership id that equals the id the page stored locally.
            Assert.Equal(("Kim Park", "", Stored(site, "LoginMemberId")), (member.Name, member.Last4Digits, member.MembershipId));
            Assert.StartsWith("L", member.MembershipId);
        }

        [Fact]
        public async Task ContactMessageGoesToTheStoresOwnAddress()
        {
            using var site = NewSite(out var outbox);
            var mail = new MailContactUs { Name = "Ana Lopez", Email = "ana@example.test", Phone = "217-555-0111", Message = "Do you cater?" };
            // The mail names a different business address, yet the test expects the message to go
            // to the store's configured owner address on the first line.
            mail.Contacts.business = new Business { email = new List<string> { "someone@else.example" } };
            Assert.Equal("Success", (await site.Get<IMailService>().SendContactEmail(mail)).EmailStatus);
            // Single requires that exactly one mail was written for this message.
            var sent = File.ReadAllText(Directory.GetFiles(outbox).Single());
            Assert.StartsWith("To: owner@mirevio-pizza.example\n", sent);
            Assert.Contains("Do you cater?", sent);
        }

        [Fact]
        public void PolicyPagesShowTheStoresPdfs()
        {
            using var site = NewSite(out _);
            // The policy pages fetch through the named client "CustomURL", so it is pointed at the
            // in-memory API server's handler before rendering.
            site.Context.Services.AddHttpClient("CustomURL").ConfigurePrimaryHttpMessageHandler(() => site.Api.Server.CreateHandler());
            var privacy = site.Context.Render<PrivacyPolicy>();
            privacy.WaitForAssertion(() => Assert.EndsWith("/repo/Web/Privacy.pdf", privacy.Find("iframe").GetAttribute("src")), Wait);
            var terms = site.Context.Render<TermOfService>();
            terms.WaitForAssertion(() => Assert.EndsWith("/repo/Web/Terms.pdf", terms.Find("iframe").GetAttribute("src")), Wait);
        }

        [Fact]
        public void LoginChecksItsFieldsAndRefusesAWrongPassword()
        {
            using var site = NewSite(out _);
            // Rendered on its own, with a serial number, so its validation can be checked without
            // the header.
            var login = site.Context.Render<LoginComponent>(p => p.Add(c => c.serialNumber, "MRV-0001"));
            login.Find("[data-testid=login-btn-click]").Click();
            Assert.True(Says(login, "Email is required") && Says(login, "Password is required"));
            // The value "a@b" gets past the required check but must fail the format check.
            login.Find("[data-testid=login-email]").Change("a@b");
            login.Find("[data-testid=login-btn-click]").Click();
            Assert.True(Says(login, "Email is invalid"));
            login.Find("[data-testid=login-email]").Change("pat@example.test");
            // This is a real account with another member's password, so the service refuses it.
            // The assertion after the wait shows that nothing was saved as logged in.
            login.Find("[data-testid=login-password]").Change("secret2");
            login.Find("[data-testid=login-btn-click]").Click();
            login.WaitForAssertion(() => Assert.True(Says(login, "Invalid credentials")), Wait);
            Assert.Null(Stored(site, "LoginMemberName"));
        }

        [Fact]
        public async Task RegisterChecksItsFieldsBeforeSendingAnything()
        {
            using var site = NewSite(out var outbox);
            var form = site.Context.Render<RegisterComponent>();
            // A form rendered directly starts hidden, so Show is called on the renderer's
            // dispatcher before fields are set.
            await form.InvokeAsync(form.Instance.Show);
            form.Find("[data-testid=register-name]").Change("Sam Rivera");
            form.Find("[data-testid=register-email]").Change("sam@example.test");
            // The last phone group has only three digits, the password entries differ, and terms
            // are left unticked, so all four messages must appear together.
            form.Find("[data-testid=register-phone]").Change("217-555-019");
            form.Find("[data-testid=register-password]").Change("sun");
            form.Find("[data-testid=register-confirmpassword]").Change("sunny");
            form.Find("[data-testid=register-btn-click]").Click();
            Assert.True(Says(form, "Phone number is not valid.It should be in numeric, xxx-xxx-xxxx format and not start with 1."));
            Assert.True(Says(form, "Password is not valid please follow password instructions"));
            Assert.True(Says(form, "Password and Confirm password not matched"));
            Assert.True(Says(form, "Please accept terms and conditions."));
            // No folder means no mail was written, so validation stopped the code from being sent.
            Assert.False(Directory.Exists(outbox));
        }

        [Fact]
        public async Task AWrongActivationOrResetCodeChangesNothing()
        {
            using var site = NewSite(out _);
            var users = site.Get<IUserService>();
            var signUp = new RegisterRequest { Name = "Sam Rivera", Email = "sam@example.test", Password = "sunny22", PrimaryPhoneNumber = "217-555-0199" };
            // The first call returns the session id that later calls must send back as csrf_token.
            // The second call, with IsResend, is answered as a resend.
            signUp.csrf_token = (await users.Register(signUp)).session_id;
            signUp.IsResend = "true";
            Assert.Equal("resend", (await users.Register(signUp)).action);
            // A code that was never mailed must fail and must not create the account.
            signUp.OTP = "000000";
            Assert.Equal("fail", (await users.Register(signUp)).status);
            Assert.Null((await Login(site, "sam@example.test", "sunny22")).member);

            // A wrong reset code must leave the existing password working.
            var session = (await users.ForgorPassword(new ForgotPassword { Email = "pat@example.test" })).session_id;
            var reset = new RequestPassword { Email = "pat@example.test", SessionId = session, NewPassword = "newpass9", ActivationCode = "000000" };
            Assert.Equal("fail", (await users.RequestPassword(reset)).status);
            Assert.NotNull((await Login(site, "pat@example.test", "secret1")).member);
        }

        [Fact]
        public async Task ADeletedMemberCannotLogIn()
        {
            using var site = NewSite(out _);
            var member = (await Login(site, "pat@example.test", "secret1")).member;
            // The account is deleted through the auth token from a live login. Afterwards the same
            // credentials return no member.
            await site.Get<IUserService>().DeleteAccount(member.AuthToken);
            Assert.Null((await Login(site, "pat@example.test", "secret1")).member);
        }
    }
}
