namespace Platform.Mail
{
	public class EmailSettings
	{
		public string Domain
		{
			get;
		}
		public string Server
		{
			get;
		}
		public int Port
		{
			get;
		}
		public string SenderAddress
		{
			get;
		}
		public string SenderName
		{
			get;
		}
		public string Username
		{
			get;
		}
		public string Password
		{
			get;
		}
		public bool SSL
		{
			get;
		}
	}
}
