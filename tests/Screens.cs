using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Reads the console player's output, which prints a screen after every frame that changed it; starts the game.</summary>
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

	/// <summary>Starts the game on fresh data and server state, plays the commands (one a line), returns the output.</summary>
	public static string PlayGame(params string[] commands)
	{
		return PlayGame(new StringReader(string.Join("\n", commands)));
	}

	/// <summary>The same with the store set paid, the test's own call, so that G can be bought.</summary>
	public static string PlayPaidGame(params string[] commands)
	{
		return PlayGame(new StringReader(string.Join("\n", commands)), () => Store.Billing.SetPaid(true));
	}

	/// <summary>
	/// Starts the game as the program joins it, on fresh data, server and store state (unpaid), with
	/// http_proxy at the banner server; before runs just ahead of the start (a test's own settings).
	/// </summary>
	public static string PlayGame(TextReader commands, Action before = null)
	{
		Environment.SetEnvironmentVariable("PLAYER_DATA", Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N")));
		Environment.SetEnvironmentVariable("http_proxy", GameServer.BannerServer.Start());
		ConsolePlayer.Reset();
		GameServer.Server.Reset();
		Store.Billing.Reset();
		if (before != null) before();
		Host.BuildGame();
		StringWriter output = new StringWriter();
		ConsolePlayer.Run(commands, output);
		return output.ToString();
	}
}
