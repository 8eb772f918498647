using System;

/// <summary>Reads the console player's output, which prints a screen after every frame that changed it.</summary>
internal static class Screens
{
	/// <summary>The last screen printed in this piece of output (all of it when it printed none).</summary>
	public static string Last(string output)
	{
		int at = output.LastIndexOf("--- screen ---", StringComparison.Ordinal);
		return at < 0 ? output : output.Substring(at);
	}
}
