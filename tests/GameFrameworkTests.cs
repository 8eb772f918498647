/*
 * Checks the framework pieces the game's screens build on, partly by direct calls and partly
 * through ConsolePlayer. The player's frames reach the code under test only through a Driver
 * component, which calls a chosen step on each Update. NewData and UseData point the PLAYER_DATA
 * variable at a directory and reset the player, so singletons such as NAFileSave.Inst() see that
 * directory's files. LogSlots stacks a CommonDialog over a TextLogDialog, runs typed commands and
 * reduces each "screen" print to the texts of the three slots.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MilaLia;
using NARenderer;
using UnityEngine;
using Xunit;

/// <summary>
/// The game framework's rules that the screens rest on: the hit test and dialogs above scenes, the
/// scene load steps, the banner loader, the save files, the script name lookups, the error texts.
/// </summary>
public class GameFrameworkTests
{
	/// <summary>Runs step every frame, as the game's start runs its scene.</summary>
	private class Driver : MonoBehaviour
	{
		/// <summary>
		/// Update calls this with no check, so it must be assigned right after AddComponent, before
		/// the player runs a frame.
		/// </summary>
		public Action step;
		void Update() { step(); }
	}

	/// <summary>A scene that notes each call of the scene manager.</summary>
	private class StepScene : Scene
	{
		/// <summary>
		/// Shared with the test, which reads the recorded call names after driving the SceneMng.
		/// </summary>
		private List<string> m_calls;
		/// <summary>
		/// Total number of Load steps the scene asks for; IsDone compares against it.
		/// </summary>
		private int m_steps;
		public StepScene(SceneMng scene, List<string> calls, int steps) { m_scene = scene; m_calls = calls; m_steps = steps; }
		public override void Load(byte count) { m_calls.Add("Load" + count); }
		public override bool IsDone(byte count)
		{
			// Asks for one more load while count + 1 < m_steps. With 3 steps, IsDone(0) and
			// IsDone(1) ask again and IsDone(2) does not, which gives Load0, Load1, Load2 and then
			// Init with a load count of 3.
			if (count + 1 < m_steps) m_scene.OneMoreLoad();
			return true;
		}
		/// <summary>
		/// Records the load count the manager reached, so the test can check it equals the number
		/// of Load calls.
		/// </summary>
		public override void Init() { m_calls.Add("Init" + m_scene.GetLoadCount()); }
		public override void Proc() { m_calls.Add("Proc"); }
		public override void Release() { m_calls.Add("Release"); }
	}

	private static string NewData()
	{
		// A new Guid per call keeps each test's save files apart from every other run's.
		string dir = Path.Combine(Path.GetTempPath(), "framework-" + Guid.NewGuid().ToString("N"));
		UseData(dir);
		return dir;
	}

	private static void UseData(string dir)
	{
		// Together with the reset below, this is how the save test switches back to an earlier
		// directory and finds its files again.
		Environment.SetEnvironmentVariable("PLAYER_DATA", dir);
		ConsolePlayer.Reset();
	}

	/// <summary>The texts of the log dialog's three slots (top to bottom) after each `screen` command.</summary>
	private static List<string> LogSlots(int lines, string commands)
	{
		// A fresh directory, so the log holds only the lines added below.
		NewData();
		// The log belongs to the loaded script's save, so a script is loaded before L0 to L{lines
		// - 1} are added.
		NAFileSave.Inst().ScriptLoad("story");
		for (int i = 0; i < lines; i++) NAFileSave.Inst().ScriptSave().log.Add("L" + i);
		TextLogDialog log = new TextLogDialog();
		// Runs the dialog's single load step (count 0) before opening it.
		log.Load(0);
		log.IsDone(0);
		log.Open();
		// An OK dialog stacked above the log: until its OK is tapped, taps on the log's buttons
		// must not page it.
		CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Small);
		new GameObject("driver").AddComponent<Driver>().step = () =>
		{
			// Each frame both dialogs process input, and the common dialog is closed once it has
			// any result, which frees the log below it.
			log.Proc();
			CommonDialog.Inst().Proc();
			if (CommonDialog.Inst().Result != DialogBase.emResult.None) CommonDialog.Inst().Close();
		};
		StringWriter output = new StringWriter();
		ConsolePlayer.Run(new StringReader(commands), output);
		// Parts are cut at the "> " prompt and only those of "screen" commands are kept. A line
		// such as * text "L2" (11 characters) gives Substring(8, 2) = L2, a bare "* text" gives an
		// empty slot, and the three slots are joined with |.
		return output.ToString().Split("\n> ").Where(part => part.StartsWith("screen\n")).Select(screen => string.Join("|",
			screen.Split('\n').Where(line => line.StartsWith("* text")).Select(line => line.Length > 7 ? line.Substring(8, line.Length - 9) : ""))).ToList();
	}

	[Fact]
	public void TextLogDialogPagesTheSavedLogToBothEndsOnceTheDialogAboveIsClosed()
	{
		// With no lines every slot is empty; a single line sits in the middle slot.
		Assert.Equal(new[] { "||", "||" }, LogSlots(0, "tap btn_dialog_ok\nscreen\ntap ui_txt_01\nscreen\n"));
		Assert.Equal(new[] { "|L0|", "|L0|" }, LogSlots(1, "tap btn_dialog_ok\nscreen\ntap ui_txt_01\nscreen\n"));
		string back = "tap ui_txt_01\nscreen\n", forward = "tap ui_txt_03\nscreen\n";
		// Four lines open on the newest page, L2 and L3, with the bottom slot empty. The tap
		// before OK and the forward tap right after it change nothing. Each back tap then moves
		// one line until |L0|L1 stops it, and three forward taps return to L2|L3|.
		Assert.Equal(new[] { "L2|L3|", "L2|L3|", "L2|L3|", "L1|L2|L3", "L0|L1|L2", "|L0|L1", "|L0|L1", "L0|L1|L2", "L1|L2|L3", "L2|L3|" },
			LogSlots(4, back + "tap btn_dialog_ok\nscreen\n" + forward + back + back + back + back + forward + forward + forward));
	}

	[Fact]
	public void HiddenButtonTakesNoTapOnItsRect()
	{
		NewData();
		List<int> pressed = new List<int>();
		NALayOut layout = new NALayOut();
		// The callback records the var int of each pressed button; for button 8 the test expects
		// 8.
		layout.FileLoad("ui/dialog/dialog_mail", button => pressed.Add(button.GetVarInt()), false);
		layout.GetButton(8).Visible(false);
		GameObject probe = new GameObject("probe");
		probe.AddComponent<MeshRenderer>();
		// The tap is aimed at a separate probe placed where button 8's mesh is, so any press can
		// only come from the layout's hit test at that position.
		probe.transform.position = layout.GetMesh(8).gameObject.transform.position;
		// Taps are turned into presses inside layout.Proc, so it runs every frame.
		new GameObject("driver").AddComponent<Driver>().step = layout.Proc;
		ConsolePlayer.Run(new StringReader("tap probe\n"), new StringWriter());
		Assert.Empty(pressed);
		// Showing the button again lets the same tap reach it.
		layout.GetButton(8).Visible(true);
		ConsolePlayer.Run(new StringReader("tap probe\n"), new StringWriter());
		Assert.Equal(new[] { 8 }, pressed);
	}

	[Fact]
	public void SceneMngLoadsStepByStepThenInitsAndReleasesOnChange()
	{
		SceneMng mng = new SceneMng();
		List<string> first = new List<string>(), second = new List<string>();
		mng.ChangeScene(new StepScene(mng, first, 3));
		mng.Proc();
		mng.Proc();
		// By now the first scene has loaded three steps, inited and run once. Changing scenes does
		// not release it yet, as the next assertion shows.
		mng.ChangeScene(new StepScene(mng, second, 1));
		Assert.Equal(new[] { "Load0", "Load1", "Load2", "Init3", "Proc" }, first);
		// These two frames release the first scene and run the whole start of the second.
		mng.Proc();
		mng.Proc();
		Assert.Equal("Release", first.Last());
		Assert.Equal(new[] { "Load0", "Init1", "Proc" }, second);

		NewData();
		mng.Fade.FadeOut(0);
		// After FadeOut(0), EndFlg is true before each of the Fade.FRAMES frames and turns false
		// only once all of them have run.
		for (int i = 0; i < Fade.FRAMES; i++)
		{
			Assert.True(mng.Fade.EndFlg());
			mng.Proc();
		}
		Assert.False(mng.Fade.EndFlg());
	}

	[Fact]
	public void BannerLoaderEndsAtOnceWhenTheMasterHasNoBanner()
	{
		// With the master's banner list emptied, one Load and one Proc are enough for the loader
		// to end without an error.
		DataBase.Inst().Master().Banner().Clear();
		CommonBanner.Ins().Clear();
		CommonBanner.Ins().Load();
		CommonBanner.Ins().Proc();
		Assert.True(CommonBanner.Ins().EndFlg());
		Assert.False(CommonBanner.Ins().ErrorFlg());
	}

	[Fact]
	public void SaveDataComesBackFromItsFiles()
	{
		string dir = NewData();
		NAFileSave save = NAFileSave.Inst();
		// Only the MainStory type is written here; the extra entry added next is never saved and
		// must be gone after the reload.
		save.Menu().mainStory.Add(3, false);
		save.FileSave(NAFileSave.Type.MainStory);
		save.Menu().extra.Add(1, false);
		// Script fields belong to the loaded script, so s1 is loaded before they are set and saved
		// under SCRIPT.
		save.ScriptLoad("s1");
		save.ScriptSave().scriptData.flg = 0;
		save.ScriptSave().scriptData.finish = true;
		save.ScriptSave().scriptData.No = 3;
		save.ScriptSave().scriptData.Part = 2;
		save.ScriptSave().log.Add("a");
		save.ScriptSave().param.sel.Add(1);
		save.FileSave(NAFileSave.Type.SCRIPT);
		save.GachaTime("2026/12/13 10:00:00");
		save.FileSave(NAFileSave.Type.GACHA_TIME);

		// An empty fresh directory proves that the values read below come from dir's files and not
		// from memory.
		NewData();
		Assert.Empty(NAFileSave.Inst().Menu().mainStory);
		UseData(dir);
		save = NAFileSave.Inst();
		Assert.True(save.Menu().mainStory.ContainsKey(3));
		Assert.Empty(save.Menu().extra);
		Assert.Equal("2026/12/13 10:00:00", save.GachaTime());
		// s2 was never saved, so it is not finished. s1 was saved with finish true, and No and
		// Part come back as 3 and 2.
		Assert.False(save.isStoryFinish("s2"));
		Assert.True(save.isStoryFinish("s1"));
		Assert.Equal(3, save.getNo());
		Assert.Equal(2, save.getPart());
		save.ScriptLoad("s2");
		// A script with no save starts with flg 255, unlike the 0 saved for s1.
		Assert.Equal(255, save.ScriptSave().scriptData.flg);
		// PrevScriptLoad brings back s1's selections, and ScriptLoad brings back its log.
		save.PrevScriptLoad("s1");
		Assert.Equal(new[] { 1 }, save.ScriptSave().param.sel);
		save.ScriptLoad("s1");
		Assert.Equal(new[] { "a" }, save.ScriptSave().log);

		// After AllDelete, the next instance has no main story entries.
		save.AllDelete();
		Assert.Empty(NAFileSave.Inst().Menu().mainStory);
	}

	[Fact]
	public void ScriptNamesComeFromTheDefinitionLists()
	{
		Assert.Equal(2, NAUtil.GetScriptCharaID("NRK"));
		Assert.Equal(4, NAUtil.GetScriptCharaID("STK"));
		// Unknown codes give -1.
		Assert.Equal(-1, NAUtil.GetScriptCharaID("ABC"));
		Assert.Equal(1, NAUtil.GetScriptKindID("HON"));
		Assert.Equal(5, NAUtil.GetScriptKindID("MIN"));
		Assert.Equal("NRKZAO", NAUtil.GetScriptCharaName(2));
		// Chara 2 gives NRKZAO and kind 1 gives HON, followed by the two-digit fields 01 and 02. A
		// last argument of 0 adds nothing, while (1, 5, 3, 1, 2) gives YMT, MIN, _03_01 and then
		// _2.
		Assert.Equal("NRKZAOHON_01_02", GameState.CreateScriptFileName(2, 1, 1, 2, 0));
		Assert.Equal("YMTMIN_03_01_2", GameState.CreateScriptFileName(1, 5, 3, 1, 2));
		// Is_PrintStr must give true for a letter followed by byte 1, and false for the UTF-8 text
		// given.
		Assert.True(NAUtil.Is_PrintStr(new byte[] { (byte)'a', 1 }));
		Assert.False(NAUtil.Is_PrintStr(System.Text.Encoding.UTF8.GetBytes("a b@x.jp")));
	}

	[Fact]
	public void ErrorWindowMessageFollowsTheTypeRanges()
	{
		// Only the error type varies; the proc type and the scene stay fixed.
		string Msg(HKADefine.emErrorType type) { return HKADefine.GetErrorWindowMessage(type, HKADefine.emErrorProcType.IsDone, SceneMng.emSceneNo.ExplainStory); }
		// The full shape is a code line, a blank line, then the comment text for the type's group.
		Assert.Equal("Error Code:0003_0002_0003\n\n" + HKADefine.ERROR_COMENT_CONECT, Msg(HKADefine.emErrorType.NetBinary));
		Assert.EndsWith(HKADefine.ERROR_COMENT_CONECT, Msg(HKADefine.emErrorType.NetSound));
		Assert.EndsWith(HKADefine.ERROR_COMENT_DATA, Msg(HKADefine.emErrorType.LocSound));
		Assert.EndsWith(HKADefine.ERROR_COMENT_PROGRAM, Msg(HKADefine.emErrorType.NullObject));
		Assert.EndsWith(HKADefine.ERROR_COMENT_NHNLOGIN, Msg(HKADefine.emErrorType.PrivilixLoginEnd));
		// Maintenance and app-version errors give the comment alone, with no code line.
		Assert.Equal(HKADefine.ERROR_COMENT_MAINTE, Msg(HKADefine.emErrorType.SysMainte));
		Assert.Equal(HKADefine.ERROR_COMENT_VER_APP, Msg(HKADefine.emErrorType.SysVerApp));
		// Types outside the other groups, such as SysSession and None, end with the invalid
		// comment.
		Assert.EndsWith(HKADefine.ERROR_COMENT_INVALIED, Msg(HKADefine.emErrorType.SysSession));
		Assert.EndsWith(HKADefine.ERROR_COMENT_INVALIED, Msg(HKADefine.emErrorType.None));
	}
}
