namespace NARenderer
{
/// <summary>
///ダイアログ用のレイアウト.
/// </summary>
public enum layOut_dialog_mail
{
    /// <summary>
    /// Members carry implicit values from 0 in declaration order. Inserting or reordering shifts
    /// every later value, so any stored or serialized index would point at a different part.
    /// </summary>
    bg_black,              // 背景黒
    dialog_L,				//ダイアログ背景
	btn_dialog_m0,			//閉じるボタン領域
	btn_dialog_m3,			//OKボタン領域
	txtbox_title,			//件名テキスト
	txtbox_01,				//メールテキスト
	txtbox_02,				//特定キャラのメールテキスト
	txtbox_03,				//それ以外のキャラメールテキスト
	txtbox_btn_m,			//OKボタンテキスト
	txtbox_btn_c,			//止めるボタンテキスト
	btn_ui,					//ボタンを包む装飾部分
	icon_check,				//決定アイコン

    /// <summary>
    /// Max takes the next implicit value after icon_check, so it equals the member count (12 here)
    /// and can size per-part arrays or bound loops. New parts belong above it, never below.
    /// </summary>
    Max,                   // ダミー
};
/// <summary>
///進行度確認用のレイアウト.
/// </summary>
public enum layOut_dialog_s
{
	bg_black,			// 背景黒
	dialog_s,			//ダイアログ背景
	txt_area,			//テキスト領域
	btn_dialog_01,		//決定ボタン領域
	btn_dialog_02,		//シリアルボタン領域
	btn_dialog_03,		//閉じるボタン領域
	/// <summary>
	/// This list has no explicit terminator comment, but Max still counts the six parts before it
	/// (Max = 6).
	/// </summary>
	Max,
};
/// <summary>
///シルバー添えダイアログ用のレイアウト.
/// </summary>
public enum layOut_dialog_silver
{
	bg_black,				// 背景黒
	btn_silver,				//シルバーアイコン
	dialog_ll,				//ダイアログ背景
	btn_dialog_close,		//閉じるボタン領域
	btn_dialog_info,		//左ボタン領域
	btn_dialog_info_01,		//右ボタン領域
	txtarea_title,			//テキスト領域
	icon_silver_01,			//左アイコン
	icon_silver_02,			//右アイコン
	icon_silver_03,			//音声左アイコン
	icon_silver_04,			//音声右アイコン
	icon_silver_05,			//音声真ん中アイコン
	icon_voi_01,			//左声優さんアイコン
	icon_voi_02,			//右声優さんアイコン
	icon_voi_03,			//声優さん左真ん中アイコン
	icon_voi_04,			//声優さん右真ん中アイコン
	icon_voi_05,			//声優さん真ん中アイコン
	txtarea_price_01,		//左テキスト
	txtarea_price_02,		//右テキスト
	txtarea_price_03,		//音声左テキスト
	txtarea_price_04,		//音声右テキスト
	txtarea_price_05,		//音声真ん中テキスト
	/// <summary>
	/// The five frame buttons line up with the five icons, voice icons and price texts by suffix.
	/// Slot n in each group is at the same offset from its _01 member.
	/// </summary>
	btn_silver_waku_01,		//左枠ボタン領域
	btn_silver_waku_02,		//右枠ボタン領域
	btn_silver_waku_03,		//音声左枠ボタン領域
	btn_silver_waku_04,		//音声右枠ボタン領域
	btn_silver_waku_05,		//音声真ん中枠ボタン領域
	txtarea_txt,			//テキスト領域
	
    Max,                   // ダミー
};
/// <summary>
///履歴確認用のレイアウト.
/// </summary>
public enum layOut_dialog_txtlog
{
	bg_black,           // 背景黒
	dialog_L,				//ダイアログ背景
	btn_dialog_m0,			//閉じるボタン領域
	txtarea_title,			//ダイアログタイトル
	ui_txt_waku,			//テキストを包む枠
	/// <summary>
	/// Each label is followed by its changing text area, so entry n's text is ui_txt_01 + 2(n-1) +
	/// 1.
	/// </summary>
	ui_txt_01,				//対象テキスト
	txtarea_01,				//対象テキスト変更部分
	ui_txt_02,				//対象テキスト
	txtarea_02,				//対象テキスト変更部分
	ui_txt_03,				//対象テキスト
	txtarea_03,				//対象テキスト変更部分
	icon_01,				//次へのアイコン
	icon_02,				//次へのアイコン
	Max,                   // ダミー
};
/// <summary>
///ダウンロード用のレイアウト.
/// </summary>
public enum layOut_download
{
	ui_bg,				//背景
	txtarea_title,		//タイトルテキスト
	txtarea_dl,			//DLしてくださいテキスト
	btn_ok,				//OKボタン
	txtarea_mame,		//○○Mテキスト
	mame_waku,			//バーを包む枠
	bar_in,				//プログレスバー
	bar_waku,			//プログレスバーの枠
	img_tme,			//進行度を表す丸
	Max,
};
/// <summary>
///映画選択用のレイアウト.
/// </summary>
public enum layOut_film
{
	film_bg,			//背景
	title_bg,			//タイトル背景
	btn_back,			//戻る
	btn_save,			//保存
	film_00,			//説明内容
	txtbox_title,		//説明タイトル
	txt_js,				//上のテキスト

	Max,				
}
/// <summary>
///ガチャ用のレイアウト.
/// </summary>
public enum layOut_gacha
{
	ui_bg,					// 背景
	title_bg,				//タイトル背景
	txtarea_title,			//ガチャタイトルテキスト
	btn_back,				//戻るボタン
	arr_left,				//矢印左アイコン
	arr_right,				//矢印右アイコン
	txtbox_pagea,			//ページ番号テキスト
	sirohuda,				//白ふだ領域
	btn_s,					//ステップボタン領域
	btn_silver,				//シルバーボタン領域
	ui_waku,				//コンプリートガチャの枠
	ui_waku_get,			//獲得人数の枠
	icon_comp_01,			//コンプリートアイコン1
	/// <summary>
	/// Each complete icon precedes its decision button, so the pairs step by two from icon_comp_01.
	/// </summary>
	btn_01,					//コンプリート決定1
	icon_comp_02,			//コンプリートアイコン2
	btn_02,					//コンプリート決定2
	icon_comp_03,			//コンプリートアイコン3
	btn_03,					//コンプリート決定3
	banner,					//ガチャバナー
	txtarea_txt,			//ガチャテキスト
	ui_point_waku,			//ポイントテキスト枠
	txtarea_pt,				//白ポイントテキスト
	txtarea_huda,			//使用中の白ふだテキスト
	txtarea_get,			//獲得ポイントテキスト
	gacha_cmop,				//ガチャコンプリートマーク
	ui_new_00,				//NEWアイコン
	ui_new_01,				//NEWアイコンコンプ
	collection_btn,			//コレクション開き枠

	Max,                
};
/// <summary>
///ガチャ一覧用のレイアウト.
/// </summary>
public enum layOut_gacha_list
{
	ui_bg,			//背景
	title_bg,		//タイトル背景枠
	btn_back,		//戻るボタン
	arr_left,		//矢印左
	arr_right,		//矢印右
	ui_new_left,	//次の新作はこちらがあることを示すアイコン(左)
	ui_new_right,	//次の新作はこちらがあることを示すアイコン(右)
	txtbox_pagea,	//ページ番号
	/// <summary>
	/// Each banner button is immediately followed by its complete icon. Banner n is btn_banner_01 +
	/// 2(n-1), and its icon is one above that.
	/// </summary>
	btn_banner_01,	//1つ目のボタン
	icon_comp_01,	//1つ目のコンプリートアイコン
	btn_banner_02,	//2つ目のボタン
	icon_comp_02,	//2つ目のコンプリートアイコン
	btn_banner_03,	//3つ目のボタン
	icon_comp_03,	//3つ目のコンプリートアイコン
	btn_banner_04,	//4つ目のボタン
	icon_comp_04,	//4つ目のコンプリートアイコン
	txtarea_title,	//タイトルのテキスト
	ui_new_00,      //NEWアイコン
	ui_new_01,      //NEWアイコン
	ui_new_02,      //NEWアイコン
	ui_new_03,      //NEWアイコン
	help,           //説明枠

	Max,                   // ダミー
};
/// <summary>
///ミニコレクション用のレイアウト.
/// </summary>
public enum layOut_gacha_list_minicolle
{
	/// <summary>
	/// This list currently matches layOut_gacha_list member for member. Index-based code written
	/// for one therefore lines up with the other only while both lists are edited together.
	/// </summary>
	ui_bg,			//背景
	title_bg,		//タイトル背景枠
	btn_back,		//戻るボタン
	arr_left,		//矢印左
	arr_right,		//矢印右
	ui_new_left,	//次の新作はこちらがあることを示すアイコン(左)
	ui_new_right,	//次の新作はこちらがあることを示すアイコン(右)
	txtbox_pagea,	//ページ番号
	btn_banner_01,	//1つ目のボタン
	icon_comp_01,	//1つ目のコンプリートアイコン
	btn_banner_02,	//2つ目のボタン
	icon_comp_02,	//2つ目のコンプリートアイコン
	btn_banner_03,	//3つ目のボタン
	icon_comp_03,	//3つ目のコンプリートアイコン
	btn_banner_04,	//4つ目のボタン
	icon_comp_04,	//4つ目のコンプリートアイコン
	txtarea_title,	//タイトルのテキスト
	ui_new_00,      //NEWアイコン
	ui_new_01,      //NEWアイコン
	ui_new_02,      //NEWアイコン
	ui_new_03,      //NEWアイコン
	help,           //説明枠

	Max,                
};
/// <summary>
///ミニコレクションガチャ用のレイアウト.
/// </summary>
public enum layOut_gacha_minicolle
{
	ui_bg,					// 背景
	txtarea_title,			//ガチャタイトルテキスト
	btn_back,				//戻るボタン
	arr_left,				//矢印左アイコン
	arr_right,				//矢印右アイコン
	txtbox_pagea,			//ページ番号テキスト
	sirohuda,				//白ふだ領域
	banner_left,			//左上のバナー
	btn_silver,				//シルバーボタン領域
	ui_waku,				//コンプリートガチャの枠
	ui_waku_get,			//獲得人数の枠
	icon_comp_01,			//コンプリートアイコン1
	btn_01,					//コンプリート決定1
	icon_comp_02,			//コンプリートアイコン2
	btn_02,					//コンプリート決定2
	icon_comp_03,			//コンプリートアイコン3
	btn_03,					//コンプリート決定3
	banner,					//ガチャバナー
	txtarea_txt,			//ガチャテキスト
	ui_point_waku,			//ポイントテキスト枠
	txtarea_get,			//獲得ポイントテキスト
	gacha_cmop,				//ガチャコンプリートマーク
	ui_new_00,				//NEWアイコン
	ui_new_01,				//NEWアイコンコンプ
	collection_btn,			//コレクション開き枠

	/// <summary>
	/// The three mini-collection rows are numbered row first (btn_mini_row_column). They follow
	/// collection_btn, so the shared parts keep the same relative order as in layOut_gacha, but
	/// their numeric values differ because title_bg and some text areas are absent here.
	/// </summary>
	btn_mini_01_01,		// ミニコレクション獲得枠１
	btn_mini_01_02,			// ミニコレクション獲得枠１
	btn_mini_01_03,			// ミニコレクション獲得枠１
	btn_mini_02_01,		// ミニコレクション獲得枠２
	btn_mini_02_02,			// ミニコレクション獲得枠２
	btn_mini_02_03,			// ミニコレクション獲得枠２
	btn_mini_03_01,		// ミニコレクション獲得枠３
	btn_mini_03_02,			// ミニコレクション獲得枠３
	btn_mini_03_03,			// ミニコレクション獲得枠３

	/// <summary>
	/// The sample frame sits between the button grid and the caption grid. Moving it renumbers
	/// every capter member.
	/// </summary>
	btn_mini_sample,		// ミニコレクション獲得枠見本
	
	capter_01_01,			// ミニコレクション説明枠１
	capter_01_02,			// ミニコレクション説明枠１
	capter_01_03,			// ミニコレクション説明枠１

	capter_02_01,			// ミニコレクション説明枠２
	capter_02_02,			// ミニコレクション説明枠２
	capter_02_03,			// ミニコレクション説明枠２

	capter_03_01,			// ミニコレクション説明枠３
	capter_03_02,			// ミニコレクション説明枠３
	capter_03_03,			// ミニコレクション説明枠３


	/// <summary>
	/// Max is 44 here, because all nine btn_mini and all nine capter members count. The blank lines
	/// between groups add nothing to the numbering.
	/// </summary>
	Max,                   // ダミー
};
/// <summary>
///ガチャ結果用のレイアウト.
/// </summary>
public enum layOut_gacha_result
{
	ui_bg,				//背景
	title_bg,			//タイトル背景
	btn_back,			//戻るボタン
	arr_left,			//矢印左アイコン
	arr_right,			//矢印右アイコン
	/// <summary>
	/// The name suffixes are column then row (btn_g_column_row), while the comments read
	/// row-column. The declaration runs row by row, so btn_g_01_02 directly follows btn_g_03_01 and
	/// each row of three occupies consecutive values.
	/// </summary>
	btn_g_01_01,		//キャラボタン1-1
	btn_g_02_01,		//キャラボタン1-2
	btn_g_03_01,		//キャラボタン1-3
	btn_g_01_02,		//キャラボタン2-1
	btn_g_02_02,		//キャラボタン2-2
	btn_g_03_02,		//キャラボタン2-3
	btn_g_01_03,		//キャラボタン3-1
	btn_g_02_03,		//キャラボタン3-2
	btn_g_03_03,		//キャラボタン3-3
	btn_g_01_04,		//キャラボタン4-1
	btn_g_02_04,		//キャラボタン4-2
	btn_g_03_04,		//キャラボタン4-3
	btn_g_01_05,		//キャラボタン5-1
	btn_g_02_05,		//キャラボタン5-2
	btn_g_03_05,		//キャラボタン5-3
	btn_g_01_06,		//キャラボタン6-1
	btn_g_02_06,		//キャラボタン6-2
	btn_g_03_06,		//キャラボタン6-3
	ui_new_00,			//NEWアイコン
	ui_new_01,			//NEWアイコン
	ui_new_02,			//NEWアイコン
	ui_new_03,			//NEWアイコン
	ui_new_04,			//NEWアイコン
	ui_new_05,			//NEWアイコン
	txtbox_pagea,		//ページ数テキスト
	txtbox_title,		//ガチャタイトルテキスト
	btn_silver,			//シルバーボタン領域
	btn_menu,			//メニューに戻るボタン
	ui_pt_waku,			//ポイントテキストを包む枠
	txtbox_pt,			//白ポイントテキスト
	txtbox_huda,		//使用中の白ふだテキスト
	txtbox_getpt,		//獲得ポイントテキスト
	sam_tme_01,			//サムネ背景1
	sam_tme_02,			//サムネ背景2
	sam_tme_03,			//サムネ背景3
	sam_tme_04,			//サムネ背景4
	sam_tme_05,			//サムネ背景5
	sam_tme_06,			//サムネ背景6
	txtbox_01,			//ページ数テキスト1
	txtbox_02,			//ページ数テキスト2
	txtbox_03,			//ページ数テキスト3
	txtbox_04,			//ページ数テキスト4
	txtbox_05,			//ページ数テキスト5
	txtbox_06,			//ページ数テキスト6

	Max,   
};
/// <summary>
///キャラクター一覧用のレイアウト.
/// </summary>
public enum layOut_gacha_subject
{
	ui_bg,				// 背景
	title_bg,			//タイトル背景
	txtbox_title,		//ページタイトルテキスト
	arr_left,			//矢印左
	arr_right,			//矢印右
	/// <summary>
	/// Each row is a consecutive pair: 01 is commented as right and 02 as left. Code that steps
	/// through rows advances by two.
	/// </summary>
	btn_01_01,			//見出しボタン1-1右
	btn_02_01,			//見出しボタン1-1左
	btn_01_02,			//見出しボタン1-2右
	btn_02_02,			//見出しボタン1-2左
	btn_01_03,			//見出しボタン1-3右
	btn_02_03,			//見出しボタン1-3左
	btn_01_04,			//見出しボタン1-4右
	btn_02_04,			//見出しボタン1-4左
	btn_01_05,			//見出しボタン1-5右
	btn_02_05,			//見出しボタン1-5左
	btn_01_06,			//見出しボタン1-6右
	btn_02_06,			//見出しボタン1-6左
	/// <summary>
	/// The six thumbnails, and the six character text boxes after them, are consecutive. Thumbnail
	/// n is ui_sam_00 + n, for n from 0 to 5.
	/// </summary>
	ui_sam_00,			//サムネ1
	ui_sam_01,			//サムネ2
	ui_sam_02,			//サムネ3
	ui_sam_03,			//サムネ4
	ui_sam_04,			//サムネ5
	ui_sam_05,			//サムネ6
	txtbox_pagea,		//ページ番号テキスト
	txtbox_01,			//キャラクターテキスト1
	txtbox_02,			//キャラクターテキスト2
	txtbox_03,			//キャラクターテキスト3
	txtbox_04,			//キャラクターテキスト4
	txtbox_05,			//キャラクターテキスト5
	txtbox_06,			//キャラクターテキスト6
	btn_back,			//修正と戻ってくるボタン
	btn_voice,			//ボイボタン
	btn_another,		//別衣装ボタン
	Max,
};
/// <summary>
///S@GAMEロード用のレイアウト.
/// </summary>
public enum layOut_loading
{
    bg_black,              // 背景黒
    txt_loa,            // ローディングテキスト
	txt_yomi,            // テキスト訂正用
    /// <summary>
    /// Max is 3 here: bg_black is 0, txt_loa is 1 and txt_yomi is 2. Anything sized by Max covers
    /// exactly these three parts.
    /// </summary>
    Max,                   // ダミー
};
/// <summary>
///メニュー用のレイアウト.
/// </summary>
public enum layOut_menu
{
	menu_bg,					//背景
	btn_title,					//タイトルへ戻るボタン
	btn_main,					//メインメニューボタン
	btn_another,				//メインメニューボタン別視点
	btn_shop1,					//ショップボタン1
	btn_shop2,					//ショップボタン2
	btn_s_play,					//サブメニューadバタンみんAPP
	btn_s_recomend,				//サブメニューおすすめ
	btn_s_news,					//サブメニューadバタンニュース
	btn__s_collection,			//サブメニューadバタンコレクション
	btn__s_another,				//サブメニューadバタン別視点
	btn_silver,					//サブメニューadバタンシルバー

	ui_new_main,				//メインメニューに新規追加アイコン
	ui_new_another1,			//メインメニューの特別なアイコン
	ui_new_shop1,				//ショップメニューに新規追加アイコン
	ui_new_shop2,				//ショップメニューボタン2のアイコン
	ui_new_play,				//みんAPPに新規追加アイコン
	ui_new_recomend,			//おすすめに新規追加アイコン
	ui_new_news,				//ニュースに新規追加アイコン
	ui_new_collection,			//コレクションに新規追加アイコン
	ui_new_another2,			//特別回のアイコン
	ui_new_silver,				//シルバーアイコン
	ui_pop,						//ポップアップ枠
	ui_pop_icon,				//ポップアップアイコン

	banner_01,					//動くバナー

	Max,
};
/// <summary>
///その他（特設ページ等）用のレイアウト.
/// </summary>
public enum layOut_other
{
	ui_bg,			//背景
	title_bg,		//タイトルの後ろ
	btn_back,		//戻る
	btn_01,			//ブログの中の人
	btn_02,			//舞台裏
	btn_03,			//カバーガールワンダー
	/// <summary>
	/// The declaration order here is btn_06, btn_05, btn_04, so numeric order does not follow the
	/// name suffixes. For example, btn_04 has a lower suffix but a higher value than btn_06.
	/// </summary>
	btn_06,			//6月音楽
	btn_05,			//5月音楽
	btn_04,			//4月音楽
	btn_07,			//がちゃお触り
	btn_08,      	//ショップ切り替え
	btn_09,			//イベントボタン
	txtbox_title,		//タイトル

	Max,
};
/// <summary>
///再生画面用のレイアウト.
/// </summary>
public enum layOut_play_dialog
{
	up_black,		//上部黒背景
	btn_back,		//戻るボタン
	btn_Setting,	//設定ボタン
	ui_bg_time,		//時間舗装背景
	btn_playback,	//１つ前に戻るボタン
	btn_play,		//再生ボタン
	btn_stop,		//一時停止ボタン
	btn_playnext,	//1つ先に進むボタン
	ui_under,		//下部装飾背景
	ui_under_shadow,//下部装飾背景影
	still,			//静止画
	txtbox_title,	//下部テキスト

	Max,
};
/// <summary>
///設定確認用のレイアウト.
/// </summary>
public enum layOut_setting_dialog
{
	bg_black,        // 背景黒
	dialog_L,		//ダイアログ背景
	btn_dialog_m0,	//OKボタン
	txtarea_title,	//設定タイトル
	txt_bgm,		//BGM_テキスト
	txt_bgm0,		//BGMの進行度表すテキスト
	txt_voice,		//音声テキスト
	txt_out,		//文字出力速度テキスト
	/// <summary>
	/// The bar numbering differs from the declaration order: bar 03 (voice) is declared before bar
	/// 02 (text speed). Each bar is still followed directly by its own knob, so code that pairs a
	/// bar with its knob uses value + 1.
	/// </summary>
	bg_bar_01,		//音楽プログレスバー
	btn_maru_01,	//音楽の丸ボタン
	bg_bar_03,		//音声プログレスバー
	btn_maru_03,	//音声の丸ボタン
	bg_bar_02,		//文字出力速度プログレスバー
	btn_maru_02,	//文字出力速度の丸ボタン
	/// <summary>
	/// The four speed labels run slowest to fastest in declaration order. A speed level 0 to 3 maps
	/// to btn_low + level.
	/// </summary>
	btn_low,		//ゆっくりテキスト
	btn_normal,		//ふつうテキスト
	btn_quick,		//はやいテキスト
	btn_fast,		//すばやいテキスト

	Max,                   // ダミー
};
/// <summary>
///静止画像拡大用のレイアウト.
/// </summary>
public enum layOut_still
{
	still_01,		//静止画像
	title_bg,		//説明文の背景
	btn_back,		//戻る矢印のボタン
	btn_big,		//拡大アイコンのボタン
	btn_small,		//縮小アイコンのボタン
	btn_save,		//保存アイコンのボタン
	ui_name,		//キャラクターネームボタン
	ui_serihu,		//キャラクターの台詞ボタン
	btn_close,		//閉じるボタン
	title,			//説明文

	Max,                   // ダミー
};
/// <summary>
///ストーリ分岐用のレイアウト.
/// </summary>
public enum layOut_story_choice
{
	btn_back,			//戻る矢印のボタン
	btn_pro,			//プロフィールボタン
	title_bg,			//タイトル背景
	arr_left,			//矢印左
	arr_right,			//矢印右
	/// <summary>
	/// The six character buttons occupy consecutive values. The same holds for ui_new_00 through
	/// ui_new_05, so slot n maps to btn_chara_00 + n and ui_new_00 + n.
	/// </summary>
	btn_chara_00,		//キャラクター1
	btn_chara_01,		//キャラクター2
	btn_chara_02,		//キャラクター3
	btn_chara_03,		//キャラクター4
	btn_chara_04,		//キャラクター5
	btn_chara_05,		//キャラクター6
	ui_new_00,			//NEWアイコン
	ui_new_01,			//NEWアイコン
	ui_new_02,			//NEWアイコン
	ui_new_03,			//NEWアイコン
	ui_new_04,			//NEWアイコン
	ui_new_05,			//NEWアイコン
	ui_pop,				//ポップアップ枠
	ui_pop_icon,		//ポップアップアイコン
	/// <summary>
	/// The buy icons alternate with their NEW variants. The plain icon for slot n is icon_buy_00 +
	/// 2n and the NEW icon is one above it, so adding a slot must keep this interleaving.
	/// </summary>
	icon_buy_00,		//購入でアンロックのアイコン
	icon_buy_n_00,		//購入でアンロックのアイコンNEW
	icon_buy_01,		//購入でアンロックのアイコン
	icon_buy_n_01,		//購入でアンロックのアイコンNEW
	icon_buy_02,		//購入でアンロックのアイコン
	icon_buy_n_02,		//購入でアンロックのアイコンNEW
	icon_buy_03,		//購入でアンロックのアイコン
	icon_buy_n_03,		//購入でアンロックのアイコンNEW
	icon_buy_04,		//購入でアンロックのアイコン
	icon_buy_n_04,		//購入でアンロックのアイコンNEW
	icon_buy_05,		//購入でアンロックのアイコン
	icon_buy_n_05,		//購入でアンロックのアイコンNEW
	txtbox_pagea,		//ページ数テキスト
	txtbox_title,		//タイトルテキスト
	ui_new_left,		//左カーソルに出る新規追加される可能性というアイコン
	ui_new_right,		//右カーソルに出る新規追加される可能性というアイコン


	Max,                   // ダミー
};
/// <summary>
///簡単シナリオ説明用のレイアウト.
/// </summary>
public enum layOut_story_explanation
{
	btn_back,		//戻る矢印のボタン
	title_bg,		//タイトルの後ろの装飾
	ui_arasuzi,		//あらすじ枠
	ui_profile,		//プロフィール枠
	story_chara,	//ストーリーキャラクター画像
	voice_sample1,	//ボイサン通常
	voice_sample2_1,//ボイサン絆1
	voice_sample2_2,//ボイサン絆2
	voice_sample3_1,//ボイサンメモリー1
	voice_sample3_2,//ボイサンメモリー2
	voice_sample3_3,//ボイサンメモリー3
	btn_start_01,	//スタートボタン1
	btn_next_01,	//スタートボタン2
	btn_common_03_l,//ボイサン戻る矢印
	btn_common_03_r,//ボイサン進む矢印
	btn_ticket_01,	//シルバーボタン
	btn_end_01,		//エンディングボタンの大枠
	ui_common_icon_01,//エンディングボタン1
	ui_common_icon_02,//エンディングボタン2
	ui_common_icon_03,//エンディングボタン3
	btn_silver,		//エンディングボタン4
	txtbox_00,		//ボイサンテキスト
	txtbox_01,		//キャラクターテキスト
	txtbox_title,	//あらすじのタイトル
	ui_limit_01,	//シルバー使用可能かどうかの印1
	ui_limit_02,	//シルバー使用可能かどうかの印2
	ui_unopened,	//未解放枠
	text_unopened1,	//未解放テキスト
	text_unopened2,	//未解放テキスト
	text_unopened3,	//未解放テキスト

	Max,                   // ダミー
};
/// <summary>
///ストーリ分岐用のレイアウト.
/// </summary>
public enum layOut_story_menu
{
	ui_bg,				//背景
	title_bg,			//タイトル背景
	btn_back,			//戻るボタン
	btn_save,			//保存ボタン
	btn_setting,		//設定ボタン
	btn_record,			//履歴ボタン
	btn_end,			//終了ボタン
	txtarea_title,		//タイトル

	Max,                   // ダミー
};
/// <summary>
///S@エンド.
/// </summary>
public enum layOut_story_str_end
{
	/// <summary>
	/// Max is 3 here.
	/// </summary>
	bg_str_se,          // 背景
	txt_str,            // テキスト
	str_chapter,        // チャプター
	
    Max,                   // ダミー
};
/// <summary>
///タイトル表示用のレイアウト.
/// </summary>
public enum layOut_title
{
    /// <summary>
    /// Max is 8 here. The first member, bg_title, is 0.
    /// </summary>
    bg_title,              // 背景
    title_image,        // タイトル画像
    txt_js,            // 上のテキスト
    btn_start,           // スタートのボタン
    btn_op,             // オプションのボタン
	btn_yobi,				//　予備のボタン
	btn_hsp,				// HSP的な遷移とかショップ的な
    txt_is2,            // 左下のテキスト
    Max,                   // ダミー
};
/// <summary>
///プロフィール画面用のレイアウト.
/// </summary>
public enum layOut_you_info
{
	ui_bg,          //背景
	title_bg,		//タイトル背景
	txtbox_title,	//タイトル
	btn_back,		//戻るボタン
	btn_mail,		//けいじばんボタン
	ui_name,		//お名前枠
	btn_ok,			//変更ボタン
	t_box_00,		//キャラクターの名前
	t_box_01,		//ユーザーの名前
	txt_id,			//プレイヤーID
	btn_silver,		//シルバーボタン
	ui_pt_waku,		//使用ポイント枠
	txt_cord,		//ＩＤ枠
	ui_waku_01,		//白ふだボタン枠
	ui_waku_02,		//ポイントボタン枠
	txtbox,			//お名前枠テキスト
	txtbox_pt,		//白ポイントテキスト
	txtbox_huda,	//使用中の白ふだテキスト
	ui_name0,		//新規追加枠アイコン

	Max,                   // ダミー
};
}
