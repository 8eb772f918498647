/*
 * Runs the start as a chain of steps held in m_mainFunc, which Proc calls once a frame. Each
 * starting step sends a request and hands over to a wait step that polls it. Login comes first,
 * then each entry of ACCESS_LIST in order, then the banners, then the menu scene. A failing wait
 * step stores the step that sent the request, and the error dialog's OK goes back to that step.
 */
using NARenderer;

namespace MilaLia
{
    /// <summary>
    /// The game's first scene: signs in, loads master data, user data and gacha info, downloads
    /// the banners, then goes to the menu. A failure shows its error and OK retries that step.
    /// </summary>
    public class SceneAppInit : Scene
    {
        // 起動時に読むデータ
        private static readonly DataBase.Type[] ACCESS_LIST = { DataBase.Type.Master, DataBase.Type.User, DataBase.Type.GachaInfo };
        /// <summary>
        /// Index into ACCESS_LIST of the request in flight; a retry goes back to access with the
        /// same index, so only the failed entry is sent again.
        /// </summary>
        private int m_access;
        private CommonFunc m_retry;

        public SceneAppInit(SceneMng scene)
        {
            m_scene = scene;
        }

        public override void Load(byte count)
        {
        }

        public override bool IsDone(byte count)
        {
            return true;
        }

        public override void Init()
        {
            // アカウントが変わったらセーブデータを消す
            if (GameState.GetAllDeleteFlag())
            {
                // Done before any loading starts, and the flag is cleared so it happens only once
                // per setting.
                NAFileSave.Inst().AllDelete();
                GameState.SetAllDeleteFlag(false);
            }
            Loading.Inst().ON(true, true);
            m_mainFunc = login;
        }

        public override void Proc()
        {
            if (m_mainFunc != null) m_mainFunc();
        }

        public override void Release()
        {
            Loading.Inst().OFF();
        }

        private void login()
        {
            NAHsp.Login();
            m_mainFunc = waitLogin;
        }

        private void waitLogin()
        {
            if (!NAHsp.LoginFlg()) return;
            if (!NAHsp.LoginSuccessFlg(true))
            {
                error(HKADefine.emErrorType.PrivilixLoginFailed, HKADefine.emErrorProcType.Login, login);
                return;
            }
            // Kept only after a successful login, before any data is read.
            GameState.SetBeforeSno(NAHsp.GetMemberNo());
            m_access = 0;
            m_mainFunc = access;
        }

        private void access()
        {
            DataBase.Inst().Access(ACCESS_LIST[m_access], true);
            m_mainFunc = waitAccess;
        }

        private void waitAccess()
        {
            if (!DataBase.Inst().IsDone()) return;
            if (DataBase.Inst().ErrorCode() != 0)
            {
                error(HKADefine.emErrorType.NetConnect, HKADefine.emErrorProcType.EndConnect, access);
                return;
            }
            m_access++;
            // With three entries, the third success makes m_access 3 and the chain moves on to the
            // banners. The cast lets the two method groups share one conditional.
            m_mainFunc = m_access < ACCESS_LIST.Length ? access : (CommonFunc)loadBanner;
        }

        private void loadBanner()
        {
            // Cleared first, so a retry after a banner error starts from nothing.
            CommonBanner.Ins().Clear();
            CommonBanner.Ins().Load();
            m_mainFunc = waitBanner;
        }

        private void waitBanner()
        {
            // The banner loader advances only through this per-frame Proc call, so EndFlg is read
            // after it.
            CommonBanner.Ins().Proc();
            if (!CommonBanner.Ins().EndFlg()) return;
            if (CommonBanner.Ins().ErrorFlg())
            {
                error(HKADefine.emErrorType.NetTexture, HKADefine.emErrorProcType.Loading, loadBanner);
                return;
            }
            // With no step left, Proc does nothing until SceneMng swaps in the menu and calls
            // Release, which turns the loading indicator off.
            m_mainFunc = null;
            m_scene.ChangeScene(new SceneMenuTop(m_scene));
        }

        /// <summary>
        /// Shows the error; its OK runs retry.
        /// </summary>
        private void error(HKADefine.emErrorType type, HKADefine.emErrorProcType proc, CommonFunc retry)
        {
            Loading.Inst().OFF();
            CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
            CommonDialog.Inst().SetText(HKADefine.ERROR_TITLE_ERROR, HKADefine.GetErrorWindowMessage(type, proc, SceneMng.emSceneNo.AppInit));
            m_retry = retry;
            m_mainFunc = waitError;
        }

        private void waitError()
        {
            CommonDialog.Inst().Proc();
            // Only the OK answer continues; until then the dialog keeps getting its frames here.
            if (CommonDialog.Inst().Result != DialogBase.emResult.Yes) return;
            CommonDialog.Inst().Close();
            // error turned the loading indicator off, so it is turned back on before the retry.
            Loading.Inst().ON(true, true);
            m_mainFunc = m_retry;
        }
    }
}
