/*
 * Sends one email to a named recipient with both text and HTML bodies.
 */
using System.Threading.Tasks;

namespace Platform.Mail
{
	public interface IEmailService
	{
		Task SendEmailAsync(string username, string email, string subject, string message, string html);
	}
}
