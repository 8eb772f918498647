/*
 * The menu scene. Load creates the purchase and mail dialogs so SceneLayout loads them after the
 * layout. Show hides the buttons and New marks that have no use, draws the silver and sets the
 * menu banner. OnButton either changes scene through a fade or runs a dialog in place until it
 * answers.
 */
using NARenderer;

namespace MilaLia
{
    /// <summary>
    /// The menu (layOut_menu): stories, the gacha list, the collection, buying G and mail.
    /// </summary>
    public class SceneMenuTop : SceneLayout
    {
        private PurchaseGameMoneyDialog m_purchaseDialog;
        private MailDialog m_mailDialog;

        public SceneMenuTop(SceneMng scene) : base(scene, "ui/menu/menu")
        {
        }

        /// <summary>
        /// The dialogs are set before base.Load, so m_dialogs already holds two when IsDone(0)
        /// checks it. Step 0 loads the layout, IsDone(0) sees 0 &lt; 2 and asks for step 1
        /// (purchase), then step 2 (mail); 2 &lt; 2 fails and Init follows.
        /// </summary>
        public override void Load(byte count)
        {
            if (count == 0)
            {
                // The scene manager is passed by reference.
                m_purchaseDialog = new PurchaseGameMoneyDialog(ref m_scene);
                m_mailDialog = new MailDialog();
                m_dialogs = new DialogBase[] { m_purchaseDialog, m_mailDialog };
            }
            base.Load(count);
        }

        protected override void Show()
        {
            // The mail dialog is set up only here, after all load steps have finished.
            m_mailDialog.Init();
            // タイトル・広告・おすすめの画面はないのでボタンを出さない。新着マークも決めるものがないので出さない
            foreach (layOut_menu part in new[] { layOut_menu.btn_title, layOut_menu.btn_shop2, layOut_menu.btn_s_play, layOut_menu.btn_s_recomend })
            {
                m_layout.GetButton((int)part).Visible(false);
            }
            // Hides every New mark from ui_new_main through ui_new_silver.
            for (int i = (int)layOut_menu.ui_new_main; i <= (int)layOut_menu.ui_new_silver; i++)
            {
                m_layout.GetMesh(i).Visible(false);
            }
            drawSilver();
            // 動くバナーはメニューのバナー
            m_layout.GetMesh((int)layOut_menu.banner_01).ChangeMaterial(CommonBanner.Ins().GetMaterial((int)COMMDefine.BannerType.Menu));
        }

        private void drawSilver()
        {
            m_layout.GetButton((int)layOut_menu.btn_silver).TextDraw(DataBase.Inst().User().User().silver.ToString());
        }

        protected override void OnButton(NAButton button)
        {
            // The sound plays for every button, including numbers that match no case.
            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
            switch ((layOut_menu)button.GetVarInt())
            {
                case layOut_menu.btn_main:
                    ChangeTo(() => new SceneSelectStory(m_scene, COMMDefine.StoryType.MainVolume, false));
                    break;
                case layOut_menu.btn_another:
                    ChangeTo(() => new SceneSelectStory(m_scene, COMMDefine.StoryType.Extra, false));
                    break;
                case layOut_menu.btn__s_another:
                    ChangeTo(() => new SceneSelectStory(m_scene, COMMDefine.StoryType.Sequel, false));
                    break;
                case layOut_menu.btn_shop1:
                    ChangeTo(() => new SceneGachaTop(m_scene, false, 2));
                    break;
                case layOut_menu.btn__s_collection:
                    ChangeTo(() => new SceneCollectionTop(m_scene, 0));
                    break;
                case layOut_menu.btn_silver:
                    m_purchaseDialog.Open(PurchaseGameMoneyDialog.emType.Normal);
                    // WaitDialog gives the frames to the dialog until it answers. drawSilver then
                    // reads the user's silver again, so a purchase shows on the button.
                    WaitDialog(m_purchaseDialog, drawSilver);
                    break;
                case layOut_menu.btn_s_news:
                    m_mailDialog.Open();
                    // Nothing is redrawn after the mail dialog closes.
                    WaitDialog(m_mailDialog, null);
                    break;
            }
        }
    }
}
