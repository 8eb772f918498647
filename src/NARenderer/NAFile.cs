using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace NARenderer
{
	/// <summary>Debug output, shown when DBGDefine.DISPLAY_SYSLOG is on.</summary>
	public static class NADebug
	{
		public static void Log(string message)
		{
			if (DBGDefine.DISPLAY_SYSLOG) Debug.Log(message);
		}
	}

	/// <summary>One download through WWW.</summary>
	public class NAFile
	{
		private WWW m_www;

		public void LoadConnect(string url) { m_www = new WWW(url); }

		/// <summary>True once the download has ended (well or not).</summary>
		public bool ConectState() { return m_www != null && m_www.isDone; }

		public Texture2D GetImageData() { return m_www.texture; }

		/// <summary>Empty when the download went well, else the message.</summary>
		public string Error()
		{
			string error = m_www == null ? "not started" : m_www.error;
			return error == null ? string.Empty : error;
		}

		/// <summary>A material showing tex.</summary>
		public Material LoadMaterial(Texture2D tex, bool flg) { return NAFileMng.MakeMaterial(tex); }

		public void Release()
		{
			if (m_www != null) m_www.Dispose();
			m_www = null;
		}
	}

	/// <summary>
	/// Loads a list of resources (Resources paths without extension: textures and sounds) and hands
	/// out the selected one; CheckFile and CheckDir look in the persistent data folder, where
	/// downloaded stories are kept.
	/// </summary>
	public class NAFileMng
	{
		private List<string> m_path = new List<string>();
		private List<Object> m_data = new List<Object>();
		private bool m_end = true;
		private int m_select;

		public void Add(string path) { m_path.Add(path); }

		/// <summary>Starts loading every added path; Proc does the work.</summary>
		public void LoadStart(bool flg, int no = 0)
		{
			m_data.Clear();
			m_end = false;
		}

		/// <summary>Loads the files (they are local, so all at once).</summary>
		public void Proc()
		{
			if (m_end) return;
			while (m_data.Count < m_path.Count)
			{
				Object data = Resources.Load(m_path[m_data.Count]);
				if (data == null) NADebug.Log("NAFileMng: missing " + m_path[m_data.Count]);
				m_data.Add(data);
			}
			m_end = true;
		}

		public bool EndFlg() { return m_end; }

		public void SetSelect(int no) { m_select = no; }

		/// <summary>The selected file as a material (null when it is not a loaded texture).</summary>
		public Material GetMaterial()
		{
			Texture2D tex = Selected() as Texture2D;
			return tex == null ? null : MakeMaterial(tex);
		}

		public AudioClip GetAudio() { return Selected() as AudioClip; }

		private Object Selected() { return m_select >= 0 && m_select < m_data.Count ? m_data[m_select] : null; }

		/// <summary>True when the file exists under the persistent data folder; kind is not used.</summary>
		public bool CheckFile(string path, int kind) { return File.Exists(Path.Combine(Application.persistentDataPath, path)); }

		public bool CheckDir(string path) { return Directory.Exists(Path.Combine(Application.persistentDataPath, path)); }

		public void Release()
		{
			m_path.Clear();
			m_data.Clear();
			m_end = true;
		}

		public static Material MakeMaterial(Texture2D tex)
		{
			Material mat = new Material(Shader.Find("Unlit/Transparent"));
			mat.mainTexture = tex;
			return mat;
		}
	}
}
