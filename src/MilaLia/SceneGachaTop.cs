using System.Collections.Generic;
using NARenderer;

namespace MilaLia
{
    /// <summary>
    /// The mini collection list (layOut_gacha_list_minicolle): a banner button per gacha of the
    /// gacha info, four a page; a tap opens that gacha. A gacha not opened yet (its seq is not in
    /// the saved shop marks) has a New mark, and so has the arrow to its page.
    /// </summary>
    public class SceneGachaTop : SceneLayout
    {
        private const int BUTTON_COUNT = 4;
        private List<GachaInfo> m_gachas;

        public SceneGachaTop(SceneMng scene, bool isReturn, int gachaType) : base(scene, "ui/gacha/gacha_list_minicolle")
        {
        }

        protected override void Show()
        {
            m_gachas = new List<GachaInfo>(DataBase.Inst().GachaInfo().GachaInfo().Values);
            m_pageNum = (m_gachas.Count + BUTTON_COUNT - 1) / BUTTON_COUNT;
            TextOn((int)layOut_gacha_list_minicolle.txtarea_title, COMMDefine.SCENE_TITLE).Draw("ミニコレクション");
            setPage();
        }

        /// <summary>
        /// Banner button n of the page is part 8 + 2n, its complete mark the part after it.
        /// </summary>
        private void setPage()
        {
            Dictionary<string, GachaMst> mst = DataBase.Inst().Master().Gacha();
            for (int i = 0; i < BUTTON_COUNT; i++)
            {
                int no = m_currentPage * BUTTON_COUNT + i;
                NAButton button = m_layout.GetButton((int)layOut_gacha_list_minicolle.btn_banner_01 + i * 2);
                NAMesh comp = m_layout.GetMesh((int)layOut_gacha_list_minicolle.icon_comp_01 + i * 2);
                button.Visible(no < m_gachas.Count);
                comp.Visible(false);
                m_layout.GetMesh((int)layOut_gacha_list_minicolle.ui_new_00 + i).Visible(no < m_gachas.Count && isNew(no));
                if (no >= m_gachas.Count) continue;
                GachaInfo info = m_gachas[no];
                button.ChangeMaterial(CommonBanner.Ins().GetMaterial((int)COMMDefine.BannerType.Gacha01 + no));
                button.TextDraw(mst[info.id].name);
                comp.Visible(info.posscnt >= mst[info.id].allcnt);
            }
            SetPager((int)layOut_gacha_list_minicolle.arr_left, (int)layOut_gacha_list_minicolle.arr_right, (int)layOut_gacha_list_minicolle.txtbox_pagea);
            // 矢印の先のページに開いていないガシャがあれば New
            bool newLeft = false;
            bool newRight = false;
            for (int no = 0; no < m_gachas.Count; no++)
            {
                if (!isNew(no)) continue;
                if (no < m_currentPage * BUTTON_COUNT) newLeft = true;
                if (no >= m_currentPage * BUTTON_COUNT + BUTTON_COUNT) newRight = true;
            }
            m_layout.GetMesh((int)layOut_gacha_list_minicolle.ui_new_left).Visible(newLeft && m_layout.GetButton((int)layOut_gacha_list_minicolle.arr_left).Visible());
            m_layout.GetMesh((int)layOut_gacha_list_minicolle.ui_new_right).Visible(newRight && m_layout.GetButton((int)layOut_gacha_list_minicolle.arr_right).Visible());
        }

        /// <summary>
        /// Whether gacha no of the list has not been opened yet.
        /// </summary>
        private bool isNew(int no)
        {
            return !NAFileSave.Inst().Menu().shop.ContainsKey(DataBase.Inst().Master().Gacha()[m_gachas[no].id].seq);
        }

        protected override void OnButton(NAButton button)
        {
            int id = button.GetVarInt();
            if (id == (int)layOut_gacha_list_minicolle.btn_back)
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
                ChangeTo(() => new SceneMenuTop(m_scene));
                return;
            }
            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
            if (id == (int)layOut_gacha_list_minicolle.arr_left || id == (int)layOut_gacha_list_minicolle.arr_right)
            {
                m_currentPage += id == (int)layOut_gacha_list_minicolle.arr_left ? -1 : 1;
                setPage();
                return;
            }
            GachaInfo info = m_gachas[m_currentPage * BUTTON_COUNT + (id - (int)layOut_gacha_list_minicolle.btn_banner_01) / 2];
            // 開いたガシャの New を消す
            int seq = DataBase.Inst().Master().Gacha()[info.id].seq;
            if (!NAFileSave.Inst().Menu().shop.ContainsKey(seq))
            {
                NAFileSave.Inst().Menu().shop.Add(seq, false);
                NAFileSave.Inst().FileSave(NAFileSave.Type.SHOP);
            }
            ChangeTo(() => new SceneGacha_minicolle(m_scene, info));
        }
    }
}
