// Stand-in for the Google Analytics plug-in (not the plug-in): prints what it is asked to log.
using System;

public static class GoogleAnalytics
{
	public static void LogEvent(string category, string action, string label)
	{
		Console.WriteLine("GoogleAnalytics: event " + category + " / " + action + " / " + label);
	}

	public static void LogScreen(string screen)
	{
		Console.WriteLine("GoogleAnalytics: screen " + screen);
	}
}
