/*
 * Runs a gacha shop screen that pages through gacha entries, lets the player buy draws with
 * several currencies, and starts the chapter stories tied to each entry's collection. Load and
 * IsDone bring in the layout, with OnButton as its button callback, and then the purchase dialog
 * in a second step. Init attaches layout parts to one parent object, picks the banner and uses the
 * saved time to decide whether the daily free draw is open. Each frame Proc calls whatever
 * delegate m_mainFunc holds, and the flow moves on by assigning the next delegate: first setup,
 * fades, button handling, dialogs, server polling and page moves. m_currentPage indexes
 * m_buttonDatas, which maps page numbers to gacha ids, and m_gachaInfo is kept on that page's
 * entry before views are redrawn. A confirmed buy sends a request, updates cached items and money,
 * and fades out to the result scene.
 */
using UnityEngine;
using System.Collections.Generic;
using NARenderer;

namespace MilaLia
{
    public class SceneGacha_minicolle : Scene
    {        
        /// <summary>
        /// Both atlas lookups treat a cell number as row-major in a grid two cells wide: row = n /
        /// 2 and column = n - row * 2, so cell 5 is row 2, column 1.
        /// </summary>
        private const int COLUMN_MAX = 2;

        /// <summary>
        /// Vertical step between left-banner cells in setMiniButtonAndBannar; TEXTURE_OFFSET is
        /// added once to the result, not once per step.
        /// </summary>
        const int TEXTURE_RECT_Y = 184;

        const int TEXTURE_RECT_X = 376;

        /// <summary>
        /// Size of one completion image cell; setButtonData steps by this value plus one pixel in
        /// each direction.
        /// </summary>
        const int COMP_REXT_Y = 340;

        const int COMP_REXT_X = 430;

        const int TEXTURE_OFFSET = 1;

        private const int BUTTON_COUNT = 3;
        
        /// <summary>
        /// Source of every mesh and button used here, fetched by numeric id; created in Load(0) and
        /// released in Release.
        /// </summary>
        private NALayOut m_layout;

        private NAButton m_leftCursor;

        private NAButton m_rightCursor;

        /// <summary>
        /// Number of pages, equal to the entry count of m_buttonDatas, set once in setViewData.
        /// </summary>
        private int m_pageNum;

        /// <summary>
        /// Key into m_buttonDatas. Cursor presses move it by exactly one and rely on setCursor
        /// hiding the cursor at either end to keep it within 0 to m_pageNum - 1.
        /// </summary>
        private int m_currentPage;

        /// <summary>
        /// Var int of the last pressed button; OnButton and change() branch on it. It stays -1
        /// until the first press.
        /// </summary>
        private int m_id = -1;
        
        /// <summary>
        /// Holds the draw buttons, icons, completion parts and count text so page moves can switch
        /// them all off and on with one SetActiveRecursively call.
        /// </summary>
        private GameObject m_parent;

        private List<NAButton> m_buttons;

        /// <summary>
        /// Layout ids of the three draw buttons. Position i pairs with m_completeIconsID[i] and
        /// with gacha list entry i, and change() maps ids 12, 14 and 16 to indexes 0, 1 and 2.
        /// </summary>
        private int[] m_buttonsID = new int[] { 
            12, 14, 16
        };

        private List<NAMesh> m_completeIcons;

        private int[] m_completeIconsID = new int[] {
            11, 13, 15
        };

        private NATextMesh m_pageTextMesh;

        /// <summary>
        /// Counts Proc calls inside moveButtons; reset to zero once it reaches five.
        /// </summary>
        private int m_waitCount;

        /// <summary>
        /// Page number to gacha id, filled in setViewData in the enumeration order of the GachaInfo
        /// dictionary.
        /// </summary>
        private Dictionary<int, string> m_buttonDatas;
        private NATextMesh m_titleTextMesh;
        private BannerButton m_bannerButton;
        private GachaInfo m_gachaInfo;
        private NATextMesh m_explanationTextMesh;
        private NATextMesh m_getNumTextMesh;
        /// <summary>
        /// Set only after a successful buy; FadeOutWait then goes to the result scene instead of
        /// change().
        /// </summary>
        private bool m_isJumpResult;
        private PurchaseGameMoneyDialog m_purchaseDialog;
        /// <summary>
        /// Index into m_gachaInfo.list remembered between the confirm dialog and
        /// gachaCommunicateStart.
        /// </summary>
        private int m_selectedPurchaseIndex;
        private NAMesh m_banner_left;
        /// <summary>
        /// Chapter label meshes taken from layout meshes 35 to 43, one per mini button; a
        /// collection longer than nine entries would index past the array.
        /// </summary>
        private NAMesh[] m_chapter = new NAMesh[9];
        /// <summary>
        /// Cleared by Init when the next 4:00 reset after the saved time has not yet passed, and by
        /// waitCommunicate after a free draw succeeds.
        /// </summary>
        private bool m_isFreeGachaAvailable;
        /// <summary>
        /// Taken when a free draw passes its checks and saved only after the server call succeeds,
        /// so a failed or cancelled draw leaves the old saved time.
        /// </summary>
        private System.DateTime m_freeGachaTime;
        /// <summary>
        /// Sale type of the draw being bought; waitCommunicate reads it to decide whether to record
        /// the free-draw time. Init sets it to -1.
        /// </summary>
        private int m_selectedSaleType;
        private NAFileMng m_file;

        /// <summary>
        /// Only stores the scene manager and the starting gacha entry and creates empty
        /// collections; no layout object exists until Load(0).
        /// </summary>
        public SceneGacha_minicolle(SceneMng scene, GachaInfo info)
        {
            m_scene = scene;
            m_gachaInfo = info;
            m_buttons = new List<NAButton>();
            m_buttonDatas = new Dictionary<int, string>();
            m_completeIcons = new List<NAMesh>();
        }
        //カード有り
        private static readonly UnityEngine.Rect BUTTON_M_OFF_RECT = new UnityEngine.Rect(001, 001, 430, 110);
        /// <summary>
        /// Three sprite sets for the draw buttons, each with off, on and NG states, stacked down
        /// the atlas as 430 by 110 rectangles with a one-pixel gap, so y = 1 + 111 * k; for example
        /// k = 3 gives 334 and k = 8 gives 889.
        /// </summary>
        private static readonly UnityEngine.Rect BUTTON_M_ON_RECT = new UnityEngine.Rect(001, 112, 430, 110);
        private static readonly UnityEngine.Rect BUTTON_M_NG_RECT = new UnityEngine.Rect(001, 223, 430, 110);

        //新衣装のみ
         private static readonly UnityEngine.Rect BUTTON_M_OFF_RECT_NEW = new UnityEngine.Rect(001, 334, 430, 110);
         private static readonly UnityEngine.Rect BUTTON_M_ON_RECT_NEW  = new UnityEngine.Rect(001, 445, 430, 110);
         private static readonly UnityEngine.Rect BUTTON_M_NG_RECT_NEW  = new UnityEngine.Rect(001, 556, 430, 110);

        //カードとセット
        private static readonly UnityEngine.Rect BUTTON_M_OFF_RECT_ALL = new UnityEngine.Rect(001, 667, 430, 110);
        private static readonly UnityEngine.Rect BUTTON_M_ON_RECT_ALL  = new UnityEngine.Rect(001, 778, 430, 110);
        private static readonly UnityEngine.Rect BUTTON_M_NG_RECT_ALL  = new UnityEngine.Rect(001, 889, 430, 110);


        
        /// <summary>
        /// Step 0 starts the layout file load and registers OnButton as its button callback; step 1
        /// creates the purchase dialog and starts its own load.
        /// </summary>
        public override void Load(byte count)
        {
            switch (count)
            {
                case 0:
                    m_layout = new NALayOut();
                    m_layout.FileLoad("ui/gacha/gacha_minicolle", OnButton, false);
                    break;
                case 1:
                    m_purchaseDialog = new PurchaseGameMoneyDialog(ref m_scene);
                    m_purchaseDialog.Load(0);
                    break;
            }
        }

        /// <summary>
        /// Reports each load step as finished: step 0 once the layout file has arrived, step 1 once
        /// the purchase dialog's load is done.
        /// </summary>
        public override bool IsDone(byte count)
        {
            switch (count)
            {
                case 0:
                    if (m_layout.FileWait())
                    {
                        // Asks the scene manager for one more load round after the layout arrives,
                        // which is how step 1 comes to run.
                        m_scene.OneMoreLoad();
                        return true;
                    }
                    break;
                case 1:
                    if (m_purchaseDialog.IsDone(0))
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Prepares the page once loading has gone past the first round. It sets up the parent
        /// object, the banner and the free-draw state, then hands control to changeTextureLoadWait
        /// for the first drawing.
        /// </summary>
        public override void Init()
        {
            // Setup is skipped while the scene manager's load count is below 1, so the layout and
            // the purchase dialog from later steps are in place when it continues.
            if (m_scene.GetLoadCount() < 1)
            {
                return;
            }

            m_parent = new GameObject();
            m_parent.name = "SceneGacha::Parent";
            m_parent.layer = 15;
            m_selectedSaleType = -1;
            m_layout.GetMesh(21).Parent(m_parent);
            m_layout.GetButton(24).Parent(m_parent);
            m_layout.GetButton(25).Parent(m_parent);
            m_layout.GetButton(26).Parent(m_parent);
            m_layout.GetButton(27).Parent(m_parent);
            m_layout.GetButton(28).Parent(m_parent);
            m_layout.GetButton(29).Parent(m_parent);
            m_layout.GetButton(30).Parent(m_parent);
            m_layout.GetButton(31).Parent(m_parent);
            m_layout.GetButton(32).Parent(m_parent);
            m_layout.GetButton(33).Parent(m_parent);
            m_layout.GetMesh(10).Parent(m_parent);
            m_layout.GetMesh(6).Parent(m_parent);
            // Meshes 22 and 23 and button 34 start hidden, and button 34 also starts disabled.
            m_layout.GetMesh(22).Visible(false);
            m_layout.GetMesh(23).Visible(false);
            m_layout.GetButton(34).Visible(false);
            m_layout.GetButton(34).SetValid(false);

            m_isJumpResult = false;
            // Button 17 is the banner; OnButton and change() both give id 17 its own handling.
            m_bannerButton = new BannerButton(m_layout.GetButton(17));
            m_banner_left = m_layout.GetMesh(7);

            for(int i = 0 ; i < 9 ; i++)
            {
                // Chapter meshes map by offset: m_chapter[0] is mesh 35 and m_chapter[8] is mesh
                // 43.
                m_chapter[i] = m_layout.GetMesh(35 + i);
            }

            //BannerInfoを取得
            List<BannerMst> bannerMstList = DataBase.Inst().Master().Banner();
            // Picks the banner whose no is 3 and whose id equals the current gacha id; if several
            // match, the last one wins, and if none match, BannerData is left unset.
            for (int i = 0; i < bannerMstList.Count; i++)
            {
                if (bannerMstList[i].no == 3)
                {
                    if (bannerMstList[i].id == m_gachaInfo.id)
                    {
                        NADebug.Log("G_ID:" + bannerMstList[i].id);
                        m_bannerButton.BannerData = bannerMstList[i];
                    }
                }
            }
            // The daily free draw resets at 4:00 local time. The saved time is moved to the first
            // 4:00 after it, and the draw stays blocked until that moment passes. A missing or
            // unparsable saved time leaves it available.
            m_isFreeGachaAvailable = true;
            if (!string.IsNullOrEmpty(NARenderer.NAFileSave.Inst().GachaTime()))
            {
                System.DateTime lastPurchaseTime;
                if (System.DateTime.TryParse(NARenderer.NAFileSave.Inst().GachaTime(), out lastPurchaseTime))
                {
                    // Example: a saved 02:30 gives a reset at 04:00 the same day, while 10:00
                    // gives 04:00 the next day.
                    int hour = lastPurchaseTime.Hour;
                    if (hour < 4)
                    {
                        //その日の4時まで待機
                        lastPurchaseTime = new System.DateTime(lastPurchaseTime.Year, lastPurchaseTime.Month, lastPurchaseTime.Day, 4, 0, 0);
                    }
                    else
                    {
                        //翌日の4時まで待機
                        lastPurchaseTime = lastPurchaseTime.AddDays(1.0);
                        lastPurchaseTime = new System.DateTime(lastPurchaseTime.Year, lastPurchaseTime.Month, lastPurchaseTime.Day, 4, 0, 0);
                    }
                    if (lastPurchaseTime > System.DateTime.Now)
                    {
                        m_isFreeGachaAvailable = false;
                    }
                }
            }
            
            // The first frame after Init builds the view; setViewData has to run there before any
            // page, cursor or button code.
            m_mainFunc = new CommonFunc(changeTextureLoadWait);
        }

        /// <summary>
        /// 終了
        /// </summary>
        public override void Release()
        {
            // Releases owned layout and text objects and the purchase dialog, destroys the parent
            // object, and empties the lists filled by setViewData so a new setup could refill
            // them.
            if (m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }

            if (m_parent != null)
            {
                GameObject.Destroy(m_parent);
                m_parent = null;
            }

            if (m_pageTextMesh != null)
            {
                m_pageTextMesh.Release();
                m_pageTextMesh = null;
            }
     
            if (m_titleTextMesh != null)
            {
                m_titleTextMesh.Release();
                m_titleTextMesh = null;
            }
            
            if (m_explanationTextMesh != null)
            {
                m_explanationTextMesh.Release();
                m_explanationTextMesh = null;
            }
            
            if (m_getNumTextMesh != null)
            {
                m_getNumTextMesh.Release();
                m_getNumTextMesh = null;
            }
            
            if (m_purchaseDialog != null)
            {
                m_purchaseDialog.Release();
                m_purchaseDialog = null;
            }
            
            // The banner button is only dropped here; no release call is made on it.
            if (m_bannerButton != null)
            {
                m_bannerButton = null;
            }
            
            m_completeIcons.Clear();
            m_buttons.Clear();
            m_buttonDatas.Clear();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Proc()
        {
            // A null m_mainFunc leaves the scene idle; the default case in change() sets it to
            // null.
            if (m_mainFunc != null)
            {
                m_mainFunc();
            }
        }

        /// <summary>
        /// フェードイン
        /// </summary>
        private void FadeIn()
        {
            // Starts the fade in and polls FadeInWait on later frames.
            m_fade.FadeIn(0, true);
            m_mainFunc = new CommonFunc(FadeInWait);
        }
       
        /// <summary>
        /// フェードイン待ち
        /// </summary>
        private void FadeInWait()
        {
            // Moves to the main Update state as soon as EndFlg returns false.
            if (!m_fade.EndFlg())
            {
                m_mainFunc = new CommonFunc(Update);
            }
        }

        /// <summary>
        /// メイン更新
        /// </summary>
        private void Update()
        {
            // Layout processing is what delivers button presses to OnButton, so no input is
            // handled in states that skip this call.
            if (m_layout != null)
            {
                m_layout.Proc();
            }
        }

        /// <summary>
        /// フェードアウト
        /// </summary>
        private void FadeOut()
        {
            // Every screen-leaving action goes through here; FadeOutWait decides where to go once
            // the fade reports it has ended.
            m_fade.FadeOut(0);
            m_mainFunc = new CommonFunc(FadeOutWait);
        }

        /// <summary>
        /// フェードアウト待ち
        /// </summary>
        private void FadeOutWait()
        {
            if (!m_fade.EndFlg())
            {
                // After a buy, the saved gacha menu is cleared and written before changing to the
                // result scene with the current entry.
                if (m_isJumpResult)
                {
                    NARenderer.NAFileSave.Inst().Menu().gacha.Clear();
                    NARenderer.NAFileSave.Inst().FileSave(NARenderer.NAFileSave.Type.GACHA);
                    m_scene.ChangeScene(new SceneGachaResult(m_scene, m_gachaInfo.id, false, 2, m_gachaInfo));
                }
                else
                {
                    m_mainFunc = new CommonFunc(change);
                }
            }
        }

        /// <summary>
        /// シーン変更
        /// </summary>
        private void change()
        {
            // Acts on m_id, the button recorded by OnButton, after any fade-out it asked for. Draw
            // buttons go to the money check, the money button opens the purchase dialog, the
            // banner may jump, and chapter buttons start a story. Unknown ids stop all per-frame
            // work.
            switch (m_id)
            {
                //閉じるボタン
                case 2:
                    m_scene.ChangeScene(new SceneGachaTop(m_scene,true,2));
                    m_mainFunc = null;
                    break;

                //ボタン
                case 12:
                    // Every branch of checkUserMoney assigns the next state, which is why these
                    // cases return without setting m_mainFunc.
                    checkUserMoney(0);
                    return;

                //ボタン
                case 14:
                    checkUserMoney(1);
                    return;

                //ボタン
                case 16:
                    checkUserMoney(2);
                    return;

                //ゲームマネー購入
                case 8:
                    // Opens the purchase dialog in its normal mode; purchaseDialogWait refreshes
                    // the silver shown on button 8 when it closes with Yes.
                    m_purchaseDialog.Open(PurchaseGameMoneyDialog.emType.Normal);
                    m_mainFunc = new CommonFunc(purchaseDialogWait);
                    return;
                //コレクションボタン
                case 24:
                    m_scene.ChangeScene(new SceneCollectionTop(m_scene, 0));
                    return;

                //レアバナー
                case 17:
                    // When the banner needs no server call, the jump happens now; otherwise
                    // waitBanner polls the banner's communication each frame.
                    if (m_bannerButton.JumpSceneCheck() != BannerButton.enPhaseType.CommunicateWait)
                    {
                        m_bannerButton.JumpScene(m_scene);
                        m_mainFunc = new CommonFunc(Update);
                    }
                    else
                    {
                        m_mainFunc = new CommonFunc(waitBanner);
                    }
                    break;

                //チャプター再生ボタン
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                case 32:
                case 33:
                case 34:
                    // Ids 25 to 33 are the nine mini chapter buttons, and 34 is the sample
                    // chapter.
                    ChangeChapter(m_id);
                    break;

                // Clearing m_mainFunc stops all per-frame processing, including layout input,
                // until something assigns a new state.
                default:
                    m_mainFunc = null;
                    break;
            }
        }

        /// <summary>
        /// Turns a chapter button id into a story to play and starts it. Ids 25 to 33 become
        /// collection indexes 0 to 8; id 34 stays 34 and selects the sample story for the character
        /// of the first collection entry. It records the choice in GameState, resets the script
        /// save flags, and goes to the download scene or straight to the script.
        /// </summary>
        private void ChangeChapter(int i)
        {
            // Example: button 27 gives i = 2, so collection[2] is played and 3 is passed to
            // ScriptFileID as the chapter number.
            if(i < 34)
            {
                i -= 25;
            }


            //ストーリーから該当項目を取得
            List<StoryMst> stories = DataBase.Inst().Master().Story();
            StoryMst story = null;
            StoryMst StorySampe = null;
            short matchCount = 0;
            // Mini and Sample matches share one counter, so the scan stops after two matches in
            // total. story and StorySampe keep the last match of their type, and either can still
            // be null when the scan ends.
            for (int j = 0; j < stories.Count; j++)
            {
                if (stories[j].storytype == (int)COMMDefine.StoryType.Mini)
                {
                    story = stories[j];
                    matchCount++;
                    if (matchCount == 2)
                    {
                        break;
                    }
                }
                if (stories[j].storytype == (int)COMMDefine.StoryType.Sample)
                {
                    StorySampe = stories[j];
                    matchCount++;
                    if (matchCount == 2)
                    {
                        break;
                    }
                }
            }


            string script = string.Empty;
            string storyID = string.Empty;
            int charinfo = 0;
            COMMDefine.StoryType storyType = COMMDefine.StoryType.Mini;
            Dictionary<string, GachaInfo> gachaInfos = DataBase.Inst().GachaInfo().GachaInfo();
            // The collection comes from the current page's entry and must hold at least i + 1
            // items; the Mini story must contain each storyid it names.
            List<Collectlist> collection = gachaInfos[m_buttonDatas[m_currentPage]].collectlist;

            if( i == 34)
            {
                // The sample chapter is the Sample story whose character id, taken from the first
                // three characters of its script name, matches the first collection entry. If none
                // matches, storyID stays empty and script keeps the owned script name.
                script = story.storyList[collection[0].storyid].scriptfile;
                // The character id comes from the first three characters of the script file name,
                // so every script name must be at least three characters long.
                charinfo = NARenderer.NAUtil.GetScriptCharaID(script.Substring(0, 3));
                
                foreach(StoryList stry in StorySampe.storyList.Values)
                {
                    if(charinfo == NARenderer.NAUtil.GetScriptCharaID(stry.scriptfile.Substring(0, 3)))
                    {
                        storyID = stry.id;
                        script = stry.scriptfile;
                        break;
                    }
                    
                }
                storyType = COMMDefine.StoryType.Sample;
                // The sample chapter is passed with chapter number 0 and Sample as its type; the
                // normal branch passes Mini and i + 1.
                GameState.ScriptFileID(storyID, (byte)charinfo, (byte)storyType, 0, 1, 0);
            }
            else
            {
                script = story.storyList[collection[i].storyid].scriptfile;
                charinfo = NARenderer.NAUtil.GetScriptCharaID(script.Substring(0, 3));
                GameState.ScriptFileID(collection[i].storyid, (byte)charinfo, (byte)storyType, (byte)(i + 1), 1, 0);
                storyID = collection[i].storyid;
            }

            //フラグ初期化
            NARenderer.NAFileSave.Inst().ScriptLoad(GameState.GetScriptPlayData().label);
            // This runs after ScriptFileID, so the save loaded just above belongs to this
            // chapter's play data label; its flag is zeroed and its selection list emptied before
            // play starts.
            NARenderer.NAFileSave.Inst().ScriptSave().scriptData.flg = 0;
            NARenderer.NAFileSave.Inst().ScriptSave().param.sel.Clear();

            //スクリプトがダウンロードされているか調べる
            NAFileMng file = new NAFileMng();

            // If the script is not present locally, play starts through the download scene, which
            // does not show a purchase dialog.
            //ダウンロードしていない場合は、購入ダイアログの出ないダウンロードシーンから入る
            if (!file.CheckFile("script/" + COMMDefine.ScriptChara[charinfo] + "/MIN/" + script, 5))
            {
                // The file check looks under the character's folder and its MIN subfolder for the
                // chosen script name.
                m_scene.ChangeScene(new SceneStoryDownLoad(m_scene, storyType, COMMDefine.StoryPurchase.VoiceOn, storyID, m_gachaInfo, false));
                file.Release();
            }
            else
            {
                m_scene.ChangeScene(new ScriptStart(m_scene, m_gachaInfo, false));
                file.Release();
            }
        }

        /// <summary>
        /// Applies the items returned by the last buy. Non-story items refresh the user's item
        /// cache. Story items mark the matching entry of the current page's collection, and only
        /// the first match is marked.
        /// </summary>
        private void ItemUpdate()
        {
            //アイテム更新
            List<GachaItem> itemList = DataBase.Inst().GachaBuy().Item();
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].itemtype != (int)COMMDefine.ItemType.Story)
                {
                    UIUtil.UpdateUserItemCache(itemList[i].itemtype, itemList[i].itemid);
                }
                else
                {
                    Dictionary<string, GachaInfo> gachaInfos = DataBase.Inst().GachaInfo().GachaInfo();
                    List<Collectlist> collection = gachaInfos[m_buttonDatas[m_currentPage]].collectlist;
                    for (int j = 0; j < collection.Count; j++)
                    {
                        // Story items mark the matching chapter of the current page as owned.
                        // possst 2 keeps setMiniButtonAndBannar from drawing it as a message-type
                        // button.
                        if (collection[j].storyid.Equals(itemList[i].itemid))
                        {
                            collection[j].possst = 2;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Polls the buy request each frame. On success it records the free-draw time if needed,
        /// applies items and money, and fades out toward the result scene. On failure it shows the
        /// database error message.
        /// </summary>
        void waitCommunicate()
        {
            if (DataBase.Inst().IsDone())
            {
                if (DataBase.Inst().ErrorCode() == 0)
                {
                    //ユーザー情報のローカル保存
                    if (m_selectedSaleType == (int)COMMDefine.GachaSaleType.Free)
                    {
                        m_isFreeGachaAvailable = false;
                        // Stored with DateTime.ToString and read back in Init with
                        // DateTime.TryParse, so both use the current culture's format.
                        NARenderer.NAFileSave.Inst().GachaTime(m_freeGachaTime.ToString());
                        NARenderer.NAFileSave.Inst().FileSave(NARenderer.NAFileSave.Type.GACHA_TIME);
                    }
                    // Items and money are updated before the fade, so the cached collection and
                    // balances already reflect the buy when the next scene starts.
                    ItemUpdate();
                    UserUpdate();
                    m_isJumpResult = true;
                    m_mainFunc = new CommonFunc(FadeOut);
                }
                else
                {
                    CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                    CommonDialog.Inst().SetText(TEXTDefine.DB_ERROR_TITLE, DataBase.Inst().ErrorMsg());
                    m_mainFunc = new CommonFunc(errorDialogWait);
                }
            }
        }

        /// <summary>
        /// ユーザー情報更新
        /// </summary>
        private void UserUpdate()
        {
            // Copies point, silver and ticket totals returned with the buy into the cached user
            // info read by checkUserMoney and the silver display.
            GachaMoney gachaMoney = DataBase.Inst().GachaBuy().Money();
            UserInfo userInfo = DataBase.Inst().User().User();
            userInfo.point = gachaMoney.point;
            userInfo.silver = gachaMoney.silver;
            userInfo.ticket = gachaMoney.ticket;           
        }

        /// <summary>
        /// Keeps processing the error dialog; only a Yes result closes it and returns to the main
        /// state.
        /// </summary>
        void errorDialogWait()
        {
            CommonDialog.Inst().Proc();
            DialogBase.emResult res = CommonDialog.Inst().Result;
            if (res != DialogBase.emResult.None)
            {
                if (res == DialogBase.emResult.Yes)
                {
                    CommonDialog.Inst().Close();
                    m_mainFunc = new CommonFunc(Update);
                }
            }
        }

        /// <summary>
        /// One-time build of the view for the entry the scene opened with. It sets the title and
        /// count text, collects the draw buttons and icons, builds the page map, and draws the draw
        /// buttons and mini buttons. It is called only from changeTextureLoadWait.
        /// </summary>
        private void setViewData()
        {
            Dictionary< string , GachaMst > gachaMstData = DataBase.Inst().Master().Gacha();
            // Throws if the master gacha table has no entry for the current id.
            GachaMst nowPageInfo = gachaMstData[m_gachaInfo.id];

            //ミニコレの部分
            setTitleText(nowPageInfo.name);

            UserInfo userInfo = DataBase.Inst().User().User();

            //説明文
            if (m_explanationTextMesh == null)
            {
                m_explanationTextMesh = new NATextMesh();
                m_explanationTextMesh.Align((int)NATextMesh.AlignType.LEFT);
                m_explanationTextMesh.SetPositionToNAMesh(m_layout.GetMesh(18), NATextMesh.AnchorType.LEFT_UP, true);
            }
            //フォーマット取得
            if (m_getNumTextMesh == null)
            {
                m_getNumTextMesh = new NATextMesh();
                m_getNumTextMesh.SetPositionToNAMesh(m_layout.GetMesh(20), NATextMesh.AnchorType.CENTER_MID, true);
            }
            //テキストセット
            m_getNumTextMesh.Draw(m_gachaInfo.posscnt.ToString() + " / " + nowPageInfo.allcnt.ToString());
            // The count text is attached to m_parent, so it disappears together with the page
            // during page moves.
            m_getNumTextMesh.Parent(m_parent);
            //ゲメネ
            m_layout.GetButton(8).TextDraw(userInfo.silver.ToString());

            //カーソル
            m_leftCursor = m_layout.GetButton(3);
            // Both cursors start hidden; setCursor shows only the ones the page position allows.
            m_rightCursor = m_layout.GetButton(4);
            m_leftCursor.Visible(false);
            m_rightCursor.Visible(false);

            //ガシャボタン
            for (int i = 0; i < m_buttonsID.Length; i++)
            {
                // These lists are appended to, not replaced; setButtonData indexes m_completeIcons
                // with m_buttons' index, so both need the same count, three each here.
                m_buttons.Add(m_layout.GetButton(m_buttonsID[i]));
                m_buttons[i].Parent(m_parent);
            }
            //完売マーク表示
            for (int i = 0; i < m_completeIconsID.Length; i++)
            {
                m_completeIcons.Add(m_layout.GetMesh(m_completeIconsID[i]));
                m_completeIcons[i].Parent(m_parent);
                m_completeIcons[i].Visible(false);
            }
            
            //バナーリスト取得
            Dictionary<string, GachaInfo> bnList = DataBase.Inst().GachaInfo().GachaInfo();
            //ページ数設定
            int index = 0;
            // Pages follow the GachaInfo dictionary's enumeration order, and m_currentPage becomes
            // the position of the starting id. Example: ids A, B, C with the scene opened on B
            // give pages 0, 1, 2 and current page 1.
            foreach (GachaInfo _gc in bnList.Values)
            {
                if (_gc.id == m_gachaInfo.id)
                {
                    m_currentPage = index;
                }
                // Add throws on an existing key, so m_buttonDatas must be empty when this runs.
                m_buttonDatas.Add(index, _gc.id);
                index++;
            }
            m_pageNum = m_buttonDatas.Count;

            //ガシャボタン
            for (int i = 0; i < m_gachaInfo.list.Count; i++)
            {
                // Each list entry needs a button id, so the gacha list can hold at most three
                // entries.
                setGachaButton( m_layout.GetButton( m_buttonsID[ i ] ) , m_gachaInfo.list[i], i);
            }
            
            //ガシャミニボタン
            setMiniButtonAndBannar();
        }

        /// <summary>
        /// Layout button callback. It records the pressed id, plays the close sound for id 2 and
        /// the normal sound otherwise, and picks the next state. Page changes from the banner or
        /// the cursors are handled here directly, with a five-frame wait before redrawing. Other
        /// buttons either fade out first or go straight to change().
        /// </summary>
        private void OnButton( NAButton button )
        {
            m_id = button.GetVarInt();
            if(m_id == 2)
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
            }
            else
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
            }
            //バナーの場合は動作が違う
            if (m_id == 17)
            {
                //切り替えページじゃない場合
                if (m_bannerButton.BannerData.transitionno == 1)
                {
                    Dictionary<string, GachaMst> gachaMstData = DataBase.Inst().Master().Gacha();

                    // With transitionno 1 the banner switches pages inside this scene; extraprm
                    // must be a key in both the GachaInfo and master gacha tables.
                    string key = m_bannerButton.BannerData.extraprm;
                    m_gachaInfo = DataBase.Inst().GachaInfo().GachaInfo()[key];
                    // The master seq is used directly as the page number, so it must match the
                    // position of that id in m_buttonDatas.
                    m_currentPage = gachaMstData[key].seq;
                    // The page is hidden while its data is swapped; moveButtons turns it back on.
                    m_parent.SetActiveRecursively(false);
                    setButtonData(m_currentPage);
                    m_leftCursor.Visible(false);
                    m_rightCursor.Visible(false);
                    m_mainFunc = new CommonFunc(moveButtons);
                }
                else
                {
                    m_mainFunc = new CommonFunc(change);
                }
            }
            //閉じるボタン, 完売ボタン
            else if (m_id == 2 || m_id == 24)
            {
                // Close and collection buttons fade out first; change() then opens the target
                // scene.
                m_mainFunc = new CommonFunc( FadeOut );
            }
            else if( m_id >= 25 && m_id <= 34 )
            {
                m_mainFunc = new CommonFunc(FadeOut);
            }
            else if (m_id == m_leftCursor.GetVarInt() || m_id == m_rightCursor.GetVarInt())
            {
                // Cursor ids are compared at run time from the buttons fetched in setViewData, so
                // this branch needs setViewData to have run.
                if (m_id == m_leftCursor.GetVarInt())
                {
                    m_currentPage--;
                }
                else
                {
                    m_currentPage++;
                }
                Dictionary<string, GachaInfo> gachaInfos = DataBase.Inst().GachaInfo().GachaInfo();
                // m_gachaInfo follows the new page here, which setButtonData, updateView and the
                // buy code all read.
                m_gachaInfo = gachaInfos[m_buttonDatas[m_currentPage]];
                m_parent.SetActiveRecursively(false);
                //次のバナーのメモリを確保しておく
                m_layout.GetButton(17).Visible(false);
                // The banner is hidden along with the page and shown again by moveButtons.
                setButtonData(m_currentPage);
                m_leftCursor.Visible(false);
                m_rightCursor.Visible(false);

                //リストに存在しない場合は追加する
                Dictionary<string, GachaMst> gachaMstData = DataBase.Inst().Master().Gacha();
                // Visiting a page records its seq in the saved shop menu with false and writes it,
                // but only if that seq is not already there.
                if (!NARenderer.NAFileSave.Inst().Menu().shop.ContainsKey(gachaMstData[m_gachaInfo.id].seq))
                {
                    // A page's seq is added with false and saved only on its first visit; later
                    // visits find the key and write nothing.
                    NARenderer.NAFileSave.Inst().Menu().shop.Add(gachaMstData[m_gachaInfo.id].seq, false);
                    NARenderer.NAFileSave.Inst().FileSave(NARenderer.NAFileSave.Type.SHOP);
                }

                m_mainFunc = new CommonFunc(moveButtons);
            }
            else
            {
                m_mainFunc = new CommonFunc(change);
            }
        }

        /// <summary>
        /// Waits five Proc calls with the page hidden, then shows it again and redraws counts,
        /// buttons, cursors, page text and banner for the new page.
        /// </summary>
        private void moveButtons()
        {
            m_waitCount++;
            if (m_waitCount >= 5)
            {
                m_waitCount = 0;
                m_parent.SetActiveRecursively(true);
                m_layout.GetButton(17).Visible(true);
                // The next state is set before the redraw calls, which all finish within this same
                // frame.
                m_mainFunc = new CommonFunc(Update);
                updateView();
                setCursor();
                setPageText();
                setBannerData();
            }
        }

        /// <summary>
        /// カーソルを設定する
        /// </summary>
        private void setCursor()
        {
            // Example with three pages: page 0 shows right only, page 1 shows both, and page 2
            // shows left only. A single page shows neither.
            if (m_pageNum <= 1)
            {
                m_leftCursor.Visible(false);
                m_rightCursor.Visible(false);
            }
            else
            {
                if (m_currentPage == m_pageNum - 1)
                {
                    m_leftCursor.Visible(true);
                    m_rightCursor.Visible(false);
                }
                else if (m_currentPage == 0 && m_pageNum >= 1)
                {
                    // The left cursor is not touched on the first page; every caller hides both
                    // cursors beforehand, so it stays hidden.
                    m_rightCursor.Visible(true);
                }
                else
                {
                    m_leftCursor.Visible(true);
                    m_rightCursor.Visible(true);
                }
            }
        }
        
        /// <summary>
        /// ボタンのデータを設定
        /// </summary>
        /// <param name="page"></param>
        private void setButtonData( int page )
        {
            // Shows up to three draw buttons for a page and decides whether the page counts as
            // complete. When it does, all draw buttons are hidden and the completion image, with
            // its cell chosen from the master imagepass, and the collection button are shown.
            Dictionary<string, GachaInfo> gachaInfos = DataBase.Inst().GachaInfo().GachaInfo();
            int displayCount = 0;
            int comCount = 0;
            string key = m_buttonDatas[page];
            for (int i = 0; i < m_buttons.Count; i++)
            {
                m_completeIcons[i].Visible(false);
                m_buttons[i].Visible(false);
                // Buttons past the list length stay hidden, together with their icons.
                if (i < gachaInfos[key].list.Count)
                {
                    m_buttons[i].Visible(true);
                    // This test reads entry 0 for every button, so when it holds, every shown
                    // button adds to comCount and comCount equals the number of shown buttons.
                    if(gachaInfos[key].list[0].enabled == 0 && gachaInfos[key].list[0].onsale != 0)
                    {
                        m_buttons[i].SetValid(true);
                        m_buttons[i].ButtonType((int)UIUtil.ButtonType.BUY);
                        displayCount++;
                        comCount++;

                    }
                    else if (gachaInfos[key].list[i].enabled == 0 || gachaInfos[key].list[i].onsale == 0)
                    {
                        // Sold-out or disabled entries become valid BUY-type buttons without
                        // adding to comCount.
                        m_buttons[i].SetValid(true);
                        m_buttons[i].ButtonType((int)UIUtil.ButtonType.BUY);
                        displayCount++;
                    }
                }
            }
            // An empty list also passes this test, since 0 >= 0, and shows the completion view; a
            // list longer than three never passes because comCount stops at three.
            if (comCount >= gachaInfos[key].list.Count)
            {
                for(int i = 0 ; i < m_buttons.Count ; ++i)
                {
                    m_buttons[i].Visible(false);
                }
                Dictionary<string, GachaMst> gachaMstData = DataBase.Inst().Master().Gacha();
                GachaMst gacha = gachaMstData[m_gachaInfo.id];
                // imagepass must be a plain integer; int.Parse throws otherwise. It is read from
                // m_gachaInfo, which callers set to this page's entry.
                int cellNo = int.Parse(gacha.imagepass);
                // Example: cell 3 gives row 1 and column 1, so x = 431 and y = 341; cell 0 gives
                // (0, 0), which the checks below turn into (1, 1).
                int row = cellNo / COLUMN_MAX;
                int column = cellNo - (row * COLUMN_MAX);

                int coordinateX = column * (COMP_REXT_X + 1);

                if (coordinateX == 0)
                {
                    coordinateX += 1;
                }

                int coordinateY = row * (COMP_REXT_Y + 1);

                if (coordinateY == 0)
                {
                    coordinateY += 1;
                }
                // Only the UV position changes; the width and height already on mesh 21 are kept.
                var completeUV = m_layout.GetMesh(21).UV();
                completeUV.Set(coordinateX, coordinateY, completeUV.width, completeUV.height);
                m_layout.GetMesh(21).UV(completeUV);
                m_layout.GetMesh(21).Visible(true);
                m_layout.GetButton(24).Visible(true);
            }
            else
            {
                m_layout.GetMesh(21).Visible(false);
                m_layout.GetButton(24).Visible(false);
            }
        }

        /// <summary>
        /// First state after Init. setViewData must run first because it fills the button lists,
        /// the page map, the current page and the cursors that the following calls use. It then
        /// starts the BGM and the fade in.
        /// </summary>
        private void changeTextureLoadWait()
        {
            setViewData();
            setButtonData( m_currentPage );
            setCursor();
            setPageText();
            // Banner materials are picked by page: the Gacha01 value plus the page number.
            m_bannerButton.ChangeTexture(CommonBanner.Ins().GetMaterial((int)COMMDefine.BannerType.Gacha01 + m_currentPage));
            CommonBGM.Inst().Play(CommonBGM.BGM_TYPE.BGM015);
            m_mainFunc = new CommonFunc(FadeIn);
        }

        /// <summary>
        /// Creates the page text mesh on first use and redraws it from the current page and page
        /// count.
        /// </summary>
        private void setPageText()
        {
            if (m_pageTextMesh == null)
            {
                m_pageTextMesh = new NATextMesh();
                m_pageTextMesh.SetPositionToNAMesh(m_layout.GetMesh(5), NATextMesh.AnchorType.CENTER_MID, false);
            }
            UIUtil.SetPageText(m_pageTextMesh, m_currentPage, m_pageNum);
        }

        /// <summary>
        /// Chapter buttons 25 to 32 each get their own text color; any other id, including 33, gets
        /// the default.
        /// </summary>
        private Color getMiniButtonTextColor(int buttonId)
        {
            
            switch (buttonId)
            {
                case 25:
                    return new Color(0.0f, 0.39607844f, 0.59607846f);
                case 26:
                    return new Color(0.0f, 0.6f, 0.4392157f);
                case 27:
                    return new Color(0.6f, 0.29803923f, 0.0f);
                case 28:
                    return new Color(0.6f, 0.0f, 0.09803922f);
                case 29:
                    return new Color(0.2f, 0.6f, 0.0f);
                case 30:
                    return new Color(0.3019608f, 0.0f, 0.6f);
                case 31:
                    return new Color(0.6f, 0.0f, 0.6f);
                case 32:
                    return new Color(0.0f, 0.2f, 0.6f);               
                default:
                    return new Color(0.6f, 0.49803922f, 0.59607846f);
            }
        }

        /// <summary>
        /// Positions the left banner image for the current page and fills the chapter buttons 25
        /// onward from the page's collection. Buttons with possst 0 become valid message-type
        /// buttons. Chapter label meshes show the entry's label cell or are hidden for label 0. A
        /// null collection blanks nine buttons and hides every chapter label.
        /// </summary>
        private void setMiniButtonAndBannar()
        {
            Rect banner_left_uv = m_banner_left.UV();
            
            // Example: page 3 gives row 1 and column 1, so the banner UV moves to (377, 185); page
            // 0 gives (1, 1).
            int row = m_currentPage / COLUMN_MAX;
            int column = m_currentPage - (row * COLUMN_MAX);
            
            int coordinateX = column * TEXTURE_RECT_X + TEXTURE_OFFSET;
            int coordinateY = row * TEXTURE_RECT_Y + TEXTURE_OFFSET;
            
            banner_left_uv.Set(coordinateX, coordinateY, banner_left_uv.width, banner_left_uv.height);

            m_banner_left.UV(banner_left_uv);

            Dictionary<string, GachaInfo> gachaInfos = DataBase.Inst().GachaInfo().GachaInfo();
            List<Collectlist> collection = gachaInfos[m_buttonDatas[m_currentPage]].collectlist;

            //ボタンの値設定
            int buttonid = 25;
            if (collection == null)
            {
                for(int i = 0 ; i < 9 ; ++i)
                {
                    NAButton button = m_layout.GetButton(buttonid);
                    button.ButtonType((int)NAButton.emButtonType.TEXT);
                    button.SetValid(false);
                    button.TextDraw(string.Empty);
                    button.TextAlign((int)NAMesh.TextAlign.CENTER);
                    button.TextFontSize(7.2f);
                    button.SetTextOffset(new Vector2(0.0f, -12.0f));
                    button.setTextColor(getMiniButtonTextColor(buttonid));
                    button.SetValid(true);
                    button.ButtonType((int)UIUtil.ButtonType.MESSSAGE);

                    m_chapter[i].Visible(false);
                    buttonid++;
                }
                return;
            }

            // Each button is first set to a disabled text button, and only entries with possst 0
            // are switched to valid message buttons, so owned entries, such as those ItemUpdate
            // sets to 2, stay disabled text.
            for (int i = 0; i < collection.Count; i++)
            {
                Collectlist collect = collection[i];
                NAButton button = m_layout.GetButton(buttonid);
                button.ButtonType((int)NAButton.emButtonType.TEXT);
                button.SetValid(false);
                button.TextDraw(collect.title);
                button.TextAlign((int)NAMesh.TextAlign.CENTER);
                button.TextFontSize(7.2f);
                button.SetTextOffset(new Vector2(0.0f, -12.0f));
                button.setTextColor(getMiniButtonTextColor(buttonid));
                if (collect.possst == 0)
                {
                    button.SetValid(true);
                    button.ButtonType((int)UIUtil.ButtonType.MESSSAGE);
                }
                if (collect.label == 0)
                {
                    m_chapter[i].Visible(false);
                }
                else
                {
                    m_chapter[i].Visible(true);
                    var ch = m_chapter[i].UV();
                    // Label cells sit 39 pixels apart starting at x = 807, so label 1 gives 807
                    // and label 3 gives 885.
                    ch.Set((807 + (39 * (collect.label - 1))), ch.y, ch.width, ch.height);
                    m_chapter[i].UV(ch);
                }

                buttonid++;
            }
        }

        /// <summary>
        /// Assigns sprite rectangles by sale type and then the button state. OneTime, TenTime and
        /// ThirtyFiveTime each have a set; other sale types keep whatever rectangles the button
        /// already had.
        /// </summary>
        private void setGachaButton(NAButton button, GachaList list,int index)
        {
            switch (list.saletype)
            {
                case (int)COMMDefine.GachaSaleType.OneTime:
                    button.ButtonON(BUTTON_M_ON_RECT);
                    button.ButtonOFF(BUTTON_M_OFF_RECT);
                    button.ButtonNG(BUTTON_M_NG_RECT);
                    break;
                case (int)COMMDefine.GachaSaleType.TenTime:
                    button.ButtonON(BUTTON_M_ON_RECT_NEW);
                    button.ButtonOFF(BUTTON_M_OFF_RECT_NEW);
                    button.ButtonNG(BUTTON_M_NG_RECT_NEW);
                    break;
                case (int)COMMDefine.GachaSaleType.ThirtyFiveTime:
                    button.ButtonON(BUTTON_M_ON_RECT_ALL);
                    button.ButtonOFF(BUTTON_M_OFF_RECT_ALL);
                    button.ButtonNG(BUTTON_M_NG_RECT_ALL);
                    break;
            }
            
            //有効状態にして邪魔にならない場所に配置する
            button.SetValid(false);
            // Every button is reset to a disabled plain button first, and only sold-out or
            // disabled entries are turned into valid BUY buttons.
            button.ButtonType((int)NAButton.emButtonType.BUTTON);
            //完売だったらOFFボタンの表示
            if (list.enabled == 0 || list.onsale == 0)
            {
                button.SetValid(true);
                button.ButtonType((int)UIUtil.ButtonType.BUY);
            }
        }

        /// <summary>
        /// Sends the buy for the chosen list entry's sale type under the current gacha id, then
        /// polls the result in waitCommunicate.
        /// </summary>
        private void gachaCommunicateStart(int index)
        {
            DataBase.Inst().GachaBuy().Command(m_gachaInfo.id, m_gachaInfo.list[index].saletype);
            DataBase.Inst().Access(DataBase.Type.GachaBuy, true);
            m_mainFunc = new CommonFunc(waitCommunicate);
        }


        /// <summary>
        /// Runs the purchase dialog each frame; on Yes it redraws the silver total on button 8 from
        /// the cached user info before closing. Other results keep it waiting.
        /// </summary>
        private void purchaseDialogWait()
        {
            m_purchaseDialog.Proc();
            DialogBase.emResult res = m_purchaseDialog.Result;
            if (res != DialogBase.emResult.None)
            {
                if (res == DialogBase.emResult.Yes)
                {
                    UserInfo userInfo = DataBase.Inst().User().User();
                    m_layout.GetButton(8).TextDraw(userInfo.silver.ToString());
                    m_purchaseDialog.Close();
                    m_mainFunc = new CommonFunc(Update);
                }
            }
        }

        /// <summary>
        /// データベースから参照してボタンの表示を切り替える
        /// </summary>
        protected void updateView()
        {
            // Redraws the page after a page move from the entry at m_currentPage: count text, draw
            // buttons, mini buttons and title.
            UserInfo userInfo = DataBase.Inst().User().User();
            Dictionary<string, GachaMst> gachaMstData = DataBase.Inst().Master().Gacha();
            GachaMst gachaData = gachaMstData[m_buttonDatas[m_currentPage]];
            Dictionary<string, GachaInfo> gachaList = DataBase.Inst().GachaInfo().GachaInfo();
            // Example: 3 owned out of 9 in the master table draws "3 / 9".
            m_getNumTextMesh.Draw(
                gachaList[m_buttonDatas[m_currentPage]].posscnt.ToString() + " / " + gachaData.allcnt.ToString());

            //ボタンデータ変更
            for (int i = 0; i < gachaList[m_buttonDatas[m_currentPage]].list.Count; i++)
            {
                // Each entry needs its own button id, so the list can hold at most three entries.
                setGachaButton(m_layout.GetButton(m_buttonsID[i]), gachaList[m_buttonDatas[m_currentPage]].list[i], i);
            }

            setMiniButtonAndBannar();
            setTitleText(gachaData.name);
        }

        /// <summary>
        /// Repeats Init's banner lookup for the new page and swaps the banner material; with no
        /// match, BannerData keeps the previous page's banner.
        /// </summary>
        private void setBannerData()
        {
            //バナーボタン位置決定
            List<BannerMst> bnList = DataBase.Inst().Master().Banner();
            //バナー表示
            for (int i = 0; i < bnList.Count; i++)
            {
                if (bnList[i].no == 3)
                {
                    if (bnList[i].id == m_gachaInfo.id)
                    {
                        m_bannerButton.BannerData = bnList[i];
                    }
                }
            }
            m_bannerButton.ChangeTexture(CommonBanner.Ins().GetMaterial((int)COMMDefine.BannerType.Gacha01 + m_currentPage));
        }

        private void waitBanner()
        {
            m_bannerButton.WaitCommunicate();
            // Any phase other than the three handled here keeps polling on later frames.
            if (m_bannerButton.Type == BannerButton.enPhaseType.CommunicateWait)
            {
                return;
            }
            else if (m_bannerButton.Type == BannerButton.enPhaseType.CommunicateSuccess)
            {
                m_bannerButton.FadeOut(m_scene);
                m_mainFunc = new CommonFunc(BannerFadeWait);
            }
            else if (m_bannerButton.Type == BannerButton.enPhaseType.Error)
            {
                CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                CommonDialog.Inst().SetText(TEXTDefine.DB_ERROR_TITLE, DataBase.Inst().ErrorMsg());
                m_mainFunc = new CommonFunc(errorDialogWait);
            }
        }

        /// <summary>
        /// Only drives the banner's fade-out and scene change; it never assigns another state, so
        /// it runs until the scene changes.
        /// </summary>
        void BannerFadeWait()
        {
            m_bannerButton.FadeOutWait(m_scene);
        }

        /// <summary>
        /// ガシャボタンを押されたら所持数を確認してダイアログを出す
        /// </summary>
        private void checkUserMoney(int index)
        {
            // Checks the balance for draw button index 0 to 2 and opens the matching dialog. Free
            // draws need the daily slot and compare against a balance of 0. Tickets, points and
            // silver compare against the user's own total. Enough money opens a yes/no confirm;
            // too little opens the purchase dialog, or a message dialog for point draws.
            UserInfo userInfo = DataBase.Inst().User().User();
            int price;
            //有償ポイント
            int have = 0;
            
            // Remembered for waitCommunicate, which needs it to decide whether to save the
            // free-draw time.
            m_selectedSaleType = m_gachaInfo.list[index].saletype;
            if (m_selectedSaleType == (int)COMMDefine.GachaSaleType.Free)
            {
                // A used daily slot shows the one-per-day message and stops here.
                if (!m_isFreeGachaAvailable)
                {
                    CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Small);
                    CommonDialog.Inst().SetText(TEXTDefine.GACHA_ONE_DAY_ONLY);
                    m_mainFunc = new CommonFunc(wiatFreeGachaErrorDialog);
                    return;
                }
                price = m_gachaInfo.list[index].price;
                // The free-draw time is taken now but saved only after the server confirms the
                // buy.
                m_freeGachaTime = System.DateTime.Now;
            }
            else if (m_selectedSaleType == (int)COMMDefine.GachaSaleType.Ticket)
            {
                price = m_gachaInfo.list[index].price;
                have = userInfo.ticket;
            }
            else if (m_selectedSaleType == (int)COMMDefine.GachaSaleType.PointOneTime)
            {
                price = m_gachaInfo.list[index].price;
                have = userInfo.point;
            }
            else if (m_selectedSaleType == (int)COMMDefine.GachaSaleType.PointTenTime)
            {
                price = m_gachaInfo.list[index].price;
                have = userInfo.point;
            }
            else
            {
                price = m_gachaInfo.list[index].price;
                have = userInfo.silver;
            }
            // Example: price 500 against a silver total of 300 fails, so a silver draw opens the
            // purchase dialog in shortage mode.
            if (have >= price)
            {
                CommonDialog.Inst().Open(CommonDialog.emType.YesNo, CommonDialog.emSize.Small);
                CommonDialog.Inst().SetText(getSaleTypeDialogText(m_selectedSaleType));
                m_mainFunc = new CommonFunc(dialogWait);
                m_selectedPurchaseIndex = index;
            }
            else
            {
                // Every non-point shortage, including ticket and free draws, goes to the purchase
                // dialog.
                if(m_selectedSaleType != (int)COMMDefine.GachaSaleType.PointOneTime && m_selectedSaleType != (int)COMMDefine.GachaSaleType.PointTenTime)
                {
                    m_purchaseDialog.Open(PurchaseGameMoneyDialog.emType.Shortage);
                    m_mainFunc = new CommonFunc(purchaseDialogWait);
                }
                else
                {
                    CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Small);
                    CommonDialog.Inst().SetText(TEXTDefine.SHORT_POINT);
                    m_mainFunc = new CommonFunc(wiatPointErrorDialog);
                }
            }
        }

        /// <summary>
        /// Waits for the point-shortage message; only Yes closes it and returns to the main state.
        /// </summary>
        void wiatPointErrorDialog()
        {
            CommonDialog.Inst().Proc();
            DialogBase.emResult res = CommonDialog.Inst().Result;
            if (res != DialogBase.emResult.None)
            {
                if (res == DialogBase.emResult.Yes)
                {
                    CommonDialog.Inst().Close();
                    m_mainFunc = new CommonFunc(Update);
                }
            }
        }

        /// <summary>
        /// Waits for the one-per-day message; only Yes closes it and returns to the main state.
        /// </summary>
        void wiatFreeGachaErrorDialog()
        {
            CommonDialog.Inst().Proc();
            DialogBase.emResult res = CommonDialog.Inst().Result;
            if (res != DialogBase.emResult.None)
            {
                if (res == DialogBase.emResult.Yes)
                {
                    CommonDialog.Inst().Close();
                    m_mainFunc = new CommonFunc(Update);
                }
            }
        }

        /// <summary>
        /// Yes starts the server buy with the index stored by checkUserMoney; No returns to the
        /// main state. Any other result keeps waiting.
        /// </summary>
        void dialogWait()
        {
            CommonDialog.Inst().Proc();
            DialogBase.emResult res = CommonDialog.Inst().Result;
            if (res != DialogBase.emResult.None)
            {
                if (res == DialogBase.emResult.Yes)
                {
                    CommonDialog.Inst().Close();
                    gachaCommunicateStart(m_selectedPurchaseIndex);
                }
                else if (res == DialogBase.emResult.No)
                {
                    CommonDialog.Inst().Close();
                    m_mainFunc = new CommonFunc(Update);
                }
            }
        }

        /// <summary>
        /// Creates the title mesh on first use and redraws it; the confirm dialog text reads its
        /// text, so this must have run before any buy.
        /// </summary>
        private void setTitleText( string title )
        {
            if (m_titleTextMesh == null)
            {
                m_titleTextMesh = new NATextMesh();
                m_titleTextMesh.Anchor((int)NATextMesh.AnchorType.LEFT_MID);
                m_titleTextMesh.SetPositionToNAMesh(m_layout.GetMesh(1), NATextMesh.AnchorType.LEFT_MID, true);
                m_titleTextMesh.FontSize(15);
            }
            m_titleTextMesh.Draw(title);
        }

        private string getSaleTypeButtonText(int saleType)
        {
            string text = string.Empty;
            switch (saleType)
            {
                case (int)COMMDefine.GachaSaleType.Free:
                    text = TEXTDefine.GACHA_FREE_BUTTON_CAPTION;
                    break;
                case (int)COMMDefine.GachaSaleType.Ticket:
                    text = TEXTDefine.GACHA_TICKET_BUTTON_CAPTION;
                    break;
                // The G cases read the price of list entries 0 to 2 directly, so the list must
                // hold that many entries.
                case (int)COMMDefine.GachaSaleType.OneTime:
                    text = string.Format(TEXTDefine.GACHA_ONETIME_BUTTON_CAPTION, m_gachaInfo.list[0].price.ToString());
                    break;
                case (int)COMMDefine.GachaSaleType.TenTime:
                    text = string.Format(TEXTDefine.GACHA_TENTIME_BUTTON_CAPTION, m_gachaInfo.list[1].price.ToString());
                    break;
                case (int)COMMDefine.GachaSaleType.ThirtyFiveTime:
                    text = string.Format(TEXTDefine.GACHA_THIRTYFIVETIME_BUTTON_CAPTION, m_gachaInfo.list[2].price.ToString());
                    break;
                case (int)COMMDefine.GachaSaleType.PointOneTime:
                    text = string.Format(TEXTDefine.GACHA_POINTONETIME_BUTTON_CAPTION, m_gachaInfo.list[0].price.ToString());
                    break;
                case (int)COMMDefine.GachaSaleType.PointTenTime:
                    text = string.Format(TEXTDefine.GACHA_POINTTENTIME_BUTTON_CAPTION, m_gachaInfo.list[1].price.ToString());
                    break;
            }
            return text;
        }

        /// <summary>
        /// Builds the confirm text from the title followed by a line break. The silver draws add
        /// list entry 0, 1 or 2 for price and count. Any sale type not listed returns the empty
        /// starting text.
        /// </summary>
        private string getSaleTypeDialogText(int saleType)
        {
            string text = string.Empty;
            string num = string.Empty;
            switch (saleType)
            {
                case (int)COMMDefine.GachaSaleType.Free:
                    {
                        text = string.Format(TEXTDefine.GACHA_BUY_FREE, m_titleTextMesh.text + System.Environment.NewLine);
                        break;
                    }
                case (int)COMMDefine.GachaSaleType.Ticket:
                    {
                        text = string.Format(TEXTDefine.GACHA_BUY_TICKET, m_titleTextMesh.text + System.Environment.NewLine);
                        break;
                    }

                case (int)COMMDefine.GachaSaleType.OneTime:
                    {
                        
                        num = m_gachaInfo.list[0].cnt.ToString();
                        text = string.Format(TEXTDefine.GACHA_BUY_GIN, m_gachaInfo.list[0].price.ToString(),m_titleTextMesh.text + System.Environment.NewLine,num);
                        break;
                    }
                case (int)COMMDefine.GachaSaleType.TenTime:
                    {
                        num = m_gachaInfo.list[1].cnt.ToString();
                        text = string.Format(TEXTDefine.GACHA_BUY_GIN, m_gachaInfo.list[1].price.ToString(), m_titleTextMesh.text + System.Environment.NewLine,num);
                        break;
                    }
                case (int)COMMDefine.GachaSaleType.ThirtyFiveTime:
                    {
                        num = m_gachaInfo.list[2].cnt.ToString();
                        // The all-in-one draw's format gets price and title only; num is computed
                        // but not passed in this case.
                        text = string.Format(TEXTDefine.GACHA_BUY_GIN_ALL, m_gachaInfo.list[2].price.ToString(),m_titleTextMesh.text + System.Environment.NewLine);
                        break;
                    }
            }
            return text;
        }
    }
}
