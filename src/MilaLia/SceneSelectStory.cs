/*
 * Runs the story selection screen for one story type as a frame-by-frame state machine. Load and
 * IsDone bring in the layout and the background, Init builds the scene and picks the first state,
 * and Proc calls whatever method m_mainFunc currently holds. The usual path is waitCommunicate,
 * then waitCharaTextureLoad, FadeIn, FadeInWait and Update, where the layout's callback OnButton
 * either pages the six story buttons through moveButtons or starts FadeOut, FadeOutWait and change
 * to leave the scene. Stories come from the master entry for m_Type, keyed by seq, and page p
 * shows seq 6p to 6p+5, with read marks kept per type in NAFileSave dictionaries keyed by the same
 * seq.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NARenderer;

namespace MilaLia
{
    //本編ストーリー選択シーン
    public class SceneSelectStory : Scene
    {
        //ボタンの数
        private const int BUTTON_COUNT = 6;
        /// <summary>
        /// 押されたボタンのID
        /// </summary>
        private int m_id = -1;
        /// <summary>
        /// 各ストーリー情報
        /// </summary>
        private Dictionary<int, StoryList> m_storyLists;
        // 親
        private GameObject m_parent = null;
        ///* =============== レイアウト ============= */
        // 本編の種別
        private COMMDefine.StoryType m_Type;
        /// <summary>
        /// Layout loaded from ui/story/story_choice with OnButton as its button callback; buttons
        /// and meshes are fetched from it by layout number throughout the scene.
        /// </summary>
        private NALayOut m_layout = null;
        //背景
        private NAMesh m_bg = null;
        // カーソルの表示を切り替えるボタン
        private NAButton m_leftCursor;
        /// <summary>
        /// Neither cursor is parented to m_parent, so paging hides and shows them explicitly
        /// instead of through SetActiveRecursively.
        /// </summary>
        private NAButton m_rightCursor;

        // 説明から帰ってきたかの判定
        private bool m_isReturn;
        // ページ数
        private int m_pageNum;
        // 現在のページ
        private int m_currentPage;

        /// <summary>
        /// Filled in setLayoutInstance from the ID arrays below in the same order, so index j in
        /// each of these four lists belongs to the same on-screen slot j (0 to 5).
        /// </summary>
        private List<NAButton> m_buttons;
        private List<NAMesh> m_buyIcons;
        private List<NAMesh> m_noVoiceIcons;
        private List<NAMesh> m_newIcons;

        // ストーリーボタンのレイアウト
        private readonly int[] m_buttonsID;
        /// <summary>
        /// Index j of each array names the layout piece for slot j; all four must keep the length
        /// of m_buttonsID, because setData indexes the icon lists with the button index.
        /// </summary>
        private readonly int[] m_buyIconsID;
        private readonly int[] m_noVoiceIconsID;
        private readonly int[] m_newIconsID;
        // ページ数テキストメッシュ
        private NAMesh m_pageTextBox = null;
        /// <summary>
        /// Page counter text, created by setPageText on its first call and reused after that.
        /// </summary>
        private NATextMesh m_textMesh;
        //* キャラアイコンファイル読み込み */
        private NAFileMng m_charaIconsFileMng;
        /// <summary>
        /// Number of textures queued in m_charaIconsFileMng, two per story (normal, then pressed),
        /// so story seq s uses textures 2s and 2s+1.
        /// </summary>
        private int m_charaIconCount;
        /// <summary>
        /// 背景ファイル
        /// </summary>
        private NAFileMng m_bgFileMng;
        // 待機カウント
        private int m_waitCount;
        // ストーリータイトルテキスト
        private NATextMesh m_titleMesh;
        // カーソルのNewマーク
        private NAMesh m_leftNewIcon;
        private NAMesh m_rightNewIcon;

        // コンストラクタ
        public SceneSelectStory( SceneMng scene,COMMDefine.StoryType type, bool isReturn )
        {
            m_scene = scene; // シーン管理情報
            m_Type = type;
            m_isReturn = isReturn;

            // Slot j uses button m_buttonsID[j]; OnButton and change treat var ints 5 to 10 as
            // slots 0 to 5 in the same order.
            m_buttonsID = new int[] { 5, 6, 7, 8, 9, 10 };
            m_buyIconsID = new int[] { 19, 21, 23, 25, 27, 29 };
            m_noVoiceIconsID = new int[] { 20, 22, 24, 26, 28, 30 };
            m_newIconsID = new int[] { 11, 12, 13, 14, 15, 16 };
        }

        //--------------------------------------
        public override void Load(byte count)
        {
            // Called once per loading step, with IsDone polled using the same step number: step 0
            // starts the layout file, step 1 the background texture.
            switch (count)
            {
                case 0:
                    m_layout = new NALayOut();
                    m_layout.FileLoad( "ui/story/story_choice", OnButton, false );   // レイアウト作成
                    break;

                case 1:
                    m_bgFileMng = new NAFileMng();
                    string path = "menu/bg_menu";
                    m_bgFileMng.Add("Texture/" + path);
                    // Only one background file is queued, which is why Init selects index 0.
                    m_bgFileMng.LoadStart(false, 0);
                    break;
            }
        }

        public override bool IsDone(byte count)
        {
            switch (count)
            {
                case 0:
                    if (m_layout.FileWait() == true)
                    {
                        // Asks the scene manager for a further loading step, so that step 1 (the
                        // background texture) is loaded as well.
                        m_scene.OneMoreLoad(); // 完了まで後１回必要
                        return true;
                    }
                    break;

                case 1:
                    // The file manager has to be advanced on every poll; EndFlg reports when the
                    // texture is in.
                    m_bgFileMng.Proc();
                    return m_bgFileMng.EndFlg();
            }
            return false; // 処理中
        }

        public override void Init()
        {
            // Returns without building anything while the load count is below 1; everything below
            // uses m_layout and m_bgFileMng from Load.
            if( m_scene.GetLoadCount() < 1 ) return;

            // ここにメニュー内BGMの設定
            CommonBGM.Inst().Play( CommonBGM.BGM_TYPE.BGM019 );

            m_bg = new NAMesh();
            m_bgFileMng.SetSelect(0);
            m_bg.SetMesh(m_bgFileMng.GetMaterial(), 512, 512);
            m_bg.UV(new Rect(0, 0, 512, 512));
            m_bg.Pos(new Vector2(0.0f, 0.0f));
            // The 512x512 background is stretched by 2.22 across and 2.23 down, about 1137 by 1142
            // units.
            m_bg.Scale(new Vector2(2.22f, 2.23f));
            m_bg.PosZ(0.5f);

            // Grouping object for the six slots and their marks: parenting them here lets OnButton
            // hide a whole page with one SetActiveRecursively(false) and moveButtons show it
            // again.
            m_parent = new GameObject();
            m_parent.name = "parent";
            m_parent.layer = 15;

            // ストーリーの種類に応じて、プロローグの表示を切り替える
            switch (m_Type)
            {
                // メニュー本編
                case COMMDefine.StoryType.MainVolume:
                    {
                    }
                    break;

                // ミニストーリー
                case COMMDefine.StoryType.Mini:
                case COMMDefine.StoryType.Sample:
                    {
                    }
                    break;

                // エピローグ
                case COMMDefine.StoryType.Epilogue:
                    {
                        // For Epilogue, Sequel and Extra, layout button 1 and marks 17 and 18 are
                        // hidden; setData later hides 17 and 18 again for every type and only
                        // shows them for MainVolume while the tutorial is unfinished.
                        m_layout.GetButton(1).Visible(false);
                        m_layout.GetMesh(17).Visible(false);
                        m_layout.GetMesh(18).Visible(false);
                    }
                    break;

                // 続編
                case COMMDefine.StoryType.Sequel:
                    {
                        m_layout.GetButton(1).Visible(false);
                        m_layout.GetMesh(17).Visible(false);
                        m_layout.GetMesh(18).Visible(false);
                    }
                    break;

                // 番外編
                case COMMDefine.StoryType.Extra:
                    {
                        m_layout.GetButton(1).Visible(false);
                        m_layout.GetMesh(17).Visible(false);
                        m_layout.GetMesh(18).Visible(false);
                    }
                    break;
                default:
                    break;
            }
            // ページ送りボタンを登録
            m_leftCursor = m_layout.GetButton(3);
            m_rightCursor = m_layout.GetButton(4);

            // 新しいカーソルのマーク
            m_leftNewIcon = m_layout.GetMesh(33);
            // Both New marks become children of m_parent, so they disappear together with the
            // slots while a page change is in progress.
            m_leftNewIcon.Parent(m_parent);
            m_rightNewIcon = m_layout.GetMesh(34);
            m_rightNewIcon.Parent(m_parent);

            // レイアウトのボタンののインスタンス化
            setLayoutInstance();

            // カーソルとアイコンを全部消す
            m_leftCursor.Visible(false);
            m_rightCursor.Visible(false);
            m_leftNewIcon.Visible(false);
            m_rightNewIcon.Visible(false);

            // ストーリーの種類に応じたSTORYを取る
            List<StoryMst> storyies = DataBase.Inst().Master().Story();
            // Takes the first master entry whose storytype matches m_Type; setData and
            // checkCursorNewIcon repeat the same search.
            StoryMst storyData = null;
            for (int i = 0; i < storyies.Count; i++)
            {
                if (storyies[i].storytype == (int)m_Type)
                {
                    storyData = storyies[i];
                    break;
                }
            }
            // ファイル読み込みクラス作成 //
            m_charaIconsFileMng = new NAFileMng();
            m_charaIconCount = 0;

            // ストーリー種類テキストスプライト生成
            m_titleMesh = new NATextMesh();
            m_titleMesh.SetPositionToNAMesh(m_layout.GetMesh(32), NATextMesh.AnchorType.LEFT_UP, true);
            m_titleMesh.Align((int)NATextMesh.AlignType.LEFT);
            m_titleMesh.FontSize(COMMDefine.SCENE_TITLE);
            m_titleMesh.Draw(getStoryTypeText());

            // 調べたストーリー情報をシーン変えてもわかるようにディクショナリーに入れて置く
            m_storyLists = new Dictionary<int, StoryList>();
            // Reindexes the stories by their seq field so that later code can address them as page
            // × 6 + slot; a duplicate seq makes Dictionary.Add throw.
            foreach (StoryList storyList in storyData.storyList.Values)
            {
                m_storyLists.Add(storyList.seq, storyList);
            }
            // 起動用のキャラアイコン画像
            int storySeq = 0;
            // Looks up seq 0, 1, … Count-1 in turn, so seq values are expected to run contiguously
            // from 0; each story queues its normal icon and then its pressed icon.
            for (int i = 0; i < m_storyLists.Count; i++)
            {
                // 選択画面のキャラ画像ファイル名作る
                string charaNum = m_storyLists[storySeq].icon;
                // The pressed icon number is the last two characters of the icon path read as a
                // number plus one, zero-padded: an icon ending in 07 pairs with one ending in 08,
                // and 09 pairs with 10.
                int pressedNo = int.Parse(charaNum.Substring(charaNum.Length - 2, 2)) + 1;
                charaNum = string.Format("{0:D2}", pressedNo);

                string iconfpath = m_storyLists[storySeq].icon;
                m_charaIconsFileMng.Add("Texture/" + iconfpath);
                m_charaIconCount++;

                // Base path is the icon path without its two trailing digits, to which the
                // incremented number is appended.
                string iconBasePath = m_storyLists[storySeq].icon.Substring(0, m_storyLists[storySeq].icon.Length - 2);
                m_charaIconsFileMng.Add("Texture/" + iconBasePath + charaNum);
                m_charaIconCount++;

                storySeq++;
            }
            // With no stories nothing is queued, and the states chosen below skip
            // waitCharaTextureLoad.
            if (m_charaIconCount > 0)
            {
                m_charaIconsFileMng.LoadStart(false, 0);
            }

            // 要素の追加
            if (!m_isReturn)
            {
                // 最初はページ番号０から
                m_currentPage = 0;
                // 通信始める
                DataBase.Inst().StoryInfo().Command(0);
                // 通信は全部終わるまで次はしない
                DataBase.Inst().Access(DataBase.Type.StroyPrice, true);
                // On a fresh entry the buttons are only filled once the server data has arrived,
                // inside waitCommunicate.
                m_mainFunc = waitCommunicate;
            }
            else // 説明から戻ってきたとき
            {
                // Returning from the explain screen restores the page saved by changeScene and
                // fills the buttons at once, without sending the request again.
                m_currentPage = GameState.STORY_SELECT_PAGE;
                setData();
                if (m_charaIconCount > 0 )
                {
                    m_mainFunc = waitCharaTextureLoad;
                }
                else
                {
                    m_mainFunc = FadeIn;
                }
            }
        }

        // 毎フレーム処理
        public override void Proc()
        {
            if (m_mainFunc != null)
            {
                // Each state method advances the scene by replacing m_mainFunc; null stops all
                // per-frame work, as change does after switching scenes.
                m_mainFunc();
            }
        }

        // 解放
        public override void Release()
        {
            // m_textMesh exists only once setPageText has run, hence the check.
            if (m_textMesh != null)
            {
                m_textMesh.Release();
                m_textMesh = null;
            }
            if (m_parent != null)
            {
                UnityEngine.Object.Destroy(m_parent);
                m_parent = null;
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
            if (m_charaIconsFileMng != null)
            {
                m_charaIconsFileMng.Release();
                m_charaIconsFileMng = null;
            }
            if (m_storyLists != null)
            {
                m_storyLists.Clear();
                m_storyLists = null;
            }
            if (m_buttons != null)
            {
                // Clearing the slot lists only drops the references; the pieces themselves were
                // taken from m_layout, which is released above.
                m_buttons.Clear();
                m_buttons = null;
            }
            if (m_buyIcons != null)
            {
                m_buyIcons.Clear();
                m_buyIcons = null;
            }
            if (m_noVoiceIcons != null)
            {
                m_noVoiceIcons.Clear();
                m_noVoiceIcons = null;
            }
            if (m_newIcons != null)
            {
                m_newIcons.Clear();
                m_newIcons = null;
            }
            if (m_bgFileMng != null)
            {
                m_bgFileMng.Release();
                m_bgFileMng = null;
            }
            if (m_titleMesh != null)
            {
                m_titleMesh.Release();
                m_titleMesh = null;
            }
        }

        // キャラアイコンのテクスチャ読み込み終了待ち
        private void waitCharaTextureLoad()
        {
            // Has to run every frame for the queued icon loads to progress.
            m_charaIconsFileMng.Proc();

            if (m_charaIconsFileMng.EndFlg())
            {
                // Textures are applied for the page that is current when loading finishes.
                setButtonTexture( m_currentPage );
                m_mainFunc = FadeIn;
            }
        }

        // テクスチャ浮読み込んだら、ボタンにセット
        private void setButtonTexture( int page )
        {
            // Slot j on page p shows story j + 6p, whose textures sit at 2(j + 6p) and 2(j + 6p) +
            // 1, and the count check skips slots past the last story. Example: 9 stories on page 1
            // give slots 0 to 2 textures 12 to 17, while slots 3 to 5 keep their material.
            for (int j = 0; j < m_buttons.Count; j++)
            {
                // ボタンの種類だけループして、まだテクスチャがあるなら変える
                if (m_charaIconCount / 2 > j + page * BUTTON_COUNT)
                {
                    // 通常
                    m_charaIconsFileMng.SetSelect(j * 2 + page * BUTTON_COUNT * 2);
                    m_buttons[j].ChangeMaterial(m_charaIconsFileMng.GetMaterial());
                    // クリック時
                    m_charaIconsFileMng.SetSelect(j * 2 + 1 + page * BUTTON_COUNT * 2);
                    m_buttons[j].SetChangeMesh(m_charaIconsFileMng.GetMaterial());
                }

            }
        }

        // フェードイン
        private void FadeIn()
        {
            // フェードイン開始
            m_fade.FadeIn(0, true);
            m_mainFunc = FadeInWait;
        }

        private void FadeInWait()
        {
            // Moves on once m_fade.EndFlg() returns false; until then this state repeats every
            // frame.
            if ( !m_fade.EndFlg() )
            {
                m_mainFunc = Update;
            }
        }

        // 表示中
        private void Update()
        {
            //------------------------
            // レイアウト
            //------------------------
            if ( m_layout != null ) m_layout.Proc();
        }

        // フェードアウト
        private void FadeOut()
        {
            // ニューセーブファイルデータ書き込み
            writeNewSaveFileData();
            // フェードアウト開始
            m_fade.FadeOut(0);
            // By this point any read mark that OnButton added for the chosen story has been
            // written to file for the current type.
            m_mainFunc = FadeOutWait;
        }
        private void FadeOutWait()
        {
            // フェードの終了待ち
            if ( !m_fade.EndFlg() )
            {
                // change runs once, on the first frame the fade reports EndFlg() false.
                m_mainFunc = change;
            }
        }

        // シーン移行
        private void change()
        {
            // m_id is the var int of the last pressed button: 0 returns to the menu top, 1 opens
            // the prologue, 5 to 10 open the story in that slot of the current page (7 on page 2
            // gives seq 2 + 12 = 14); any other value only stops the state machine.
            switch (m_id)
            {
                // メニュートップに戻る
                case 0:
                    m_scene.ChangeScene( new SceneMenuTop( m_scene ) );
                    break;
                // プロローグに行くシーン
                case 1:
                    changeScenePrologue();
                    break;
                case 5: changeScene(0 + m_currentPage*BUTTON_COUNT); break; 
                case 6: changeScene(1 + m_currentPage*BUTTON_COUNT); break;
                case 7: changeScene(2 + m_currentPage*BUTTON_COUNT); break;
                case 8: changeScene(3 + m_currentPage*BUTTON_COUNT); break;
                case 9: changeScene(4 + m_currentPage*BUTTON_COUNT); break;
                case 10: changeScene(5 + m_currentPage*BUTTON_COUNT); break;
            }
            m_mainFunc = null;
        }

        // ボタンのイベント処理
        private void OnButton(NAButton button)
        {
            m_id = button.GetVarInt();

            // The back button (0) plays its own sound; every other button, the cursors included,
            // plays SE001.
            if (m_id == 0)
            {
                // 戻る
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
            }
            else
            {
                // そのほか
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
            }
            // ストーリー選択のボタンを押したなら
            if (m_id != m_leftCursor.GetVarInt() && m_id != m_rightCursor.GetVarInt())
            {
                // 仮に配列の番号を０にする
                int storyNumber = 0;
                // クリックされたボタンからどのストーリー番号か決定
                switch (m_id)
                {
                    // Same slot-to-seq mapping as change: slot index plus six times the current
                    // page.
                    case 5: storyNumber = 0 + m_currentPage * BUTTON_COUNT; break;
                    case 6: storyNumber = 1 + m_currentPage * BUTTON_COUNT; break;
                    case 7: storyNumber = 2 + m_currentPage * BUTTON_COUNT; break;
                    case 8: storyNumber = 3 + m_currentPage * BUTTON_COUNT; break;
                    case 9: storyNumber = 4 + m_currentPage * BUTTON_COUNT; break;
                    case 10: storyNumber = 5 + m_currentPage * BUTTON_COUNT; break;
                }
                // もし押したボタンのidが5以上、10以下なら（戻るとかページ送りボタンがクリックされたわけじゃないなら）
                if (m_id >= 5 && m_id <= 10)
                {
                    // セーブファイルデータ書き込み
                    if( !getNewSaveFileData( storyNumber ) )
                    {
                        // The read mark is added only when absent, since Dictionary.Add throws on
                        // a duplicate key; it reaches the file in FadeOut through
                        // writeNewSaveFileData.
                        addNewSaveFileData( storyNumber );
                    }
                }
                // Every non-cursor button leaves through the fade-out, the back button (0) and
                // button 1 included.
                m_mainFunc = FadeOut;
            }
            else
            {
                // The page stays in range only because setCursor shows the left cursor when an
                // earlier page exists and the right one when a later page exists; after the page
                // changes, m_parent is deactivated so the old slots stay hidden while setData and
                // setButtonTexture rewrite them for the new page.
                if ( m_id == m_leftCursor.GetVarInt() )
                {
                    m_currentPage--;
                }
                else
                {
                    m_currentPage++;
                }

                // 親オブジェクトを一時的に全部消す
                m_parent.SetActiveRecursively(false);

                // ボタンに情報をセットする
                setData();
                // テクスチャをボタンにセットする
                setButtonTexture(m_currentPage);
                // カーソルを消す
                m_leftCursor.Visible(false);
                // setData has just made the cursors visible through setCursor; they are hidden
                // again until moveButtons re-runs setCursor after its short wait.
                m_rightCursor.Visible(false);

                // ボタンの消えていくアニメーションに行く
                m_mainFunc = moveButtons;
            }
        }

        // 通信が終わるまで待つ
        private void waitCommunicate()
        {
            // 通信が全部終わったら
            if (DataBase.Inst().IsDone())
            {
                // エラーがあるかどうか
                if (DataBase.Inst().ErrorCode() == 0)
                {
                    // データをセットする
                    setData();
                    // キャラ選択のフェードインに移行
                    if (m_charaIconCount > 0)
                    {
                        // A fresh entry reaches the icon wait only from here, after setData has
                        // filled the buttons for page 0.
                        m_mainFunc = waitCharaTextureLoad;
                    }
                    else
                    {
                        m_mainFunc = FadeIn;
                    }
                }
                else
                {
                    // エラーダイアログを表示する
                    CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                    CommonDialog.Inst().SetText(TEXTDefine.DB_ERROR_TITLE, string.Empty);
                    // ErrorDialogProc only runs the dialog; no method here moves the scene on from
                    // it.
                    m_mainFunc = ErrorDialogProc;
                }
            }
        }

        private void ErrorDialogProc()
        {
            CommonDialog.Inst().Proc();
        }

        /// <summary>
        /// 取ってきたデータのセットナド
        /// </summary>
        private void setData()
        {
            // Repeats the master lookup for m_Type; if none matches, the page count, buttons and
            // icons keep their previous state, though the page text and cursors are still
            // refreshed.
            List<StoryMst> storyies = DataBase.Inst().Master().Story();
            StoryMst storyData = null;
            for (int i = 0; i < storyies.Count; i++)
            {
                if (storyies[i].storytype == (int)m_Type)
                {
                    storyData = storyies[i];
                    break;
                }
            }

            if (storyData != null)
            {
                // The page count is the story count divided by six and rounded up: 13 stories give
                // 2 + 1 = 3 pages, 12 give 2, and 0 give 0.
                m_pageNum = storyData.storyList.Count / BUTTON_COUNT;
                m_pageNum = (storyData.storyList.Count % BUTTON_COUNT) > 0 ? m_pageNum + 1 : m_pageNum;

                // カーソルの表示をセットする
                if (m_pageNum > 0 && m_currentPage < m_pageNum - 1)
                {
                    // Shows the right cursor when a later page exists; setCursor at the end
                    // applies the full rule again.
                    m_rightCursor.Visible(true);
                }
                // チュートリアルが終わっていなければ、本編ではチュートリアルのマークを出す
                UserInfo userInfo = DataBase.Inst().User().User();

                // Marks 17 and 18 start hidden for every type and are shown only on MainVolume
                // while tutorialflg is 0.
                m_layout.GetMesh(17).Visible(false);
                m_layout.GetMesh(18).Visible(false);
                if (userInfo.tutorialflg == 0)
                {
                    if (m_Type == COMMDefine.StoryType.MainVolume)
                    {
                        // チュートリアルのマークを表示する
                        m_layout.GetMesh(17).Visible(true);
                        m_layout.GetMesh(18).Visible(true);
                    }
                    // ボタンを調べる
                    for (int i = 0; i < m_buttons.Count; i++)
                    {
                        // Each slot's marks are reset before setButton decides which of them to
                        // show for story i + 6 × current page.
                        m_buyIcons[i].Visible(false);
                        m_noVoiceIcons[i].Visible(false);
                        m_newIcons[i].Visible(false);
                        // ボタンの情報をセットする
                        setButton(m_buttons[i], i + m_currentPage * BUTTON_COUNT);
                    }
                }
                else
                {
                    // ボタンを調べる
                    for (int i = 0; i < m_buttons.Count; i++)
                    {
                        // Same per-slot reset and fill as the tutorial branch above.
                        m_buyIcons[i].Visible(false);
                        m_noVoiceIcons[i].Visible(false);
                        m_newIcons[i].Visible(false);
                        // ボタンの情報をセットする
                        setButton(m_buttons[i], i + m_currentPage * BUTTON_COUNT);
                    }
                }
            }
            // ページ数テキストメッシュ登録
            m_pageTextBox = m_layout.GetMesh(31);
            setPageText();

            //　カーソルの表示をセットする
            setCursor();
        }

        // ボタンに応じてシーン切り替え
        private void changeScene( int seq )
        {
            // 説明から戻ってきたときのために、ページを保存する
            GameState.STORY_SELECT_PAGE = m_currentPage;

            // ストーリー情報をもらう
            StoryInfo storyInfo = DataBase.Inst().StoryInfo().StoryInfo(m_storyLists[seq].id);

            // The page saved into GameState.STORY_SELECT_PAGE is what Init restores when this
            // scene is built again with isReturn true; the chosen story's possession type is
            // passed on as a StoryPurchase value.
            m_scene.ChangeScene(new SceneExplainStory(m_scene, m_Type, (COMMDefine.StoryPurchase)storyInfo.possessiontype, m_storyLists[seq].id));
        }

        /// <summary>
        /// 取ってきたデータをもとにボタンの設定する
        /// </summary>
        private void setButton(NAButton button, int seq)
        {
            // Each slot starts hidden and stays hidden when seq is past the last story or no story
            // info exists for its id.
            button.Visible(false);

            // 指定の配列がなかったら終わる
            if( !m_storyLists.ContainsKey( seq ) ) return;

            // ストーリーから、idを見つけて、ストーリー情報を探す
            string id = m_storyLists[seq].id;
            if (DataBase.Inst().StoryInfo().StoryInfo().ContainsKey(id))
            {
                StoryInfo storyInfo = DataBase.Inst().StoryInfo().StoryInfo(id);
                // 特に情報がなかったらただ終わる
                if (storyInfo != null)
                {
                    // 所持の種類においてマークを考える
                    if (storyInfo.possessiontype == (int)COMMDefine.StoryPurchase.None)
                    {
                        // seq % 6 turns the seq back into its slot on the page, e.g. seq 14 on
                        // page 2 is slot 2; not owned shows the buy mark, voice-off ownership the
                        // no-voice mark, and any other possession type neither.
                        m_buyIcons[seq % BUTTON_COUNT].Visible(true);
                        m_noVoiceIcons[seq % BUTTON_COUNT].Visible(false);
                    }
                    else if (storyInfo.possessiontype == (int)COMMDefine.StoryPurchase.VoiceOff)
                    {
                        m_buyIcons[seq % BUTTON_COUNT].Visible(false);
                        m_noVoiceIcons[seq % BUTTON_COUNT].Visible(true);
                    }
                    else
                    {
                        m_buyIcons[seq % BUTTON_COUNT].Visible(false);
                        m_noVoiceIcons[seq % BUTTON_COUNT].Visible(false);
                    }
                    // 新しいマークの調べる
                    if (m_storyLists[seq].newflg == 1 && !getNewSaveFileData(seq))
                    {
                        // The New mark needs the master newflg set to 1 and no read mark in the
                        // save data for this seq.
                        m_newIcons[seq % BUTTON_COUNT].Visible(true);
                    }
                    // ボタン見えるようにする
                    button.Visible(true);
                }
            }
        }

        /// <summary>
        /// セーブファイルデータから物語の読み込んだかを取る
        /// </summary>
        private bool getNewSaveFileData(int seq)
        {
            // Types without a save dictionary here, such as Mini, Sample and Prologue, always
            // report unread, so their New marks stay on while newflg is 1.
            switch (m_Type)
            {
                case COMMDefine.StoryType.MainVolume: return NAFileSave.Inst().Menu().mainStory.ContainsKey(seq);
                case COMMDefine.StoryType.Epilogue: return NAFileSave.Inst().Menu().epilogue.ContainsKey(seq);
                case COMMDefine.StoryType.Sequel: return NAFileSave.Inst().Menu().sequel.ContainsKey(seq);
                case COMMDefine.StoryType.Extra: return NAFileSave.Inst().Menu().extra.ContainsKey(seq);
                default: return false;
            }
        }

        /// <summary>
        /// セーブファイルデータ書き込み
        /// </summary>
        private bool writeNewSaveFileData()
        {
            // Writes only the save section for the current type; types without one return false
            // and write nothing.
            bool ret = true;
            switch (m_Type)
            {
                case COMMDefine.StoryType.MainVolume: NAFileSave.Inst().FileSave(NAFileSave.Type.MainStory); break;
                case COMMDefine.StoryType.Epilogue: NAFileSave.Inst().FileSave(NAFileSave.Type.Epilogue); break;
                case COMMDefine.StoryType.Sequel: NAFileSave.Inst().FileSave(NAFileSave.Type.Sequel); break;
                case COMMDefine.StoryType.Extra: NAFileSave.Inst().FileSave(NAFileSave.Type.Extra); break;
                default: ret = false; break;
            }

            return ret;
        }

        /// <summary>
        /// セーブファイルデータに追加
        /// </summary>
        private bool addNewSaveFileData(int seq)
        {
            // Stores seq with value false in the current type's read dictionary; types without one
            // return false and store nothing.
            bool ret = true;
            switch (m_Type)
            {
                case COMMDefine.StoryType.MainVolume: NAFileSave.Inst().Menu().mainStory.Add(seq, false); break;
                case COMMDefine.StoryType.Epilogue: NAFileSave.Inst().Menu().epilogue.Add(seq, false); break;
                case COMMDefine.StoryType.Sequel: NAFileSave.Inst().Menu().sequel.Add(seq, false); break;
                case COMMDefine.StoryType.Extra: NAFileSave.Inst().Menu().extra.Add(seq, false); break;
                default: ret = false; break;
            }

            return ret;
        }

        /// <summary>
        /// /* レイアウトのボタンのインスタンス化 */
        /// </summary>
        private void setLayoutInstance()
        {
            // m_parent must already exist, as Init creates it before this call; the lists are
            // filled in ID-array order, so list index equals slot index.
            m_buttons = new List<NAButton>();
            m_buyIcons = new List<NAMesh>();
            m_noVoiceIcons = new List<NAMesh>();
            m_newIcons = new List<NAMesh>();
            // ストーリー選択用のボタン
            for (int i = 0; i < m_buttonsID.Length; i++)
            {
                m_buttons.Add(m_layout.GetButton(m_buttonsID[i]));
                m_buttons[i].Parent(m_parent);
                m_buttons[i].Visible(false);
            }
            // 買えるかによって変わるマーク
            for( int j = 0; j < m_buyIconsID.Length; j++ )
            {
                m_buyIcons.Add(m_layout.GetMesh(m_buyIconsID[j]));
                m_buyIcons[j].Parent(m_parent);
                m_buyIcons[j].Visible(false);
            }
            // 声がなによって変わるマーク
            for (int k = 0; k < m_noVoiceIconsID.Length; k++)
            {
                m_noVoiceIcons.Add(m_layout.GetMesh(m_noVoiceIconsID[k]));
                m_noVoiceIcons[k].Parent(m_parent);
                m_noVoiceIcons[k].Visible(false);
            }
            // NewのMark
            for (int l = 0; l < m_newIconsID.Length; l++)
            {
                m_newIcons.Add(m_layout.GetMesh(m_newIconsID[l]));
                m_newIcons[l].Parent(m_parent);
                m_newIcons[l].Visible(false);
            }
        }

        /// <summary>
        /// プロローグに行くシーン
        /// </summary>
        private void changeScenePrologue()
        {
            // 本編のSTORYを取る
            List<StoryMst> storyies = DataBase.Inst().Master().Story();
            // Always reads the MainVolume master entry, whatever m_Type is.
            StoryMst storyData = null;
            for (int i = 0; i < storyies.Count; i++)
            {
                if( storyies[i].storytype == (int)COMMDefine.StoryType.MainVolume )
                {
                    storyData = storyies[i];
                    break;
                }
            }

			// ストーリーid
			string storyID = string.Empty;
			// 最後のストーリーのidを取る
			foreach (StoryList storyList in storyData.storyList.Values)
			{
				// storyID is overwritten on each pass, so the id that remains is the one
				// enumerated last from storyList.Values.
				storyID = storyList.id;
			}

			// ストーリー情報をもらう
			StoryInfo storyInfo = DataBase.Inst().StoryInfo().StoryInfo(storyID);
            // m_Type becomes Prologue before the next scene is built, so SceneExplainStory
            // receives Prologue together with the possession type of that last MainVolume story.
            m_Type = COMMDefine.StoryType.Prologue;

            m_scene.ChangeScene(new SceneExplainStory(m_scene, m_Type, (COMMDefine.StoryPurchase)storyInfo.possessiontype, storyID));
        }
        
        /// <summary>
        /// ページ送りの後、数フレーム待ってからボタンを表示する
        /// </summary>
        private void moveButtons()
        {
            // Counts frames after a page change; on the fifth call the page's slots are shown
            // again, the counter resets for the next change and the scene returns to Update.
            m_waitCount++;
            if (m_waitCount >= 5)
            {
                m_waitCount = 0;
                m_parent.SetActiveRecursively( true );
                m_mainFunc = Update;

                // カーソルを動かす
                setCursor();
                setPageText();
            }
        }

        // カーソルの表示をセット
        private void setCursor()
        {
            // ページ数１ぺーじなら全部消す
            if (m_pageNum <= 1)
            {
                // With three pages, page 0 shows only the right cursor, page 1 both and page 2
                // only the left; apart from the one-page case this method only turns cursors on,
                // so callers hide both first.
                m_leftCursor.Visible(false);
                m_rightCursor.Visible(false);
            }
            // 最後のページなら、左だけ上げる
            else if (m_currentPage == m_pageNum - 1)
            {
                m_leftCursor.Visible(true);
            }
            // 一番初めのページなら、右だけ上げる
            else if (m_currentPage == 0 && m_pageNum >= 1)
            {
                m_rightCursor.Visible(true);
            }
            // もちろん、そうでもないなら、二つ目登録する
            else
            {
                m_leftCursor.Visible(true);
                m_rightCursor.Visible(true);
            }
            // カーソルを見えるように移動してからNewマークをつける
            checkCursorNewIcon();
        }

        // カーソル位置にあるストーリーで新しく解放されたかどうか見てNewマークを追加
        private void checkCursorNewIcon()
        {
            // Newマークを消す
            m_leftNewIcon.Visible(false);
            m_rightNewIcon.Visible(false);

            // 現在の種類のストーリー情報を取る
            List<StoryMst> storyies = DataBase.Inst().Master().Story();
            StoryMst storyData = null;
            for (int i = 0; i < storyies.Count; i++)
            {
                if (storyies[i].storytype == (int)m_Type)
                {
                    storyData = storyies[i];
                    break;
                }
            }
            // マークを追加するかどうか
            bool newIconLeft = false;
            bool newIconRight = false;
            // Any index with no read mark counts, whether or not its newflg is set: indices below
            // page × 6 light the left mark and indices from page × 6 + 6 up light the right one,
            // so on page 1 indices 0 to 5 count left and 12 and up count right; Mini, Sample and
            // other types set neither.
            switch (m_Type)
            {
                // データベースをループして、左右0~5:6~11などの配列を確認する
                case COMMDefine.StoryType.MainVolume:
                    for (int i = 0; i < storyData.storyList.Count; i++)
                    {
                        // 読み込んでないなら、今のページの左右で、見ていないマークを代入できるようにする
                        if (!NAFileSave.Inst().Menu().mainStory.ContainsKey(i))
                        {
                            // カーソル右にストーリーあるなら
                            if (i >= m_currentPage * BUTTON_COUNT + BUTTON_COUNT) newIconRight = true;
                            // カーソル左にストーリーあるなら
                            if (i < m_currentPage * BUTTON_COUNT) newIconLeft = true;
                        }
                    }
                    break;
                case COMMDefine.StoryType.Epilogue:
                    for (int i = 0; i < storyData.storyList.Count; i++)
                    {
                        // 読み込んでないなら、今のページの左右で、見ていないマークを代入できるようにする
                        if (!NAFileSave.Inst().Menu().epilogue.ContainsKey(i))
                        {
                            // カーソル右にストーリーあるなら
                            if (i >= m_currentPage * BUTTON_COUNT + BUTTON_COUNT) newIconRight = true;
                            // カーソル左にストーリーあるなら
                            if (i < m_currentPage * BUTTON_COUNT) newIconLeft = true;
                        }
                    }
                    break;
                case COMMDefine.StoryType.Sequel:
                    for (int i = 0; i < storyData.storyList.Count; i++)
                    {
                        // 読み込んでないなら、今のページの左右で、見ていないマークを代入できるようにする
                        if (!NAFileSave.Inst().Menu().sequel.ContainsKey(i))
                        {
                            // カーソル右にストーリーあるなら
                            if (i >= m_currentPage * BUTTON_COUNT + BUTTON_COUNT) newIconRight = true;
                            // カーソル左にストーリーあるなら
                            if (i < m_currentPage * BUTTON_COUNT) newIconLeft = true;
                        }
                    }
                    break;
                case COMMDefine.StoryType.Extra:
                    for (int i = 0; i < storyData.storyList.Count; i++)
                    {
                        // 読み込んでないなら、今のページの左右で、見ていないマークを代入できるようにする
                        if (!NAFileSave.Inst().Menu().extra.ContainsKey(i))
                        {
                            // カーソル右にストーリーあるなら
                            if (i >= m_currentPage * BUTTON_COUNT + BUTTON_COUNT) newIconRight = true;
                            // カーソル左にストーリーあるなら
                            if (i < m_currentPage * BUTTON_COUNT) newIconLeft = true;
                        }
                    }
                    break;
            }
            // 新しいマークを見えるようにする
            if (newIconLeft && m_leftCursor.Visible()) m_leftNewIcon.Visible(true);
            // Marks appear only beside cursors that are currently visible, so setCursor has to run
            // before this check.
            if (newIconRight && m_rightCursor.Visible()) m_rightNewIcon.Visible(true);
        }
        // ページ数のテキストを変える
        private void setPageText()
        {
            // テキストメッシュ登録
            if( m_textMesh == null )
            {
                // Created on the first call only, centred on m_pageTextBox; later calls just
                // redraw the page numbers.
                m_textMesh = new NATextMesh();
                m_textMesh.SetPositionToNAMesh(m_pageTextBox, NATextMesh.AnchorType.CENTER_MID, false);
            }
            // 1/3みたいなテキスト
            UIUtil.SetPageText(m_textMesh, m_currentPage, m_pageNum);
        }

        // ストーリー種類のテキストを取る
        private string getStoryTypeText()
        {
            // Types without their own title, such as Mini, Sample and Prologue, fall back to
            // TEXTDefine.MAIN_VOLUME.
            switch (m_Type)
            {
                case COMMDefine.StoryType.MainVolume: return TEXTDefine.STORY_SELECT_MAIN_VOLUME;
                case COMMDefine.StoryType.Epilogue: return TEXTDefine.STORY_SELECT_EPILOGUE;
                case COMMDefine.StoryType.Sequel: return TEXTDefine.STORY_SELECT_SEQUEL;
                case COMMDefine.StoryType.Extra: return TEXTDefine.STORY_SELECT_EXTRA;
                default: return TEXTDefine.MAIN_VOLUME;
            }
        }
    }
}
