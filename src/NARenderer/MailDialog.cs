/*
 * Runs the email-address registration dialog. Open asks the server for the stored address and
 * shows a loading indicator, and the dialog only becomes visible once that request finishes and
 * Open_Init has filled the fields. After that, Proc runs a small state machine on m_proc_type,
 * which OnButton and each handler advance. Button 8 opens the on-screen keyboard, button 9 toggles
 * the magazine flag, and button 3 sends a SetAddress request that either registers the typed
 * address or cancels the registered one. Results and errors are shown through the shared
 * CommonDialog, and a successful change closes this dialog with a Yes result. Init reads layout
 * meshes, so it needs the layout that Load creates and IsDone waits for.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MilaLia;

namespace NARenderer
{
	public class MailDialog : DialogBase
	{
		/// <summary>
		/// Longest address shown on button 8. Longer addresses are cut from the front so that the
		/// last 41 characters stay visible; for example, a 50-character address goes through
		/// Remove(0, 9).
		/// </summary>
		private const int MAIL_STR_MAX = 41;
		/// <summary>
		/// Keyboard text of this length or more is rejected before any other check runs, so
		/// accepted input has at most 254 characters.
		/// </summary>
		private const int MAIL_SEND_MAX = 255;
		private TouchScreenKeyboard m_keyboard;
		private NATextMesh m_titleTextMesh;
		private NATextMesh m_textTextMesh;
		private NATextMesh m_addressTextMesh;
		private NATextMesh m_magazineTextMesh;
		/// <summary>
		/// Magazine flag sent with the address. A value of 0 hides mesh 11 and any other value
		/// shows it.
		/// </summary>
		int m_mag_flg = 0;
		/// <summary>
		/// True while an address is registered. It makes OnButton ignore buttons 8 and 9, turns
		/// button 3 into a cancel request, and selects the cancel label in SetEntryText.
		/// </summary>
		bool m_is_entry = false;
		/// <summary>
		/// Set after a successful SetAddress, so that the next OK on the common dialog closes this
		/// dialog with Yes instead of returning to Wait.
		/// </summary>
		bool m_change_entry = false;
		/// <summary>
		/// Set after a failed SetAddress, so that the next OK restores the address shown on button
		/// 8 from the cached user record.
		/// </summary>
		bool m_db_error = false;
		string m_mail_address = string.Empty;
		/// <summary>
		/// Current step. Proc calls exactly one handler for it on each frame.
		/// </summary>
		private ProcType m_proc_type;
		private enum ProcType
		{
			Wait,
			KeyBoad,
			DBIsDone,
			CommonDialog,
			GetAddressIsDone,
			ErrorGetAddress,
		}
		public MailDialog()
		{
			m_parent.name = typeof(MailDialog).Name + TEXTDefine.PARENT_STR;
		}
		public override void Load(byte count)
		{
			m_layout = new NALayOut();
			m_layout.FileLoad("ui/dialog/dialog_mail", OnButton, false);
		}
		public override bool IsDone(byte count)
		{
			m_layout.Proc();
			return m_layout.FileWait();
		}
		public override void Init()
		{
			// Seeds the fields from the locally cached user record. A null address becomes empty
			// so the Length checks below cannot throw. Open_Init later replaces these values with
			// the ones the server returns.
			m_mail_address = DataBase.Inst().User().User().mailaddress;
			if (String.IsNullOrEmpty(m_mail_address))
			{
				m_mail_address = string.Empty;
			}
			if(m_mail_address.Length > 0)
			{
				m_is_entry = true;
			}else
			{
				m_is_entry = false;
			}
			m_mag_flg = DataBase.Inst().User().User().magflg;
			if (m_mag_flg == 0)
			{
				m_layout.GetMesh(11).Visible(false);
			}
			else
			{
				m_layout.GetMesh(11).Visible(true);
			}
			base.Init();
			m_layout.SetParent(m_parent, 5f);
			m_layout.GetButton(2).TextDraw(TEXTDefine.CLOSE);
			m_layout.GetButton(2).TextColor(1);
			
			SetEntryText();
			
			// The text meshes are created only once and reused if Init runs again. Release nulls
			// them, so they are rebuilt after a release.
			if( m_titleTextMesh == null)
			{
				m_titleTextMesh = new NATextMesh();
				m_titleTextMesh.Anchor((int)NATextMesh.AnchorType.LEFT_UP);
				m_titleTextMesh.SetPositionToNAMesh(m_layout.GetMesh(4), NATextMesh.AnchorType.LEFT_MID, true);
				m_titleTextMesh.FontSize(COMMDefine.DIALOG_TITLE_SIZE);
			}
			m_titleTextMesh.FontSize(COMMDefine.DIALOG_TITLE_SIZE);
			m_titleTextMesh.Draw(TEXTDefine.MAIL_TITLE);

			if( m_textTextMesh == null)
			{
				m_textTextMesh = new NATextMesh();
				m_textTextMesh.Anchor((int)NATextMesh.AnchorType.LEFT_UP);
				m_textTextMesh.SetPositionToNAMesh(m_layout.GetMesh(5), NATextMesh.AnchorType.LEFT_MID, true);
				m_textTextMesh.FontSize(13.5f);
			}
			m_textTextMesh.Draw(TEXTDefine.MAIL_TEXT_STR);

			if( m_addressTextMesh == null)
			{
				m_addressTextMesh = new NATextMesh();
				m_addressTextMesh.Anchor((int)NATextMesh.AnchorType.LEFT_UP);
				m_addressTextMesh.SetPositionToNAMesh(m_layout.GetMesh(6), NATextMesh.AnchorType.LEFT_MID, true);
				m_addressTextMesh.FontSize(12f);
			}
			m_addressTextMesh.Draw(TEXTDefine.MAIL_ADDRESS_STR);

			if( m_magazineTextMesh == null)
			{
				m_magazineTextMesh = new NATextMesh();
				m_magazineTextMesh.Anchor((int)NATextMesh.AnchorType.LEFT_UP);
				m_magazineTextMesh.SetPositionToNAMesh(m_layout.GetMesh(7), NATextMesh.AnchorType.LEFT_MID, true);
				m_magazineTextMesh.FontSize(9.3f);
			}
			m_magazineTextMesh.Draw(TEXTDefine.MAIL_MAGAZINE_STR);
            string   print_str = m_mail_address;
			if(print_str.Length > MAIL_STR_MAX)
			{
				print_str = m_mail_address.Remove(0,(m_mail_address.Length - MAIL_STR_MAX));
			}
			m_layout.GetButton(8).TextDraw(print_str);
			m_layout.GetButton(8).setAnchor(NATextMesh.AnchorType.LEFT_MID);
			m_layout.GetButton(8).TextFontSize(15f);
            m_layout.GetButton(8).SetTextOffset(new Vector2(15f, 0));
			// The layout is built hidden. It is shown later by GetAddressIsDone, once the address
			// request has finished.
			Close();
		}
		/// <summary>
		/// Refills the dialog from the GetAddress result rather than from the cached user record.
		/// It uses the same normalise, truncate and draw steps as Init, and clears button 8 when
		/// the address is empty instead of drawing an empty string.
		/// </summary>
		private void Open_Init()
		{
			m_mail_address = DataBase.Inst().GetAddress().GetAddress();
			if(String.IsNullOrEmpty(m_mail_address))
			{
				m_mail_address = string.Empty;
			}
			if(m_mail_address.Length > 0)
			{
				m_is_entry = true;
				m_layout.GetButton(8).SetValid(true);
				m_layout.GetButton(9).SetValid(true);
			}else
			{
				m_is_entry = false;
				m_layout.GetButton(8).SetValid(false);
				m_layout.GetButton(9).SetValid(false);
			}
			string   print_str = m_mail_address;
			if(print_str.Length > MAIL_STR_MAX)
			{
				print_str = m_mail_address.Remove(0,(m_mail_address.Length - MAIL_STR_MAX));
			}
			if(print_str.Length <= 0)
			{
				m_layout.GetButton(8).TextClear();
			}else
			{
				m_layout.GetButton(8).TextDraw(print_str);
			}
			m_mag_flg = DataBase.Inst().GetAddress().GetMagFlg();
			if (m_mag_flg == 0)
			{
				m_layout.GetMesh(11).Visible(false);
			}
			else
			{
				m_layout.GetMesh(11).Visible(true);
			}
			// When no address is registered, SetEntryText clears button 8 and hides mesh 11,
			// overriding the magazine-flag visibility set just above.
			SetEntryText();
		}
		public override void Release()
		{
			base.Release();
			if( m_titleTextMesh != null)
			{
				m_titleTextMesh.Release();
				m_titleTextMesh = null;
			}
			if( m_textTextMesh != null)
			{
				m_textTextMesh.Release();
				m_textTextMesh = null;
			}
			if( m_addressTextMesh != null)
			{
				m_addressTextMesh.Release();
				m_addressTextMesh = null;
			}
			if( m_magazineTextMesh != null)
			{
				m_magazineTextMesh.Release();
				m_magazineTextMesh = null;
			}
			if( m_keyboard != null)
			{
				m_keyboard = null;
			}
		}
		public override void Proc()
		{
			switch(m_proc_type)
			{
				case ProcType.Wait:
					WaitProc();
					break;
				case ProcType.KeyBoad:
					AddressInputWait();
					break;
				case ProcType.DBIsDone:
					DBIsDone();
					break;
				case ProcType.CommonDialog:
					CoomonDialogWait();
					break;
				case ProcType.GetAddressIsDone:
					GetAddressIsDone();
					break;
				case ProcType.ErrorGetAddress:
					ErrorGetAddress();
					break;
			}
		}
		/// <summary>
		/// The layout and the base dialog are only advanced in the Wait state, so while the
		/// keyboard, a request or the common dialog is pending, neither is processed.
		/// </summary>
		private void WaitProc()
		{
			if(m_layout != null)
			{
				m_layout.Proc();
			}
			base.Proc();
		}
		/// <summary>
		/// UTF-8 writes each ASCII character as one byte and every other character as two or more
		/// bytes, so the byte count equals the string length only when every character is ASCII.
		/// For example, "a@b" gives 3 bytes for 3 characters, while a single full-width character
		/// gives 3 bytes for 1 character.
		/// </summary>
		private bool isOneByteChar( string str )
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
			
			//文字数と文字列の長さが一致する場合は１バイト文字
			if( bytes.Length == str.Length ) return true;

			return false;
		}
		private void AddressInputWait()
		{
			// Polled on every frame until the keyboard reports it is done or has been dismissed.
			// Setting active to false makes sure the keyboard is closed either way.
			if(m_keyboard.done == true
			|| m_keyboard.active == false)
			{
				m_keyboard.active = false;
				if(m_keyboard.text.Length >= MAIL_SEND_MAX)
				{
					CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Small);
					CommonDialog.Inst().SetText(TEXTDefine.DB_ERROR_MAIL);
					m_proc_type = ProcType.CommonDialog;
					return;
				}
				
				byte[] byteMessage = System.Text.Encoding.UTF8.GetBytes(m_keyboard.text);
				// Input for which NAUtil.Is_PrintStr returns true is rejected with the same
				// message as input that contains non-ASCII characters.
				if (NAUtil.Is_PrintStr (byteMessage)) {
					CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Small);
					CommonDialog.Inst().SetText(TEXTDefine.DB_ERROR_STR);
					m_proc_type = ProcType.CommonDialog;
					return;
				}

				// 全角文字が含まれているかチェック
				if (!isOneByteChar (m_keyboard.text)) {
					CommonDialog.Inst().Open (CommonDialog.emType.OK, CommonDialog.emSize.Small);
					CommonDialog.Inst().SetText(TEXTDefine.DB_ERROR_STR);
					m_proc_type = ProcType.CommonDialog;
					return;
				}
				
				// Only input that passes all three checks replaces m_mail_address. Rejected input
				// keeps the earlier address and button text, and goes to the CommonDialog state,
				// which returns to Wait after OK.
				m_mail_address = m_keyboard.text;
				string   print_str = m_mail_address;
				if(print_str.Length > MAIL_STR_MAX)
				{
					print_str = m_mail_address.Remove(0,(m_mail_address.Length - MAIL_STR_MAX));
				}
				if(m_mail_address.Length > 0)
				{
					m_layout.GetButton(8).TextDraw(print_str);
					m_layout.GetButton(8).setAnchor(NATextMesh.AnchorType.LEFT_MID);
					m_layout.GetButton(8).TextFontSize(15f);
					m_layout.GetButton(8).SetTextOffset(new Vector2(15f,0));
				}else
				{
					m_layout.GetButton(8).TextClear();
				}
				m_proc_type = ProcType.Wait;
			}
		}
		/// <summary>
		/// Polls the SetAddress request. On success m_is_entry is flipped: a request sent while
		/// registered was a cancel (the address was sent as null), and one sent while unregistered
		/// was a registration. The cache is updated with the values that were actually sent, so
		/// after a cancel it receives null and 0.
		/// </summary>
		private void DBIsDone()
		{
			if( DataBase.Inst().IsDone()) {
				if ( DataBase.Inst().ErrorCode() == 0 )
				{
					CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Small);
					string str = string.Empty;
					if( m_is_entry == true )
					{
						str = TEXTDefine.MAIL_CANCEL_DIALOG_STR;
						m_is_entry = false;
					}else
					{
						str = "確認メールをお送りしました。\nメールの案内にしたがい、\n登録を完了させてください。";
						m_is_entry = true;
					}
					UIUtil.UpdateSetAddressCache(m_mail_address, m_mag_flg);
					CommonDialog.Inst().SetText(str);
					m_change_entry = true;
					m_proc_type = ProcType.CommonDialog;
				}else
				{
					CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
					string error = DataBase.Inst().Error();
					string error_msg = DataBase.Inst().ErrorMsg();
					// When the error equals INVALIDITY_STR, the server's message is replaced with
					// the generic DB_ERROR_STR.
					if(error == TEXTDefine.INVALIDITY_STR)
					{
						error_msg = TEXTDefine.DB_ERROR_STR;
					}
					CommonDialog.Inst().SetText(TEXTDefine.DB_ERROR_TITLE,error_msg);
					m_db_error = true;
					m_proc_type = ProcType.CommonDialog;
				}
			}
		}
		protected override void OnButton(NAButton button)
		{
			base.OnButton(button);
			// The button id comes from the layout's integer value. Button 2 (close) plays SE005
			// and every other button plays SE001.
			m_id = button.GetVarInt();
			if(m_id == 2)
			{
				CommonSE.Inst().Play(CommonSE.SE_TYPE.SE005);
			}else
			{
				CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
			}
			switch(m_id)
			{
				case 10:
					NAHsp.WebView("http://help.example/legal/privacy");
					break;
				case 2:
					m_result = emResult.Yes;
					Close();
					break;
				case 9:
					if(m_is_entry == true)
					{
						return;
					}
					if(m_mag_flg == 0)
					{
						m_mag_flg = 1;
						m_layout.GetMesh(11).Visible(true);
					}else
					{
						m_mag_flg = 0;
						m_layout.GetMesh(11).Visible(false);
					}
					break;
				case 8:
					if(m_is_entry == true)
					{
						return;
					}
					// The keyboard opens pre-filled with the current address, so editing starts
					// from it. AddressInputWait then polls it on each frame.
					m_keyboard = TouchScreenKeyboard.Open(m_mail_address, TouchScreenKeyboardType.EmailAddress);
					m_proc_type = ProcType.KeyBoad;
					break;
				case 3:
					// With no address typed, MAIL_ERROR_DIALOG_STR is shown and no request is
					// sent.
					if(m_mail_address != null
					&& m_mail_address.Length > 0)
					{
						// A cancel sends a null address with flag 0. DBIsDone then sees m_is_entry
						// as true and flips it to false.
						if(m_is_entry == true)
						{
							m_mail_address = null;
							m_mag_flg = 0;
						}
						DataBase.Inst().SetAddress().Command(m_mail_address,m_mag_flg);
						DataBase.Inst().Access(DataBase.Type.SetAddress, true);
						m_proc_type = ProcType.DBIsDone;
					}else
					{
						CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Small);
						CommonDialog.Inst().SetText(TEXTDefine.MAIL_ERROR_DIALOG_STR);
						m_proc_type = ProcType.CommonDialog;
					}
					break;
			}
		}
		/// <summary>
		/// Shared by input errors, server errors and success messages. After OK, the flags decide
		/// the next step: a success closes the dialog with Yes, a server error restores the shown
		/// address, and every other case returns to Wait.
		/// </summary>
		private void CoomonDialogWait()
		{
			CommonDialog.Inst().Proc();
			switch (CommonDialog.Inst().Result)
			{
				case emResult.Yes:
					CommonDialog.Inst().Close();
					if(m_change_entry)
					{
						m_change_entry = false;
						// Relabels button 3 for the new registration state before the dialog
						// closes.
						SetEntryText();
						m_result = emResult.Yes;
						Close();
						return;
					}else if(m_db_error)
					{
						m_db_error = false;
						DB_ERROR_CLEAR();
					}
					m_proc_type = ProcType.Wait;
					break;
			}
		}
		/// <summary>
		/// Sets the label of button 3 to cancel or register from m_is_entry. In the unregistered
		/// case it also clears button 8 and hides mesh 11.
		/// </summary>
		private void SetEntryText()
		{
			string text = string.Empty;
			if(m_is_entry == true)
			{
				text = TEXTDefine.MAIL_CANCEL_STR;
			}else
			{
				m_layout.GetButton(8).TextClear();
				m_layout.GetMesh(11).Visible(false);
				text = TEXTDefine.MAIL_ENTRY_STR;
			}
			m_layout.GetButton(3).TextDraw(text);
			m_layout.GetButton(3).TextColor(1);
			m_layout.GetButton(3).TextAlign((int)NAMesh.TextAlign.CENTER);
		}
		private void DB_ERROR_CLEAR()
		{
			// Restores the address from the cached user record, not from the server. This path
			// does not turn null into empty, so null is checked here.
			m_mail_address = DataBase.Inst().User().User().mailaddress;
			if(m_mail_address != null)
			{
				string print_str = m_mail_address;
				if(print_str.Length > MAIL_STR_MAX)
				{
					print_str = m_mail_address.Remove(0,(m_mail_address.Length - MAIL_STR_MAX));
				}
				if(print_str.Length > 0)
				{
					m_layout.GetButton(8).TextDraw(print_str);
				}else
				{
					m_layout.GetButton(8).TextClear();
				}
			}else
			{
				m_layout.GetButton(8).TextClear();
			}
		}
		private void GetAddressIsDone()
		{
			// Waits for the GetAddress request that Open started. Only then are the loading
			// indicator removed, the fields filled and the dialog shown.
			if( DataBase.Inst().IsDone())
			{
				Loading.Inst().OFF();				
				m_proc_type = ProcType.Wait;
				Open_Init();
				m_stop_se = true;
                base.Open();
			}
		}
		private void ErrorGetAddress()
		{
		}
		public override void Close()
		{
			base.Close();
		}
		public override void Open()
		{
			// The result is reset so the caller sees a fresh one. base.Open is not called here;
			// showing the dialog waits until GetAddressIsDone sees the request finish.
			m_result = emResult.None;
			DataBase.Inst().GetAddress().Command(0);
			DataBase.Inst().Access(DataBase.Type.GetAddress, true);
			Loading.Inst().ON(true,true);
			m_proc_type = ProcType.GetAddressIsDone;
		}
	}
}
