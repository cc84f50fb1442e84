// The host's start: runs the app with the phone stand-in and reads typed commands from standard
// input (show, tap TEXT, type NAME TEXT, back, tab TITLE, wait [ms], answer TEXT).
using ZalvaZo.Host;

using var phone = new Phone();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    phone.Run(line);
}
