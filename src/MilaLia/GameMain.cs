using UnityEngine;

namespace MilaLia
{
    /// <summary>
    /// The game's start: creates the scene manager with the first scene and drives it every frame.
    /// </summary>
    public class GameMain : MonoBehaviour
    {
        private SceneMng m_sceneMng;

        void Start()
        {
            m_sceneMng = new SceneMng();
            m_sceneMng.ChangeScene(new SceneAppInit(m_sceneMng));
        }

        void Update()
        {
            m_sceneMng.Proc();
        }
    }
}
