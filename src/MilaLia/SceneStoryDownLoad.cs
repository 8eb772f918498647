/*
 * Downloads a story's files from the game server and installs them under the persistent data
 * folder, then starts ScriptStart. The OK button sends the StoryFile request and switches
 * m_mainFunc to waitCommunicate. When the server answers, waitCommunicate stores the file list and
 * switches to writeFile, which writes one file each call and moves the bar. m_files and
 * m_fileCount are set by waitCommunicate before writeFile reads them.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using NARenderer;

namespace MilaLia
{
    /// <summary>
    /// Asks to download a story; OK fetches its files from the game server into the persistent
    /// data folder, a file a frame along the progress bar, then starts the story.
    /// </summary>
    public class SceneStoryDownLoad : SceneLayout
    {
        private string m_storyID;
        private GachaInfo m_gachaInfo;
        private bool m_flg;
        private List<StoryFileData> m_files;
        private int m_fileCount;
        private NATextMesh m_sizeText;

        public SceneStoryDownLoad(SceneMng scene, COMMDefine.StoryType storyType, COMMDefine.StoryPurchase purchase, string storyID, GachaInfo info, bool flg)
            : base(scene, "ui/download/download")
        {
            m_storyID = storyID;
            m_gachaInfo = info;
            m_flg = flg;
        }

        protected override void Show()
        {
            TextOn((int)layOut_download.txtarea_title, COMMDefine.DIALOG_TITLE_SIZE).Draw("ダウンロード");
            TextOn((int)layOut_download.txtarea_dl, 12f).Draw("ストーリーのデータをダウンロードします。");
            m_sizeText = TextOn((int)layOut_download.txtarea_mame, 10f);
            m_layout.GetButton((int)layOut_download.btn_ok).TextDraw(TEXTDefine.OK);
            setBar(0f);
        }

        private void setBar(float rate)
        {
            m_layout.GetMesh((int)layOut_download.bar_in).Scale(new Vector2(rate, 1f));
        }

        protected override void OnButton(NAButton button)
        {
            if (button.GetVarInt() != (int)layOut_download.btn_ok) return;
            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
            // Passing true makes the button invalid, so a second tap cannot send another request
            // while this one is pending.
            button.SetValid(true);
            DataBase.Inst().StoryFile().Command(m_storyID);
            DataBase.Inst().Access(DataBase.Type.StoryFile, true);
            m_mainFunc = waitCommunicate;
        }

        private void waitCommunicate()
        {
            if (!DataBase.Inst().IsDone()) return;
            // An error code of -1 means the server was not reached, so the generic connection text
            // is shown; any other code shows the server's own message.
            if (DataBase.Inst().ErrorCode() != 0)
            {
                CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                CommonDialog.Inst().SetText(HKADefine.ERROR_TITLE_ERROR, DataBase.Inst().ErrorCode() == -1 ? HKADefine.ERROR_COMENT_CONECT : DataBase.Inst().ErrorMsg());
                // Makes OK valid again so the user can retry after closing the dialog.
                m_layout.GetButton((int)layOut_download.btn_ok).SetValid(false);
                WaitDialog(CommonDialog.Inst(), null);
                return;
            }
            m_files = DataBase.Inst().StoryFile().Files();
            m_fileCount = 0;
            m_mainFunc = writeFile;
        }

        /// <summary>
        /// Writes one file a frame; the last one starts the story.
        /// </summary>
        private void writeFile()
        {
            if (m_fileCount < m_files.Count)
            {
                string path = Path.Combine(Application.persistentDataPath, m_files[m_fileCount].path);
                // Creates any missing parent folders; WriteAllBytes then overwrites a file that
                // already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, m_files[m_fileCount].data);
                m_fileCount++;
                // The bar scales only in x. With 3 files, after the second write the rate is 2/3,
                // about 0.67.
                setBar((float)m_fileCount / m_files.Count);
                m_sizeText.Draw(m_fileCount + " / " + m_files.Count);
                return;
            }
            // This runs on the call after the last write, so "n / n" and a full bar show for one
            // frame. An empty list comes straight here with the bar at 0.
            ChangeTo(() => new ScriptStart(m_scene, m_gachaInfo, m_flg));
        }
    }
}
