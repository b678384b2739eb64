// Stand-in for the MIREVIO backend API (not in the source): the members, their loyalty rewards and
// the store's customers, loaded from Data/Members.json at start and kept in memory while it runs.
using System.Security.Cryptography;
using System.Text;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Model.Models.User;

namespace MirevioApi;

public class MemberRecord
{
    public string PasswordSha256 { get; set; }
    public LoginMember Member { get; set; }
    public List<UserReward> Rewards { get; set; } = new List<UserReward>();
}

public class MembersFile
{
    public List<MemberRecord> Members { get; set; } = new List<MemberRecord>();
}

public class Members
{
    readonly List<MemberRecord> members;
    // Store customer ids by phone or e-mail (guests and members alike).
    readonly Dictionary<string, string> customers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public Members(StoreData data)
    {
        members = data.Read<MembersFile>("Members").Members ?? new List<MemberRecord>();
    }

    public object Gate { get; } = new object();

    public List<MemberRecord> All => members;

    public MemberRecord ByEmail(string email) => members.FirstOrDefault(m => string.Equals(m.Member.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

    public MemberRecord ByToken(string token) => string.IsNullOrEmpty(token) ? null : members.FirstOrDefault(m => m.Member.AuthToken == token);

    public MemberRecord ByMembership(string membershipId) => string.IsNullOrEmpty(membershipId) ? null : members.FirstOrDefault(m => m.Member.MembershipId == membershipId);

    public List<UserReward> Rewards(string membershipId) => ByMembership(membershipId)?.Rewards ?? new List<UserReward>();

    public static string Hash(string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? ""))).ToLowerInvariant();

    // The store's customer id for a phone number or e-mail address, made on first use.
    public string CustomerId(string phone, string email)
    {
        lock (Gate)
        {
            var key = new[] { phone, email }.FirstOrDefault(k => !string.IsNullOrWhiteSpace(k))?.Trim() ?? "guest";
            if (!customers.TryGetValue(key, out var id))
            {
                id = "C-" + (77 + customers.Values.Distinct().Count());
                customers[key] = id;
            }
            return id;
        }
    }
}
