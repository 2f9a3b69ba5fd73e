/*
 * Holds the SMTP server, sender identity, credentials and SSL flag that EmailService copies into
 * its fields at startup and on each settings change.
 */
namespace Platform.Mail
{
	public class EmailSettings
	{
		public string Domain
		{
			get;
			set;
		}
		public string Server
		{
			get;
			set;
		}
		public int Port
		{
			get;
			set;
		}
		public string SenderAddress
		{
			get;
			set;
		}
		public string SenderName
		{
			get;
			set;
		}
		public string Username
		{
			get;
			set;
		}
		public string Password
		{
			get;
			set;
		}
		public bool SSL
		{
			get;
			set;
		}
	}
}
