using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace NARenderer
{
	/// <summary>
	/// Local save data, kept as JSON files in the persistent data folder ("save/"): the menu marks
	/// (one file per mark list), the script save of each story with its log, the last free gacha time.
	/// </summary>
	public class NAFileSave
	{
		/// <summary>What FileSave writes.</summary>
		public enum Type { MainStory, Epilogue, Sequel, Extra, GACHA, SHOP, GACHA_TIME, SCRIPT }

		/// <summary>Marks of the menus: the keys are the entries already opened.</summary>
		public class MenuData
		{
			public Dictionary<int, bool> mainStory = new Dictionary<int, bool>();
			public Dictionary<int, bool> epilogue = new Dictionary<int, bool>();
			public Dictionary<int, bool> sequel = new Dictionary<int, bool>();
			public Dictionary<int, bool> extra = new Dictionary<int, bool>();
			public Dictionary<int, bool> gacha = new Dictionary<int, bool>();
			public Dictionary<int, bool> shop = new Dictionary<int, bool>();
		}

		/// <summary>Where a story was saved; flg 255 means there is no save.</summary>
		public class ScriptData
		{
			public byte flg = 255;
			public bool finish;
			public int No = 1;
			public int Part = 1;
			public int Branch;
			public int state;
			public bool voiceType;
		}

		/// <summary>The choices made in the story.</summary>
		public class ScriptParam
		{
			public List<int> sel = new List<int>();
		}

		/// <summary>The save of one story: its place, choices and the log of the lines read.</summary>
		public class ScriptSaveData
		{
			public List<string> log = new List<string>();
			public ScriptData scriptData = new ScriptData();
			public ScriptParam param = new ScriptParam();
		}

		private static readonly JsonSerializerOptions JSON = new JsonSerializerOptions { IncludeFields = true };
		private static NAFileSave s_inst;

		private string m_dir;
		private MenuData m_menu = new MenuData();
		private ScriptSaveData m_script = new ScriptSaveData();
		private string m_scriptID = string.Empty;
		private string m_gachaTime = string.Empty;
		private int m_no;
		private int m_part;

		/// <summary>The save of the current persistent data folder, read on first use.</summary>
		public static NAFileSave Inst()
		{
			string dir = Path.Combine(Application.persistentDataPath, "save");
			if (s_inst == null || s_inst.m_dir != dir) s_inst = new NAFileSave(dir);
			return s_inst;
		}

		private NAFileSave(string dir)
		{
			m_dir = dir;
			m_menu.mainStory = Read("menu_" + Type.MainStory, m_menu.mainStory);
			m_menu.epilogue = Read("menu_" + Type.Epilogue, m_menu.epilogue);
			m_menu.sequel = Read("menu_" + Type.Sequel, m_menu.sequel);
			m_menu.extra = Read("menu_" + Type.Extra, m_menu.extra);
			m_menu.gacha = Read("menu_" + Type.GACHA, m_menu.gacha);
			m_menu.shop = Read("menu_" + Type.SHOP, m_menu.shop);
			m_gachaTime = Read("gacha_time", m_gachaTime);
		}

		public MenuData Menu() { return m_menu; }

		/// <summary>The script save that ScriptLoad read last.</summary>
		public ScriptSaveData ScriptSave() { return m_script; }

		/// <summary>Reads the save of story storyID (a blank one, flg 255, when there is none).</summary>
		public void ScriptLoad(string storyID)
		{
			m_scriptID = storyID;
			m_script = Read("script_" + storyID, new ScriptSaveData());
		}

		/// <summary>Takes the choices and state of story prevID's save into the current one.</summary>
		public void PrevScriptLoad(string prevID)
		{
			ScriptSaveData prev = Read("script_" + prevID, new ScriptSaveData());
			m_script.param = prev.param;
			m_script.scriptData.Branch = prev.scriptData.Branch;
			m_script.scriptData.state = prev.scriptData.state;
		}

		/// <summary>Whether story storyID has been read to the end; getNo/getPart then give where its save stands.</summary>
		public bool isStoryFinish(string storyID)
		{
			ScriptSaveData save = Read("script_" + storyID, new ScriptSaveData());
			m_no = save.scriptData.No;
			m_part = save.scriptData.Part;
			return save.scriptData.finish;
		}

		public int getNo() { return m_no; }
		public int getPart() { return m_part; }

		public string GachaTime() { return m_gachaTime; }
		public void GachaTime(string time) { m_gachaTime = time == null ? string.Empty : time; }

		/// <summary>Writes one part of the save data to its file.</summary>
		public void FileSave(Type type)
		{
			switch (type)
			{
				case Type.MainStory: Write("menu_" + type, m_menu.mainStory); break;
				case Type.Epilogue: Write("menu_" + type, m_menu.epilogue); break;
				case Type.Sequel: Write("menu_" + type, m_menu.sequel); break;
				case Type.Extra: Write("menu_" + type, m_menu.extra); break;
				case Type.GACHA: Write("menu_" + type, m_menu.gacha); break;
				case Type.SHOP: Write("menu_" + type, m_menu.shop); break;
				case Type.GACHA_TIME: Write("gacha_time", m_gachaTime); break;
				case Type.SCRIPT: Write("script_" + m_scriptID, m_script); break;
			}
		}

		/// <summary>Deletes every save file (the account changed).</summary>
		public void AllDelete()
		{
			if (Directory.Exists(m_dir)) Directory.Delete(m_dir, true);
			s_inst = null;
		}

		private T Read<T>(string name, T blank)
		{
			string path = Path.Combine(m_dir, name + ".json");
			return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), JSON) : blank;
		}

		private void Write<T>(string name, T data)
		{
			Directory.CreateDirectory(m_dir);
			File.WriteAllText(Path.Combine(m_dir, name + ".json"), JsonSerializer.Serialize(data, JSON));
		}
	}
}
