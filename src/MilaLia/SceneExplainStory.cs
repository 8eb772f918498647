/*
 * Shows one story's description screen: title, text, caption, character image, the user's silver
 * balance, sample voices, and the buttons to start, continue, buy or read with a ticket. Loading
 * runs in five numbered stages through Load and IsDone. Init builds the screen once the load count
 * reaches four, and from then on Proc calls whatever step m_mainFunc holds. OnButton records the
 * pressed id in m_id and routes it through a confirmation dialog, a purchase request
 * (checkPurchase, then waitcommunicate) or a fade-out, after which change acts on m_id. Starting
 * or continuing ends in changeScene, which fills the script play data and opens either the
 * download scene or the script scene.
 */
using UnityEngine;
using NARenderer;
using System.Collections.Generic;
using System.Text;
using System;

namespace MilaLia
{
    /**
		@brief      ストーリー　説明画面
	*/
    public class SceneExplainStory : Scene
    {
        //-----------------------------------
        // private変数
        //-----------------------------------

		private COMMDefine.StoryPurchase m_Type;
		/// <summary>
		/// Selects which StoryMst entry of the master data is searched. change may turn Prologue
		/// into MainVolume before going back to the selection scene.
		/// </summary>
		private COMMDefine.StoryType m_StoryType;

		/// <summary>
		/// Layout loaded in stage 0. Its buttons and meshes are addressed by fixed indices
		/// throughout, and OnButton is its button callback.
		/// </summary>
		private NALayOut m_layout;
        private NAMesh m_bg;
		/// <summary>
		/// GetVarInt of the last pressed button, -1 until a button is pressed. change dispatches on
		/// it after the fade-out, so it still has to hold the pressed id while dialogs and the
		/// purchase request run.
		/// </summary>
		private int m_id;
		/// <summary>
		/// Label of this story from the master data. The code compares it with 0, 1 and 3, starts
		/// at No 6 instead of 1 when it is 3, and indexes COMMDefine.ScriptVoiceFolder with it.
		/// </summary>
		private int m_label;
		private const float TEXT_LINE = 1.2f;

		/// <summary>
		/// The previous and next story IDs and their finish flags are filled in Init only when the
		/// story has sample voices. Otherwise the IDs stay empty, and the lock check in Init never
		/// locks the screen.
		/// </summary>
		private string m_prevstoryID;
		private string m_prevTitle;
		private bool m_bPrevFinished;
		private string m_nextstoryID;
		private bool m_bNextFinished;


        private string m_storyID;
		/// <summary>
		/// Finish flag of this story's own save, read in Init.
		/// </summary>
		private bool m_bFinished;
        private NAButton m_voisceParchaseButton;
        private NAButton m_noVoisceParchaseButton;
		private NAButton m_startButton;
		private NAButton m_continueButton;
		private NAButton m_ticketButton;
		private NAButton m_endButton;
        private NATextMesh m_titleTextMesh;
		private NARenderer.PurchaseGameMoneyDialog m_purchaseDialog;

		private NATextMesh m_leftLabelTextMesh;
		private NATextMesh m_centerLabelTextMesh;
		private NATextMesh m_rightLabelTextMesh;

		private Material m_charaMaterial;
		private int m_leftPrice;
		private int m_rightPrice;
		/// <summary>
		/// 0 for the left (voiced) purchase, 1 for the right (unvoiced). It is kept until the Yes
		/// of the confirmation dialog passes it to checkPurchase.
		/// </summary>
		private int m_selectedPurchaseIndex;

		/// <summary>
		/// Two message tags built in setText: index 0 holds the story text, index 1 the caption.
		/// </summary>
		private NAMsgTag[] m_msg = new NAMsgTag[2];

		private NARenderer.RewardDialog m_rewardDialog;
		/// <summary>
		/// Index into the returned missionIDList of the next reward dialog to open.
		/// </summary>
		private int m_rewardCount;

		private NARenderer.NAFileMng m_charaFileMng = null;
        private NARenderer.NAFileMng m_bgFileMng = null;

		/// <summary>
		/// Set when a ticket read is confirmed. waitcommunicate then records the possession as
		/// TicketOn and fades out toward change instead of returning to Update.
		/// </summary>
		private bool m_isUseTicket;
		/// <summary>
		/// True while this story's save has flg 255, the value treated here as no save.
		/// </summary>
		private bool m_isNothingSaveFile;
		/// <summary>
		/// Set only by the ticket button's Yes/No dialogs. It makes change start the ticket read
		/// from the beginning instead of from the save.
		/// </summary>
		private bool m_isTicketFromBigining;

		/// <summary>
		/// Sample voice file names, loaded from sound/se/ in stage 4. The constructor picks which
		/// ones from the script file name.
		/// </summary>
		private const string YMT_SAMPLE_VOICE = "Chikyu_CM_NA1";
		private const string NRK_SAMPLE_VOICE = "vo_G_002_NRK07";
		private const string ZAO_SAMPLE_VOICE = "vo_G_002_ZAO07";
		private const string YUF_SAMPLE_VOICE = "vo_G_001_YUF04";
		private const string KNG_SAMPLE_VOICE = "vo_G_001_KNG04";
		private const string GRO_SAMPLE_VOICE = "vo_G_002_GRO01";
		private const string ARM_SAMPLE_VOICE = "vo_G_003_ARM01";
		private const string KST_SAMPLE_VOICE = "vo_G_001_KST01";
        private NARenderer.NAFileMng m_file = null;
		/// <summary>
		/// Up to three sample sounds; m_sample_num says how many slots are used. Slot i of the
		/// sounds, the paths and the files added to m_file share the same order.
		/// </summary>
		private NASound[] m_sample_voice = new NASound[3];
		private string[] m_sample_path = new string[3];
		private int m_sample_num = 0;
		/// <summary>
		/// False locks the screen: setParchaseButton then hides every action and shows the locked
		/// panel with the previous story's position and title.
		/// </summary>
		private bool m_bOpened = true;
		/// <summary>
		/// Read from NAFileSave right after isStoryFinish for the previous story, and printed in
		/// the locked message.
		/// </summary>
		private int m_prevNo;
		private int m_prevPart;
        private NATextMesh m_unopenTextMesh1;
        private NATextMesh m_unopenTextMesh2;
        private NATextMesh m_unopenTextMesh3;

		/// <summary>
		/// When set, checkPurchase always buys sale entry 0 and setParchaseButton returns at once.
		/// setMenuButton clears it on each run.
		/// </summary>
		private bool m_isPurchaseOnlyNoVoice = false;
        //-----------------------------------
        // public メソッド
        //-----------------------------------
        public SceneExplainStory(SceneMng scene, COMMDefine.StoryType storyType, COMMDefine.StoryPurchase purchaseType, string storyID)
        {
            // Stores the arguments, resets the state, reads the story's label and script file name
            // from the master data, and chooses the sample voices. The lookup needs the master to
            // hold an entry for m_StoryType that contains m_storyID.
            m_scene = scene;

			m_id = -1;
			m_Type = purchaseType;
			m_StoryType = storyType;
			m_prevstoryID = string.Empty;
			m_bPrevFinished = false;
			m_prevTitle = string.Empty;
			m_nextstoryID = string.Empty;
			m_bNextFinished = false;
            m_storyID = storyID;
			m_bFinished = false;
			m_leftPrice = 0;
			m_rightPrice = 0;

			// Takes the first StoryMst whose storytype equals the requested type. The same linear
			// search is repeated in Init, setText and changeScene.
			List<StoryMst> storyList = DataBase.Inst().Master().Story();
			StoryMst story = null;
			for (int i = 0; i < storyList.Count; ++i)
			{
				if (storyList[i].storytype == (int)m_StoryType)
				{
					story = storyList[i];
					break;
				}
			}
            string fileName = story.storyList[m_storyID].scriptfile;
			m_label = story.storyList[m_storyID].label;

			NADebug.Log("fileName:" + fileName);

			m_sample_num = 0;
			// Only the first matching name pattern counts. A name matching none leaves
			// m_sample_num at 0, which skips stage 4 loading and leaves no sample sound to play.
			if (fileName.Contains("YMTHON"))
			{
				m_sample_num = 1;
				m_sample_path[0] = YMT_SAMPLE_VOICE;
			}
			else if (fileName.Contains("NRKZAOHON"))
			{
				m_sample_num = 2;
				m_sample_path[0] = NRK_SAMPLE_VOICE;
				m_sample_path[1] = ZAO_SAMPLE_VOICE;
			}
			else if (fileName.Contains("YUFKNGHON"))
			{
				m_sample_num = 2;
				m_sample_path[0] = YUF_SAMPLE_VOICE;
				m_sample_path[1] = KNG_SAMPLE_VOICE;
			}
			else if (fileName.Contains("STKHON"))
			{
				m_sample_num = 3;
				m_sample_path[0] = GRO_SAMPLE_VOICE;
				m_sample_path[1] = ARM_SAMPLE_VOICE;
				m_sample_path[2] = KST_SAMPLE_VOICE;
			}
        }

        /** ロード */
        public override void Load(byte count)
        {
            // Each count is one loading stage: 0 the layout, 1 the coin purchase dialog, 2 the
            // reward dialog, 3 the background texture, 4 the sample voices, which start only when
            // there is at least one.
            switch(count)
            {
            case 0:
                m_layout = new NALayOut();
                m_layout.FileLoad("ui/story/story_explanation", OnButton, false);
                break;
			case 1:
				m_purchaseDialog = new NARenderer.PurchaseGameMoneyDialog(ref m_scene);
				m_purchaseDialog.Load(0);
				break;
			case 2:
				m_rewardDialog = new NARenderer.RewardDialog(ref m_scene);
				m_rewardDialog.Load(0);
				break;
            case 3:
                m_bgFileMng = new NARenderer.NAFileMng();
                string pngPath = "menu/bg_menu";
                m_bgFileMng.Add("Texture/" + pngPath);                
                m_bgFileMng.LoadStart(false);
                break;
			case 4:
				if (m_sample_num > 0)
				{
					m_file = new NARenderer.NAFileMng();
					string path;
					for(int i = 0; i < m_sample_num; ++i)
					{
						path = "sound/se/" + m_sample_path[i];
						m_file.Add(path);
					}
					m_file.LoadStart(false);
				}
				break;
            }
            
        }

        /** ロード待ち */
        public override bool IsDone(byte count)
        {
            // Polls the stage that Load started with the same count. Stages 0 to 3 call
            // OneMoreLoad when done; stage 4 returns true without it, and with no sample voices it
            // is done at once.
            switch(count)
            {
            case 0:
                if(m_layout.FileWait())
                {
                    m_scene.OneMoreLoad();
                    return true;
                }
                break;
			case 1:
				if(m_purchaseDialog.IsDone(0))
				{
					m_scene.OneMoreLoad();
					return true;
				}
				break;
			case 2:
				if(m_rewardDialog.IsDone(0))
				{
					m_scene.OneMoreLoad();
					return true;
				}
				break;
			case 3:
                m_bgFileMng.Proc();
                if(m_bgFileMng.EndFlg())
                {
                    m_scene.OneMoreLoad();
                    return true;
                }
                break;

			case 4:
				if (m_sample_num > 0)
				{
					m_file.Proc();
					if (m_file.EndFlg())
					{
						return true;
					}
				}
				else
				{
					return true;
				}
				break;
            }
            return false;
        }
        
        /** 初期化 */
        public override void Init()
		{
            // Init does nothing until the scene's load count reaches 4.
            if(m_scene.GetLoadCount() < 4)
            {
                return;
            }

			// m_file exists only when stage 4 loaded samples. SetSelect(i) picks the i-th added
			// file, so sound i gets the clip of m_sample_path[i].
			if (m_file != null)
			{
				for(int i = 0; i < m_sample_num; ++i)
				{
					m_file.SetSelect(i);
					m_sample_voice[i] = new NASound();
					m_sample_voice[i].Initialize();
					m_sample_voice[i].SetAudioClip(m_file.GetAudio());
				}
			}

            //BGM
            CommonBGM.Inst().Play(CommonBGM.BGM_TYPE.BGM019);

			//背景
			m_bg = new NAMesh();
			// The 512 by 512 menu background, scaled by 2.22 and 2.23 and placed at Z 0.5.
			m_bgFileMng.SetSelect(0);
            m_bg.SetMesh(m_bgFileMng.GetMaterial(), 512f, 512f);
            m_bg.UV(new Rect(0f, 0f, 512f, 512f));
            m_bg.Pos(new Vector2(0f, 0f));
			m_bg.Scale(new Vector2(2.22f, 2.23f));
			m_bg.PosZ(0.5f);

			//レイアウトの微調整
			m_layout.GetButton(5).Visible(false);
			m_layout.GetButton(5).SetValid(m_sample_num != 1);
			m_layout.GetButton(6).Visible(false);
			m_layout.GetButton(6).SetValid(m_sample_num != 2);
			m_layout.GetButton(7).Visible(false);
			m_layout.GetButton(7).SetValid(m_sample_num != 2);
			m_layout.GetButton(8).Visible(false);
			m_layout.GetButton(8).SetValid(m_sample_num != 3);
			m_layout.GetButton(9).Visible(false);
			m_layout.GetButton(9).SetValid(m_sample_num != 3);
			m_layout.GetButton(10).Visible(false);
			m_layout.GetButton(10).SetValid(m_sample_num != 3);

			// Mesh 26 is the locked panel, shown only by setParchaseButton when m_bOpened is
			// false.
			m_layout.GetMesh(26).Visible(false);

			m_voisceParchaseButton = m_layout.GetButton(13);
			m_noVoisceParchaseButton = m_layout.GetButton(14);

			m_startButton = m_layout.GetButton(11);
			m_continueButton = m_layout.GetButton(12);
			m_ticketButton = m_layout.GetButton(15);
			m_endButton = m_layout.GetButton(16);

            //ファイルロード開始
            m_charaFileMng = new NAFileMng();
			List<StoryMst> storyList = DataBase.Inst().Master().Story();
			StoryMst story = null;
			for (int i = 0; i < storyList.Count; ++i)
			{
				if (storyList[i].storytype == (int)m_StoryType)
				{
					story = storyList[i];
					break;
				}
			}
			// The character image named by the master entry. Loading starts below, and
			// waitCharaFile polls it before the screen is built.
			string filePath = "Texture/" + story.storyList[m_storyID].image;
			m_rewardDialog.Init();
			m_rewardCount = 0;

			m_charaFileMng.Add(filePath);
            m_charaFileMng.LoadStart(false);


			m_isUseTicket = false;

			if (m_sample_num > 0)
			{


				// The previous and next IDs replace the last character of this story's id with 0
				// and 1; for an id "st015" they are "st010" and "st011".
				m_prevstoryID = story.storyList[m_storyID].id.Substring(0, story.storyList[m_storyID].id.Length - 1) + "0";
				m_bPrevFinished = NAFileSave.Inst().isStoryFinish(m_prevstoryID);
				// getNo and getPart are read right after isStoryFinish for the previous ID and
				// kept for the locked message.
				m_prevNo = NAFileSave.Inst().getNo();
				m_prevPart = NAFileSave.Inst().getPart();
				m_nextstoryID = story.storyList[m_storyID].id.Substring(0, story.storyList[m_storyID].id.Length - 1) + "1";
				m_bNextFinished = NAFileSave.Inst().isStoryFinish(m_nextstoryID);

			}
			// Loads this story's save into ScriptSave. The reads of scriptData below, in
			// setParchaseButton and in changeScene use it.
			NAFileSave.Inst().ScriptLoad(m_storyID);
			m_isNothingSaveFile = true;
			m_bFinished = NAFileSave.Inst().ScriptSave().scriptData.finish;
			m_isTicketFromBigining = false;
			// flg 255 means no save exists; changeScene(false) writes 0 when a fresh start begins.
			if (NAFileSave.Inst().ScriptSave().scriptData.flg != 255)
			{
				m_isNothingSaveFile = false;
			}

			m_bOpened = true;

			// Label 3 is the second half. It is locked (m_bOpened false) when there is no save,
			// the first half is not finished, and the story is not owned with or without voice.
			if (m_label == 3 && m_prevstoryID.Length > 0 && m_isNothingSaveFile && !m_bPrevFinished
			    && m_Type !=  COMMDefine.StoryPurchase.VoiceOff && m_Type !=  COMMDefine.StoryPurchase.VoiceOn)
			{
				// The previous title is needed for the locked message, so the previous ID must be
				// present in the same story list.
				m_prevTitle = story.storyList[m_prevstoryID].title;
				m_bOpened = false;
			}
            //シーンのメインの処理を設定
            m_mainFunc = waitCharaFile;
        }
        
        /** ロード待ち */
        void waitCharaFile()
        {
			// Builds the screen once the character image has loaded. setMenuButton must run before
			// setParchaseButton, which overrides its visibility for the sale options and the
			// locked state. The image goes onto mesh 4 before the fade-in starts.
			m_charaFileMng.Proc();
			if (m_charaFileMng.EndFlg())
			{
				setMenuButton();
				setText();
				setParchaseButton();

                m_charaFileMng.SetSelect(0);
				m_layout.GetMesh(4).ChangeMaterial(m_charaFileMng.GetMaterial());
                m_mainFunc = FadeIn;
			}
        }

        /** 破棄する */
        public override void Release()
        {
			// Frees every object the screen created and nulls each field after release. The sample
			// loop covers only the m_sample_num slots that Init filled.
			if (m_msg != null)
			{
				for (int i = 0; i < m_msg.Length; ++i)
				{
					m_msg[i].Release();
					m_msg[i] = null;
				}
			}

			if (m_titleTextMesh != null)
			{
				m_titleTextMesh.Release();
				m_titleTextMesh = null;
			}



            if (m_unopenTextMesh1 != null)
            {
                m_unopenTextMesh1.Release();
                m_unopenTextMesh1 = null;
            }

            if (m_unopenTextMesh2 != null)
            {
                m_unopenTextMesh2.Release();
                m_unopenTextMesh2 = null;
            }

            if (m_unopenTextMesh3 != null)
            {
                m_unopenTextMesh3.Release();
                m_unopenTextMesh3 = null;
            }

			if (m_layout != null)
			{
				m_layout.Release();
				m_layout = null;
			}

            if (m_bg != null)
            {
                m_bg.Release();
                m_bg = null;
            }

			if (m_purchaseDialog != null)
			{
				m_purchaseDialog.Release();
				m_purchaseDialog = null;
			}

			if (m_leftLabelTextMesh != null)
			{
				m_leftLabelTextMesh.Release();
				m_leftLabelTextMesh = null;
			}
            if (m_charaFileMng != null)
            {
                m_charaFileMng.Release();
                m_charaFileMng = null;
            }
			if (m_rewardDialog != null)
			{
				m_rewardDialog.Release();
				m_rewardDialog = null;
			}

            if (m_bgFileMng != null)
            {
                m_bgFileMng.Release();
                m_bgFileMng = null;
            }

			if (m_centerLabelTextMesh != null)
			{
				m_centerLabelTextMesh.Release();
				m_centerLabelTextMesh = null;
			}

			if (m_rightLabelTextMesh != null)
			{
				m_rightLabelTextMesh.Release();
				m_rightLabelTextMesh = null;
			}

			for (int i = 0; i < m_sample_num; ++i)
			{
				if (m_sample_voice[i] != null)
				{
					m_sample_voice[i].Release();
					m_sample_voice[i] = null;
				}
			}

			if (m_file != null)
			{
				m_file.Release();
				m_file = null;
			}
        }

        /** 毎フレームの処理 */
        public override void Proc()
		{
			// Runs the current step. A step replaces m_mainFunc to move on, and null stops all
			// per-frame work.
			if (m_mainFunc != null)
			{
				m_mainFunc();
			}
            
        }

        //-----------------------------------
        // private メソッド
        //-----------------------------------

        /** フェードイン*/
        void FadeIn()
        {
            // Starts the fade and moves straight to waiting, so this step lasts a single frame.
            m_fade.FadeIn(0, true);            
            m_mainFunc = FadeInWait;
        }
        /** フェードイン*/
        void FadeInWait()
        {            
            // The wait ends when m_fade.EndFlg() returns false; FadeOutWait uses the same test.
            if( !m_fade.EndFlg() )
            {
                m_mainFunc = Update;
            }
        }

        /** 更新*/
        void Update()
		{
			// Idle state: only the layout is processed. OnButton, registered as its callback in
			// Load, starts every transition from here.
			if (m_layout != null)
			{
				m_layout.Proc();
			}
        }

        /** フェードアウト*/
        void FadeOut()
        {
            // Reached from OnButton and from the dialog waits. change runs once the fade-out ends
            // and acts on m_id.
            m_fade.FadeOut(0);            
            m_mainFunc = FadeOutWait;
        }

        /** フェードアウト待ち */
        void FadeOutWait()
        {
            if( !m_fade.EndFlg() )
            {
                m_mainFunc = change;
            }
        }

        /** シーンの変更 */
        void change()
		{
			// Runs after the fade-out, or directly for id 20, and acts on the id kept in m_id.
			// Most branches end by clearing m_mainFunc; ids 13, 14 and 20 leave a next step set
			// instead.
			switch (m_id)
			{
				case 0:
					{
						// The prologue has no selection screen of its own, so it is sent back to
						// the main-volume list.
						if(m_StoryType == COMMDefine.StoryType.Prologue)
						{
							m_StoryType = COMMDefine.StoryType.MainVolume;
						}
						m_scene.ChangeScene(new MilaLia.SceneSelectStory(m_scene, m_StoryType, true));
						m_mainFunc = null;
						break;
					}
				// 続きではなく始める
                case 11:
					{
                        // Fresh start. It is reached straight from OnButton when no dialog is
                        // needed, or after a Yes in the overwrite or finish dialogs.
                        changeScene(false);
						m_mainFunc = null;
						break;
					}
				// 続ける
				case 12:
					{
						changeScene(true);
						m_mainFunc = null;
						break;
					}
				case 15:
					{
						// Ticket read: a Yes in one of the ticket dialogs restarts from the
						// beginning. Otherwise the read resumes the save when one exists and
						// starts fresh when none does.
						if (m_isTicketFromBigining)
						{
							changeScene(false);
						}
						else
						{
							changeScene(!m_isNothingSaveFile);
						}
						m_mainFunc = null;
						break;
					}
				// ポイントでボイスあり、シナリオ閲覧
				case 13:
					{
						checkPurchase(0);
						break;
					}
				// ポイントでボイスなし、シナリオ閲覧
				case 14:
					{
						checkPurchase(1);
						break;
					}
				case 20:
					{
						// Normal-mode coin purchase dialog, opened without a fade because OnButton
						// sends id 20 straight here.
						m_purchaseDialog.Open(PurchaseGameMoneyDialog.emType.Normal);
						m_mainFunc = purchaseDialogWait;
						break;
					}
				default:
					{
						m_mainFunc = null;
						break;
					}
			}
        }
        
        /** ボタンのイベント */
        void OnButton(NAButton button)
		{
			// Records the id, plays a sound and picks the next step. Sample buttons play their
			// voice at once and return without touching the step.
			m_id = button.GetVarInt();

			if (m_id == 0)
			{
				CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
			}
			else if(m_id >= 5 && m_id <= 10)
			{
				// Sample buttons map to slots by group: 5, 6 and 8 play slot 0, 7 and 9 slot 1,
				// and 10 slot 2. A voice already playing is left as is; otherwise the other
				// playing samples stop, so only one sounds at a time.
				int index = 0;
				if(m_id == 7)
				{
					index = 1;
				}
				else if(m_id == 9)
				{
					index = 1;
				}
				else if(m_id == 10)
				{
					index = 2;
				}
				if(index < m_sample_num)
				{
					if(!m_sample_voice[index].IsPlaying())
					{
						for(int i = 0; i < m_sample_num; ++i)
						{
							if(index == i)
							{
								continue;
							}
							if(m_sample_voice[i].IsPlaying())
							{
								m_sample_voice[i].Stop();
							}
						}
						m_sample_voice[index].Play();
					}
				}
				return;
			}
			else
			{
				CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
			}

			//次の画面へ遷移
			//始める
			if (m_id == 11)
			{
				bool bNeedDialog = false;
				if (m_label == 0 || m_label == 1)
				{

					if (!m_isNothingSaveFile)
					{
						CommonDialog.Inst().Open(CommonDialog.emType.YesNo, CommonDialog.emSize.Large);
						CommonDialog.Inst().SetText(TEXTDefine.SAVE_STORY_TITLE, TEXTDefine.SAVE_STORY_TEXT);
						m_mainFunc = waitOverWriteDialog;
						return;
					}
				}
				else
				{
					if (!m_isNothingSaveFile)
					{
						// With a save and a finished previous story, waitOverWriteDialog handles
						// the Yes/No answer. The wording differs when the next story is also
						// finished.
						if(m_bPrevFinished)
						{
							CommonDialog.Inst().Open(CommonDialog.emType.YesNo, CommonDialog.emSize.Large);
							if (m_bNextFinished)
							{
								CommonDialog.Inst().SetText(string.Empty, TEXTDefine.STORY_EXP_NEXT_PREVEND);
							}
							else
							{
								CommonDialog.Inst().SetText(TEXTDefine.SAVE_STORY_TITLE, TEXTDefine.SAVE_STORY_TEXT);

							}
							m_mainFunc = waitOverWriteDialog;
							return;
						}
						else
						{
							CommonDialog.Inst().Open(CommonDialog.emType.CLOSE, CommonDialog.emSize.Large);
							CommonDialog.Inst().SetText(string.Empty, TEXTDefine.STORY_EXP_NEXT);
							bNeedDialog = true;
						}

					}
					else if(m_bPrevFinished)
					{
						CommonDialog.Inst().Open(CommonDialog.emType.YesNo, CommonDialog.emSize.Large);
						CommonDialog.Inst().SetText(string.Empty, TEXTDefine.STORY_EXP_NEXT_PREVEND);
						bNeedDialog = true;

					}
					else
					{
						CommonDialog.Inst().Open(CommonDialog.emType.CLOSE, CommonDialog.emSize.Large);
						CommonDialog.Inst().SetText(string.Empty, TEXTDefine.STORY_EXP_NEXT);
						bNeedDialog = true;
					}

					if(bNeedDialog)	
					{
						m_mainFunc = waitFinishDialogBegin;
						return;
					}
				}
			}


			// Voiced purchase uses the left price, unvoiced the right one. Both prices are filled
			// by setParchaseButton and stay 0 where it did not set them.
			if (m_id == 13)
			{
				m_selectedPurchaseIndex = 0;
				checkUserMoney(m_leftPrice);
				return;
			}

			if (m_id == 14)
			{
				m_selectedPurchaseIndex = 1;
				checkUserMoney(m_rightPrice);
				return;
			}

			// Ticket read: labels 1 and 3 may first show a dialog. A Yes/No dialog sets
			// m_isTicketFromBigining so the read starts over; with no dialog, sale entry 2 (the
			// ticket) is bought at once.
			if(m_id == 15)
			{

				bool bNeedDialog = false;
				m_isTicketFromBigining = false;
				if (m_label == 1)
				{
					if (m_bPrevFinished)
					{
						if (m_bNextFinished)
						{
							CommonDialog.Inst().Open(CommonDialog.emType.YesNo, CommonDialog.emSize.Large);
							CommonDialog.Inst().SetText(string.Empty, TEXTDefine.STORY_EXP_PREV_NEXTEND);
							m_isTicketFromBigining = true;
							bNeedDialog = true;
						}
						else
						{
							CommonDialog.Inst().Open(CommonDialog.emType.CLOSE, CommonDialog.emSize.Large);
							CommonDialog.Inst().SetText(string.Empty, TEXTDefine.STORY_EXP_PREV_PREVEND);
							bNeedDialog = true;
						}
					}
				}
				else if(m_label == 3)
				{
					if (m_bNextFinished)
					{
						if (m_bPrevFinished)
						{
							CommonDialog.Inst().Open(CommonDialog.emType.YesNo, CommonDialog.emSize.Large);
							CommonDialog.Inst().SetText(string.Empty, TEXTDefine.STORY_EXP_NEXTEND_PREVEND);
							m_isTicketFromBigining = true;
							bNeedDialog = true;
						}
						else
						{
							CommonDialog.Inst().Open(CommonDialog.emType.CLOSE, CommonDialog.emSize.Large);
							CommonDialog.Inst().SetText(string.Empty, TEXTDefine.STORY_EXP_NEXTEND);
							bNeedDialog = true;
						}
					}
					else if (m_isNothingSaveFile)
					{
						if (m_bPrevFinished)
						{
							CommonDialog.Inst().Open(CommonDialog.emType.YesNo, CommonDialog.emSize.Large);
							CommonDialog.Inst().SetText(string.Empty, TEXTDefine.STORY_EXP_NEXT_PREVEND);
							m_isTicketFromBigining = true;
							bNeedDialog = true;
						}
						else
						{
							CommonDialog.Inst().Open(CommonDialog.emType.CLOSE, CommonDialog.emSize.Large);
							CommonDialog.Inst().SetText(string.Empty, TEXTDefine.STORY_EXP_NEXT);
							bNeedDialog = true;
						}
					}
				}

				if (bNeedDialog)
				{
					m_mainFunc = waitFinishDialogTryal;
					return;
				}
				else
				{

					m_isUseTicket = true;
					checkPurchase(2);
					return;
				}
			}

			// End button: a dialog tells that the story is finished. For labels other than 1 and 3
			// it opens with no text set here.
			if(m_id == 16)
			{

				CommonDialog.Inst().Open(CommonDialog.emType.CLOSE, CommonDialog.emSize.Large);
				if (m_label == 1)
				{
					CommonDialog.Inst().SetText(string.Empty, TEXTDefine.STORY_EXP_PREV_FINISH);
				}
				else if(m_label == 3)
				{
					CommonDialog.Inst().SetText(string.Empty, TEXTDefine.STORY_EXP_NEXT_FINISH);
				}
				m_mainFunc = waitFinishDialogBegin;
				return;
			}

			// Id 20 skips the fade and goes straight to change. Every other id not handled above
			// fades out first.
			if(m_id == 20)
			{
				m_mainFunc = change;
			}
			else
			{
				m_mainFunc = FadeOut;
			}
			
        }

		/// <summary>
		/// Sets m_isUseTicket on Yes, although only the ticket flow reads it. A CLOSE-type dialog
		/// answers No, which goes back to the screen.
		/// </summary>
		void waitFinishDialogBegin()
		{
			CommonDialog.Inst().Proc();
			if (CommonDialog.Inst().Result == DialogBase.emResult.Yes)
			{
				CommonDialog.Inst().Close();
				m_isUseTicket = true;
				m_mainFunc = FadeOut;
            }
            else if(CommonDialog.Inst().Result == DialogBase.emResult.No)
			{
				CommonDialog.Inst().Close();
				m_mainFunc = Update;
			}
		}
		/// <summary>
		/// Ticket counterpart of waitFinishDialogBegin. A Yes buys sale entry 2 (entry 0 when only
		/// one option is sold) and leaves the rest to waitcommunicate; a No returns to the screen.
		/// </summary>
		void waitFinishDialogTryal()
		{
			CommonDialog.Inst().Proc();
			if (CommonDialog.Inst().Result == DialogBase.emResult.Yes)
			{
				CommonDialog.Inst().Close();
				m_isUseTicket = true;
				checkPurchase(2);
			}
			else if (CommonDialog.Inst().Result == DialogBase.emResult.No)
			{
				CommonDialog.Inst().Close();
				m_mainFunc = Update;
			}
		}

		/// <summary>
		/// Draws the title on mesh 23, the silver balance on button 20, and two message tags: the
		/// story text at (113, 98) with spacing 30 and the caption at (120, 470) with spacing 27.
		/// Only waitCharaFile calls it.
		/// </summary>
		void setText()
		{
			List<StoryMst> storyList = DataBase.Inst().Master().Story();
			StoryMst story = null;
			for (int i = 0; i < storyList.Count; ++i)
			{
				if (storyList[i].storytype == (int)m_StoryType)
				{
					story = storyList[i];
					break;
				}
			}


			m_titleTextMesh = new NATextMesh();
			m_titleTextMesh.SetPositionToNAMesh(m_layout.GetMesh(23), NATextMesh.AnchorType.LEFT_UP, true);
			m_titleTextMesh.Align((int)NATextMesh.AlignType.LEFT);
			m_titleTextMesh.FontSize(17f);
			m_titleTextMesh.Draw(story.storyList[m_storyID].title);

			UserInfo user = DataBase.Inst().User().User();
			m_layout.GetButton(20).TextDraw(user.silver.ToString());

			m_msg[0] = new NAMsgTag();
			m_msg[0].Size(COMMDefine.STORY_EXP_MAIN);

			m_msg[0].Spacing(30);

			m_msg[0].SetMessage(story.storyList[m_storyID].text);
			m_msg[0].Pos(new Vector3(113, 98, 0));


			m_msg[1] = new NAMsgTag();
			m_msg[1].Size(COMMDefine.STORY_EXP_SUB);
			m_msg[1].Spacing(27);
			m_msg[1].SetMessage(story.storyList[m_storyID].caption);
			m_msg[1].Pos(new Vector3(120, 470, 0));
        }

		/// <summary>
		/// Rebuilds the action buttons from m_Type, the save and the sale list. It first hides
		/// everything and clears m_isPurchaseOnlyNoVoice, so it can run again after a purchase, as
		/// waitcommunicate does.
		/// </summary>
		void setMenuButton()
		{
			m_isPurchaseOnlyNoVoice = false;

			m_startButton.Visible(false);
			m_continueButton.Visible(false);
			m_voisceParchaseButton.Visible(false);
			m_noVoisceParchaseButton.Visible(false);
			m_ticketButton.Visible(false);
			m_endButton.Visible(false);

			m_layout.GetMesh(17).Visible(false);
			m_layout.GetMesh(18).Visible(false);
			m_layout.GetMesh(19).Visible(false);

			m_layout.GetMesh(24).Visible(false);
			m_layout.GetMesh(25).Visible(false);
			if (m_leftLabelTextMesh != null)
			{
				m_leftLabelTextMesh.Visible(false);
			}
			if (m_centerLabelTextMesh != null)
			{
				m_centerLabelTextMesh.Visible(false);
			}
			if (m_rightLabelTextMesh != null)
			{
				m_rightLabelTextMesh.Visible(false);
			}

            StoryInfo story =  DataBase.Inst().StoryInfo().StoryInfo(m_storyID);

            switch (m_Type)
            {
			// 最初はストーリーの購入ボタンではなく通常の始める、続けるボタンを表示する
			case COMMDefine.StoryPurchase.VoiceOn:
				{

					// Owned with voice: start, plus either continue (unfinished) or the finished
					// marker.
					m_startButton.Visible(true);
					m_continueButton.Visible(!m_bFinished);
					m_endButton.Visible(m_bFinished);

                	break;
            	}
			case COMMDefine.StoryPurchase.VoiceOff:
				{
					// Owned without voice: when a sale option is still listed, the voiced purchase
					// button is added. With none, the flag makes setParchaseButton return at once.
					if (story != null)
					{
						if (story.list.Count > 0)
						{
							m_startButton.Visible(true);
							m_continueButton.Visible(!m_bFinished);
							m_endButton.Visible(m_bFinished);

							m_voisceParchaseButton.Visible(true);
						}
						else
						{

							m_startButton.Visible(true);
							m_continueButton.Visible(!m_bFinished);
							m_endButton.Visible(m_bFinished);

							m_isPurchaseOnlyNoVoice = true;
						}
					}
                    break;
                }
			case COMMDefine.StoryPurchase.None:
			case COMMDefine.StoryPurchase.TicketOn:
                {
                    // Not owned, or owned by ticket: a single option shows only the unvoiced
                    // button. Two or more show both, and exactly three adds the ticket button.
                    // Mesh 19 is hidden here and shown again by setParchaseButton for the ticket
                    // label.
                    if (story != null)
                    {
                        if (story.list.Count <= 1)
                        {
                            m_noVoisceParchaseButton.Visible(true);
                        }
                        else
                        {
                            m_voisceParchaseButton.Visible(true);
                            m_noVoisceParchaseButton.Visible(true);
							if(story.list.Count == 3)
							{
								m_ticketButton.Visible(true);
								m_layout.GetMesh(19).Visible(false);
							}
                        }
                    }
                    break;
                }
            // Any other possession value shows both purchase buttons.
            default:
                {
					m_voisceParchaseButton.Visible(true);
					m_noVoisceParchaseButton.Visible(true);

                    break;
                }
            }
			// With no save there is nothing to continue, so the continue button is greyed (NG)
			// and the finished marker is hidden.
			if(m_isNothingSaveFile)
			{
				m_continueButton.SetValid(true);
				m_continueButton.ButtonType((int)NAButton.emButtonType.NG);
				m_endButton.Visible(false);
            }
		}

		/// <summary>
		/// Fills in the sale options after setMenuButton. It returns at once when the story is
		/// owned with voice or when m_isPurchaseOnlyNoVoice is set. Otherwise the locked state wins
		/// over everything; else the number of sale entries picks the layout. None greys start and
		/// continue, one fills a single slot, and two or more fill left and right, with a third
		/// adding the ticket slot.
		/// </summary>
		void setParchaseButton()
		{
			if (m_Type == COMMDefine.StoryPurchase.VoiceOn 
				|| m_isPurchaseOnlyNoVoice)
			{
				return;
			}

			StoryInfo story = DataBase.Inst().StoryInfo().StoryInfo(m_storyID);
			m_layout.GetMesh(19).Visible(false);
			if (story != null && story.list != null)
			{
				if(!m_bOpened)
				{
					m_startButton.Visible(false);
					m_continueButton.Visible(false);
					m_endButton.Visible(false);
					m_voisceParchaseButton.Visible(false);
					m_noVoisceParchaseButton.Visible(false);
					m_ticketButton.Visible(false);

					if (m_leftLabelTextMesh != null)
					{
						m_leftLabelTextMesh.Visible(false);
					}
					if (m_centerLabelTextMesh != null)
					{
						m_centerLabelTextMesh.Visible(false);
					}
					if (m_rightLabelTextMesh != null)
					{
						m_rightLabelTextMesh.Visible(false);
					}

					m_layout.GetMesh(26).Visible(true);
					// Locked message: for m_prevNo 3 and m_prevPart 2, the first line reads
					// STORY_EXP_UNOPENED01, then 3, then STORY_EXP_UNOPENED02, then 2. The
					// previous title follows in corner brackets.
					StringBuilder sb = new StringBuilder();
					sb.Append(TEXTDefine.STORY_EXP_UNOPENED01);
					sb.Append(m_prevNo.ToString());
					sb.Append(TEXTDefine.STORY_EXP_UNOPENED02);
					sb.Append(m_prevPart.ToString());
					m_unopenTextMesh1 = new NATextMesh();
					m_unopenTextMesh1.SetPositionToNAMesh(m_layout.GetMesh(27), NATextMesh.AnchorType.LEFT_UP, true);
					m_unopenTextMesh1.Align((int)NATextMesh.AlignType.LEFT);
					m_unopenTextMesh1.FontSize(14f);
					m_unopenTextMesh1.Draw(sb.ToString());
					m_unopenTextMesh2 = new NATextMesh();
					m_unopenTextMesh2.SetPositionToNAMesh(m_layout.GetMesh(28), NATextMesh.AnchorType.LEFT_UP, true);
					m_unopenTextMesh2.Align((int)NATextMesh.AlignType.LEFT);
					m_unopenTextMesh2.FontSize(11f);
					m_unopenTextMesh2.Draw("「" + m_prevTitle + "」");
					m_unopenTextMesh3 = new NATextMesh();
					m_unopenTextMesh3.SetPositionToNAMesh(m_layout.GetMesh(29), NATextMesh.AnchorType.LEFT_UP, true);
					m_unopenTextMesh3.Align((int)NATextMesh.AlignType.LEFT);
					m_unopenTextMesh3.FontSize(11f);
					m_unopenTextMesh3.Draw(TEXTDefine.STORY_EXP_UNOPENED03);
				}
				else if (story.list.Count == 0)
				{
					// No sale entry left: both entry buttons are shown but typed NG.
					m_startButton.Visible(true);
					m_continueButton.Visible(true);
					m_endButton.Visible(false);
					m_startButton.SetValid(true);
					m_startButton.ButtonType((int)NAButton.emButtonType.NG);
					m_continueButton.SetValid(true);
					m_continueButton.ButtonType((int)NAButton.emButtonType.NG);
					m_voisceParchaseButton.Visible(false);
					m_noVoisceParchaseButton.Visible(false);
					m_ticketButton.Visible(false);
				}
                else if (story.list.Count == 1)
                {
                    StringBuilder sb = new StringBuilder();
                    // With a single sale option, a story not bought (None) shows it as the
                    // unvoiced edition in the right-hand slot. Any other type shows it as the
                    // voiced edition in the left-hand slot. m_isPurchaseOnlyNoVoice then makes
                    // checkPurchase use index 0.
                    if (m_Type == COMMDefine.StoryPurchase.None)
                    {
                        bool bSpecialPrice = false;
						// Each slot shows the lower of price and listprice, and switches to its
						// sale frame (mesh 25 on the right, 24 on the left) when the two differ.
						// For listprice 500 and price 300 it shows 300 with LIMIT_PRICE in front;
						// price 600 shows 500, still marked.
						if (story.list[0].price != story.list[0].listprice)
						{
							bSpecialPrice = true;
							m_layout.GetMesh(18).Visible(false);
							m_layout.GetMesh(25).Visible(true);
						}
						else
						{
							m_layout.GetMesh(18).Visible(true);
							m_layout.GetMesh(25).Visible(false);
						}
                        string label = string.Empty;
                        if (!string.IsNullOrEmpty(story.list[0].label))
                        {
                            label = story.list[0].label;
                        }
                        if (label.Length > 0)
                        {
                            sb.Append(label);
                            sb.Append(System.Environment.NewLine);
                        }

                        sb.Append(TEXTDefine.PARCHASE_NOVOICE);
                        sb.Append(System.Environment.NewLine);
						m_rightPrice = story.list[0].listprice;
						if (story.list[0].price < story.list[0].listprice)
						{
							m_rightPrice = story.list[0].price;
						}

						string price = m_rightPrice.ToString();
						if (bSpecialPrice)
						{
							price = TEXTDefine.LIMIT_PRICE + price;
						}

						sb.Append(price);
                        sb.Append(TEXTDefine.CURRENCY_UNIT);
						if (m_centerLabelTextMesh == null)
						{
							m_centerLabelTextMesh = new NATextMesh();
							m_centerLabelTextMesh.SetPositionToNAMesh(m_layout.GetMesh(18), NATextMesh.AnchorType.CENTER_MID, false);
						}
						m_centerLabelTextMesh.Align((int)NATextMesh.AlignType.CENTER);
						m_centerLabelTextMesh.Pos(new Vector2(92f, 32f));
						m_centerLabelTextMesh.Visible(true);
						m_centerLabelTextMesh.Draw(sb.ToString());
						m_centerLabelTextMesh.FontSize(8f);
						m_isPurchaseOnlyNoVoice = true;
                    }
                    else
                    {
                        bool bSpecialPrice = false;
						if (story.list[0].price != story.list[0].listprice)
						{
							bSpecialPrice = true;
							m_layout.GetMesh(17).Visible(false);
							m_layout.GetMesh(24).Visible(true);
						}
						else
						{
							m_layout.GetMesh(17).Visible(true);
							m_layout.GetMesh(24).Visible(false);
						}
                        string label = string.Empty;
                        if (!string.IsNullOrEmpty(story.list[0].label))
                        {
                            label = story.list[0].label;
                        }
                        if (label.Length > 0)
                        {
                            sb.Append(label);
                            sb.Append(System.Environment.NewLine);
                        }

                        sb.Append(TEXTDefine.PARCHASE_VOICE);
                        sb.Append(System.Environment.NewLine);
						m_leftPrice = story.list[0].listprice;
						if (story.list[0].price < story.list[0].listprice)
						{
							m_leftPrice = story.list[0].price;
						}

						string price = m_leftPrice.ToString();
						if (bSpecialPrice)
						{
							price = TEXTDefine.LIMIT_PRICE + price;
						}

						sb.Append(price);
                        sb.Append(TEXTDefine.CURRENCY_UNIT);
						if (m_leftLabelTextMesh == null)
						{
							m_leftLabelTextMesh = new NATextMesh();
							m_leftLabelTextMesh.SetPositionToNAMesh(m_layout.GetMesh(17), NATextMesh.AnchorType.CENTER_MID, false);
						}
						m_leftLabelTextMesh.Align((int)NATextMesh.AlignType.CENTER);
						m_leftLabelTextMesh.Pos(new Vector2(92f, 32f));
						m_leftLabelTextMesh.Visible(true);
						m_leftLabelTextMesh.Draw(sb.ToString());
						m_leftLabelTextMesh.FontSize(8f);

                    }
                }
                else
                {
                    StringBuilder sb = new StringBuilder();

                    // 左側
                    bool bSpecialPrice = false;
					// Left slot takes sale entry 0 as the voiced edition, right slot entry 1 as
					// unvoiced.
					if (story.list[0].price != story.list[0].listprice)
					{
						bSpecialPrice = true;
						m_layout.GetMesh(17).Visible(false);
						m_layout.GetMesh(24).Visible(true);
					}
					else
					{
						m_layout.GetMesh(17).Visible(true);
						m_layout.GetMesh(24).Visible(false);
					}
                    string label = string.Empty;
                    if (!string.IsNullOrEmpty(story.list[0].label))
                    {
                        label = story.list[0].label;
                    }
                    if (label.Length > 0)
                    {
                        sb.Append(label);
                        sb.Append(System.Environment.NewLine);
                    }

                    sb.Append(TEXTDefine.PARCHASE_VOICE);
                    sb.Append(System.Environment.NewLine);
					m_leftPrice = story.list[0].listprice;
					if (story.list[0].price < story.list[0].listprice)
					{
						m_leftPrice = story.list[0].price;
					}

					string price = m_leftPrice.ToString();
					if (bSpecialPrice)
					{
						price = TEXTDefine.LIMIT_PRICE + price;
					}

					sb.Append(price);
                    sb.Append(TEXTDefine.CURRENCY_UNIT);
					if (m_leftLabelTextMesh == null)
					{
						m_leftLabelTextMesh = new NATextMesh();
						m_leftLabelTextMesh.SetPositionToNAMesh(m_layout.GetMesh(17), NATextMesh.AnchorType.CENTER_MID, false);
					}
					m_leftLabelTextMesh.Align((int)NATextMesh.AlignType.CENTER);
					m_leftLabelTextMesh.Pos(new Vector2(92f, 32f));
					m_leftLabelTextMesh.Visible(true);
					m_leftLabelTextMesh.Draw(sb.ToString());
					m_leftLabelTextMesh.FontSize(8f);


                    // 右側
                    sb.Remove(0, sb.Length);
                    // This branch is reached only with two or more entries, so the right slot is
                    // always filled.
                    if (story.list.Count > 1)
                    {
                        bSpecialPrice = false;
						if (story.list[1].price != story.list[1].listprice)
						{

							bSpecialPrice = true;
							m_layout.GetMesh(18).Visible(false);
							m_layout.GetMesh(25).Visible(true);
						}
						else
						{
							m_layout.GetMesh(18).Visible(true);
							m_layout.GetMesh(25).Visible(false);
						}
                        label = string.Empty;
                        if (!string.IsNullOrEmpty(story.list[1].label))
                        {
                            label = story.list[1].label;
                        }
                        if (label.Length > 0)
                        {
                            sb.Append(label);
                            sb.Append(System.Environment.NewLine);
                        }

                        sb.Append(TEXTDefine.PARCHASE_NOVOICE);
                        sb.Append(System.Environment.NewLine);
						m_rightPrice = story.list[1].listprice;
						if (story.list[1].price < story.list[1].listprice)
						{
							m_rightPrice = story.list[1].price;
						}

						price = m_rightPrice.ToString();
						if (bSpecialPrice)
						{
							price = TEXTDefine.LIMIT_PRICE + price;
						}

						sb.Append(price);
                        sb.Append(TEXTDefine.CURRENCY_UNIT);
                    }
					if (m_centerLabelTextMesh == null)
					{
						m_centerLabelTextMesh = new NATextMesh();
						m_centerLabelTextMesh.SetPositionToNAMesh(m_layout.GetMesh(18), NATextMesh.AnchorType.CENTER_MID, false);
					}
					m_centerLabelTextMesh.Align((int)NATextMesh.AlignType.CENTER);
					m_centerLabelTextMesh.Pos(new Vector2(92f, 32f));
					m_centerLabelTextMesh.Visible(true);
					m_centerLabelTextMesh.Draw(sb.ToString());
					m_centerLabelTextMesh.FontSize(8f);                    
                    // 物語券
                    if (story.list.Count >= 3)
                    {
						sb.Remove(0, sb.Length);

						// The ticket count comes from the user's tryalcnt only when entry 2 has
						// saletype 4. Otherwise 0 is shown and the button is greyed.
						int ticketNum = 0;
						if (story.list[2].saletype == 4)
						{
							ticketNum = DataBase.Inst().User().User().tryalcnt;
						}
						sb.Append("物語券：" + ticketNum.ToString() + "枚");
						sb.Append(System.Environment.NewLine);
						if (m_bFinished)
						{
							sb.Append("読了");
						}
						else
						{
							int No = m_label == 3 ? 6 : 1;
							int Part = 1;
							if (!m_isNothingSaveFile)
							{
								No = NAFileSave.Inst().ScriptSave().scriptData.No;
								Part = NAFileSave.Inst().ScriptSave().scriptData.Part;
							}
							sb.Append(No.ToString() + "話　パート" + Part.ToString());
						}
						if (m_rightLabelTextMesh == null)
						{
							m_rightLabelTextMesh = new NATextMesh();
							m_rightLabelTextMesh.SetPositionToNAMesh(m_layout.GetMesh(19), NATextMesh.AnchorType.CENTER_MID, false);
						}
						m_rightLabelTextMesh.Align((int)NATextMesh.AlignType.CENTER);
						m_rightLabelTextMesh.Pos(new Vector2(92f, 32f));
						m_rightLabelTextMesh.Visible(true);
						m_rightLabelTextMesh.Draw(sb.ToString());
						m_rightLabelTextMesh.FontSize(8f);
                        m_layout.GetMesh(19).Visible(true);

						// With no tickets the ticket button is greyed (NG). Otherwise
						// SetValid(false) and the BUTTON look are applied.
						if (ticketNum == 0)
						{
							m_ticketButton.SetValid(true);
							m_ticketButton.ButtonType((int)NAButton.emButtonType.NG);
						}
						else
						{
							m_ticketButton.SetValid(false);
							m_ticketButton.ButtonType((int)NAButton.emButtonType.BUTTON);
						}
    				}




                }
			}
		}

		/// <summary>
		/// Returns the text for the story type. Prologue and any unlisted value fall back to
		/// MAIN_VOLUME.
		/// </summary>
		string getStoryTypeText()
		{
			switch(m_StoryType)
			{
				case COMMDefine.StoryType.MainVolume:
					{
						return TEXTDefine.MAIN_VOLUME;
					}
				case COMMDefine.StoryType.Epilogue:
					{
						return TEXTDefine.EPILOGUE;
					}
				case COMMDefine.StoryType.Sequel:
					{
						return TEXTDefine.SEQUEL;
					}
				case COMMDefine.StoryType.Extra:
					{
						return TEXTDefine.EXTRA;
					}
				default:
					{
						return TEXTDefine.MAIN_VOLUME;
					}
			}
		}

		// 所持金のダイアログ
		void purchaseDialogWait()
		{
			// Waits for the coin purchase dialog. Only a Yes closes it; it then redraws the silver
			// on button 20 from the user data and returns to the screen.
			m_purchaseDialog.Proc();
			var result = m_purchaseDialog.Result;
			if (result != DialogBase.emResult.None)
			{
				if(result ==  DialogBase.emResult.Yes)
				{
					UserInfo user = DataBase.Inst().User().User();
					m_layout.GetButton(20).TextDraw(user.silver.ToString());

					m_purchaseDialog.Close();
					m_mainFunc = Update;
				}
			}
		}

		// 確認のダイアログ
		void checkPurchase(int index)
		{
			// Requests the purchase of sale entry index: 0 voiced, 1 unvoiced, 2 the ticket read.
			// With only one option, entry 0 is used. The entry must exist in the list, and
			// waitcommunicate polls until the database reports done.
			StoryInfo story = DataBase.Inst().StoryInfo().StoryInfo(m_storyID);
			if(m_isPurchaseOnlyNoVoice)
			{
				index = 0;
			}
			DataBase.Inst().StoryBuy().Command(m_storyID, story.list[index].saletype);
			DataBase.Inst().Access(DataBase.Type.StoryBuy);
			m_mainFunc = waitcommunicate;
		}

		void waitcommunicate()
		{
			// On success it copies the new silver, updates the possession and sale list,
			// recomputes m_Type and rebuilds the buttons. It then shows any mission rewards one by
			// one before releasing the StoryBuy data. On failure an OK error dialog opens.
			if (DataBase.Inst().IsDone())
			{
				if (DataBase.Inst().ErrorCode() == 0)
				{
					m_rewardCount = 0;
					StoryBuyInterface.StoryBuyReturnValue param = DataBase.Inst().StoryBuy().Param();
					UserInfo user = DataBase.Inst().User().User();

					user.silver = param.silver;
					m_layout.GetButton(20).TextDraw(user.silver.ToString());

                    StoryInfo story = DataBase.Inst().StoryInfo().StoryInfo(m_storyID);
					// A possessiontype of -1 from the server means no change. A ticket purchase
					// always counts as TicketOn. When the story is still not owned as TicketOn, the
					// sale list is rebuilt from the single option the server returned; it is left
					// empty if selltype or price is -1.
					story.possessiontype = param.possessiontype != -1 ? param.possessiontype : story.possessiontype;

					if(m_isUseTicket)
					{
						story.possessiontype = (int)COMMDefine.StoryPurchase.TicketOn;
					}

					if(story.possessiontype != (int)COMMDefine.StoryPurchase.TicketOn)
					{

						for (int i = 0; i < story.list.Count; ++i)
						{
							story.list[i] = null;
						}
						story.list.Clear();
						if (param.selltype != -1)
						{
							SaleTypeList data = new SaleTypeList();

							if (param.price != -1)
							{
								data.label = param.label;
								data.listprice = param.listprice;
								data.price = param.price;
								data.saletype = param.selltype;
								story.list.Add(data);
							}
						}
					}

					// m_Type follows the stored possession, so the rebuild and a later download
					// scene see the new state.
					m_Type = (COMMDefine.StoryPurchase)story.possessiontype;

					setMenuButton();
					setParchaseButton();

					// The first reward opens here; waitRewardDialog opens the rest in order.
					if(param.missionIDList != null)
					{
						for (int i = 0; i < param.missionIDList.Count; ++i)
						{
							NADebug.Log("mission:" + param.missionIDList[i]);
						}
						if (param.missionIDList.Count > 0)
						{
							m_rewardDialog.Open(param.missionIDList[m_rewardCount], false);
							m_mainFunc = waitRewardDialog;
							++m_rewardCount;
							return;
						}
					}
					DataBase.Inst().StoryBuy().Release();
					// A ticket read goes on to change with m_id still 15, which starts the script.
					if(m_isUseTicket)
					{
						m_mainFunc = FadeOut;
					}
					else
					{
						m_mainFunc = Update;
					}
				}
				else
				{
					CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
					CommonDialog.Inst().SetText(TEXTDefine.DB_ERROR_TITLE, TEXTDefine.DB_ERROR_CONNECT);
					m_mainFunc = errorDialogWait;
				}
				m_isUseTicket = false;
			}
		}

		/// <summary>
		/// Only processes the error dialog; it sets no following step.
		/// </summary>
		void errorDialogWait()
		{
			CommonDialog.Inst().Proc();
		}

		/// <summary>
		/// Yes continues to the fade-out and so to change with the pressed id, which for 11 starts
		/// fresh. No returns to the screen.
		/// </summary>
		void waitOverWriteDialog()
		{
			CommonDialog.Inst().Proc();
			DialogBase.emResult result = CommonDialog.Inst().Result;
			if (result != DialogBase.emResult.None)
			{
				if (result == DialogBase.emResult.Yes)
				{
					CommonDialog.Inst().Close();
					m_mainFunc = FadeOut;
				}
				else if(result == DialogBase.emResult.No)
				{
					CommonDialog.Inst().Close();
					m_mainFunc = Update;
				}
			}
		}

		// 資金が足りているかを確認
		void checkUserMoney(int price)
		{
            // An equal balance is enough: silver 300 for price 300 opens the confirmation, while
            // 299 opens the shortage purchase dialog instead.
            UserInfo user = DataBase.Inst().User().User();
			if (user.silver >= price)
			{
				CommonDialog.Inst().Open(CommonDialog.emType.YesNo, CommonDialog.emSize.Small);
				CommonDialog.Inst().SetText(string.Empty, "購入しますか？");
				m_mainFunc = waitCommonDialog;
			}
			else
			{
				m_purchaseDialog.Open(PurchaseGameMoneyDialog.emType.Shortage);
				m_mainFunc = purchaseDialogWait;
			}
		}

		/// <summary>
		/// Purchase confirmation: Yes buys the entry chosen in OnButton (0 left, 1 right).
		/// </summary>
		void waitCommonDialog()
		{
			CommonDialog.Inst().Proc();
			DialogBase.emResult result = CommonDialog.Inst().Result;
			if (result != DialogBase.emResult.None)
			{
				if (result == DialogBase.emResult.Yes)
				{
					CommonDialog.Inst().Close();
					checkPurchase(m_selectedPurchaseIndex);
				}
				else if(result == DialogBase.emResult.No)
				{
					CommonDialog.Inst().Close();
					m_mainFunc = Update;
				}
			}
		}

		/// <summary>
		/// Opens the next reward after each Yes until m_rewardCount reaches the list size. With two
		/// missions, waitcommunicate opens [0] and sets 1, a Yes opens [1] and sets 2. The next Yes
		/// finds 2 not below 2, releases the StoryBuy data and returns to the screen.
		/// </summary>
		void waitRewardDialog()
		{
			m_rewardDialog.Proc();
			DialogBase.emResult result = m_rewardDialog.Result;
			if (result != DialogBase.emResult.None)
			{
				if (result ==  DialogBase.emResult.Yes)
				{
					m_rewardDialog.Close();
					StoryBuyInterface.StoryBuyReturnValue param = DataBase.Inst().StoryBuy().Param();
					if(param.missionIDList != null)
					{
						for (int i = 0; i < param.missionIDList.Count; ++i)
						{
							NADebug.Log("mission:" + param.missionIDList[i]);
						}

						if (m_rewardCount < param.missionIDList.Count)
						{
							m_rewardDialog.Open(param.missionIDList[m_rewardCount], false);
							++m_rewardCount;
							m_mainFunc = waitRewardDialog;
							return;
						}
					}
					DataBase.Inst().StoryBuy().Release();
					m_mainFunc = Update;
				}
			}
		}

		/// <summary>
		/// Prepares the script play data for this story and opens the script scene, or the download
		/// scene when the script or voice files are missing.
		/// </summary>
		void changeScene(bool isContinue)
		{
			List<StoryMst> storyList = DataBase.Inst().Master().Story();
			StoryMst story = null;
			for (int i = 0; i < storyList.Count; ++i)
			{
				if (storyList[i].storytype == (int)m_StoryType)
				{
					story = storyList[i];
					break;
				}
			}


			string fileName = story.storyList[m_storyID].scriptfile;


			// The script file name needs at least three characters: its first three give the
			// character code and its last three the category code, both turned into IDs.
			string charName = fileName.Substring(0, 3);// 3文字がキャラクター
			string category = fileName.Substring(fileName.Length - 3, 3);//3文字がカテゴリ
			int charID = NAUtil.GetScriptCharaID(charName);
			int cateID = NAUtil.GetScriptKindID(category);

			int choiceID = 0;

			// The character name is rebuilt from the ID for the script folder path.
			charName = NAUtil.GetScriptCharaName(charID);
			NAFileMng fileMng = new NAFileMng();
			bool bNeedDownload = false;

			StoryInfo info = DataBase.Inst().StoryInfo().StoryInfo(m_storyID);
			// TicketOn is a ticket read and VoiceOff is unvoiced; any other value plays with
			// voice. Only VoiceOn also checks for the voice folder below. The voice setting is also
			// written to the save.
			if (info.possessiontype == (int)COMMDefine.StoryPurchase.TicketOn)
			{
				GameState.GetScriptPlayData().ticketType = true;
				GameState.GetScriptPlayData().voiceType = false;
			}
			else if (info.possessiontype == (int)COMMDefine.StoryPurchase.VoiceOff)
			{
				GameState.GetScriptPlayData().ticketType = false;
				GameState.GetScriptPlayData().voiceType = false;
			}
			else
			{
				GameState.GetScriptPlayData().ticketType = false;
				GameState.GetScriptPlayData().voiceType = true;
			}
			NAFileSave.Inst().ScriptSave().scriptData.voiceType = GameState.GetScriptPlayData().voiceType;

			// Start position: No 6 for label 3, otherwise 1, with Part 1. Continuing takes No and
			// Part from the save, and at No 11 also the branch and the saved state.
			int No = m_label == 3 ? 6 : 1;
			int Part = 1;
			if (isContinue)
			{
				if (NAFileSave.Inst().ScriptSave().scriptData != null)
				{
					No = NAFileSave.Inst().ScriptSave().scriptData.No;
					Part = NAFileSave.Inst().ScriptSave().scriptData.Part;
					if (No == 11)
					{
						choiceID = NAFileSave.Inst().ScriptSave().scriptData.Branch;
					}
				}
				GameState.ScriptFileID(m_storyID, (byte)charID, (byte)cateID, (byte)No, (byte)Part, (byte)choiceID);
				if (No == 11)
				{
					GameState.GetScriptPlayData().state = NAFileSave.Inst().ScriptSave().scriptData.state;
				}
			}
			else
			{
				// A fresh start writes flg 0, so the save no longer reads as empty, and clears the
				// stored selections. A label-3 story whose previous story is finished also loads
				// that story's save through PrevScriptLoad.
				NAFileSave.Inst().ScriptSave().scriptData.flg = 0;
				NAFileSave.Inst().ScriptSave().param.sel.Clear();
				if (m_label == 3 && m_prevstoryID.Length > 0 && m_bPrevFinished)
				{
					NAFileSave.Inst().ScriptSave().param.sel.Clear();
					NAFileSave.Inst().PrevScriptLoad(m_prevstoryID);
				}
				GameState.ScriptFileID(m_storyID, (byte)charID, (byte)cateID, (byte)No, (byte)Part, (byte)choiceID);
			}

			// スクリプトファイルの有無を確認
			string scriptName = GameState.CreateScriptFileName((byte)charID, (byte)cateID, (byte)No, 1, 0);
			if (!fileMng.CheckFile("script/" + charName + "/" + category + "/" + scriptName, 5))
			{
				bNeedDownload = true;
			}

			// ボイスありの場合はボイスフォルダの有無を確認
			if (info.possessiontype == (int)COMMDefine.StoryPurchase.VoiceOn)
			{
				// The voice folder combines ScriptChara[charID], ScriptKind[cateID] and
				// ScriptVoiceFolder[m_label], so all three IDs must be valid indices.
				string voicePath = "sound/voice/" + COMMDefine.ScriptChara[charID] + "/";
				voicePath = voicePath + COMMDefine.ScriptKind[cateID] + COMMDefine.ScriptVoiceFolder[m_label];
				if (!fileMng.CheckDir(voicePath))
				{
					bNeedDownload = true;
				}
			}

			if (bNeedDownload)
			{
				// The download scene gets the story type, possession and ID. fileMng is released
				// after the scene change on both paths.
				m_scene.ChangeScene(new SceneStoryDownLoad(m_scene, m_StoryType, m_Type, m_storyID, null, false));
				fileMng.Release();
				return;
			}

			m_scene.ChangeScene(new ScriptStart(m_scene, null, false));
			fileMng.Release();
		}
    }
}
