using System;
using System.Collections;
using System.IO;
using System.Reflection;
using NARenderer;
using UnityEngine;
using Xunit;

/// <summary>
/// The G purchase and mail dialogs as the game opens them from its menu.
/// </summary>
public class GameDataTests
{
	/// <summary>
	/// IsDone is asserted right after the call, so the request must complete inside Access; tests
	/// read DataBase results only after this.
	/// </summary>
	private static void Access(DataBase.Type type)
	{
		DataBase.Inst().Access(type, true);
		Assert.True(DataBase.Inst().IsDone());
	}

	[Fact]
	public void MailDialogRefusesEmptyLongUnprintableWideAndServerRefusedAddresses()
	{
		// The run submits an empty box, 250 letters plus "@x.jp", an address with a control
		// character, one with a full-width letter, one with a space, then "ab@x"; the later taps
		// of btn_dialog_m3 come before the last two submits.
		string output = Screens.PlayGame("tap btn_s_news",
			"tap btn_dialog_m3", "tap btn_dialog_ok",
			"tap txtbox_btn_m", "keyboard " + new string('a', 250) + "@x.jp", "tap btn_dialog_ok",
			"tap txtbox_btn_m", "keyboard a\u0001b@x.jp", "tap btn_dialog_ok",
			"tap txtbox_btn_m", "keyboard ａ@x.jp", "tap btn_dialog_ok",
			"tap txtbox_btn_m", "keyboard a b@x.jp", "tap btn_dialog_m3", "tap btn_dialog_ok",
			"tap txtbox_btn_m", "keyboard ab@x", "tap btn_dialog_m3", "tap btn_dialog_ok");
		Assert.Contains("入力フォームにメールアドレスを", output);
		Assert.Contains("入力されたメールアドレスは", output);
		// Split gives one more piece than there are matches, so three occurrences of the
		// invalid-character message yield four pieces, and four minus one is three.
		Assert.Equal(3, output.Split("無効な文字列が含まれています。").Length - 1);
		Assert.Contains("メールアドレスの形式が正しくありません。", output);
		Assert.DoesNotContain("ab@x", Screens.After(output, "--- screen ---"));
		// After every refused attempt, the stored address must still be empty.
		Access(DataBase.Type.GetAddress);
		Assert.Equal(string.Empty, DataBase.Inst().GetAddress().GetAddress());
	}

	[Fact]
	public void MailDialogRegistersThenUnregisters()
	{
		string output = Screens.PlayGame("tap btn_s_news",
			"tap txtbox_btn_m", "keyboard me@example.jp", "tap txtbox_btn_c", "tap btn_dialog_m3", "tap btn_dialog_ok",
			"tap btn_s_news", "tap btn_dialog_m3", "tap btn_dialog_ok");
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
		// The first "answer no" declines one purchase; the next one, answered yes in this unpaid
		// run, must end in the communication-failure message, with the G count 0 on the menu and
		// in DataBase.
		string output = Screens.PlayGame("tap btn_silver", "answer yes",
			"tap btn_silver_waku_02", "answer no",
			"tap btn_silver_waku_02", "answer yes", "tap btn_dialog_ok");
		Assert.Contains("¥360", output);
		Assert.Contains("¥4900", output);
		Assert.Contains("通信に失敗しました。", output);
		Assert.Contains("* btn_silver \"0\"", Screens.After(output, "> tap btn_dialog_ok"));
		Access(DataBase.Type.User);
		Assert.Equal(0, DataBase.Inst().User().User().silver);
	}

	[Fact]
	public void GDialogOffersOnlyTheProductsTheServerSells()
	{
		string output = Screens.PlayGame(new StringReader("tap btn_silver\nanswer yes\ntap btn_silver_waku_05\nscreen"), () =>
		{
			// サーバーが売る商品は四つ
			GameServer.Server.Request("{\"cmd\":\"Master\"}");
			// The server's s_data is private, so reflection reaches its product list; RemoveAt(4)
			// drops the fifth entry, the one behind btn_silver_waku_05 and txtarea_price_05, while
			// txtarea_price_04 must still show its price.
			object data = typeof(GameServer.Server).GetField("s_data", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			((IList)data.GetType().GetField("product").GetValue(data)).RemoveAt(4);
		});
		string dialog = Screens.After(output, "> screen");
		Assert.Contains("* txtarea_price_04 \"¥1960\"", dialog);
		Assert.DoesNotContain("btn_silver_waku_05", dialog);
		Assert.DoesNotContain("txtarea_price_05", dialog);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void GDialogPaidPurchaseRaisesTheGOnTheMenuAndOnTheServer()
	{
		// In the paid run the same taps must succeed: after the last yes the menu's G button reads
		// 360, the purchase dialog's title is gone, and DataBase reports 360.
		string output = Screens.PlayPaidGame("tap btn_silver", "answer yes", "tap btn_silver_waku_02", "answer yes");
		Assert.Contains("* btn_silver \"360\"", Screens.After(output, "> answer yes"));
		Assert.DoesNotContain("Ｇ購入", Screens.After(output, "> answer yes"));
		Access(DataBase.Type.User);
		Assert.Equal(360, DataBase.Inst().User().User().silver);
	}
}
