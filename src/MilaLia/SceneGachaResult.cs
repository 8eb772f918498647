/*
 * Shows the items of the last buy on eighteen buttons a page, with the gacha's name, the user's
 * points and silver, and every New mark hidden. Show also asks again for the gacha info and takes
 * this gacha's entry from it. The back button passes that entry to the gacha screen, the menu
 * button goes to the menu, and the arrows change the page.
 */
using System.Collections.Generic;
using NARenderer;

namespace MilaLia
{
    /// <summary>
    /// The items of the last draw (layOut_gacha_result), eighteen a page; back returns to the gacha.
    /// </summary>
    public class SceneGachaResult : SceneLayout
    {
        private const int BUTTON_COUNT = 18;
        /// <summary>
        /// Starts as the info passed in; Show replaces it with the entry of the same id from the
        /// gacha info, which back then hands on.
        /// </summary>
        private GachaInfo m_gachaInfo;
        private List<GachaItem> m_items;

        public SceneGachaResult(SceneMng scene, string gachaID, bool isReturn, int gachaType, GachaInfo info) : base(scene, "ui/gacha/gacha_result")
        {
            m_gachaInfo = info;
        }

        protected override void Show()
        {
            // The items come from the buy data.
            m_items = DataBase.Inst().GachaBuy().Item();
            // the draw changed the collection: the gacha screens show it as the server counts it now
            DataBase.Inst().Access(DataBase.Type.GachaInfo, true);
            m_gachaInfo = DataBase.Inst().GachaInfo().GachaInfo()[m_gachaInfo.id];
            // Rounds up: 20 items give (20 + 17) / 18 = 2 pages.
            m_pageNum = (m_items.Count + BUTTON_COUNT - 1) / BUTTON_COUNT;
            UserInfo user = DataBase.Inst().User().User();
            TextOn((int)layOut_gacha_result.txtbox_title, COMMDefine.SCENE_TITLE).Draw(DataBase.Inst().Master().Gacha()[m_gachaInfo.id].name);
            TextOn((int)layOut_gacha_result.txtbox_pt, 12f).Draw(user.point + "pt");
            m_layout.GetButton((int)layOut_gacha_result.btn_silver).TextDraw(user.silver.ToString());
            // Hides every New mark from ui_new_00 through ui_new_05.
            for (int i = (int)layOut_gacha_result.ui_new_00; i <= (int)layOut_gacha_result.ui_new_05; i++)
            {
                m_layout.GetMesh(i).Visible(false);
            }
            setPage();
        }

        private void setPage()
        {
            for (int i = 0; i < BUTTON_COUNT; i++)
            {
                int no = m_currentPage * BUTTON_COUNT + i;
                // The eighteen item buttons are taken as consecutive parts counted from
                // btn_g_01_01.
                NAButton button = m_layout.GetButton((int)layOut_gacha_result.btn_g_01_01 + i);
                // With 20 items, page 1 shows items 18 and 19 on buttons 0 and 1 and hides the
                // other sixteen.
                button.Visible(no < m_items.Count);
                if (no < m_items.Count) button.TextDraw(itemName(m_items[no]));
            }
            SetPager((int)layOut_gacha_result.arr_left, (int)layOut_gacha_result.arr_right, (int)layOut_gacha_result.txtbox_pagea);
        }

        /// <summary>
        /// The drawn story's title; a story already owned turns into points.
        /// </summary>
        private static string itemName(GachaItem item)
        {
            COMMDefine.StoryType type;
            StoryList story = FindStory(item.itemid, out type);
            // With no story master entry, the raw itemid is shown.
            string name = story != null ? story.title : item.itemid;
            // Only the Story item type is shown plainly; any other type gets the points suffix.
            return item.itemtype == (int)COMMDefine.ItemType.Story ? name : name + "（ポイント）";
        }

        protected override void OnButton(NAButton button)
        {
            // Button numbers outside these cases do nothing and play no sound.
            switch ((layOut_gacha_result)button.GetVarInt())
            {
                case layOut_gacha_result.btn_back:
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
                    // Built only when the fade out ends, with the info Show fetched.
                    ChangeTo(() => new SceneGacha_minicolle(m_scene, m_gachaInfo));
                    break;
                case layOut_gacha_result.btn_menu:
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
                    ChangeTo(() => new SceneMenuTop(m_scene));
                    break;
                case layOut_gacha_result.arr_left:
                case layOut_gacha_result.arr_right:
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
                    // The left arrow steps back and the right arrow steps on; SetPager shows each
                    // arrow only while there is a page in its direction.
                    m_currentPage += button.GetVarInt() == (int)layOut_gacha_result.arr_left ? -1 : 1;
                    setPage();
                    break;
            }
        }
    }
}
