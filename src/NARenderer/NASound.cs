/*
 * NASound wraps one GameObject with an AudioSource. CommonSE keeps one player per effect type, and
 * CommonBGM keeps a single looping player. Each Play call first checks Alive; when the player's
 * object has been destroyed, a new NASound is built and its clip is loaded again before playing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NARenderer
{
	/// <summary>One sound player: a GameObject "sound" with an AudioSource.</summary>
	public class NASound
	{
		private GameObject m_obj;
		private AudioSource m_source;

		public void Initialize()
		{
			m_obj = new GameObject("sound");
			m_source = m_obj.AddComponent<AudioSource>();
			// Keeps the source silent until Play is called, because the clip is only set
			// afterwards.
			m_source.playOnAwake = false;
		}

		/// <summary>False once the engine's objects are gone (Initialize again then).</summary>
		public bool Alive() { return m_obj != null; }

		public void SetAudioClip(AudioClip clip) { m_source.clip = clip; }
		public void Loop(bool loop) { m_source.loop = loop; }
		public void Play() { m_source.Play(); }
		public void Stop() { m_source.Stop(); }
		public bool IsPlaying() { return m_source.isPlaying; }

		public void Release()
		{
			if (m_obj != null) Object.Destroy(m_obj);
			m_obj = null;
		}
	}

	/// <summary>Sound effects, from Resources sound/se/&lt;SE_TYPE&gt;.</summary>
	public class CommonSE
	{
		public enum SE_TYPE { SE001, SE003, SE004, SE005 }

		private static CommonSE s_inst;
		private Dictionary<SE_TYPE, NASound> m_sound = new Dictionary<SE_TYPE, NASound>();

		public static CommonSE Inst()
		{
			if (s_inst == null) s_inst = new CommonSE();
			return s_inst;
		}

		public void Play(SE_TYPE type)
		{
			NASound sound;
			// A player is rebuilt when the effect type has no entry yet or its object is gone, so
			// each clip is loaded once per living player.
			if (!m_sound.TryGetValue(type, out sound) || !sound.Alive())
			{
				sound = new NASound();
				sound.Initialize();
				sound.SetAudioClip(Resources.Load<AudioClip>("sound/se/" + type));
				m_sound[type] = sound;
			}
			// Calling AudioSource.Play on a source that is already playing restarts the clip, so a
			// repeated effect cuts off its previous run.
			sound.Play();
		}
	}

	/// <summary>Background music, from Resources sound/bgm/&lt;BGM_TYPE&gt;; one plays at a time, looping.</summary>
	public class CommonBGM
	{
		public enum BGM_TYPE { BGM015, BGM019 }

		private static CommonBGM s_inst;
		private NASound m_sound;
		private BGM_TYPE m_type;

		public static CommonBGM Inst()
		{
			if (s_inst == null) s_inst = new CommonBGM();
			return s_inst;
		}

		/// <summary>Starts type unless it is already playing.</summary>
		public void Play(BGM_TYPE type)
		{
			// The same track already playing is left alone, so it does not restart from the
			// beginning.
			if (m_sound != null && m_sound.Alive() && m_type == type && m_sound.IsPlaying()) return;
			if (m_sound == null || !m_sound.Alive())
			{
				m_sound = new NASound();
				m_sound.Initialize();
				m_sound.Loop(true);
			}
			m_type = type;
			// A different track, or the same one after it stopped, starts over: for example,
			// BGM019 playing and Play(BGM015) stops it, loads BGM015 and plays it.
			m_sound.Stop();
			m_sound.SetAudioClip(Resources.Load<AudioClip>("sound/bgm/" + type));
			m_sound.Play();
		}
	}
}
