using System;
using UnityEngine;

/// <summary>
/// The host's part: builds the objects that the engine's scene would hold, then runs the console
/// player. "hsp" starts the platform SDK example, "game" the game.
/// </summary>
public static partial class Host
{
    /// <summary>The "HSPExample" object with its screens in menu order; only the main menu starts enabled.</summary>
    public static GameObject BuildHsp()
    {
        GameObject go = new GameObject("HSPExample");
        go.AddComponent<HSPExample>();
        Type[] screens = { typeof(CoreExample), typeof(ProfileExample), typeof(AmigoExample), typeof(RankingExample),
            typeof(PurchaseExample), typeof(CGPExample), typeof(SocialServiceExample), typeof(UiViewExample),
            typeof(CoinForJPExample), typeof(UtilExample) };
        foreach (Type t in screens) ((MonoBehaviour)go.AddComponent(t)).enabled = false;
        return go;
    }

    public static int Main(string[] args)
    {
        string which = args.Length > 0 ? args[0] : "";
        if (which == "hsp") BuildHsp();
        else if (which == "game") BuildGame();
        else
        {
            Console.Error.WriteLine("usage: example hsp|game");
            return 2;
        }
        ConsolePlayer.Run(Console.In, Console.Out);
        return 0;
    }
}
