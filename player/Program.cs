using System;

public static class Program
{
	public static int Main(string[] args)
	{
		bool reached = Boot.Run(3000,
			level => Console.WriteLine("level loaded: " + level),
			progress => Console.WriteLine("loading progress: " + Math.Round(progress * 100) + "%"));
		Console.WriteLine(reached ? "reached " + Boot.HubLevel : "did not reach " + Boot.HubLevel);
		return reached ? 0 : 1;
	}
}
