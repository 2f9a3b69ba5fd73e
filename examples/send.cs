/*
 * Command-line script that binds the Email section of its arguments to EmailSettings, resolves
 * IEmailService from a container, sends one message from the Name, To, Subject, Text and Html
 * arguments, then prints the recipient.
 */
#:package Microsoft.Extensions.Configuration.CommandLine@10.0.0
#:package Microsoft.Extensions.Options.ConfigurationExtensions@10.0.0
#:package Microsoft.Extensions.DependencyInjection@10.0.0
#:project ../src/Email
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Platform.Mail;

var config = new ConfigurationBuilder().AddCommandLine(args).Build();
var services = new ServiceCollection();
services.Configure<EmailSettings>(config.GetSection("Email"));
services.AddSingleton<IEmailService, EmailService>();
var email = services.BuildServiceProvider().GetRequiredService<IEmailService>();
// Absent arguments reach SendEmailAsync as null, because the configuration indexer returns null
// for missing keys.
await email.SendEmailAsync(config["Name"], config["To"], config["Subject"], config["Text"], config["Html"]);
Console.WriteLine($"Sent to {config["To"]}");
