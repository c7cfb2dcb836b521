// The start: does the engine's part (scenes, frames, input, screen) and reads commands from standard input.
using System;

static class Program
{
	static int Main(string[] args)
	{
		Host.realTime = Array.IndexOf(args, "--fast") < 0;
		Host.Start(Array.IndexOf(args, "--demo") >= 0);
		Console.Write(Host.Show());
		string line;
		while (!Host.finished && (line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected)
				Console.WriteLine("> " + line);
			Console.Write(Host.Execute(line));
		}
		Host.Execute("quit");
		return 0;
	}
}
