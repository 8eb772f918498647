using System;
using System.Collections.Generic;
using System.IO;
using NARenderer;
using UnityEngine;
using Xunit;

/// <summary>
/// The G purchase and mail dialogs as the game opens them from its menu, and the game server's
/// rules that they and the story and gacha screens rest on, through the game's DataBase.
/// </summary>
public class GameDataTests
{
	/// <summary>
	/// Starts the game on fresh data and server state, plays the commands, returns the output.
	/// </summary>
	private static string Play(string commands)
	{
		Environment.SetEnvironmentVariable("PLAYER_DATA", Path.Combine(Path.GetTempPath(), "gamedata-" + Guid.NewGuid().ToString("N")));
		Environment.SetEnvironmentVariable("http_proxy", GameServer.BannerServer.Start());
		ConsolePlayer.Reset();
		GameServer.Server.Reset();
		Store.Billing.Reset();
		Host.BuildGame();
		StringWriter output = new StringWriter();
		ConsolePlayer.Run(new StringReader(commands), output);
		return output.ToString();
	}

	private static void Access(DataBase.Type type)
	{
		DataBase.Inst().Access(type, true);
		Assert.True(DataBase.Inst().IsDone());
	}

	/// <summary>
	/// The text printed after the last occurrence of marker.
	/// </summary>
	private static string After(string output, string marker)
	{
		int at = output.LastIndexOf(marker, StringComparison.Ordinal);
		Assert.True(at >= 0, "missing: " + marker);
		return output.Substring(at);
	}

	[Fact]
	public void MailDialogRefusesEmptyLongUnprintableWideAndServerRefusedAddresses()
	{
		string output = Play(string.Join("\n",
			"tap btn_s_news",
			"tap btn_dialog_m3", "tap btn_dialog_ok",
			"tap txtbox_btn_m", "keyboard " + new string('a', 250) + "@x.jp", "tap btn_dialog_ok",
			"tap txtbox_btn_m", "keyboard a\u0001b@x.jp", "tap btn_dialog_ok",
			"tap txtbox_btn_m", "keyboard ａ@x.jp", "tap btn_dialog_ok",
			"tap txtbox_btn_m", "keyboard a b@x.jp", "tap btn_dialog_m3", "tap btn_dialog_ok",
			"tap txtbox_btn_m", "keyboard ab@x", "tap btn_dialog_m3", "tap btn_dialog_ok"));
		Assert.Contains("入力フォームにメールアドレスを", output);
		Assert.Contains("入力されたメールアドレスは", output);
		Assert.Equal(3, output.Split("無効な文字列が含まれています。").Length - 1);
		Assert.Contains("メールアドレスの形式が正しくありません。", output);
		Assert.DoesNotContain("ab@x", After(output, "--- screen ---"));
		Access(DataBase.Type.GetAddress);
		Assert.Equal(string.Empty, DataBase.Inst().GetAddress().GetAddress());
	}

	[Fact]
	public void MailDialogRegistersThenUnregisters()
	{
		string output = Play(string.Join("\n",
			"tap btn_s_news",
			"tap txtbox_btn_m", "keyboard me@example.jp", "tap txtbox_btn_c", "tap btn_dialog_m3", "tap btn_dialog_ok",
			"tap btn_s_news", "tap btn_dialog_m3", "tap btn_dialog_ok"));
		Assert.Contains("確認メールをお送りしました", output);
		Assert.Contains("me@example.jp", After(output, "登録解除"));
		Assert.Contains("* icon_check", After(output, "登録解除"));
		Assert.Contains("メールアドレスの登録を解除しました。", After(output, "登録解除"));
		Access(DataBase.Type.GetAddress);
		Assert.Equal(string.Empty, DataBase.Inst().GetAddress().GetAddress());
		Assert.Equal(0, DataBase.Inst().GetAddress().GetMagFlg());
	}

	[Fact]
	public void GDialogShowsServerPricesAndAnswersUnpaid()
	{
		string output = Play(string.Join("\n",
			"tap btn_silver", "answer yes",
			"tap btn_silver_waku_02", "answer no",
			"tap btn_silver_waku_02", "answer yes", "tap btn_dialog_ok"));
		Assert.Contains("¥360", output);
		Assert.Contains("¥4900", output);
		Assert.Contains("通信に失敗しました。", output);
		Assert.Equal(500, DataBase.Inst().User().User().silver);
		Assert.Empty(Store.Billing.Receipts());
	}

	[Fact]
	public void StoryPricesFollowOwnershipAndABuyNeedsTheG()
	{
		GameServer.Server.Reset();
		Access(DataBase.Type.User);
		DataBase.Inst().StoryInfo().Command(0);
		Access(DataBase.Type.StroyPrice);
		StoryInfoInterface info = DataBase.Inst().StoryInfo();
		Assert.Empty(info.StoryInfo("1010").list);
		Assert.Equal(new[] { 1 }, info.StoryInfo("1011").list.ConvertAll(s => s.saletype));
		Assert.Equal(100, info.StoryInfo("1011").list[0].price);
		Assert.Equal(new[] { 1, 2, 4 }, info.StoryInfo("1020").list.ConvertAll(s => s.saletype));

		DataBase.Inst().StoryBuy().Command("1020", 2);
		Access(DataBase.Type.StoryBuy);
		StoryBuyInterface.StoryBuyReturnValue param = DataBase.Inst().StoryBuy().Param();
		Assert.Equal(new[] { 500 - 150, 2, 1, 150 }, new[] { param.silver, param.possessiontype, param.selltype, param.price });
		Assert.Equal(new List<int> { 1 }, param.missionIDList);

		DataBase.Inst().StoryBuy().Command("1030", 1);
		Access(DataBase.Type.StoryBuy);
		Assert.Equal(0, DataBase.Inst().ErrorCode());
		DataBase.Inst().StoryBuy().Command("1040", 1);
		Access(DataBase.Type.StoryBuy);
		Assert.Equal(3, DataBase.Inst().ErrorCode());
		Assert.Equal("Ｇが足りません。", DataBase.Inst().ErrorMsg());
		DataBase.Inst().StoryBuy().Command("1040", 4);
		Access(DataBase.Type.StoryBuy);
		Assert.Equal(1, DataBase.Inst().StoryBuy().Param().possessiontype);
		DataBase.Inst().StoryBuy().Command("1041", 4);
		Access(DataBase.Type.StoryBuy);
		Assert.Equal("物語券がありません。", DataBase.Inst().ErrorMsg());
		Access(DataBase.Type.User);
		Assert.Equal(50, DataBase.Inst().User().User().silver);
	}

	[Fact]
	public void GachaTakesTheCostOfItsSaleType()
	{
		GameServer.Server.Reset();
		Access(DataBase.Type.User);
		UserInfo user = DataBase.Inst().User().User();
		int[] money = { user.silver, user.point, user.ticket };
		int[][] cases = {
			// gacha, sale type, balance it takes (0 G, 1 points, 2 tickets), cost; cost -1: refused
			new[] { 2, 5, 1, 30 },
			new[] { 2, 6, 1, -1 },
			new[] { 1, 2, 0, 100 },
			new[] { 3, 1, 2, 1 },
			new[] { 3, 1, 2, -1 },
			new[] { 3, 0, 0, 0 },
			new[] { 3, 0, 0, -1 },
			new[] { 1, 3, 0, 250 },
			new[] { 1, 2, 0, -1 },
		};
		foreach (int[] c in cases)
		{
			DataBase.Inst().GachaBuy().Command("g0" + c[0], c[1]);
			Access(DataBase.Type.GachaBuy);
			Assert.Equal(c[3] < 0, DataBase.Inst().ErrorCode() != 0);
			if (c[3] < 0) continue;
			money[c[2]] -= c[3];
			// a chapter already owned comes again as 10 points
			money[1] += 10 * DataBase.Inst().GachaBuy().Item().FindAll(i => i.itemtype != 0).Count;
			GachaMoney after = DataBase.Inst().GachaBuy().Money();
			Assert.Equal(money, new[] { after.silver, after.point, after.ticket });
		}
		Access(DataBase.Type.GachaInfo);
		GachaInfo g01 = DataBase.Inst().GachaInfo().GachaInfo()["g01"];
		Assert.Equal(3, g01.posscnt);
		Assert.Equal(0, g01.list[1].enabled);
	}
}
