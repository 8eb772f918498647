using System;
using Xunit;

/// <summary>Reads the console player's output, which prints a screen after every frame that changed it.</summary>
internal static class Screens
{
	/// <summary>The last screen printed in this piece of output (all of it when it printed none).</summary>
	public static string Last(string output)
	{
		int at = output.LastIndexOf("--- screen ---", StringComparison.Ordinal);
		return at < 0 ? output : output.Substring(at);
	}

	/// <summary>The text printed after the last occurrence of marker.</summary>
	public static string After(string output, string marker)
	{
		int at = output.LastIndexOf(marker, StringComparison.Ordinal);
		Assert.True(at >= 0, "missing: " + marker);
		return output.Substring(at);
	}
}
