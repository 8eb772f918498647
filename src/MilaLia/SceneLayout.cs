using System;
using System.Collections.Generic;
using NARenderer;

namespace MilaLia
{
    /// <summary>
    /// A scene on one layout file: loads the layout, then the dialogs it holds, one step each;
    /// fades in, runs the layout's hit test, and fades out before it changes to the next scene.
    /// </summary>
    public abstract class SceneLayout : Scene
    {
        protected NALayOut m_layout;
        protected DialogBase[] m_dialogs = new DialogBase[0];
        private string m_path;
        private Func<Scene> m_next;
        private List<NATextMesh> m_texts = new List<NATextMesh>();
        protected int m_currentPage;
        protected int m_pageNum;
        private NATextMesh m_pageText;

        protected SceneLayout(SceneMng scene, string path)
        {
            m_scene = scene;
            m_path = path;
        }

        public override void Load(byte count)
        {
            if (count == 0)
            {
                m_layout = new NALayOut();
                m_layout.FileLoad(m_path, OnButton, false);
            }
            else
            {
                m_dialogs[count - 1].Load(0);
            }
        }

        public override bool IsDone(byte count)
        {
            bool done = count == 0 ? m_layout.FileWait() : m_dialogs[count - 1].IsDone(0);
            // 次のダイアログがあればもう一回
            if (done && count < m_dialogs.Length) m_scene.OneMoreLoad();
            return done;
        }

        public override void Init()
        {
            Show();
            m_fade.FadeIn(0, true);
            m_mainFunc = FadeInWait;
        }

        public override void Proc()
        {
            if (m_mainFunc != null) m_mainFunc();
        }

        public override void Release()
        {
            if (m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }
            for (int i = 0; i < m_dialogs.Length; i++)
            {
                m_dialogs[i].Release();
            }
            m_dialogs = new DialogBase[0];
            for (int i = 0; i < m_texts.Count; i++)
            {
                m_texts[i].Release();
            }
            m_texts.Clear();
        }

        /// <summary>
        /// Draws the scene's contents once everything is loaded.
        /// </summary>
        protected abstract void Show();

        protected abstract void OnButton(NAButton button);

        private void FadeInWait()
        {
            if (!m_fade.EndFlg()) m_mainFunc = Update;
        }

        protected void Update()
        {
            if (m_layout != null) m_layout.Proc();
        }

        /// <summary>
        /// Fades out, then changes to the scene that next builds.
        /// </summary>
        protected void ChangeTo(Func<Scene> next)
        {
            m_next = next;
            m_fade.FadeOut(0);
            m_mainFunc = FadeOutWait;
        }

        private void FadeOutWait()
        {
            if (m_fade.EndFlg()) return;
            m_mainFunc = null;
            m_scene.ChangeScene(m_next());
        }

        /// <summary>
        /// Runs an opened dialog until it answers, then closes it and calls onClose.
        /// </summary>
        protected void WaitDialog(DialogBase dialog, CommonFunc onClose)
        {
            m_mainFunc = () =>
            {
                dialog.Proc();
                if (dialog.Result == DialogBase.emResult.None) return;
                dialog.Close();
                m_mainFunc = Update;
                if (onClose != null) onClose();
            };
        }

        /// <summary>
        /// A text mesh placed on a mesh part of the layout, released with the scene.
        /// </summary>
        protected NATextMesh TextOn(int part, float size)
        {
            NATextMesh mesh = new NATextMesh();
            mesh.SetPositionToNAMesh(m_layout.GetMesh(part), NATextMesh.AnchorType.CENTER_MID, true);
            mesh.FontSize(size);
            m_texts.Add(mesh);
            return mesh;
        }

        /// <summary>
        /// Shows the arrows to the pages before and after this one, and "page / pages" on a part.
        /// </summary>
        protected void SetPager(int left, int right, int pageText)
        {
            if (m_pageText == null) m_pageText = TextOn(pageText, 12f);
            m_layout.GetButton(left).Visible(m_currentPage > 0);
            m_layout.GetButton(right).Visible(m_currentPage < m_pageNum - 1);
            UIUtil.SetPageText(m_pageText, m_currentPage, m_pageNum);
        }

        /// <summary>
        /// The master entry of a story and its type; null when no type holds it.
        /// </summary>
        protected static StoryList FindStory(string id, out COMMDefine.StoryType type)
        {
            foreach (StoryMst mst in DataBase.Inst().Master().Story())
            {
                type = (COMMDefine.StoryType)mst.storytype;
                if (mst.storyList.ContainsKey(id)) return mst.storyList[id];
            }
            type = COMMDefine.StoryType.MainVolume;
            return null;
        }
    }
}
