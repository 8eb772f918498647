/*
 * Shows the saved script log as a dialog with three text rows, a small one above, a large one in
 * the middle and a small one below, each drawing one entry of NAFileSave's log list. IsDone calls
 * Init itself once the layout has loaded, and Init fills the middle row with the newest entry and
 * the top row with the one before it, then leaves the dialog closed. Buttons 5 and 9 slide the
 * window by one entry toward older or newer entries, with m_page holding the index shown in the
 * top row.
 */
using System;

using UnityEngine;
using NARenderer;

namespace MilaLia
{
    public class TextLogDialog : DialogBase
    {
        //* ********************************* *//
        //* タイトルメッシュ */
        private NATextMesh m_title = null;
        //* ********************************* *//
        // 表示用テキスト用
        private int m_page = 0;
        /// <summary>
        /// Row 0 is the top, 1 the middle and 2 the bottom.
        /// </summary>
        private NATextMesh[] m_text = new NATextMesh[3];
        //* ********************************* *//

        public override void Load(byte count)
        {
            m_layout = new NALayOut();
            // テキストログファイル名
            m_layout.FileLoad("ui/story_menu/dialog_txtlog", OnButton, false);
        }

        public override bool IsDone(byte count)
        {
            m_layout.Proc();
            if (m_layout.FileWait())
            {
                // Init runs from here as soon as the layout is ready, so the dialog is built
                // during loading.
                Init();
                return true;
            }

            return false; // 処理中
        }

        public override void Init()
        {
            // オブジェクトの名前
            m_parent.name = "テキストログ";

            m_layout.SetParent(m_parent, 0.0f);

            m_title = new NATextMesh();
            m_title.SetPositionToNAMesh(m_layout.GetMesh(3),
                NATextMesh.AnchorType.CENTER_MID, true);
            m_title.Draw(TEXTDefine.LOG_TITLE);
            m_title.Parent(m_parent);

            //* 表示用テキスト */
            for (int i = 0; i < m_text.Length; i++)
            {
                m_text[i] = new NATextMesh();
                m_text[i].Align((int)NATextMesh.AlignType.LEFT);
                m_text[i].ColorNo(0);
                if (i == 0)
                {
                    m_text[i].FontSize(7.05f);
                    m_text[i].Pos(new Vector2(390.0f, 205.0f));
                }
                else if (i == 1)
                {
                    m_text[i].FontSize(12.0f);
                    m_text[i].Pos(new Vector2(260.0f, 283.0f));
                }
                else if (i == 2)
                {
                    m_text[i].FontSize(7.05f);
                    m_text[i].Pos(new Vector2(390.0f, 428.0f));
                }
                m_text[i].Parent(m_parent);
            }

            // With 5 entries, row 1 gets log[4] and row 0 gets log[3] while row 2 stays blank;
            // m_page is then set to Count - 2, the index now in row 0, which the redraw in
            // OnButton relies on.
            m_page = (NAFileSave.Inst().ScriptSave().log.Count - 1);

            if (m_page >= 0)
            {
                for (int i = 1; i >= 0; i--)
                {
                    m_text[i].Draw(NAFileSave.Inst().ScriptSave().log[m_page]);
                    m_page--;

                    if (m_page < 0)
                    {
                        break;
                    }
                }
            }
            //* pageの位置を調整 */
            m_page = NAFileSave.Inst().ScriptSave().log.Count - 2;

            //* ********************************* *//
            m_layout.GetButton(9).SetValid(true);
            // Button 9 and mesh 12 get the setting OnButton gives them when the newest entry is in
            // the middle row; with 0 or 1 entries, button 5 and mesh 11 also get the oldest-end
            // setting.
            m_layout.GetMesh(12).Visible(false);
            if ((NAFileSave.Inst().ScriptSave().log.Count - 1) <= 0)
            {
                m_layout.GetButton(5).SetValid(true);
                m_layout.GetMesh(11).Visible(false);
            }
            //* ********************************* *//

            m_layout.GetButton(2).TextDraw(TEXTDefine.CLOSE);
            m_layout.GetButton(2).TextColor(1);

            m_parent.transform.position = new Vector3(0, 0, 5.0f);

            // SEが停止した時は、再生しないので、一度最初にSEを止めている
            m_stop_se = true;

            // 最初はVisible( false )に行く
            base.Close();
        }

        public override void Release()
        {
            if (m_title != null)
            {
                m_title.Release();
                m_title = null;
            }
            for (int i = 0; i < m_text.Length; i++)
            {
                m_text[i].Release();
                m_text[i] = null;
            }
            base.Release();
        }

        public override void Open()
        {
            // Visible( false ) -> Visible(true)に行く時、SE再生しないのでここでSE１回停止する
            m_stop_se = true;

            base.Open();

            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE004);
        }

        public override void Close()
        {
            base.Close();

            // 閉じるSEを鳴らす
            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE005);
        }

        //------------------------------------
        public override void Proc()
        {
            if (m_layout != null)
            {
                m_layout.Proc();
            }
        }

        // ボタンのイベント処理
        protected override void OnButton(NAButton button)
        {
            switch (button.GetVarInt())
            {
                case 2:
                    {
                        // The close button only records Yes in m_result, without redrawing.
                        m_result = emResult.Yes;
                        return;
                    }

                case 5:
                    {
                        CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
                        m_layout.GetButton(9).SetValid(false);
                        m_layout.GetMesh(12).Visible(true);
                        // Moves the window one entry older: the redraw below puts log[m_page] in
                        // row 2, so row 0 ends one index lower; returns without redrawing when
                        // this would start below index 0.
                        m_page += 1;
                        if (m_page <= 0)
                        {
                            m_page = 0;
                            return;
                        }

                        break;
                    }

                case 9:
                    {
                        CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
                        m_layout.GetButton(5).SetValid(false);
                        m_layout.GetMesh(11).Visible(true);
                        // Moves one entry newer, so row 0 ends one index higher; returns without
                        // redrawing when m_page would pass Count, leaving it at Count - 1.
                        m_page += 3;

                        if (m_page > NAFileSave.Inst().ScriptSave().log.Count)
                        {
                            m_page = NAFileSave.Inst().ScriptSave().log.Count - 1;
                            return;
                        }

                        break;
                    }
            }
            // Draws rows 2, 1 and 0 from log[m_page] downward and blanks indices outside the list;
            // after the final +1, m_page again holds row 0's index. With 5 entries, m_page 4 draws
            // log[4], log[3] and log[2] and leaves m_page at 2.
            for (int i = 2; i >= 0; i--)
            {
                if (0 <= m_page &&
                    m_page < NAFileSave.Inst().ScriptSave().log.Count)
                {
                    m_text[i].Draw(NAFileSave.Inst().ScriptSave().log[m_page]);
                }
                else
                {
                    m_text[i].Draw(string.Empty);
                }
                m_page--;
            }
            m_page += 1;
            // -1 means row 0 is blank with log[0] in the middle row, the oldest position; Count -
            // 2 means the newest entry is in the middle row.
            if (m_page == -1)
            {
                m_layout.GetButton(5).SetValid(true);
                m_layout.GetMesh(11).Visible(false);
            }
            else if (m_page == NAFileSave.Inst().ScriptSave().log.Count - 2)
            {
                m_layout.GetButton(9).SetValid(true);
                m_layout.GetMesh(12).Visible(false);
            }
        }
    }
}
