/*
 * Plays the whole game through the Screens helpers. PlayGame or PlayPaidGame starts it, runs the
 * given commands and returns everything printed, and Screen cuts that output at the prompts to get
 * what one command showed. A test can pass a setup action, which runs before the game starts, and
 * a Commands reader whose callback changes proxies or master data at the moment a command is read.
 * After playing, tests also check the state the game left in the DataBase and NAFileSave
 * singletons and the banner server's request count.
 */
using System;
using System.IO;
using MilaLia;
using NARenderer;
using UnityEngine;
using Xunit;

/// <summary>
/// The game from its start as the program joins it (Host.BuildGame), driven through the player:
/// the start, story select, story explanation and reader, the mini collection gacha, its list and the collection.
/// </summary>
public class GameTests
{
	/// <summary>Commands that call onLine with each line as the player reads it.</summary>
	private class Commands : StringReader
	{
		/// <summary>
		/// Called with every line read, including the null StringReader returns at the end of
		/// input.
		/// </summary>
		private Action<string> m_onLine;
		public Commands(string text, Action<string> onLine) : base(text) { m_onLine = onLine; }
		public override string ReadLine()
		{
			string line = base.ReadLine();
			// The callback runs before the line is returned, so any change it makes is already in
			// place when the player acts on that command.
			m_onLine(line);
			return line;
		}
	}

	/// <summary>The last screen that command index (from 0) printed (all it printed when the screen did not change).</summary>
	private static string Screen(string output, int index)
	{
		// Part 0 is what was printed before the first prompt, hence index + 1.
		return Screens.Last(output.Split("\n> ")[index + 1]);
	}

	[Fact]
	public void StartSignsInLoadsTheDataAndBannersAndShowsTheMenu()
	{
		// Read before the start, so the difference below counts only this start's banner requests.
		int requests = GameServer.BannerServer.Requests;
		string output = Screens.PlayGame("screen");
		Assert.Contains("* btn_silver \"0\"", Screen(output, 0));
		// 画面のないボタンと決めるもののない新着マークは出ない
		Assert.DoesNotContain("* btn_title", Screen(output, 0));
		Assert.DoesNotContain("* ui_new_", Screen(output, 0));
		Assert.True(CommonBanner.Ins().EndFlg());
		Assert.False(CommonBanner.Ins().ErrorFlg());
		int banners = DataBase.Inst().Master().Banner().Count;
		// There are more than three banners, so the one-request-each check covers several of them.
		Assert.True(banners > 3);
		// バナーは一枚につき一度だけ取りに行く
		Assert.Equal(banners, GameServer.BannerServer.Requests - requests);
		// The last banner's material has a texture, showing the loading reached the end of the
		// list.
		Assert.True(CommonBanner.Ins().GetMaterial(banners - 1).mainTexture.width > 0);
		// The start records the signed-in member's number as the previous member number.
		Assert.Equal(NAHsp.GetMemberNo(), GameState.GetBeforeSno());
	}

	[Fact]
	public void StartShowsTheBannerErrorAndItsOkRetries()
	{
		// The returned address becomes the proxy for the retry.
		string banner = GameServer.BannerServer.Start();
		string output = Screens.PlayGame(new Commands("screen\ntap btn_dialog_ok\nscreen\n", line =>
		{
			if (line == "tap btn_dialog_ok") Environment.SetEnvironmentVariable("http_proxy", banner);
		}), () => Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1"));
		string error = HKADefine.GetErrorWindowMessage(HKADefine.emErrorType.NetTexture, HKADefine.emErrorProcType.Loading, SceneMng.emSceneNo.AppInit);
		// The screen prints the message's newlines as \n, so they are escaped before comparing.
		Assert.Contains(error.Replace("\n", "\\n"), Screen(output, 0));
		Assert.DoesNotContain("btn_main", Screen(output, 0));
		// After the retry the menu appears and the error is gone.
		Assert.Contains("* btn_main", Screen(output, 2));
		Assert.DoesNotContain("Error Code", Screen(output, 2));
	}

	[Fact]
	public void StartClearsTheSaveDataWhenTheAccountChanged()
	{
		// The setup saves a main story entry and raises the delete flag before the game starts.
		string output = Screens.PlayGame(new StringReader("screen"), () =>
		{
			NAFileSave.Inst().Menu().mainStory.Add(0, false);
			NAFileSave.Inst().FileSave(NAFileSave.Type.MainStory);
			GameState.SetAllDeleteFlag(true);
		});
		Assert.Contains("* btn_main", Screen(output, 0));
		// The start deleted the saved entry and lowered the flag again.
		Assert.Empty(NAFileSave.Inst().Menu().mainStory);
		Assert.False(GameState.GetAllDeleteFlag());
	}

	[Fact]
	public void StorySelectPagesRightAndLeftAndANewMarkClearsOnceTheStoryIsOpened()
	{
		string output = Screens.PlayGame("tap btn_main", "tap arr_right", "tap btn_chara_00", "tap btn_back", "tap arr_left");
		Assert.Contains("* txtbox_pagea \"1/2\"", Screen(output, 0));
		// Page one marks the right arrow new because page two holds new stories.
		Assert.Contains("* ui_new_right", Screen(output, 0));
		string page2 = Screen(output, 1);
		Assert.Contains("* txtbox_pagea \"2/2\"", page2);
		Assert.Contains("* ui_new_00", page2);
		Assert.Contains("* ui_new_01", page2);
		Assert.Contains("* txtbox_title \"三人 本編前編\"", Screen(output, 2));
		// Back from the opened story, only its mark (00) has cleared; 01 is still new.
		string back = Screen(output, 3);
		Assert.Contains("* txtbox_pagea \"2/2\"", back);
		Assert.DoesNotContain("* ui_new_00", back);
		Assert.Contains("* ui_new_01", back);
		Assert.Contains("* txtbox_pagea \"1/2\"", Screen(output, 4));
	}

	[Fact]
	public void ExplanationShortOfGBuysGInTheGDialogThenTheStoryWithItAndShowsTheMissionReward()
	{
		// Index 2 tries to buy and index 3 shows the shortage; 4 and 5 buy G; 6 and 7 buy the
		// story; 8 closes the reward dialog.
		string output = Screens.PlayPaidGame("tap btn_main", "tap btn_chara_02", "tap btn_common_03_l", "answer yes",
			"tap btn_silver_waku_02", "answer yes", "tap btn_common_03_l", "tap btn_dialog_yes", "tap btn_dialog_01");
		Assert.Contains("Ｇが不足しています。", Screen(output, 3));
		Assert.Contains("* btn_silver \"360\"", Screen(output, 5));
		string bought = Screen(output, 7);
		// G falls from 360 to 60, so the story cost 300.
		Assert.Contains("* btn_silver \"60\"", bought);
		Assert.Contains("* txt_area \"ミッション達成\\nはじめてのストーリー購入\\n報酬：ポイント10\"", bought);
		Assert.Contains("* btn_start_01", Screen(output, 8));
		Assert.DoesNotContain("* btn_dialog_01", Screen(output, 8));
		// Bought with G, story 1020 has the VoiceOn possession type.
		Assert.Equal((int)COMMDefine.StoryPurchase.VoiceOn, DataBase.Inst().StoryInfo().StoryInfo("1020").possessiontype);
	}

	[Fact]
	public void ExplanationTicketReadDownloadsAndReadsThroughThePartsAndChaptersWithItsLog()
	{
		// Index 2 picks the ticket, 3 confirms the download, 4 to 7 tap through the text, 8 opens
		// the log, and 9 and 10 close it and go back.
		string output = Screens.PlayGame("tap btn_main", "tap btn_chara_00", "tap btn_ticket_01", "tap btn_ok",
			"tap ui_bg", "tap ui_bg", "tap ui_bg", "tap ui_bg", "tap btn_record", "tap btn_dialog_m0", "tap btn_back");
		Assert.Contains("物語券：1枚", Screen(output, 1));
		Assert.Contains("* btn_ok", Screen(output, 2));
		Assert.Contains("* msg \"YMTHON 第1話 パート1 その1\"", Screen(output, 3));
		Assert.DoesNotContain("btn_setting", Screen(output, 3));
		// Four taps take the reader from chapter 1 into chapter 2, whose line the log then shows.
		Assert.Contains("* msg \"YMTHON 第2話 パート1 その1\"", Screen(output, 7));
		Assert.Contains("* text \"YMTHON 第2話 パート1 その1\"", Screen(output, 8));
		Assert.Contains("* txtbox_title \"大和 本編前編\"", Screen(output, 10));
		// Reading by ticket leaves tryalcnt at 0 and the possession type at TicketOn.
		Assert.Equal(0, DataBase.Inst().User().User().tryalcnt);
		Assert.Equal((int)COMMDefine.StoryPurchase.TicketOn, DataBase.Inst().StoryInfo().StoryInfo("1010").possessiontype);
	}

	[Fact]
	public void ExplanationStartDownloadsTheVoiceSavesContinuesAndFinishesTheStory()
	{
		// 番外編のあやかし通信は売り物でないので無料
		string output = Screens.PlayGame("tap btn_another", "tap btn_chara_02", "tap btn_start_01", "tap btn_ok", "tap ui_bg",
			"tap btn_save", "tap btn_end", "tap btn_next_01", "tap ui_bg", "tap ui_bg", "tap ui_bg", "tap ui_bg");
		Assert.Contains("* msg \"GRPEPL 第1話 パート1 その2\"", Screen(output, 4));
		// The download writes the voice file under persistentDataPath.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "sound/voice/GRP/EPL/vo_GRP_4030.wav")));
		// 続きから: 保存したパート1の頭から
		Assert.Contains("* msg \"GRPEPL 第1話 パート1 その1\"", Screen(output, 7));
		// Four taps after continuing reach part 2.
		Assert.Contains("* msg \"GRPEPL 第1話 パート2 その2\"", Screen(output, 10));
		string finished = Screen(output, 11);
		Assert.Contains("* txtbox_title \"あやかし通信\"", finished);
		Assert.Contains("* btn_end_01", finished);
		// Reaching the end marks 4030 as finished in the save.
		Assert.True(NAFileSave.Inst().isStoryFinish("4030"));
	}

	[Fact]
	public void GachaFreeDrawOnceADayAndTicketDrawThenTheirShortages()
	{
		// Index 2 offers the free draw and 3 draws; 4 goes back to the list; 5 tries again and 6
		// closes the refusal; 7 and 8 draw with the ticket; 10 tries the ticket again.
		string output = Screens.PlayGame("tap btn_shop1", "tap btn_banner_03", "tap btn_01", "tap btn_dialog_yes", "tap btn_back",
			"tap btn_01", "tap btn_dialog_ok", "tap btn_02", "tap btn_dialog_yes", "tap btn_back", "tap btn_02");
		Assert.Contains("無料で\\nミニコレ 夕風と木枯", Screen(output, 2));
		Assert.Contains("* btn_g_01_01 \"ミニコレ 夕風と木枯", Screen(output, 3));
		// The list counts one piece of three as got.
		Assert.Contains("* txtarea_get \"1 / 3\"", Screen(output, 4));
		Assert.Contains("1日1回しか購入できません。", Screen(output, 5));
		Assert.Contains("ボイコレ無料券を1枚消費して", Screen(output, 7));
		Assert.Contains("* btn_g_01_01", Screen(output, 8));
		// The second ticket draw ends in the age alert, and the ticket count is 0 afterwards.
		Assert.Contains("Alert \"Age requirement\"", Screen(output, 10));
		Assert.Equal(0, DataBase.Inst().User().User().ticket);
		// The free draw leaves its time in the save.
		Assert.False(string.IsNullOrEmpty(NAFileSave.Inst().GachaTime()));
	}

	[Fact]
	public void GachaGAndPointDrawsShowTheirResultsUntilThePointsRunShort()
	{
		// Index 3 shows the shortage, 4 and 5 buy G, 7 draws, 9 moves to the next gacha, 11 draws
		// again, and 13 finds the points short.
		string output = Screens.PlayPaidGame("tap btn_shop1", "tap btn_banner_01", "tap btn_01", "answer yes",
			"tap btn_silver_waku_01", "answer yes", "tap btn_01", "tap btn_dialog_yes", "tap btn_back",
			"tap arr_right", "tap btn_01", "tap btn_dialog_yes", "tap btn_back", "tap btn_01");
		Assert.Contains("Ｇが不足しています。", Screen(output, 3));
		Assert.Contains("* btn_silver \"120\"", Screen(output, 5));
		string result = Screen(output, 7);
		Assert.Contains("* txtbox_title \"ミニコレ 大和\"", result);
		// G falls from 120 to 20, so the draw cost 100.
		Assert.Contains("* btn_silver \"20\"", result);
		Assert.Contains("* btn_g_01_01 \"ミニコレ 大和", result);
		Assert.Contains("* txtarea_title \"ミニコレ 大和\"", Screen(output, 8));
		Assert.Contains("* txtarea_title \"ミニコレ 成鏡と蔵王\"", Screen(output, 9));
		Assert.Contains("* btn_g_01_01 \"ミニコレ 成鏡と蔵王", Screen(output, 11));
		Assert.Contains("ポイントが足りません", Screen(output, 13));
	}

	[Fact]
	public void GachaTopPagesAndABannerThatIsNotAPageSwitchOpensTheGachaItNamesFetchingItWhenMissing()
	{
		int taps = 0;
		string output = Screens.PlayGame(new Commands("tap btn_shop1\ntap arr_right\ntap btn_banner_01\ntap banner\ntap banner\n", line =>
		{
			// Lines other than "tap banner" return without counting, and the first banner tap only
			// counts, so the change below happens when the second banner tap is read.
			if (line != "tap banner" || taps++ == 0) return;
			BannerMst banner = DataBase.Inst().Master().Banner().Find(b => b.id == "g02");
			// Banner g02 gets transitionno 2 and its gacha info is removed, so opening it must
			// fetch that info again.
			banner.transitionno = 2;
			DataBase.Inst().GachaInfo().GachaInfo().Remove(banner.extraprm);
		}));
		Assert.Contains("* txtbox_pagea \"2/2\"", Screen(output, 1));
		Assert.Contains("* btn_banner_01 \"ミニコレ あやかし\"", Screen(output, 1));
		Assert.Contains("* txtarea_title \"ミニコレ 成鏡と蔵王\"", Screen(output, 3));
		Assert.Contains("* txtarea_title \"ミニコレ 夕風と木枯\"", Screen(output, 4));
		// The fetch put the info back.
		Assert.True(DataBase.Inst().GachaInfo().GachaInfo().ContainsKey("g03"));
	}

	[Fact]
	public void AGachaBannerThatSwitchesThePageSellsTheGachaOfThatPage()
	{
		// G is bought from the top first, so the draw at the end can be paid.
		string output = Screens.PlayPaidGame("tap btn_silver", "answer yes", "tap btn_silver_waku_01", "answer yes",
			"tap btn_shop1", "tap btn_banner_04", "tap banner", "tap btn_01", "tap btn_dialog_yes");
		// Banner 04's tap switches to the page of ミニコレ あやかし, whose draw follows.
		Assert.Contains("* txtarea_title \"ミニコレ あやかし\"", Screen(output, 6));
		Assert.Contains("* btn_g_01_01 \"ミニコレ あやかし", Screen(output, 8));
	}

	[Fact]
	public void GachaListMarksTheGachasNotOpenedYetNewAndKeepsTheOpenedOnesAcrossARestart()
	{
		string output = Screens.PlayGame("tap btn_shop1", "tap btn_banner_01", "tap arr_right", "tap btn_back", "tap arr_right", "tap btn_banner_01");
		string list = Screen(output, 0);
		Assert.Contains("* ui_new_00", list);
		Assert.Contains("* ui_new_03", list);
		Assert.Contains("* ui_new_right", list);
		// 開いた大和と、そこからページを送った成鏡と蔵王は New でなくなる
		string back = Screen(output, 3);
		Assert.DoesNotContain("* ui_new_00", back);
		Assert.DoesNotContain("* ui_new_01", back);
		Assert.Contains("* ui_new_02", back);
		// Paging right shows that page's first gacha as new and marks the left arrow.
		Assert.Contains("* ui_new_00", Screen(output, 4));
		Assert.Contains("* ui_new_left", Screen(output, 4));
		// This is the first run's data path. The second run gets its own path, and its setup moves
		// the saved folder across, so only saved state carries over.
		string data = Application.persistentDataPath;
		string restarted = Screens.PlayGame(new StringReader("tap btn_shop1\ntap arr_right"), () =>
			Directory.Move(Path.Combine(data, "save"), Path.Combine(Application.persistentDataPath, "save")));
		Assert.DoesNotContain("* ui_new_00", Screen(restarted, 0));
		Assert.DoesNotContain("* ui_new_01", Screen(restarted, 0));
		Assert.Contains("* ui_new_02", Screen(restarted, 0));
		Assert.DoesNotContain("* ui_new_00", Screen(restarted, 1));
		Assert.Contains("* ui_new_left", Screen(restarted, 1));
	}

	[Fact]
	public void CollectionListsTheChapterOfTheFreeDraw()
	{
		string output = Screens.PlayGame("tap btn_shop1", "tap btn_banner_03", "tap btn_01", "tap btn_dialog_yes", "tap btn_menu", "tap btn__s_collection");
		// The collection lists chapter 1 of the collection won by the free draw.
		Assert.Contains("* txtbox_01 \"ミニコレ 夕風と木枯　第1話\"", Screen(output, 5));
	}
}
