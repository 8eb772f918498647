using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace NARenderer
{
	/// <summary>
	/// The parts of one layout file (Resources, plain text): one line per part, numbered from 0 in
	/// file order as in enum_uiLayout.cs, `name kind x y w h` with kind button or mesh and the rect
	/// in screen pixels from the top left; `#` starts a comment line.
	/// Proc is the hit test: a tap that begins inside a shown, valid button calls onButton with it.
	/// A layout does not take taps while one with a higher priority (a dialog above it) is shown.
	/// </summary>
	public class NALayOut
	{
		private static List<NALayOut> s_layouts = new List<NALayOut>();
		/// <summary>Frame whose tap has been used: one tap presses one button.</summary>
		private static int s_tapFrame = -1;

		private List<NAMesh> m_meshes = new List<NAMesh>();
		private List<NAButton> m_buttons = new List<NAButton>();
		private Action<NAButton> m_onButton;
		private bool m_loaded;
		private GameObject m_parent;
		private float m_z;

		/// <summary>Reads the layout file and builds its parts (shown); the flag is unused.</summary>
		public void FileLoad(string path, Action<NAButton> onButton, bool flg)
		{
			m_onButton = onButton;
			TextAsset file = Resources.Load<TextAsset>(path);
			if (file == null) throw new System.IO.FileNotFoundException("layout " + path);
			foreach (string line in file.text.Split('\n'))
			{
				string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0 || w[0].StartsWith("#")) continue;
				NAMesh mesh = new NAMesh(w[0]);
				mesh.SetMesh(null, Num(w[4]), Num(w[5]));
				mesh.Pos(new Vector2(Num(w[2]), Num(w[3])));
				m_buttons.Add(w[1] == "button" ? new NAButton(mesh, m_meshes.Count) : null);
				m_meshes.Add(mesh);
			}
			s_layouts.Add(this);
			m_loaded = true;
		}

		private static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		public bool FileWait() { return m_loaded; }

		/// <summary>The part's mesh (a button's too).</summary>
		public NAMesh GetMesh(int no) { return m_meshes[no]; }

		/// <summary>The button of part no; null when the part is a mesh.</summary>
		public NAButton GetButton(int no) { return m_buttons[no]; }

		/// <summary>Hangs every part under parent at depth z; parent z + z is the layout's priority.</summary>
		public void SetParent(GameObject parent, float z)
		{
			m_parent = parent;
			m_z = z;
			foreach (NAMesh mesh in m_meshes)
			{
				mesh.Parent(parent);
				mesh.PosZ(z);
			}
		}

		public float Priority() { return (m_parent != null ? m_parent.transform.position.z : 0f) + m_z; }

		/// <summary>True while any of its parts is shown.</summary>
		public bool Shown()
		{
			foreach (NAMesh mesh in m_meshes) if (mesh.Shown()) return true;
			return false;
		}

		public void Proc()
		{
			Vector2 point;
			if (!TapBegan(out point)) return;
			if (s_tapFrame == Time.frameCount) return;
			s_layouts.RemoveAll(l => !l.Alive());
			foreach (NALayOut other in s_layouts)
			{
				if (other != this && other.Priority() > Priority() && other.Shown()) return;
			}
			foreach (NAButton button in m_buttons)
			{
				if (button != null && button.Hit(point))
				{
					s_tapFrame = Time.frameCount;
					if (m_onButton != null) m_onButton(button);
					return;
				}
			}
		}

		private bool Alive() { return m_meshes.Count > 0 && m_meshes[0].gameObject != null; }

		/// <summary>A touch (or the mouse button) that goes down in this frame, and where.</summary>
		private static bool TapBegan(out Vector2 point)
		{
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				point = touch.position;
				return touch.phase == TouchPhase.Began;
			}
			point = Input.mousePosition;
			return Input.GetMouseButtonDown(0);
		}

		public void Release()
		{
			foreach (NAMesh mesh in m_meshes) mesh.Release();
			m_meshes.Clear();
			m_buttons.Clear();
			s_layouts.Remove(this);
		}
	}
}
