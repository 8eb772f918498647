namespace MilaLia
{
	/// <summary>State kept while the game runs: the story select page, the story to play, the account.</summary>
	public static class GameState
	{
		/// <summary>The story to play: its id (label), script chapter and the way it is read.</summary>
		public class ScriptPlayData
		{
			public string label = string.Empty;
			public byte chara;
			public byte kind;
			public byte No;
			public byte Part;
			public byte choice;
			public bool ticketType;
			public bool voiceType;
			public int state;
		}

		/// <summary>Page of the story select screen, kept for coming back from the explanation.</summary>
		public static int STORY_SELECT_PAGE = 0;

		private static ScriptPlayData s_play = new ScriptPlayData();
		private static long s_beforeSno;
		private static bool s_allDelete;

		public static ScriptPlayData GetScriptPlayData() { return s_play; }

		/// <summary>Sets the story (id) and the chapter, part and branch of its script to play.</summary>
		public static void ScriptFileID(string storyID, byte chara, byte kind, byte No, byte Part, byte choice)
		{
			s_play.label = storyID;
			s_play.chara = chara;
			s_play.kind = kind;
			s_play.No = No;
			s_play.Part = Part;
			s_play.choice = choice;
		}

		/// <summary>
		/// Script file name: chara and kind of COMMDefine.ScriptChara / ScriptKind, chapter and part
		/// in two digits, a branch only when not 0; e.g. (2, 1, 1, 2, 0) is "NRKZAOHON_01_02".
		/// </summary>
		public static string CreateScriptFileName(byte chara, byte kind, byte No, byte Part, byte choice)
		{
			string name = COMMDefine.ScriptChara[chara] + COMMDefine.ScriptKind[kind] + "_" + No.ToString("00") + "_" + Part.ToString("00");
			return choice == 0 ? name : name + "_" + choice;
		}

		/// <summary>The platform member number that the game started with.</summary>
		public static long GetBeforeSno() { return s_beforeSno; }
		public static void SetBeforeSno(long sno) { s_beforeSno = sno; }

		/// <summary>Set when the account changed: the next start clears the save data.</summary>
		public static void SetAllDeleteFlag(bool flg) { s_allDelete = flg; }
		public static bool GetAllDeleteFlag() { return s_allDelete; }
	}
}
