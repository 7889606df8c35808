using System.Net;
using System.Net.Mail;

namespace DataProvider.Services;

/// <summary>
/// Sends license key request emails via Gmail SMTP.
/// </summary>
public static class EmailService
{
    // ── SMTP settings ─────────────────────────────────────────
    // DALRIRA_SMTP_HOST and DALRIRA_SMTP_PORT point the request at another server.
    private static readonly string SmtpHost = Environment.GetEnvironmentVariable("DALRIRA_SMTP_HOST") ?? "smtp.gmail.com";
    private static readonly int    SmtpPort = int.TryParse(Environment.GetEnvironmentVariable("DALRIRA_SMTP_PORT"), out var port) ? port : 587;

    // Sender account used to send from the exe.
    private const string SmtpFromEmail   = "calcs-noreply@mailer.example";
    private const string SmtpFromDisplay = "NORBEREL Math Calc";

    // App password for the account above (NOT a normal login password).
    private const string SmtpPassword = "<SMTP_APP_PASSWORD>";

    // Destination — where license requests land.
    private const string RecipientEmail = "license-requests@vendor.example";

    // Client-side throttle only.
    private static readonly string CooldownFile = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DorsabexHub", "norberel_calcs.request_ts");

    /// <summary>True if a request was sent from this machine within the last 24 h.</summary>
    public static bool IsOnCooldown()
    {
        // A missing or unparsable timestamp counts as no cooldown, so deleting the file lifts the
        // limit.
        if (!File.Exists(CooldownFile)) return false;
        return DateTime.TryParse(File.ReadAllText(CooldownFile).Trim(), null,
                   System.Globalization.DateTimeStyles.RoundtripKind, out var last)
               && (DateTime.UtcNow - last).TotalHours < 24;
    }

    private static void RecordRequest()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(CooldownFile)!);
        // Round-trip "O" format keeps the UTC kind so IsOnCooldown compares UTC against UTC.
        File.WriteAllText(CooldownFile, DateTime.UtcNow.ToString("O"));
    }

    public static async Task SendLicenseRequestAsync(
        string firstName,
        string lastName,
        string contactEmail,
        string agency,
        string phone,
        string address,
        string machineCode)
    {
        var body = $"License Key Request — NORBEREL Math Calc\r\n\r\n" +
                   $"First Name:     {firstName}\r\n" +
                   $"Last Name:      {lastName}\r\n" +
                   $"Email:          {contactEmail}\r\n" +
                   $"Agency/Company: {agency}\r\n" +
                   $"Phone:          {phone}\r\n" +
                   $"Address:        {address}\r\n\r\n" +
                   $"Machine Code:   {machineCode}\r\n";

        using var message = new MailMessage
        {
            From       = new MailAddress(SmtpFromEmail, SmtpFromDisplay),
            Subject    = "NORBEREL Math Calc — License Key Request",
            Body       = body,
        };
        message.To.Add(RecipientEmail);
        // Replies go to the requester rather than the sending account, so the recipient can answer
        // directly.
        message.ReplyToList.Add(new MailAddress(contactEmail, $"{firstName} {lastName}"));

        using var client = new SmtpClient(SmtpHost, SmtpPort)
        {
            EnableSsl   = true,
            Credentials = new NetworkCredential(SmtpFromEmail, SmtpPassword),
        };

        // The timestamp is recorded only after a successful send; a failed send throws and leaves
        // no cooldown.
        await client.SendMailAsync(message);
        RecordRequest();
    }
}
