// Stand-in for the MIREVIO backend API (not in the source): instead of sending the mails the backend
// would send (activation and reset codes, contact-us messages), writes each one to the console and
// to a text file in the outbox folder (stubs/MirevioApi/outbox, git-ignored; setting "Outbox").
using System.Text.RegularExpressions;

namespace MirevioApi;

public class Outbox
{
    readonly string folder;
    int count;

    public Outbox(string folder)
    {
        this.folder = folder;
    }

    public void Send(string to, string subject, string body)
    {
        var text = "To: " + to + "\nSubject: " + subject + "\nDate: " + DateTime.Now.ToString("u") + "\n\n" + body + "\n";
        Console.WriteLine("--- mail ---\n" + text + "--- end of mail ---");
        Directory.CreateDirectory(folder);
        var name = DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + Interlocked.Increment(ref count).ToString("000") + "-" + Regex.Replace(to ?? "", "[^A-Za-z0-9@.-]", "_") + ".txt";
        File.WriteAllText(Path.Combine(folder, name), text);
    }
}
