/*
 * Mission reward dialog on DialogBase. Load reads the layout, and IsDone polls it until loaded.
 * Init hangs the parts under m_parent, keeps only the OK button, centres a text on txt_area and
 * leaves the dialog closed. Open fills the text and clears the result; an OK tap sets it to Yes.
 */
using UnityEngine;

namespace NARenderer
{
	/// <summary>
	/// Shows the reward of a completed mission (layOut_dialog_s); OK answers Yes.
	/// </summary>
	public class RewardDialog : DialogBase
	{
		private NATextMesh m_textMesh;

		public RewardDialog(ref MilaLia.SceneMng scene)
		{
			m_parent.name = typeof(RewardDialog).Name + TEXTDefine.PARENT_STR;
		}

		public override void Load(byte count)
		{
			m_layout = new NALayOut();
			m_layout.FileLoad("ui/dialog/dialog_s", OnButton, false);
		}

		public override bool IsDone(byte count)
		{
			m_layout.Proc();
			return m_layout.FileWait();
		}

		public override void Init()
		{
			base.Init();
			// The parent's z plus 5 is this layout's priority, so layouts underneath take no taps
			// while it is shown.
			m_layout.SetParent(m_parent, 5f);
			m_layout.GetButton((int)layOut_dialog_s.btn_dialog_01).TextDraw(HKADefine.BTN_STR_OK);
			m_layout.GetButton((int)layOut_dialog_s.btn_dialog_02).Visible(false);
			m_layout.GetButton((int)layOut_dialog_s.btn_dialog_03).Visible(false);
			m_textMesh = new NATextMesh();
			m_textMesh.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_dialog_s.txt_area), NATextMesh.AnchorType.CENTER_MID, true);
			m_textMesh.FontSize(COMMDefine.REWARD_MAIN_SIZE);
			// Moves the text under the dialog's parent, so it is placed and deactivated together
			// with the dialog.
			m_textMesh.Parent(m_parent);
			base.Close();
		}

		/// <summary>
		/// Shows the mission's title and reward.
		/// </summary>
		public void Open(int missionID, bool flg)
		{
			MissionMst mission;
			DataBase.Inst().Master().Mission().TryGetValue(missionID, out mission);
			// An unknown mission id leaves mission null, and the dialog opens with empty text.
			m_textMesh.Draw(mission == null ? string.Empty : "ミッション達成\n" + mission.title + "\n報酬：" + mission.reward);
			// Clears an earlier Yes, so a new opening does not count as answered at once.
			m_result = emResult.None;
			base.Open();
		}

		public override void Proc()
		{
			if (m_layout != null) m_layout.Proc();
		}

		public override void Release()
		{
			if (m_textMesh != null)
			{
				m_textMesh.Release();
				m_textMesh = null;
			}
			base.Release();
		}

		protected override void OnButton(NAButton button)
		{
			// Only the first button is shown, and taps on any other part are ignored.
			if (button.GetVarInt() != (int)layOut_dialog_s.btn_dialog_01) return;
			CommonSE.Inst().Play(CommonSE.SE_TYPE.SE005);
			m_result = emResult.Yes;
		}
	}
}
