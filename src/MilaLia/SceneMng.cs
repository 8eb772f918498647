using UnityEngine;
using NARenderer;

namespace MilaLia
{
	/// <summary>
	/// A screen of the game. SceneMng runs Load(count)/IsDone(count) step by step (IsDone asks for
	/// the next step with OneMoreLoad), Init after the last step, Proc every frame, Release when it
	/// changes to another scene.
	/// </summary>
	public abstract class Scene
	{
		protected SceneMng m_scene;
		protected CommonFunc m_mainFunc;
		/// <summary>The manager's fade, set when the scene starts.</summary>
		protected internal Fade m_fade;

		public virtual void Load(byte count) { }
		public virtual bool IsDone(byte count) { return true; }
		public virtual void Init() { }
		public virtual void Proc() { }
		public virtual void Release() { }
	}

	/// <summary>Runs one scene at a time; the game's start calls Proc every frame.</summary>
	public class SceneMng
	{
		/// <summary>Scene numbers of the error codes (HKADefine.GetErrorWindowMessage).</summary>
		public enum emSceneNo { AppInit, MenuTop, SelectStory, ExplainStory }

		private Scene m_now;
		private Scene m_next;
		private Fade m_fade = new Fade();
		private byte m_count;
		private int m_loadCount;
		private bool m_oneMore;
		private bool m_loading;

		public Fade Fade { get { return m_fade; } }

		/// <summary>From the next Proc on: the current scene is released and next loads.</summary>
		public void ChangeScene(Scene next) { m_next = next; }

		/// <summary>Called from IsDone: after this step, Load/IsDone run once more with the next count.</summary>
		public void OneMoreLoad() { m_oneMore = true; }

		/// <summary>How many load steps of the current scene have finished.</summary>
		public int GetLoadCount() { return m_loadCount; }

		public void Proc()
		{
			m_fade.Proc();
			if (m_next != null)
			{
				if (m_now != null) m_now.Release();
				m_now = m_next;
				m_next = null;
				m_now.m_fade = m_fade;
				m_count = 0;
				m_loadCount = 0;
				m_oneMore = false;
				m_loading = true;
				m_now.Load(m_count);
			}
			if (m_now == null) return;
			if (!m_loading)
			{
				m_now.Proc();
				return;
			}
			// Steps that end at once run in the same frame.
			while (m_loading && m_next == null && m_now.IsDone(m_count))
			{
				m_loadCount++;
				if (m_oneMore)
				{
					m_oneMore = false;
					m_count++;
					m_now.Load(m_count);
				}
				else
				{
					m_loading = false;
					m_now.Init();
				}
			}
		}
	}

	/// <summary>
	/// Screen fade, counted in frames: a black "fade" part covers the screen from FadeOut until the
	/// next FadeIn has run. EndFlg is true while a fade runs.
	/// </summary>
	public class Fade
	{
		public const int FRAMES = 8;

		private NAMesh m_mesh;
		private int m_frames;
		private bool m_in;

		public void FadeIn(int type, bool flg) { Start(true); }
		public void FadeOut(int type) { Start(false); }

		/// <summary>True while fading.</summary>
		public bool EndFlg() { return m_frames > 0; }

		/// <summary>One frame of the fade (SceneMng calls it).</summary>
		public void Proc()
		{
			if (m_frames <= 0) return;
			m_frames--;
			if (m_frames == 0 && m_in) Mesh().Visible(false);
		}

		private void Start(bool fadeIn)
		{
			m_in = fadeIn;
			m_frames = FRAMES;
			Mesh().Visible(true);
		}

		private NAMesh Mesh()
		{
			if (m_mesh == null || m_mesh.gameObject == null)
			{
				m_mesh = new NAMesh("fade");
				m_mesh.SetMesh(null, Screen.width, Screen.height);
				m_mesh.PosZ(HKADefine.DRAW_PRIORITY_FADE);
			}
			return m_mesh;
		}
	}
}
