/*
 * xUnit tests that run EmailService against local netDumbster SMTP servers and inspect what each
 * server received. Join builds an in-memory configuration aimed at a given port and resolves the
 * service from a container. It also returns the configuration root, so a test can change keys and
 * call Reload before the next send. The tests check the From and To headers, the subject, both
 * body parts, a NotSupportedException once SSL is set, and that a send after a port change reaches
 * the new server.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using netDumbster.smtp;
using Xunit;

namespace Platform.Mail.Tests
{
	public class EmailServiceTests
	{
		private static (IConfigurationRoot, IEmailService) Join(int port)
		{
			var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
			{
				["Server"] = "127.0.0.1", ["Port"] = port.ToString(), ["SenderAddress"] = "me@example.org", ["SenderName"] = "Me"
			}).Build();
			var services = new ServiceCollection();
			// Binds the root rather than a section, so the flat keys map onto EmailSettings by
			// name.
			services.Configure<EmailSettings>(config);
			services.AddSingleton<IEmailService, EmailService>();
			return (config, services.BuildServiceProvider().GetRequiredService<IEmailService>());
		}

		[Fact]
		public async Task SendsTextAndHtmlFromSenderToRecipient()
		{
			using var server = SimpleSmtpServer.Start();
			var (config, email) = Join(server.Configuration.Port);
			await email.SendEmailAsync("Ann", "ann@example.com", "Hi", "Hello", "<b>Hello</b>");
			var message = Assert.Single(server.ReceivedEmail);
			Assert.Equal("Me <me@example.org>", message.Headers["From"]);
			Assert.Equal("Ann <ann@example.com>", message.Headers["To"]);
			Assert.Equal("Hi", message.Subject);
			// Expects the text part before the HTML part, with surrounding whitespace trimmed from
			// each.
			Assert.Equal(new[] { "Hello", "<b>Hello</b>" }, message.MessageParts.Select(part => part.BodyData.Trim()));
			config["SSL"] = "true";
			config.Reload();
			await Assert.ThrowsAsync<System.NotSupportedException>(() => email.SendEmailAsync("Ann", "ann@example.com", "Hi", "Hello", null));
		}

		[Fact]
		public async Task NextSendFollowsChangedSettings()
		{
			using var first = SimpleSmtpServer.Start();
			using var second = SimpleSmtpServer.Start();
			var (config, email) = Join(first.Configuration.Port);
			config["Port"] = second.Configuration.Port.ToString();
			config.Reload();
			await email.SendEmailAsync("Ann", "ann@example.com", "Hi", "Hello", null);
			Assert.Single(second.ReceivedEmail);
		}
	}
}
