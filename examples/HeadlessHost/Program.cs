// Starts the stand-in for the app's host (see Host.cs) and feeds it standard input, one command a
// line, until its end.
using HeadlessHost;

var host = new Host();
while (Console.ReadLine() is { } line)
    host.Run(line, Console.Out);
