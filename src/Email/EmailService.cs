/*
 * Sends one message with plain-text and HTML parts over SMTP, using server and sender details
 * copied from monitored settings. The constructor registers a change callback and then copies the
 * current values, so a configuration reload replaces the fields that the next send reads.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using MimeKit;
using MailKit.Security;
using MailKit.Net.Smtp;

namespace Platform.Mail
{
    public class EmailService : IEmailService
    {
        private string _Domain;
        private string _Server;
        private int _Port;
        private string _SenderAddress;
        private string _SenderName;
        private string _Username;
        private string _Password;
        private bool _SSL;
        public EmailService(IOptionsMonitor<EmailSettings> settings)
        {
            settings.OnChange(OnSettingsChanged);
            OnSettingsChanged(settings.CurrentValue, null);
        }

        private void OnSettingsChanged(EmailSettings settings, string name)
        {
            _Domain = settings.Domain;
            _Server = settings.Server;
            _Port = settings.Port;
            _SenderAddress = settings.SenderAddress;
            _SenderName = settings.SenderName;
            _Username = settings.Username;
            _Password = settings.Password;
            _SSL = settings.SSL;
        }
        public async Task SendEmailAsync(string username, string address, string subject, string text, string html)
        {
            var builder = new BodyBuilder();
            builder.TextBody = text;
            builder.HtmlBody = html;
            var message = new MimeMessage();
            message.From.Add(new MailboxAddress(_SenderName, _SenderAddress));
            message.To.Add(new MailboxAddress(username, address));
            message.Subject = subject;
            message.Body = builder.ToMessageBody();
            using (var client = new SmtpClient())
            {
                client.LocalDomain = _Domain;
                // With SSL on, port 465 encrypts from the start and any other port upgrades
                // through STARTTLS; with SSL off the connection stays unencrypted. For example,
                // port 587 with SSL true uses StartTls.
                await client.ConnectAsync(_Server, _Port, _SSL ? (_Port == 465 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTls) : SecureSocketOptions.None);
                // Authentication is skipped when no username is configured.
                if (!string.IsNullOrEmpty(_Username))
                    await client.AuthenticateAsync(_Username, _Password);
                await client.SendAsync(message);
                // Passing true sends QUIT before the connection closes.
                await client.DisconnectAsync(true);
            }
        }
    }
}
