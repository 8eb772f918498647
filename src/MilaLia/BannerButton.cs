using UnityEngine;
using NARenderer;

namespace MilaLia
{
    /// <summary>
    /// A banner on a button. A banner whose transitionno is not 1 opens the gacha its extraprm
    /// names, fetching the gacha info first when that gacha is not in it yet.
    /// </summary>
    public class BannerButton
    {
        public enum enPhaseType
        {
            CommunicateWait,
            CommunicateSuccess,
            Error,
        }

        private NAButton m_button;

        public BannerMst BannerData { get; set; }
        public enPhaseType Type { get; private set; }

        public BannerButton(NAButton button)
        {
            m_button = button;
            Type = enPhaseType.CommunicateSuccess;
        }

        public void ChangeTexture(Material material)
        {
            m_button.ChangeMaterial(material);
        }

        /// <summary>
        /// CommunicateWait when the gacha must be fetched first (the fetch starts here).
        /// </summary>
        public enPhaseType JumpSceneCheck()
        {
            Type = enPhaseType.CommunicateSuccess;
            if (!DataBase.Inst().GachaInfo().GachaInfo().ContainsKey(BannerData.extraprm))
            {
                DataBase.Inst().Access(DataBase.Type.GachaInfo, true);
                Type = enPhaseType.CommunicateWait;
            }
            return Type;
        }

        public void JumpScene(SceneMng scene)
        {
            scene.ChangeScene(new SceneGacha_minicolle(scene, DataBase.Inst().GachaInfo().GachaInfo()[BannerData.extraprm]));
        }

        public void WaitCommunicate()
        {
            if (!DataBase.Inst().IsDone()) return;
            bool found = DataBase.Inst().ErrorCode() == 0 && DataBase.Inst().GachaInfo().GachaInfo().ContainsKey(BannerData.extraprm);
            Type = found ? enPhaseType.CommunicateSuccess : enPhaseType.Error;
        }

        public void FadeOut(SceneMng scene)
        {
            scene.Fade.FadeOut(0);
        }

        public void FadeOutWait(SceneMng scene)
        {
            if (!scene.Fade.EndFlg()) JumpScene(scene);
        }
    }
}
