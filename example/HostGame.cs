using System;
using UnityEngine;

public static partial class Host
{
    /// <summary>
    /// The game's scene: one object with the game's start. When http_proxy is not set, the game
    /// server stand-in's banner server is started and http_proxy points at it, so the banner
    /// download of the start reaches it.
    /// </summary>
    public static GameObject BuildGame()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")))
        {
            Environment.SetEnvironmentVariable("http_proxy", GameServer.BannerServer.Start());
        }
        GameObject game = new GameObject("Game");
        game.AddComponent<MilaLia.GameMain>();
        return game;
    }
}
