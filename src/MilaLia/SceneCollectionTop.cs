/*
 * Collects a line for each owned chapter, gacha name and chapter title, from the gacha info and
 * the gacha master. Show fills the list once and fixes the page count. setPage redraws the eight
 * line texts and the pager for the current page. Part 1 goes back to the menu, and the arrows move
 * a page.
 */
using System.Collections.Generic;
using NARenderer;

namespace MilaLia
{
    /// <summary>
    /// The chapters the player owns in the gacha collections, a line each, eight a page, on the
    /// plain layout ui/collection/collection_top (parts: 0 bg, 1 back, 2 title, 3 left, 4 right,
    /// 5 page, 6..13 lines).
    /// </summary>
    public class SceneCollectionTop : SceneLayout
    {
        private const int LINE_TOP = 6;
        private const int LINE_COUNT = 8;
        private List<string> m_lines = new List<string>();
        private NATextMesh[] m_texts = new NATextMesh[LINE_COUNT];

        public SceneCollectionTop(SceneMng scene, int page) : base(scene, "ui/collection/collection_top")
        {
            m_currentPage = page;
        }

        protected override void Show()
        {
            Dictionary<string, GachaMst> mst = DataBase.Inst().Master().Gacha();
            foreach (GachaInfo info in DataBase.Inst().GachaInfo().GachaInfo().Values)
            {
                // A gacha with no collection list adds no lines.
                if (info.collectlist == null) continue;
                foreach (Collectlist collect in info.collectlist)
                {
                    // A non-zero possst counts as owned. The name comes from the gacha master
                    // under the info's id, joined by a full-width space.
                    if (collect.possst != 0) m_lines.Add(mst[info.id].name + "　" + collect.title);
                }
            }
            // The placeholder line keeps at least one page.
            if (m_lines.Count == 0) m_lines.Add("まだありません");
            // Rounds up: 17 lines give (17 + 7) / 8 = 3 pages.
            m_pageNum = (m_lines.Count + LINE_COUNT - 1) / LINE_COUNT;
            // Clamps the page passed in; page 5 with 3 pages becomes 2.
            if (m_currentPage >= m_pageNum) m_currentPage = m_pageNum - 1;
            TextOn(2, COMMDefine.SCENE_TITLE).Draw(TEXTDefine.COLLECTIO_TOP_TITLE);
            for (int i = 0; i < LINE_COUNT; i++)
            {
                // Created once here; setPage only redraws their text.
                m_texts[i] = TextOn(LINE_TOP + i, 12f);
            }
            setPage();
        }

        private void setPage()
        {
            for (int i = 0; i < LINE_COUNT; i++)
            {
                int no = m_currentPage * LINE_COUNT + i;
                m_texts[i].Draw(no < m_lines.Count ? m_lines[no] : string.Empty);
            }
            SetPager(3, 4, 5);
        }

        protected override void OnButton(NAButton button)
        {
            if (button.GetVarInt() == 1)
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
                ChangeTo(() => new SceneMenuTop(m_scene));
                return;
            }
            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
            // Any button other than 1 and 3 moves one page on. SetPager shows the left arrow only
            // after page 0 and the right one only before the last page.
            m_currentPage += button.GetVarInt() == 3 ? -1 : 1;
            setPage();
        }
    }
}
