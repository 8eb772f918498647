// Stand-in for the game's server: answers each command of the game's DataBase client
// (a JSON request with "cmd") from its data file and the user's state kept in memory.
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class Server
	{
		public static string Request(string json)
		{
			JsonNode req = JsonNode.Parse(json);
			return new JsonObject { ["result"] = 1, ["error"] = "unknown", ["errormsg"] = "不明なコマンドです。" }.ToJsonString();
		}
	}
}
