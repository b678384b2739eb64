// Stand-in for the MIREVIO backend API (not in the source): the member endpoints api/User/Login,
// Register (sign-up, resend code, verify code), ForgorPassword, ResetPassword, UpdateUser,
// UpdateCustomerForSaveCard, UpdatePOSCustomer, DeleteAccount, GetUserRewards and JoinLoyaltyUser,
// and api/Mail/SendContactusEmailAsync. Members live in memory (see Members.cs); activation and
// reset codes and contact messages go to the outbox (see Outbox.cs). Login, Register and
// ResetPassword receive base64(base64(fields joined by "@valvirel@")) as a JSON string.
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using MIREVIO.Model.Models.ContactUs;
using MIREVIO.Model.Models.Mail;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Model.Models.User;
using Microsoft.AspNetCore.Mvc;

namespace MirevioApi;

public static class UserApi
{
    class Pending
    {
        public string[] Fields;
        public string Email;
        public string Code;
    }

    public static void MapUserApi(this WebApplication app, StoreData data, Members members, Outbox outbox)
    {
        // Sign-ups waiting for their activation code and password resets waiting for theirs, by session id.
        var sessions = new Dictionary<string, Pending>();
        app.MapPost("api/User/Login", ([FromBody] string body) =>
        {
            var fields = Decode(body, 3);
            lock (members.Gate)
            {
                var record = members.ByEmail(fields[0]);
                if (record == null || record.PasswordSha256 != Members.Hash(fields[1]))
                {
                    return StoreData.Reply(new LoginResponse { result = "Invalid email or password." });
                }
                record.Member.AuthToken = NewId();
                return StoreData.Reply(new LoginResponse { result = "success", member = record.Member });
            }
        });

        // Fields: Name, Email, Password, Phone, IsResend, OTP, csrf_token, LoyaltySignup, OptedForEmail, OptedForSMS, Source.
        app.MapPost("api/User/Register", ([FromBody] string body) =>
        {
            var f = Decode(body, 11);
            lock (sessions)
            {
                sessions.TryGetValue(f[6], out var pending);
                if (pending != null && f[5] != "" && f[5] == pending.Code)
                {
                    sessions.Remove(f[6]);
                    var record = AddMember(members, pending.Fields);
                    return StoreData.Reply(new RegisterResponse { action = "verify", status = "success", message = "Your account is active.", session_id = f[6], member = record.Member });
                }
                if (pending != null && f[4] == "true" && f[5] == "")
                {
                    pending.Code = NewCode();
                    outbox.Send(pending.Email, "Your activation code", "Your new activation code is " + pending.Code + ".");
                    return StoreData.Reply(new RegisterResponse { action = "resend", status = "success", message = "A new activation code has been sent to " + pending.Email + ".", session_id = f[6] });
                }
                if (f[5] != "")
                {
                    return StoreData.Reply(new RegisterResponse { action = "verify", status = "fail", message = "The activation code is not correct." });
                }
                var problem = f[0].Trim() == "" ? "Please enter your name."
                    : !f[1].Contains('@') ? "Please enter a valid e-mail address."
                    : f[2].Length < 6 ? "The password must have at least 6 characters."
                    : members.ByEmail(f[1]) != null ? "An account with this e-mail address already exists. Please log in." : null;
                if (problem != null)
                {
                    return StoreData.Reply(new RegisterResponse { action = "register", status = "fail", message = problem });
                }
                var session = NewId();
                sessions[session] = new Pending { Fields = f, Email = f[1].Trim(), Code = NewCode() };
                outbox.Send(f[1].Trim(), "Your activation code", "Welcome to " + data.ReadNode("OperationSetup")["Name"] + "! Your activation code is " + sessions[session].Code + ".");
                return StoreData.Reply(new RegisterResponse { action = "register", status = "success", message = "An activation code has been sent to " + f[1].Trim() + ".", session_id = session });
            }
        });

        app.MapPost("api/User/ForgorPassword", ([FromBody] string email) =>
        {
            var record = members.ByEmail(email);
            if (record == null)
            {
                return StoreData.Reply(new ForgotPasswordResponse { status = "fail", message = "No account was found for this e-mail address." });
            }
            var session = NewId();
            lock (sessions)
            {
                sessions[session] = new Pending { Email = record.Member.Email, Code = NewCode() };
                outbox.Send(record.Member.Email, "Reset your password", "Your password reset code is " + sessions[session].Code + ".");
            }
            return StoreData.Reply(new ForgotPasswordResponse { status = "success", session_id = session, message = "A reset code has been sent to " + record.Member.Email + "." });
        });

        // Fields: Email, SessionId, NewPassword, ActivationCode.
        app.MapPost("api/User/ResetPassword", ([FromBody] string body) =>
        {
            var f = Decode(body, 4);
            lock (sessions)
            {
                sessions.TryGetValue(f[1], out var pending);
                var record = members.ByEmail(f[0]);
                if (pending == null || record == null || !string.Equals(pending.Email, f[0].Trim(), StringComparison.OrdinalIgnoreCase) || pending.Code != f[3].Trim())
                {
                    return StoreData.Reply(new ForgotPasswordResponse { status = "fail", message = "The reset code is not correct." });
                }
                if (f[2].Length < 6)
                {
                    return StoreData.Reply(new ForgotPasswordResponse { status = "fail", message = "The password must have at least 6 characters." });
                }
                sessions.Remove(f[1]);
                record.PasswordSha256 = Members.Hash(f[2]);
                return StoreData.Reply(new ForgotPasswordResponse { status = "success", message = "Your password has been changed. Please log in." });
            }
        });

        app.MapPost("api/User/UpdateUser", (UpdateUser update) => StoreData.Reply(Update(members, update)));

        app.MapPost("api/User/UpdateCustomerForSaveCard", (UpdateUser update) => StoreData.Reply(Update(members, update)));

        app.MapPost("api/User/UpdatePOSCustomer", (string userToken, UpdatePOSCustomerRequest request) =>
        {
            lock (members.Gate)
            {
                var record = members.ByToken(userToken);
                if (record == null)
                {
                    return StoreData.Reply(new UpdatePOSCustomerResponse { message = "not logged in" });
                }
                record.Member.CustomerIdForStore = request.customerIdForStore;
                return StoreData.Reply(new UpdatePOSCustomerResponse { message = "record updated", id = request.customerIdForStore });
            }
        });

        app.MapPost("api/User/DeleteAccount", (string userToken) =>
        {
            lock (members.Gate)
            {
                var record = members.ByToken(userToken);
                if (record != null)
                {
                    members.All.Remove(record);
                }
                return StoreData.Reply(new ResponseStaus { status = record != null ? "success" : "fail", message = record != null ? "Your account has been deleted." : "Please log in again." });
            }
        });

        // The account's rewards still to use; points show what is left.
        app.MapGet("api/User/GetUserRewards", (string accountNo, string email) =>
        {
            lock (members.Gate)
            {
                var record = members.ByMembership(accountNo);
                var rewards = record == null || !string.IsNullOrEmpty(email) && !string.Equals(record.Member.Email, email, StringComparison.OrdinalIgnoreCase)
                    ? new List<UserReward>()
                    : record.Rewards.Where(r => !r.IsRedeemed && !r.IsRemoved).ToList();
                return StoreData.Reply(rewards);
            }
        });

        app.MapPost("api/User/JoinLoyaltyUser", (UpdateUser update) =>
        {
            lock (members.Gate)
            {
                var record = members.ByToken(update?.user?.csrf_token);
                if (record == null)
                {
                    return StoreData.Reply(new LoyaltyServerUserRewardResponse { Status = 0, ErrorMessage = "Please log in again." });
                }
                JoinLoyalty(members, record);
                return StoreData.Reply(new LoyaltyServerUserRewardResponse { Status = 1, AccountNo = record.Member.MembershipId, Rewards = record.Rewards });
            }
        });

        // Sent to the store's own contact addresses (contacts.xml), never to the ones the client lists.
        app.MapPost("api/Mail/SendContactusEmailAsync", (MailContactUs mail) =>
        {
            if (string.IsNullOrWhiteSpace(mail?.Name) || string.IsNullOrWhiteSpace(mail.Email) || string.IsNullOrWhiteSpace(mail.Message))
            {
                return Results.BadRequest("Name, e-mail and message are required.");
            }
            Contacts contacts;
            using (var reader = File.OpenText(Path.Combine(data.WebDir, "contacts.xml")))
            {
                contacts = (Contacts)new XmlSerializer(typeof(Contacts)).Deserialize(reader);
            }
            var to = string.Join(", ", contacts.business?.email ?? new List<string>());
            outbox.Send(to, "Contact us: message from " + mail.Name.Trim(),
                "Name: " + mail.Name + "\nPhone: " + mail.Phone + "\nE-mail: " + mail.Email + "\nStore: " + mail.StoreName + " (" + mail.SerialNo + ")\n\n" + mail.Message);
            return Results.Ok("Success");
        });
    }

    // The fields of a base64(base64(a@valvirel@b...)) JSON string, padded to the expected count.
    static string[] Decode(string body, int count)
    {
        string text;
        try
        {
            text = Encoding.UTF8.GetString(Convert.FromBase64String(Encoding.UTF8.GetString(Convert.FromBase64String(body ?? ""))));
        }
        catch (FormatException)
        {
            text = "";
        }
        var fields = text.Split("@valvirel@");
        return Enumerable.Range(0, count).Select(i => i < fields.Length ? fields[i] : "").ToArray();
    }

    static string NewId() => Guid.NewGuid().ToString("N");

    static string NewCode() => RandomNumberGenerator.GetInt32(100000, 1000000).ToString();

    // A verified sign-up becomes a member (and a loyalty member when asked), logged in.
    static MemberRecord AddMember(Members members, string[] f)
    {
        lock (members.Gate)
        {
            var digits = new string(f[3].Where(char.IsDigit).ToArray());
            var record = new MemberRecord
            {
                PasswordSha256 = Members.Hash(f[2]),
                Member = new LoginMember
                {
                    MemberId = "M" + NextNumber(members, m => m.MemberId, 1),
                    Name = f[0].Trim(),
                    Email = f[1].Trim(),
                    Phone = digits.Length == 10 ? digits.Substring(0, 3) + "-" + digits.Substring(3, 3) + "-" + digits.Substring(6) : f[3],
                    Phone_Ext = "",
                    Phone_Type = 3,
                    EmailNotification = f[8] == "True",
                    SMSNotification = f[9] == "True",
                    IsMemberVerified = "1",
                    CustomerIdForStore = "",
                    MembershipId = "",
                    AccountNo = "",
                    CofToken = "",
                    Last4Digits = "",
                    AuthToken = NewId(),
                },
            };
            members.All.Add(record);
            if (f[7] == "true")
            {
                JoinLoyalty(members, record);
            }
            return record;
        }
    }

    // One more than the highest number in use after the id's letter (e.g. M1 -> 2), at least first.
    static int NextNumber(Members members, Func<LoginMember, string> id, int first)
    {
        return members.All.Select(m => int.TryParse(id(m.Member)?.Length > 1 ? id(m.Member).Substring(1) : "", out var n) ? n + 1 : first).Append(first).Max();
    }

    // A new loyalty account starts with an empty points balance.
    static void JoinLoyalty(Members members, MemberRecord record)
    {
        if (string.IsNullOrEmpty(record.Member.MembershipId))
        {
            record.Member.MembershipId = "L" + NextNumber(members, m => m.MembershipId, 1001);
            record.Member.AskForLoyalty = false;
            record.Rewards.Add(new UserReward { Id = "PTS", Name = "Points", RewardType = 3, LoyaltyProgramId = 3, Points = 0 });
        }
    }

    // Profile changes by the logged-in member (csrf_token = AuthToken); null fields stay as they are.
    static ResponseStaus Update(Members members, UpdateUser update)
    {
        lock (members.Gate)
        {
            var user = update?.user;
            var record = members.ByToken(user?.csrf_token);
            if (record == null || !string.IsNullOrEmpty(user.id) && user.id != record.Member.MemberId)
            {
                return new ResponseStaus { status = "fail", message = "Please log in again." };
            }
            var other = members.ByEmail(user.email);
            if (other != null && other != record)
            {
                return new ResponseStaus { status = "fail", message = "Another account uses this e-mail address." };
            }
            if (!string.IsNullOrEmpty(user.password) && user.password.Length < 6)
            {
                return new ResponseStaus { status = "fail", message = "The password must have at least 6 characters." };
            }
            var member = record.Member;
            member.Name = string.IsNullOrWhiteSpace(user.name) ? member.Name : user.name.Trim();
            member.Email = string.IsNullOrWhiteSpace(user.email) ? member.Email : user.email.Trim();
            var phone = update.phones?.FirstOrDefault();
            member.Phone = phone?.number ?? user.smsCelPhone ?? member.Phone;
            member.Phone_Ext = phone?.extension ?? member.Phone_Ext;
            member.Phone_Type = phone?.phone_type ?? member.Phone_Type;
            member.EmailNotification = user.enableEmailNotifications;
            member.SMSNotification = user.enableSMSNotifications;
            member.MembershipId = string.IsNullOrEmpty(user.membershipId) ? member.MembershipId : user.membershipId;
            member.AskForLoyalty = user.askForLoyalty != "0" && string.IsNullOrEmpty(member.MembershipId);
            member.CofToken = user.cofToken ?? member.CofToken;
            member.Last4Digits = user.last4Digits ?? member.Last4Digits;
            if (!string.IsNullOrEmpty(user.password))
            {
                record.PasswordSha256 = Members.Hash(user.password);
            }
            return new ResponseStaus { status = "success", message = "Your profile has been updated." };
        }
    }
}
