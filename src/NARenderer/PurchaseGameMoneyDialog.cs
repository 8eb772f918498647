/*
 * Runs the dialog for buying the "silver" currency shown from the user's balance. Open refreshes
 * the balance, raises the age alert and waits in CheckArertView. A Product request then loads the
 * product list, NAKPController validates it, and the dialog appears with the returned prices. A
 * price button (ids 22 to 26) selects index 0 to 4 and goes through a maintenance check, an NAHsp
 * login and a member-number comparison before starting the purchase and waiting for its outcome. A
 * changed member number instead leads to SceneAppInit. Proc calls one handler per frame based on
 * m_phaseType, and error paths end in ErrorDialogWait, which closes the dialog with Yes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MilaLia;

namespace NARenderer
{
	public class PurchaseGameMoneyDialog : DialogBase {
		/// <summary>
		/// Shortage makes Open show ERROR_GIN in the explanation area instead of the standard
		/// purchase text.
		/// </summary>
		public enum emType 
		{
			Normal,
			Shortage,
			Num
		}
		
		private NATextMesh m_titleTextMesh;
		private NATextMesh m_explanationTextMesh;
		private emType m_type;
		private List<NAMesh> m_moneyTextBoxs;
		/// <summary>
		/// Layout mesh ids of the five price boxes. Their count sets how many price labels are
		/// built, and index i lines up with button 22+i, m_priceList[i] and entry i of the product
		/// list.
		/// </summary>
		private readonly int[] m_moneyTextBoxsID;
		private List<NATextMesh> m_moneyTextMeshs;
		
		private enum Phase
		{
			Nothing,
			Wait,
			StartCommunicate,
			StartCommunicateWait,
			ErrorDialogWait,
			HspLogin,
			HspReturn,
			HspReturnLogin,
			HspReturnWait,
			DialogInit,
			FadeOutWait,
			PurchaseValidationCommunicateWait,
			PurchaseCommunicateWait,
			CheckArertView,
			Num,
		}
		private Phase m_phaseType;
		/// <summary>
		/// Set to 0 through 4 by buttons 22 through 26. It picks the product bought in CheckSNO and
		/// the price added to the cached user record in updateCache.
		/// </summary>
		private int m_selectedPurchaseIndex;
		/// <summary>
		/// Holds the COMMDefine.PRICE_LIST array itself rather than a copy, so the server prices
		/// written in waitPurchaseValidationCommunicate land in that shared array.
		/// </summary>
		private int[] m_priceList;
		/// <summary>
		/// Used only for the fade-out and the scene change after a member-number change.
		/// </summary>
		private MilaLia.SceneMng	m_scene;

		public PurchaseGameMoneyDialog(ref MilaLia.SceneMng scene) {
			m_moneyTextBoxs = new List<NAMesh> ();
			m_moneyTextMeshs = new List<NATextMesh> ();
			m_moneyTextBoxsID = new int[]{17,18,19,20,21};
			m_parent.name = typeof(PurchaseGameMoneyDialog).Name + TEXTDefine.PARENT_STR;
			m_scene = scene;
		}

		public override void Load(byte count) {
			// Only count 0 starts loading the layout. Every other count does nothing.
			switch (count) {
			case 0:
				m_layout = new NALayOut ();
				m_layout.FileLoad ("ui/dialog/dialog_silver", OnButton, false);
				break;
			default:
				break;
			}
		}

		public override bool IsDone(byte count) {
			m_layout.Proc ();
			// Init runs as soon as the layout file finishes loading, in the same call that first
			// returns true.
			if (m_layout.FileWait ()) {
				Init();
				return true;
			} else
				return false;
		}

		public override void Init() {
			base.Init();
			
			m_layout.SetParent(m_parent, 5f);
			
			// Unlike the price labels, these meshes are created on every Init call, with no reuse
			// check.
			m_titleTextMesh = new NATextMesh();
			m_titleTextMesh.SetPositionToNAMesh(m_layout.GetMesh(6), NATextMesh.AnchorType.CENTER_MID, true);
			m_titleTextMesh.FontSize(COMMDefine.DIALOG_TITLE_SIZE);
			m_titleTextMesh.Draw(TEXTDefine.BUY_SILVER_TITLE);

			m_explanationTextMesh = new NATextMesh();
			m_explanationTextMesh.SetPositionToNAMesh(m_layout.GetMesh(27), NATextMesh.AnchorType.CENTER_MID, true);
			m_explanationTextMesh.Align((int)NATextMesh.AlignType.CENTER);
			m_explanationTextMesh.FontSize(COMMDefine.BUY_SILVER);
			m_explanationTextMesh.Draw(TEXTDefine.BUY_SILVER_TEXT);

			UserInfo info = DataBase.Inst().User().User();
			NAButton button = m_layout.GetButton(1);
			button.TextDraw(info.silver.ToString());
			button.TextColor(1);
			button.ButtonType((int)NAButton.emButtonType.NG);
			button.SetValid(true);

			m_layout.GetButton(3).TextDraw(TEXTDefine.CLOSE);
            m_layout.GetButton(3).TextColor(1);
			
			m_layout.GetButton(4).TextDraw(TEXTDefine.BUY_SILVER_SUPPORT);
            m_layout.GetButton(4).TextColor(1);
			m_layout.GetButton(4).TextFontSize(8);
			
			m_layout.GetButton(5).TextDraw(TEXTDefine.BUY_MOENY_SUPPORT);
            m_layout.GetButton(5).TextColor(1);
			m_layout.GetButton(5).TextFontSize(8);
            
            m_priceList = COMMDefine.PRICE_LIST;
			// Builds one hidden box and one label per box id, drawing the local price list until
			// the server prices replace it. COMMDefine.PRICE_LIST must therefore have at least
			// five entries.
			for(int i = 0; i < m_moneyTextBoxsID.Length; i++)
			{
				m_moneyTextBoxs.Add(m_layout.GetMesh(m_moneyTextBoxsID[i]));
				m_moneyTextBoxs[i].Visible(false);
				
				NATextMesh moneyText = new NATextMesh();
				moneyText.SetPositionToNAMesh(m_moneyTextBoxs[i], NATextMesh.AnchorType.CENTER_MID, true);
				moneyText.Draw("¥"+m_priceList[i].ToString());
				moneyText.Parent(m_parent);
				
				m_moneyTextMeshs.Add(moneyText);
			}

			// Kept hidden until product validation succeeds and waitPurchaseValidationCommunicate
			// calls base.Open.
			Close();
		}

		public override void Release() {
			base.Release();

			if(m_titleTextMesh != null)
			{
				m_titleTextMesh.Release();
				m_titleTextMesh = null;
			}

			if(m_explanationTextMesh != null)
			{
				m_explanationTextMesh.Release();
				m_explanationTextMesh = null;
			}

			if(m_moneyTextMeshs != null)
			{
				for(int i = 0; i < m_moneyTextMeshs.Count; i++)
				{
					if(m_moneyTextMeshs[i] != null)
					{
						m_moneyTextMeshs[i].Release();
						m_moneyTextMeshs[i] = null;
					}
				}
				
				m_moneyTextMeshs.Clear();
				m_moneyTextMeshs = null;
			}
			
			// The box meshes were obtained from m_layout, so here they are only dropped from the
			// list, not released one by one.
			if(m_moneyTextBoxs != null)
			{
				m_moneyTextBoxs.Clear();
				m_moneyTextBoxs = null;
			}
			
		}

		public override void Proc() {
			// The base dialog is advanced on every frame, but the layout only in Wait, so the
			// buttons stay inactive while a request, a login or a dialog is pending. The phases
			// Nothing, HspLogin and Num have no handler.
			base.Proc();
			switch (m_phaseType) {
			case Phase.Wait:
				if (m_layout != null) {
					m_layout.Proc ();
				}
				break;
			case Phase.StartCommunicate:
				startCommunicate ();
				break;
			case Phase.StartCommunicateWait:
				waitCommunicate ();
				break;
			case Phase.ErrorDialogWait:
				waitErrorDialog();
				break;
			case Phase.HspReturn:
				HspReturn ();
				break;
			case Phase.HspReturnLogin:
				HspReturnLogin ();
				break;
			case Phase.HspReturnWait:
				HspReturnWait ();
				break;
			case Phase.DialogInit:
				DialogAppInit ();
				break;
			case Phase.FadeOutWait:
				FadeOutWait();
				break;
            case Phase.PurchaseValidationCommunicateWait:
                waitPurchaseValidationCommunicate();
                break;
            case Phase.PurchaseCommunicateWait:
                waitPurchaseCommunicate();
                break;
            case Phase.CheckArertView:
                CheckArertView();
                break;
			}
		}

		protected override void OnButton(NAButton button)
		{
			base.OnButton(button);
			m_id = button.GetVarInt();
			// Button 3 only sets the result to Yes and plays the close sound. This method does not
			// call Close for it.
			if(m_id == 3)
			{
				m_result = emResult.Yes;
				CommonSE.Inst().Play(CommonSE.SE_TYPE.SE005);
			}else
			{
				CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
			}
			switch(m_id)
            {
            case 22:
                m_selectedPurchaseIndex = 0;
                // A purchase button goes straight to HspReturn, which either shows the maintenance
                // error or moves on to HspReturnLogin on the next frame.
                HspReturn();
                break;
                
            case 23:
                m_selectedPurchaseIndex = 1;
                HspReturn();
                break;
                
            case 24:
                m_selectedPurchaseIndex = 2;
                HspReturn();
                break;
                
            case 25:
                m_selectedPurchaseIndex = 3;
                HspReturn();
                break;
                
            case 26:
                m_selectedPurchaseIndex = 4;
                HspReturn();
                break;
                
			case 4:
                NAHsp.WebView("http://static.example/help/legal.html");
				break;
			case 5:
                NAHsp.WebView("http://help.example/disp/index?bbsid=2028&docid=7710975");
				break;
                
            default:
                break;
			}
		}

		public override void Close()
		{
			// The product data is released on every close, so each Open requests the product list
			// again.
			DataBase.Inst().Product().Release();
			base.Close();
		}
		public void Open(emType type = emType.Normal)
		{
			// m_id is reset to -1 so the last button press does not carry over. The dialog itself
			// is not shown yet.
			m_result = emResult.None;
			m_type = type;
            m_id = -1;
			
			// The balance is refreshed from the cached user record on each Open, since a purchase
			// changes it.
			UserInfo info = DataBase.Inst().User().User();
			NAButton button = m_layout.GetButton(1);
			button.TextDraw(info.silver.ToString());
            button.SetValid(true);

			if(m_type == emType.Shortage)
			{
				m_explanationTextMesh.Align((int)NATextMesh.AlignType.CENTER);
				m_explanationTextMesh.Draw(TEXTDefine.ERROR_GIN);
			}
			else
			{
				m_explanationTextMesh.Draw(TEXTDefine.BUY_SILVER_TEXT);
			}

            // Raises the age alert, then polls its outcome in CheckArertView.
            NAHsp.AlertView();
            m_phaseType = Phase.CheckArertView;
		}
        
        private void CheckArertView()
        {
            HSPUtil.HSPAgeRequirement ageRequirement = NAHsp.AgeReuirement();
            // Waits until NAHsp reports that the age check ended, then resets the flag so the next
            // Open waits again. NOT_SHOW closes the dialog with Yes and makes no purchase; any
            // other answer goes on to the product request.
            if ( NAHsp.IS_CHECKEND_AGE == true )
            {
                NAHsp.IS_CHECKEND_AGE = false;
                Debug.Log("ageRequirement:" + ageRequirement );
                if ( ageRequirement == HSPUtil.HSPAgeRequirement.NOT_SHOW )
                {
                    m_result = emResult.Yes;
                    m_phaseType = Phase.Wait;
                    Close();
                }
                else
                {
                    m_phaseType = Phase.StartCommunicate;
                }
            }
        }
		
		private void startCommunicate () {
			// Requests the product list. waitCommunicate polls it on the next frames.
			DataBase.Inst ().Product ().Command (0);
			DataBase.Inst ().Access (DataBase.Type.Product, true);
			m_phaseType = Phase.StartCommunicateWait;
		}
		
		private void waitCommunicate () {
			if (DataBase.Inst ().IsDone ()) {
				if (DataBase.Inst ().ErrorCode () == 0) {
                    Loading.Inst().ON(true, true);
                    startPurchaseCommunicate();
				} else {
					string errorMsg = DataBase.Inst ().ErrorMsg ();
					// Error code -1 is shown as DB_ERROR_CONNECT instead of the server's message.
					if ( DataBase.Inst().ErrorCode() == -1 ) {
						errorMsg = TEXTDefine.DB_ERROR_CONNECT;
					}
					// エラーダイアログへ
					CommonDialog.Inst ().Open (CommonDialog.emType.OK, CommonDialog.emSize.Large);
					CommonDialog.Inst ().SetText (TEXTDefine.DB_ERROR_TITLE, errorMsg);
					m_phaseType = Phase.ErrorDialogWait;
				}
			}
		}
        
        private void startPurchaseCommunicate() {
            // The whole product list from the Product request is sent for validation in one call.
            NAKPController.RequestProductValidation( DataBase.Inst().Product().DataList().ToArray() );
            m_phaseType = Phase.PurchaseValidationCommunicateWait;
        }
		
		private void waitErrorDialog() {
			CommonDialog.Inst ().Proc ();
			switch (CommonDialog.Inst ().Result) {
			case emResult.Yes:
				CommonDialog.Inst ().Close ();
				m_result = emResult.Yes;
				Close();
				break;
			}
		}
        private void waitPurchaseValidationCommunicate() {
            // Called on every frame while validation runs. States other than Success and Failure
            // keep polling.
            Loading.Inst().OFF();
            NAKPController.emValidationState vState = NAKPController.GetValidationState();
            if (vState == NAKPController.emValidationState.Success)
            {
                // Prices are matched by position: product i's price goes into m_priceList[i] and
                // is shown on button 22+i.
                List<int> tempPriceList = DataBase.Inst().Product().PriceList();
                for (int i = 0; i < m_priceList.Length; i++)
                {
                    // When the server returns fewer prices than there are boxes, the remaining
                    // entries keep their earlier values, and their buttons and prices are hidden.
                    m_layout.GetButton(22 + i).Visible(tempPriceList.Count > i);
                    m_moneyTextMeshs[i].Visible(tempPriceList.Count > i);
                    if (tempPriceList.Count > i)
                    {
                        m_priceList[i] = tempPriceList[i];
                    }
                    else
                    {
                        NADebug.Log("price_index is over");
                    }
                }
                
                // Every label is redrawn, including the hidden ones that still carry older prices.
                for (int i = 0; i < m_moneyTextMeshs.Count; i++)
                {
                    m_moneyTextMeshs[i].Draw("¥" + m_priceList[i].ToString());
                }
                m_stop_se = true;
                // The dialog first becomes visible here, only after validation has succeeded.
                base.Open();
                m_phaseType = Phase.Wait;
            }
            else if (vState == NAKPController.emValidationState.Failure)
            {
                CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                CommonDialog.Inst().SetText(TEXTDefine.DB_ERROR_TITLE, TEXTDefine.DB_ERROR_CONNECT);
                m_phaseType = Phase.ErrorDialogWait;
            }
        }
        
        private void waitPurchaseCommunicate() {
            // States not listed keep polling. Cancel returns to Wait with no message, and deferred
            // and duplicated purchases each show their own error text.
            NAKPController.emPurchaseState pState = NAKPController.GetPurchaseState();
            if (pState == NAKPController.emPurchaseState.Success)
            {
                updateCache();
                m_result = emResult.Yes;
                m_phaseType = Phase.Wait;
            }
            else if (pState == NAKPController.emPurchaseState.Failure)
            {
                CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                CommonDialog.Inst().SetText(TEXTDefine.DB_ERROR_TITLE, TEXTDefine.DB_ERROR_CONNECT);
                m_phaseType = Phase.ErrorDialogWait;
            }
            else if(pState == NAKPController.emPurchaseState.Cancel)
            {
                m_phaseType = Phase.Wait;
            }
            else if(pState == NAKPController.emPurchaseState.deferred)
            {
                CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                CommonDialog.Inst().SetText(TEXTDefine.DB_ERROR_TITLE, TEXTDefine.DB_ERROR_DEFERRED);
                m_phaseType = Phase.ErrorDialogWait;
            }
            else if(pState == NAKPController.emPurchaseState.duplicated)
            {
                CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                CommonDialog.Inst().SetText(TEXTDefine.DB_ERROR_TITLE, TEXTDefine.DB_ERROR_DUPLICATED);
                m_phaseType = Phase.ErrorDialogWait;
            }
        }
        
        private void updateCache()
        {
            // Adds the price stored at the selected index to the cached silver balance; for
            // example, index 2 with m_priceList[2] equal to 500 adds 500. An index outside 0 to 4
            // leaves gm at 0.
            int gm = 0;
            switch(m_selectedPurchaseIndex)
            {
            case 0:
                gm = m_priceList[0];
                break;
            case 1:
                gm = m_priceList[1];
                break;
            case 2:
                gm = m_priceList[2];
                break;
            case 3:
                gm = m_priceList[3];
                break;
            case 4:
                gm = m_priceList[4];
                break;
            }
            
            DataBase.Inst().User().User().silver += gm;
        }

		/// <summary>
		/// Called directly by OnButton as well as through the HspReturn phase. A maintenance state
		/// stops the purchase before any login.
		/// </summary>
		private void HspReturn () {
			if (NAHsp.isMainte ()) {
				CommonDialog.Inst ().Open (CommonDialog.emType.OK,CommonDialog.emSize.Large);
				CommonDialog.Inst ().SetText (TEXTDefine.DB_ERROR_TITLE, TEXTDefine.DB_ERROR_MAINTE);
				m_phaseType = Phase.ErrorDialogWait;
			} else {
				m_phaseType = Phase.HspReturnLogin;
			}
		}
	
		private void HspReturnLogin () {
			Loading.Inst ().ON (true, true);
			NAHsp.Login ();
			m_phaseType = Phase.HspReturnWait;
		}
	
		private void HspReturnWait () {
			// Polls until the login has finished, then removes the loading indicator. A failed
			// login shows DB_ERROR_CONNECT.
			if (NAHsp.LoginFlg ()) {
				Loading.Inst ().OFF();
				if ( NAHsp.LoginSuccessFlg(true) ) {
                    CheckSNO();
				} else {
					CommonDialog.Inst ().Open (CommonDialog.emType.OK, CommonDialog.emSize.Large);
					CommonDialog.Inst ().SetText (TEXTDefine.DB_ERROR_TITLE, TEXTDefine.DB_ERROR_CONNECT);
					m_phaseType = Phase.ErrorDialogWait;
				}
			}
		}
        
        private void CheckSNO()
        {
            // HSP主SNO更新チェック
            if (GameState.GetBeforeSno () != NAHsp.GetMemberNo ()) {
                GameState.SetAllDeleteFlag(true);
                CommonDialog.Inst ().Open (CommonDialog.emType.OK, CommonDialog.emSize.Small);
                CommonDialog.Inst ().SetText (TEXTDefine.ERROR_SNO);
                m_phaseType = Phase.DialogInit;
				NADebug.Log("SNO更新有り");
			} else {
				// The selected index must lie within the product list. After validation, only the
				// buttons with a matching product are visible.
				NAKPController.ProductPurchase(DataBase.Inst().Product().DataList()[m_selectedPurchaseIndex], NAHsp.GetMemberNo(), string.Empty);
                m_phaseType = Phase.PurchaseCommunicateWait;
				NADebug.Log("SNO更新無し");
			}
        }
        
		private void DialogAppInit () {
			CommonDialog.Inst().Proc();
            // After OK on the member-number message, the screen fades out and FadeOutWait takes
            // over.
            if(CommonDialog.Inst().Result == emResult.Yes)
            {
                CommonDialog.Inst().Close();
                m_scene.Fade.FadeOut(0);
                m_phaseType = Phase.FadeOutWait;
            }
		}

		private void FadeOutWait() {
			if( m_scene.Fade.EndFlg() == false) {
                m_scene.ChangeScene(new SceneAppInit(m_scene));
			}	
		}
	}
}
