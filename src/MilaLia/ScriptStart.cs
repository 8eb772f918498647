using System.IO;
using UnityEngine;
using NARenderer;

namespace MilaLia
{
    /// <summary>
    /// The story reader at its plainest: shows the script that GameState names a line per tap,
    /// keeps each line in the save's log, goes on through the parts and chapters whose files are
    /// there (a gacha chapter is one chapter), and marks the story finished at the end. Menu: save, log, back or end.
    /// </summary>
    public class ScriptStart : SceneLayout
    {
        private GachaInfo m_gachaInfo;
        private int m_no;
        private int m_part;
        private string[] m_lines = new string[0];
        private int m_line;
        private NAMsgTag m_msg;
        private TextLogDialog m_logDialog;

        public ScriptStart(SceneMng scene, GachaInfo info, bool flg) : base(scene, "ui/story_menu/story_menu")
        {
            m_gachaInfo = info;
        }

        protected override void Show()
        {
            m_no = GameState.GetScriptPlayData().No;
            m_part = GameState.GetScriptPlayData().Part;
            COMMDefine.StoryType type;
            TextOn((int)layOut_story_menu.txtarea_title, COMMDefine.SCENE_TITLE).Draw(playStory(out type).title);
            // 設定のダイアログはない
            m_layout.GetButton((int)layOut_story_menu.btn_setting).Visible(false);
            m_msg = new NAMsgTag();
            m_msg.Size(COMMDefine.STORY_EXP_MAIN);
            m_msg.Spacing(30);
            m_msg.Pos(new Vector3(40, 700, 0));
            openPart();
            next();
        }

        public override void Release()
        {
            if (m_msg != null)
            {
                m_msg.Release();
                m_msg = null;
            }
            base.Release();
        }

        /// <summary>
        /// The story read: the entry of the play data's id whose script file is its chara and kind
        /// (one id can stand in two story types).
        /// </summary>
        private static StoryList playStory(out COMMDefine.StoryType type)
        {
            GameState.ScriptPlayData data = GameState.GetScriptPlayData();
            string file = NAUtil.GetScriptCharaName(data.chara) + COMMDefine.ScriptKind[data.kind];
            StoryMst mst = DataBase.Inst().Master().Story().Find(m => m.storyList.ContainsKey(data.label) && m.storyList[data.label].scriptfile.StartsWith(file));
            type = (COMMDefine.StoryType)mst.storytype;
            return mst.storyList[data.label];
        }

        /// <summary>
        /// Reads the script of chapter m_no part m_part; false when it is not there.
        /// </summary>
        private bool openPart()
        {
            GameState.ScriptPlayData data = GameState.GetScriptPlayData();
            string name = GameState.CreateScriptFileName(data.chara, data.kind, (byte)m_no, (byte)m_part, data.choice);
            string path = Path.Combine(Application.persistentDataPath, "script", NAUtil.GetScriptCharaName(data.chara), COMMDefine.ScriptKind[data.kind], name);
            if (!File.Exists(path)) return false;
            m_lines = File.ReadAllLines(path);
            m_line = 0;
            return true;
        }

        private bool openChapter()
        {
            m_no++;
            m_part = 1;
            return openPart();
        }

        /// <summary>
        /// Shows the next line; past the last part of the last chapter the story is finished.
        /// </summary>
        private void next()
        {
            while (m_line < m_lines.Length && m_lines[m_line].Trim().Length == 0) m_line++;
            if (m_line >= m_lines.Length)
            {
                m_part++;
                // ガチャのチャプターは一話だけ
                if (!openPart() && (m_gachaInfo != null || !openChapter()))
                {
                    finish();
                    return;
                }
                next();
                return;
            }
            string line = m_lines[m_line++];
            m_msg.SetMessage(line);
            NAFileSave.Inst().ScriptSave().log.Add(line);
        }

        private void finish()
        {
            NAFileSave.Inst().ScriptSave().scriptData.finish = true;
            NAFileSave.Inst().FileSave(NAFileSave.Type.SCRIPT);
            leave();
        }

        /// <summary>
        /// Back to the gacha it came from, or to the story's explanation.
        /// </summary>
        private void leave()
        {
            if (m_gachaInfo != null)
            {
                ChangeTo(() => new SceneGacha_minicolle(m_scene, m_gachaInfo));
                return;
            }
            string id = GameState.GetScriptPlayData().label;
            COMMDefine.StoryType type;
            playStory(out type);
            StoryInfo info = DataBase.Inst().StoryInfo().StoryInfo(id);
            ChangeTo(() => new SceneExplainStory(m_scene, type, (COMMDefine.StoryPurchase)info.possessiontype, id));
        }

        protected override void OnButton(NAButton button)
        {
            switch ((layOut_story_menu)button.GetVarInt())
            {
                // 文章をタップで次へ
                case layOut_story_menu.ui_bg:
                    next();
                    break;
                case layOut_story_menu.btn_save:
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
                    NAFileSave.Inst().ScriptSave().scriptData.No = m_no;
                    NAFileSave.Inst().ScriptSave().scriptData.Part = m_part;
                    NAFileSave.Inst().FileSave(NAFileSave.Type.SCRIPT);
                    break;
                case layOut_story_menu.btn_record:
                    m_logDialog = new TextLogDialog();
                    m_logDialog.Load(0);
                    m_mainFunc = waitLogLoad;
                    break;
                case layOut_story_menu.btn_back:
                case layOut_story_menu.btn_end:
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
                    leave();
                    break;
            }
        }

        private void waitLogLoad()
        {
            if (!m_logDialog.IsDone(0)) return;
            m_logDialog.Open();
            WaitDialog(m_logDialog, () =>
            {
                m_logDialog.Release();
                m_logDialog = null;
            });
        }
    }
}
