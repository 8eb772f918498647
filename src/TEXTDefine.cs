/*
 * Holds the Japanese UI strings: story labels and guides, save prompts, download and button
 * captions, shop, mail, purchase, reward and gacha texts, and error dialogs. Most are const and
 * fixed at compile time; the two arrays are static readonly and read by position. MONEY_STR holds
 * five price labels in the order of COMMDefine.PRICE_LIST, so the two lists change together. Texts
 * with {0}, {1} or {2} are composite-format templates, and each numbered slot needs an argument.
 */
using UnityEngine;

public static class TEXTDefine {
	// ショップ
	public static readonly string[] MONEY_STR = { "￥200", "￥500", "￥1000", "￥1700", "￥5400" };
	
	public const string PARENT_STR = "_parent";
	public const string MAIN_VOLUME  = "本編";
	public const string EPILOGUE     = "エピローグ";
	public const string SEQUEL       = "続編";
	public const string EXTRA        = "番外編";
	/// <summary>
	/// STORY_CHAPTER_1 and STORY_CHAPTER_2 go before and after a chapter number, as in 第3話; the
	/// second one ends in a full-width space that separates the number from what follows.
	/// </summary>
	public const string STORY_CHAPTER_1 = "第";
	public const string STORY_CHAPTER_2 = "話　";
	public const string STORY_PART = "パート";
	/// <summary>
	/// Each STORY_SELECT_ title is one of the four labels above plus a subtitle between wave
	/// dashes, so renaming a label means editing both forms.
	/// </summary>
	public const string STORY_SELECT_MAIN_VOLUME  = "本編～恋のはじまり～";
	public const string STORY_SELECT_EPILOGUE     = "エピローグ～あの恋の結末～";
	public const string STORY_SELECT_SEQUEL       = "続編～あの恋の先は～";
	public const string STORY_SELECT_EXTRA        = "番外編～あやかし達の日常～";
	/// <summary>
	/// The three UNOPENED pieces form one sentence with numbers between them: piece 01, an episode
	/// number, piece 02, a part number, then piece 03.
	/// </summary>
	public const string STORY_EXP_UNOPENED01    = "前編の状態：";
	public const string STORY_EXP_UNOPENED02    = "話 パート";
	public const string STORY_EXP_UNOPENED03    = "を読み終わると、読めるようになります。";
	/// <summary>
	/// These guides mark line breaks with \n and paragraphs with \n\n, so the layout of each dialog
	/// is fixed in the text itself.
	/// </summary>
	public const string STORY_EXP_PREV_PREVEND  = "物語前編を読了しました。\n無料で後編に進みましょう！\n\n後編を読了すると、\n前編を最初から読み直すことができます。";
	public const string STORY_EXP_PREV_NEXTEND  = "物語後編を読了しました。\n\n後編を読了すると、\n前編を最初から読み直すことができます。\n\n最初から始めますか？";
	public const string STORY_EXP_NEXT          = "後編をはじめから読むためには、\n前編読了のセーブが必要です。\n\n前編を読了まで進めてください。";
	public const string STORY_EXP_NEXT_PREVEND  = "後編をはじめから読むためには、\n前編読了のセーブが必要です。\n\n現在のデータで読みこんで、\n最初から始めますか？";
	public const string STORY_EXP_NEXTEND       = "物語後編を読了しました。\n\n後編を読了すると、\n前編を最初から読み直すことができます。";
	public const string STORY_EXP_NEXTEND_PREVEND  = "物語前編を読了しました。\n\n前編を読了すると、\n後編を最初から読み直すことができます。\n\n最初から始めますか？";
	public const string STORY_EXP_PREV_FINISH   = "物語前編を読了しました。\n後編に進みましょう！\n「はじめから」を押すと、\n前編を最初から読み直すこともできます。\n※選択肢の結果は、「前編読了」時に\n「後編はじめから」を押すと反映されます。";
	public const string STORY_EXP_NEXT_FINISH   = "物語後編を読了しました。\n\n前編「はじめから」を押すと、\n最初から読み直すこともできます。";
	
	// セーブ確認時に表示するメッセージ群
	public const string SAVE_STORY_TEXT = "ストーリー内でセーブを行うと\n既存のデータに上書きされます\nゲームを始めますか？";
	/// <summary>
	/// Title for the dialog whose body is SAVE_STORY_TEXT.
	/// </summary>
	public const string SAVE_STORY_TITLE= "セーブデータがあります";

	public const string PARCHASE_VOICE   = "ボイス有りシナリオ";
	public const string PARCHASE_NOVOICE  = "ボイス無しシナリオ";



	// 通貨表記
	public const string CURRENCY_UNIT = "Ｇ";
	
	// ダウンロード関係
	public const string DOWNLOAD_COMPLETE = "ダウンロード完了";
	/// <summary>
	/// DOWNLOAD and UNCOMP are in-progress labels; DOWNLOAD_COMPLETE and DOWNLOAD_EXIT are the long
	/// and short forms of the finished state.
	/// </summary>
	public const string DOWNLOAD = "ダウンロード中";
	public const string UNCOMP = "解凍中";
	public const string DOWNLOAD_EXIT = "完了";
	public  const string CANCEL = "キャンセル";
	
	// ボタンのテキストー
	public const string OK       = "ＯＫ";
	/// <summary>
	/// OK uses full-width letters and is the same string as HKADefine.BTN_STR_OK.
	/// </summary>
	public const string CLOSE    = "とじる";
	public const string YES      = "はい";
	public const string NO       = "いいえ";
	public const string LOG_TITLE= "ログ";

	// セーブ画面関連テキスト
	
	public const string SAVE_TITLE = "セーブしますか？";
	/// <summary>
	/// The + joins of const strings happen at compile time; the \t that opens the second line is
	/// part of the shown text.
	/// </summary>
	public const string SAVE_TITLE2 = "前編が終わりました。\n"+
		"\t後編を読むためには、\n" +
		"ここでセーブが必要です。\n\n" +
		"セーブしますか？";
	public const string SAVE_TITLE3 = "後編が終わりました。\n\n" +
		"セーブしますか？";
	/// <summary>
	/// SAVE_AUTO_END is for running out of story tickets and SAVE_AUTO_REMAIN is for a ticket
	/// having been used; both end in an auto-save and exit.
	/// </summary>
	public const string SAVE_AUTO_END = "物語券が無くなりました。\n"+
		"物語券は朝５時に配布されますが、\n" +
		"購入したエピソードは\n" +
		"読み放題になります。\n\n" +
		"自動セーブして終了します。"; 
	public const string SAVE_AUTO_REMAIN = "物語券を1枚消費しました。\n\n" +
		"自動セーブして終了します。"; 
	public const string SAVE_FINISH1ST = "前編が終わりました。\n後編をお楽しみください！";
	public const string SAVE_FINISH2ND = "後編が終わりました。";
	public const string SAVE_OK = "セーブが完了しました";
	public const string SAVE_CANCEL = "セーブをキャンセルしました";
	public const string SAVE_NEXT = "続きを進める";

	
	// 設定画面関連テキスト
	public const string SETTING_TITLE = "設定";
	
	// キャンペーン画面関連テキスト
	public const string SHOP_TITLE = "ショップとは？";
	/// <summary>
	/// The ○ marks here and in the READ_ texts are literal characters, not format slots, so they
	/// appear on screen as written.
	/// </summary>
	public const string SHOP_INFO = "ショップの説明";
	public const string SHOP_REASON = "理由：○○のため";
	public const string SHOP_REWARD = "報酬：○○○○";
		
	/// <summary>
	/// INVITAION_TICKET takes the number of people invited in {0} and the tickets given in {1};
	/// INVITAION_REMAINDER takes in {0} how many more can be invited.
	/// </summary>
	public const string INVITAION_TITLE = "ボイコレ無料券獲得";
	public const string INVITAION_INFO = "友達を招待してくれて\nありがとうっす！\nボイコレ無料券を\nプレゼントするっす！";
	public const string INVITAION_TICKET = "{0}人招待してくれたので、\nボイコレ無料券を\n{1}枚プレゼント！";
	public const string INVITAION_REMAINDER = "あと{0}人招待できます。";
	
	public const string READ_TITLE = "○○○○○獲得";
	public const string READ_INFO = "○○○○○をプレゼントしよう。\nこれを使うと通常有料のショップを\n無料で使用することが出来るぞ。";
	public const string READ_REASON = "理由：○○のため";
	public const string READ_REWARD = "報酬：○○○○";

	public const string REVIEW_TITLE = "レビューを書いてみよう";
	public const string REVIEW_INFO = "レビューを勧める内容";
	public const string REVIEW_WRITE = "かく";
	public const string REVIEW_LATER = "あとで";

	/// <summary>
	/// Nine labels read by position; adding items at the end keeps the index of every existing one.
	/// </summary>
	public static readonly string[] OTHER_MENU_STR = { 
		"あなたの情報",
		"設定" ,
		"キャンペーン" ,
		"ＷＥＢ" ,
		"クレジット" ,
		"お問い合わせ" ,
		"端末移行",
		"ヘルプ",
		"特別イベント"
	};

	public const string INFO = "お知らせ";
	public const string BACK = "もどる";
	public const string OLD_INFO = "過去の\nお知らせ";
	public const string DETAIL = "詳細";

	public const string APP_EXIT = "アプリを終了します。\nよろしいですか？";

	// CommonDB 関連
	public const string DB_ERROR_TITLE = "エラー";
	/// <summary>
	/// DB_ERROR_DEFERRED and DB_ERROR_DUPLICATED cover purchases awaiting a parent's approval and
	/// requests already sent to a parent.
	/// </summary>
	public const string DB_ERROR_CONNECT = "通信に失敗しました。";
	public const string DB_ERROR_DEFERRED = "親の承認待ちです。";
	public const string DB_ERROR_DUPLICATED = "既に親へ購入申請しています。";
	public const string DB_ERROR_RETRY = "通信に失敗しました。\n通信状態の良い場所で\nリトライしてください。";
	public const string DB_ERROR_BACK = "通信エラーが発生しました。\nタイトルに戻ります。";
	public const string DB_ERROR_STR = "無効な文字列が含まれています。";
	public const string DB_ERROR_ELSE = "予期せぬエラーが発生しました。";
	public const string DB_ERROR_MAIL = "入力されたメールアドレスは\n送信できません。";
	public const string DB_ERROR_LOGIN = "ログインに失敗しました。";
	/// <summary>
	/// The line breaks in DB_ERROR_REWARD fall inside words at a fixed width, so rewording it means
	/// placing every break again by hand.
	/// </summary>
	public const string DB_ERROR_REWARD = "通信に失敗しました。\n通信状態の良い場所でメニュ\nー画面の「報酬再受取ボタン\n」を押して受け取ってくださ\nい。";
	public const string DB_ERROR_CODE = "エラーコード";
	public const string DB_ERROR_ENTRY = "通信に失敗しました。\n後で再度ダイアログが\n表示されます。";
	public const string DB_ERROR_MAINTE  = "メンテナンス中です。";

	// 途中で通信を抜けてきた時用
	public const string NET_ERROR_TITLE = "通信に失敗しました。";
	public const string NET_ERROR_MSG = "ゲームをプレイするには、\nデータの取得が必要です。\n電波環境の良いところで、\n「OK」を押してください。";

	// アカウント関連のダイアログ
	public const string ERROR_SNO = "アカウントが初期化\nされました。\nアプリを再起動します";
	public const string ERROR_INIT = "エラーを修正したので\nタイトルに戻ります。";
	public const string INVITE_CODE_END = "プロローグ読了時に\n特典をお渡しします。";
	/// <summary>
	/// Uses the same full-width Ｇ as CURRENCY_UNIT for the currency.
	/// </summary>
	public const string ERROR_GIN	      = "Ｇが不足しています。購入してください。\n（未成年者の方は、購入前に保護者の許可を得てください。）";
	public const string ERROR_CAMP       = "期間外です。";

	// 名前設定エラー
	public const string NAME_ERROR_OVER_STR = "5文字以上に設定できません。";
	/// <summary>
	/// NAME_ERROR_OVER_STR names a limit of five characters, so changing the limit means changing
	/// that text too.
	/// </summary>
	public const string NAME_ERROR_NULL_STR = "苗字、名前は必ず入力して下さい。";
	public const string NAME_ENTRY_END =  "苗字、名前を保存しました。";
	
	// ブラウザ
	public const string INVALIDITY_STR = "無効なURL";

	// メール
	public const string MAIL_TITLE = "メールアドレス登録案内";
	public const string MAIL_TEXT_STR = "メールアドレスを登録すると、ストーリーと連動して\n彼からメールが届きます。";

	public const string MAIL_ADDRESS_STR = "あなたのメールアドレス";
	public const string MAIL_MAGAZINE_STR = "メールマガジン配信を希望します。";
	public const string MAIL_ENTRY_STR = "メールアドレス\n送信";
	public const string MAIL_CANCEL_STR = "メールアドレス\n登録解除";
	public const string MAIL_ENTRY_DIALOG_STR = "確認メールをお送りしました\n。メールの案内にしたがい、\n登録を完了させてください。";
	public const string MAIL_CANCEL_DIALOG_STR = "メールアドレスの登録を解除しました。";
	public const string MAIL_ERROR_DIALOG_STR = "入力フォームにメールアドレスを\n入力してから登録してください。";

	public const string YOU_INFO_MAIL_BTN_STR = "引継ぎコード\n発行";

	public const string OTHER_TITLE_STR = "その他";

	// 購入画面
	public const string BUY_SILVER_TITLE = "Ｇ購入";
	public const string BUY_SILVER_TEXT = "購入したいＧを選んでください。";
	public const string BUY_SILVER_SUPPORT = "特定商取引法\nの表記";
	public const string BUY_MOENY_SUPPORT = "資金決済法\nに基づく表示";

	// ストーリーメニュー
	public const string STORY_MENU_TITLE = "ストーリーメニュー";

	// ショップ用label 
	public const string LIMIT_PRICE = "特別価格";

	// 報酬
	public const string REWARD_NOW = "今応募";
	public const string REWARD_AFTER = "後で";
	public const string REWARD_OK = "報酬を受け取りました。";
	public const string REWARD_NG = "受け取り可能な報酬が\nありません。";

	// ガチャタイトル
	public const string GACHA_LIST = "内容一覧";
	public const string GACHA_LIST_TITLE = "内容";
	public const string GACHA_TITLE1 = "ボイコレ　ドラマＣＤ＆ボイスコレクション";
	public const string GACHA_TITLE2 = "ミニコレ　ミニエピソードコレクション";
	public const string GACHA_RESULT = "獲得品";

	public const string COLLECTIO_TOP_TITLE = "コレクション";
	public const string LOGIN_BONUS_TITLE = "ログインボーナス";
	
	// ガチャボタンのキャプション。{0}を置き換えて使用
	public const string GACHA_FREE_BUTTON_CAPTION = "1日1回無料";
	/// <summary>
	/// The FREE and TICKET captions are fixed; the others take an amount in {0}, in Ｇ or in points.
	/// </summary>
	public const string GACHA_TICKET_BUTTON_CAPTION = "無料券1枚";
	public const string GACHA_ONETIME_BUTTON_CAPTION = "{0}Ｇ";
	public const string GACHA_TENTIME_BUTTON_CAPTION = "{0}Ｇ";
	public const string GACHA_THIRTYFIVETIME_BUTTON_CAPTION = "{0}Ｇ";
	public const string GACHA_POINTONETIME_BUTTON_CAPTION = "{0}ポイント";
	public const string GACHA_POINTTENTIME_BUTTON_CAPTION = "{0}ポイント";
	
	public const string SHORT_POINT = "ポイントが足りません";
	public const string BUY_GACHA   = "購入しますか？";
	public const string GACHA_ONE_DAY_ONLY  = "1日1回しか購入できません。";
	public const string GET_PT      = "pt　獲得！！";


	// ガチャ購入時の確認ダイアログテキスト
	public const string GACHA_BUY_FREE = "無料で\n{0}を1回購入します";
	/// <summary>
	/// {0} in GACHA_BUY_FREE and GACHA_BUY_TICKET is the gacha name; GACHA_BUY_GIN takes cost, name
	/// and count in {0} to {2}, GACHA_BUY_GIN_ALL drops the count, and GACHA_BUY_POINT takes
	/// points, name and count.
	/// </summary>
	public const string GACHA_BUY_TICKET = "ボイコレ無料券を1枚消費して\n{0}を1回購入します";
	public const string GACHA_BUY_GIN = "{0}Gを消費して\n{1}を{2}回購入します";
	public const string GACHA_BUY_GIN_ALL = "{0}Gを消費して\n{1}を全て購入します";
	public const string GACHA_BUY_POINT = "{0}ポイント消費して\n{1}を{2}回購入します";

	// スチル保存完了時のダイアログテキスト
	public const string STILL_SAVE_SUCCESS_TITLE = "端末に保存しました";
	/// <summary>
	/// Title and body pairs for the still-save result dialog, one pair for success and one for
	/// failure.
	/// </summary>
	public const string STILL_SAVE_SUCCESS_TEXT = "スチルを\n端末に保存しました";
	public const string STILL_SAVE_FAILE_TITLE = "保存に失敗しました";
	public const string STILL_SAVE_FAILE_TEXT = "データ取得に失敗しました。\n運営チームへ\nお問い合わせください。\nメニュー＞その他\n＞お問い合わせ";
}
