using System;
using System.IO;
using NARenderer;
using UnityEngine;
using Xunit;

/// <summary>
/// The G purchase and mail dialogs as the game opens them from its menu.
/// </summary>
public class GameDataTests
{
	/// <summary>
	/// Starts the game on fresh data and server state (the store paid when paid), plays the
	/// commands, returns the output.
	/// </summary>
	private static string Play(string commands, bool paid = false)
	{
		Environment.SetEnvironmentVariable("PLAYER_DATA", Path.Combine(Path.GetTempPath(), "gamedata-" + Guid.NewGuid().ToString("N")));
		Environment.SetEnvironmentVariable("http_proxy", GameServer.BannerServer.Start());
		ConsolePlayer.Reset();
		GameServer.Server.Reset();
		Store.Billing.Reset();
		Store.Billing.SetPaid(paid);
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
		Assert.DoesNotContain("ab@x", Screens.After(output, "--- screen ---"));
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
		Assert.Contains("me@example.jp", Screens.After(output, "登録解除"));
		Assert.Contains("* icon_check", Screens.After(output, "登録解除"));
		Assert.Contains("メールアドレスの登録を解除しました。", Screens.After(output, "登録解除"));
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
	public void GDialogPaidPurchaseRaisesTheGOnTheMenu()
	{
		try
		{
			string output = Play(string.Join("\n", "tap btn_silver", "answer yes", "tap btn_silver_waku_02", "answer yes"), true);
			Assert.Contains("* btn_silver \"860\"", Screens.After(output, "> answer yes"));
			Assert.DoesNotContain("Ｇ購入", Screens.After(output, "> answer yes"));
			Assert.Single(Store.Billing.Receipts());
		}
		finally
		{
			Store.Billing.SetPaid(false);
		}
	}
}
