using UnityEngine;

namespace NARenderer
{
	/// <summary>
	/// Base of the dialogs: m_parent holds the layout's parts; Open shows them, Close hides them.
	/// The subclass's OnButton sets m_result, which Result shows to the scene that waits on it.
	/// </summary>
	public class DialogBase
	{
		public enum emResult { None, Yes, No }

		protected GameObject m_parent;
		protected NALayOut m_layout;
		protected int m_id = -1;
		protected emResult m_result = emResult.None;
		/// <summary>Set before Open to open without the open sound (reset by Open).</summary>
		protected bool m_stop_se;

		public DialogBase() { m_parent = new GameObject(GetType().Name + TEXTDefine.PARENT_STR); }

		/// <summary>None until the dialog is answered.</summary>
		public emResult Result { get { return m_result; } }

		public virtual void Load(byte count) { }
		public virtual bool IsDone(byte count) { return true; }
		public virtual void Init() { m_result = emResult.None; }
		public virtual void Proc() { }

		/// <summary>Shows the dialog, unanswered.</summary>
		public virtual void Open()
		{
			m_result = emResult.None;
			m_parent.SetActive(true);
			if (!m_stop_se) CommonSE.Inst().Play(CommonSE.SE_TYPE.SE004);
			m_stop_se = false;
		}

		/// <summary>Hides the dialog; its result stays.</summary>
		public virtual void Close() { m_parent.SetActive(false); }

		public virtual void Release()
		{
			if (m_layout != null) m_layout.Release();
			m_layout = null;
			if (m_parent != null) Object.Destroy(m_parent);
			m_parent = null;
		}

		protected virtual void OnButton(NAButton button) { }
	}

	/// <summary>
	/// The message dialog (layout ui/dialog/dialog_common): OK (btn_dialog_ok) answers Yes, CLOSE
	/// (btn_dialog_end) No, YesNo (btn_dialog_yes / btn_dialog_no) either; Small and Large pick the frame.
	/// </summary>
	public class CommonDialog : DialogBase
	{
		public enum emType { OK, YesNo, CLOSE }
		public enum emSize { Small, Large }

		private const int MESH_SMALL = 1, MESH_LARGE = 2, MESH_TITLE = 3, MESH_TEXT = 4;
		private const int BTN_OK = 5, BTN_YES = 6, BTN_NO = 7, BTN_CLOSE = 8;

		private static CommonDialog s_inst;
		private NATextMesh m_title;
		private NATextMesh m_text;

		public static CommonDialog Inst()
		{
			if (s_inst == null || s_inst.m_parent == null)
			{
				s_inst = new CommonDialog();
				s_inst.Load(0);
				s_inst.Init();
			}
			return s_inst;
		}

		public override void Load(byte count)
		{
			m_layout = new NALayOut();
			m_layout.FileLoad("ui/dialog/dialog_common", OnButton, false);
		}

		public override void Init()
		{
			base.Init();
			m_layout.SetParent(m_parent, HKADefine.DRAW_PRIORITY_MESSAGE);
			m_title = new NATextMesh();
			m_title.SetPositionToNAMesh(m_layout.GetMesh(MESH_TITLE), NATextMesh.AnchorType.CENTER_MID, true);
			m_title.FontSize(COMMDefine.DIALOG_TITLE_SIZE);
			m_text = new NATextMesh();
			m_text.SetPositionToNAMesh(m_layout.GetMesh(MESH_TEXT), NATextMesh.AnchorType.CENTER_MID, true);
			m_text.Align((int)NATextMesh.AlignType.CENTER);
			m_layout.GetButton(BTN_OK).TextDraw(TEXTDefine.OK);
			m_layout.GetButton(BTN_YES).TextDraw(TEXTDefine.YES);
			m_layout.GetButton(BTN_NO).TextDraw(TEXTDefine.NO);
			m_layout.GetButton(BTN_CLOSE).TextDraw(TEXTDefine.CLOSE);
			Close();
		}

		/// <summary>Shows the dialog with the buttons of type, texts empty.</summary>
		public void Open(emType type, emSize size)
		{
			m_layout.GetMesh(MESH_SMALL).Visible(size == emSize.Small);
			m_layout.GetMesh(MESH_LARGE).Visible(size == emSize.Large);
			m_layout.GetButton(BTN_OK).Visible(type == emType.OK);
			m_layout.GetButton(BTN_YES).Visible(type == emType.YesNo);
			m_layout.GetButton(BTN_NO).Visible(type == emType.YesNo);
			m_layout.GetButton(BTN_CLOSE).Visible(type == emType.CLOSE);
			SetText(string.Empty, string.Empty);
			Open();
		}

		public void SetText(string text) { SetText(string.Empty, text); }

		public void SetText(string title, string text)
		{
			m_title.Draw(title);
			m_text.Draw(text);
		}

		public override void Proc() { m_layout.Proc(); }

		protected override void OnButton(NAButton button)
		{
			int id = button.GetVarInt();
			m_result = (id == BTN_OK || id == BTN_YES) ? emResult.Yes : emResult.No;
			CommonSE.Inst().Play(m_result == emResult.Yes ? CommonSE.SE_TYPE.SE001 : CommonSE.SE_TYPE.SE005);
		}
	}

	/// <summary>The communication overlay (layout ui/loading/loading), above every dialog while on.</summary>
	public class Loading
	{
		private static Loading s_inst;
		private GameObject m_parent;
		private NALayOut m_layout;
		private NATextMesh m_text;

		public static Loading Inst()
		{
			if (s_inst == null || s_inst.m_parent == null) s_inst = new Loading();
			return s_inst;
		}

		private Loading()
		{
			m_parent = new GameObject("Loading" + TEXTDefine.PARENT_STR);
			m_layout = new NALayOut();
			m_layout.FileLoad("ui/loading/loading", null, false);
			m_layout.SetParent(m_parent, HKADefine.DRAW_PRIORITY_ERROR_WIN);
			m_text = new NATextMesh();
			m_text.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_loading.txt_loa), NATextMesh.AnchorType.CENTER_MID, true);
			m_text.Draw("Now Loading...");
			m_parent.SetActive(false);
		}

		/// <summary>Shows the overlay; black: the dark back, text: the loading text.</summary>
		public void ON(bool black, bool text)
		{
			m_layout.GetMesh((int)layOut_loading.bg_black).Visible(black);
			m_text.Visible(text);
			m_parent.SetActive(true);
		}

		public void OFF() { m_parent.SetActive(false); }
	}
}
