/*
 * Holds draw priorities, sound values, error codes, script layer order and the Japanese error and
 * button texts, and builds the error window text. GetErrorWindowMessage sorts an emErrorType into
 * a message by numeric range, so the value blocks of emErrorType decide which text each code
 * shows.
 */
using UnityEngine;

public static class HKADefine {
	// 描画PRIO
	public const float DRAW_PRIORITY_FADE = 13.0f;
	public const float DRAW_PRIORITY_MESSAGE = 18.0f;
    public const float DRAW_PRIORITY_ERROR_WIN = 20.0f;
	
	// SND
	public const float BGM_VOLUME_INIT = 0.0f;
	public const float BGM_VOLUME_MIN = 0.0f;
	public const float SOUND_FADE_SPEED = 15.0f;

	// エラータイプ
	public enum emErrorProcType : byte {
		/// <summary>
		/// Login jumps to 10, which leaves 6 to 9 without a name and makes Num 11.
		/// </summary>
		None = 0,
		Initialize,
		Loading,
		IsDone,
		EndConnect,
        SoundLoad,
        Login = 10,
		Num
	};

	/// <summary>
	/// Values come in blocks: network 1 to 4, system 10 to 14, local 20 to 22, program 40 to 41 and
	/// login 60 to 69; the Top and End aliases of each block bound the range tests in
	/// GetErrorWindowMessage.
	/// </summary>
	public enum emErrorType : byte {
		None=0,

		NetTop = 1,
		NetConnect = 1,
		NetBinary,
		NetTexture,
        NetSound,
		NetEnd = NetSound,

		SysTop = 10,
		SysVerApp = SysTop,
		SysVerDB,
		SysSession,
		SysMainte,
		SysVerNews,
		SysEnd = SysVerNews,
		
        LocalTop = 20,
		LocBinary = LocalTop,
		LocTexture,
		LocSound,
		LocalEnd = LocSound,
		
        ProgramTop = 40,
		NewObject = ProgramTop,
		NullObject,
		ProgramEnd = NullObject,
		
        PrivilixLoginTop=60,
		PrivilixLoginStart=PrivilixLoginTop,
		PrivilixLoginFailed,
		PrivilixLoginGetInfo,
		/// <summary>
		/// End is GetInfo plus 7, that is 69, so codes 63 to 69 still count as login errors.
		/// </summary>
		PrivilixLoginEnd = PrivilixLoginGetInfo+7,
		
		Num=70
	};

	public const ushort CONECT_TIME = 5;//(sec)

    /// <summary>
    /// CHARA is 2 and POPUP_WINDOW is 5, so 3 and 4 have no name; MAX is 9.
    /// </summary>
    public enum scriptPrio
    {
        BACK_GROUND = 0,
        BG,
        CHARA,

        POPUP_WINDOW = 5,
        SELECT_BTN,

        TEXT_WINDOW = 7,
        MSG,

        MAX
    };

	// エラーで表示するメッセージ
	public const string ERROR_TITLE_ERROR = "エラー";
	public const string ERROR_TITLE_CHARGE = "チャージ";
	public const string ERROR_COMENT_CONECT = "通信に失敗しました。";
	public const string ERROR_COMENT_DATA = "データの読み込みに\n失敗しました。";
	public const string ERROR_COMENT_PROGRAM = "アプリケーションエラーが\n発生しました。";
	public const string ERROR_COMENT_INVALIED = "予期せぬエラーが\n発生致しました。";
	public const string ERROR_COMENT_NHNLOGIN = "ログインに失敗しました。";
	public const string ERROR_COMENT_VER_APP = "アプリケーションのバージョンが\n最新ではありません。\nアプリケーションの更新を\nお願いします。";
	public const string ERROR_COMENT_VER_NEWS = "一部パラメータ更新に伴い、\nニュースが追加されました。\nタイトルから再度ログインを\nお願いします。";
	public const string ERROR_COMENT_VER_DB = "一部パラメータが更新されました。\nタイトルから再度ログインを\nお願いします。";
	public const string ERROR_COMENT_SESSION = "セッションが終了した為\n通信に失敗しました。";
	public const string ERROR_COMENT_MAINTE = "現在、メンテナンス中です。";
	public const string ERROR_COMENT_POINT = "はちポイントが不足しています。";
	public const string ERROR_COMENT_CHARGE_START = "通信に失敗しました。";
	public const string ERROR_COMENT_CHARGE_END = "購入に失敗しました。";
	public const string ERROR_COMENT_CHARGE_CANCEL = "購入をキャンセルしました。";
	public const string ERROR_COMENT_RETRY = "チャージには成功しましたが、\nゲームサーバーとの通信に\n失敗しました。\n再通信してください。";

	public const string BTN_STR_RECONECT = "再通信";
	public const string BTN_STR_TITLE = "タイトルへ";
	public const string BTN_STR_OK = "ＯＫ";

	/// <summary>
	/// The header holds the scene, type and proc numbers, each zero-padded to four digits: scene 3,
	/// NetTexture (3) and Loading (2) give "Error Code:0003_0003_0002", two line breaks, then the
	/// connect failure text.
	/// </summary>
	public static string GetErrorWindowMessage( HKADefine.emErrorType _type , HKADefine.emErrorProcType _errorProc , MilaLia.SceneMng.emSceneNo _sceneNo  )
	{
		byte mainType = (byte)_type;
		int sceneNo = (int)_sceneNo;
		int proc = (byte)_errorProc;
		
		string _str = "Error Code:" + sceneNo.ToString("0000") + "_" + mainType.ToString("0000") + "_" + proc.ToString("0000") + "\n\n";
		if( mainType >= (byte)emErrorType.NetTop && mainType <= (byte)emErrorType.NetEnd ){
			_str += ERROR_COMENT_CONECT;
		}
		else if( mainType >= (byte)emErrorType.LocalTop && mainType <= (byte)emErrorType.LocalEnd ){
			_str += ERROR_COMENT_DATA;
		}
		else if( mainType >= (byte)emErrorType.PrivilixLoginTop && mainType <= (byte)emErrorType.PrivilixLoginEnd ){
			_str += ERROR_COMENT_NHNLOGIN;
		}
		else if( mainType >= (byte)emErrorType.ProgramTop && mainType <= (byte)emErrorType.ProgramEnd ){
			_str += ERROR_COMENT_PROGRAM;
		}
		else if( _type == emErrorType.SysVerApp ){
			_str = ERROR_COMENT_VER_APP;
		}
		else if( _type == emErrorType.SysVerDB ){
			_str = ERROR_COMENT_VER_DB;
		}
		else if( _type == emErrorType.SysVerNews ){
			_str = ERROR_COMENT_VER_NEWS;
		}
		else if( _type == emErrorType.SysMainte ){
			_str = ERROR_COMENT_MAINTE;
		}
		else{
			_str += ERROR_COMENT_INVALIED;
		}
		return _str;
	}

}
