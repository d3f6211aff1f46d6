using UnityEngine;
using System.Collections.Generic;	// リスト型用

/// <summary>
/// Holds the saved state. Each field keeps its default when its preferences key is absent.
/// </summary>
public class GameDataMng : MonoBehaviour {
	// パーツの種類
	[System.NonSerialized]
	public int iPartsNum = 6;

	[System.NonSerialized]
	public int[]
		iPartsNo;			// 今のパーツ番号

	[System.NonSerialized]
	public int
		clearFlg,			// クリアのフラグ
		iEd1Flg,			// エンディング1のフラグ
		iEd2Flg,			// エンディング2のフラグ
		iEd3Flg,			// エンディング3のフラグ
		iEd4Flg,			// エンディング4のフラグ
		iEd5Flg				// エンディング5のフラグ
	;
	/// <summary>
	/// ギャラリーフラグ
	/// </summary>
	[System.NonSerialized]
	public bool
		bGalleryFlg
	;
	/// <summary>
	/// チュートリアル終了フラグ
	/// </summary>
	[System.NonSerialized]
	public int
		iTutorialEndFlg
	;
	/// <summary>
	/// 初回起動動画再生フラグ
	/// </summary>
	[System.NonSerialized]
	public int
		iFirstMovieFlg
	;
	/// <summary>
	/// ギャラリーモードの1回目クリア時の演出フラグ
	/// </summary>
	[System.NonSerialized]
	public bool
		bGalleryCompFlg
	;
	/// <summary>
	/// OP表示フラグ
	/// </summary>
	[System.NonSerialized]
	public int
		iOPShowFlg
	;
	/// <summary>
	/// 性格（0は未設定）
	/// </summary>
	[System.NonSerialized]
	public int
		iPersonality
	;
	/// <summary>
	/// スーパーフィーバー発動回数
	/// </summary>
	[System.NonSerialized]
	public int
		iSuperFeverNum
;
	/// <summary>
	/// フィーバー発動回数
	/// </summary>
	[System.NonSerialized]
	public int
		iFeverNum
	;
	/// <summary>
	/// ツイートしたか
	/// </summary>
	[System.NonSerialized]
	public string
		sTweetTime
	;
	/// <summary>
	/// ラインしたか
	/// </summary>
	[System.NonSerialized]
	public string
		sLineTime
	;
	/// <summary>
	/// ムービー再生したかどうか
	/// </summary>
	[System.NonSerialized]
	public string
		sMovieTime
	;

	[System.NonSerialized]
	public int
		iGalleryNum = 10	// ギャラリーの数（演出用の見た目を含む、10はリリース時の最大数。増やす分にはおｋ）
	;


	// 操作した回数  + 操作回数が表示物耐久力超えたら
	[System.NonSerialized]
	public int[,] iItemTapValue;

	[System.NonSerialized]
	public int[] iItemBreak;

	// 操作した回数
	[System.NonSerialized]
	public int 
		iTotalTapValue,
		iNowSection
	;
	/// <summary>
	/// ランダム設置用リスト
	/// </summary>
	[System.NonSerialized]
	public List<int> iRandomTarget = new List<int>();

	// 叩いたエフェクト
	[System.NonSerialized]
	public string sBgName = string.Empty;

	/// <summary>
	/// SEフラグ
	/// </summary>
	[System.NonSerialized]
	public bool bSoundFlg = true;

	/// <summary>
	/// ジャイロフラグ
	/// </summary>
	[System.NonSerialized]
	public bool bGyroFlg = true;

	/// <summary>	全体リセットのゲームオブジェクト	</summary>
	public GameObject goResetBtn;
	private UISprite uisResetBtn;
	/// <summary>	全体リセットのフラグ	</summary>
	private bool resetFlg = false;

	private GameStatusMng gsMng;
	private GameSettingMng gSEM;

	void Awake() {
		gSEM = gameObject.GetComponent<GameSettingMng>();
		// Arrays are sized iMaxItemNum+1 because items are indexed from 1; index 0 is never read
		// from preferences. gSEM's sizes must already be set here.
		iItemTapValue = new int[gSEM.iSectionNum,(gSEM.iMaxItemNum+1)];
		iItemBreak = new int[(gSEM.iMaxItemNum+1)];

		// Ten slots are allocated, but only the first iPartsNum (6) are loaded below.
		iPartsNo = new int[10];		// 状況によって変動、規定値は10

		// The reset runs as a coroutine on GameManager. The reads below may see values from before
		// the reset.
		readSaveData("iPersonality",ref iPersonality);

		// リセットフラグが立っている場合は初期化を行う
		if ( PlayerPrefs.GetInt("resetFlg")==1 ) {
			// プレファレンスデータを初期化する
			gameObject.GetComponent<GameManager>().StartCoroutine("dataResetPrefs",99);
		}


		// クリアのタグ読み込み
		readSaveData("clearFlg",ref clearFlg );
		// チュートリアル読み込み
		readSaveData("iTutorialEndFlg",ref iTutorialEndFlg );

		// シェアフラグ
		readSaveData("sTweetTime",ref sTweetTime );

		// シェアフラグ
		readSaveData("sLineTime",ref sLineTime );

		// シェアフラグ
		readSaveData("sMovieTime",ref sMovieTime );

		// フィーバーボーナスの残り回数読み込み
		readSaveData("iSuperFeverNum",ref iSuperFeverNum );
		// フィーバーボーナスの残り回数読み込み
		readSaveData("iFeverNum",ref iFeverNum );

		// 叩いたエフェクト
		readSaveData("sBgName",ref sBgName );

		// OP
		readSaveData("iOPShowFlg",ref iOPShowFlg );

		// 性格処理
		readSaveData("iPersonality",ref iPersonality );


		// 操作アイテムを回す
		for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
			// それぞれの物のセーブ状態を確認
			for (int j = 0; j < gSEM.iSectionNum; j++) {
				// Example key: section 0, item 3 gives "iItem0_3TapValue".
				readSaveData("iItem"+j.ToString()+"_"+i.ToString()+"TapValue",ref iItemTapValue[j,i] );
			}
			// リストに配置コードを代入しておく
			iRandomTarget.Add(i);
		}


		// きぐるみのセーブ状態
		for (int i = 0; i < iPartsNum; i++) {
			// Keys are "iPartsNo0" to "iPartsNo5" for the 6 parts.
			readSaveData("iPartsNo"+i,ref iPartsNo[i] );
		}

		// タップした総数計算
		readSaveData("iTotalTapValue",ref iTotalTapValue );
		// セクションがin時点
		readSaveData("iNowSection",ref iNowSection );
	}

	/// <summary>
	/// Reset flg.
	/// 全体フラグ変更処理（使うのはリセットボタンのみ）
	/// </summary>
	public void changeResetFlg() {
		// Switches the reset button (goResetBtn) between its two sprites.
		uisResetBtn = goResetBtn.GetComponent<UISprite>();
		if ( !resetFlg ) {
			uisResetBtn.spriteName = "Button_ZoomCancel";
			resetFlg = true;
		} else {
			uisResetBtn.spriteName = "Button_Plus";
			resetFlg = false;
		}
	}


	#region フィーバーに関わるメソッド
	/// <summary>
	/// Sets the fever number.
	/// </summary>
	/// <param name="calucNum">Caluc num.</param>
	public void calucSuperFeverNum( int calucNum ) {
		// There is no lower bound, so a count can go negative. Each change is written to
		// preferences at once.
		iSuperFeverNum += calucNum;
		PlayerPrefs.SetInt("iSuperFeverNum",iSuperFeverNum);
		PlayerPrefs.Save();
	}

	public void calucFeverNum( int calucNum ) {
		iFeverNum += calucNum;
		PlayerPrefs.SetInt("iFeverNum",iFeverNum);
		PlayerPrefs.Save();
	}
	#endregion

	#region Readフラグ関係
	/// <summary>
	/// Reads the save data.
	/// </summary>
	/// <param name="sPpKey">S pp key.</param>
	/// <param name="sObj">S object.</param>
	private void readSaveData( string sPpKey, ref string sObj ){
		// When the key is missing, the field keeps its current value rather than getting an empty
		// default.
		if ( PlayerPrefs.HasKey( sPpKey ) ) {
			sObj = PlayerPrefs.GetString( sPpKey );
		}
	}
	/// <summary>
	/// Reads the save data.
	/// </summary>
	/// <param name="sPpKey">S pp key.</param>
	/// <param name="iObj">I object.</param>
	private void readSaveData( string sPpKey, ref int iObj ){
		if ( PlayerPrefs.HasKey( sPpKey ) ) {
			iObj = PlayerPrefs.GetInt( sPpKey );
		}
	}
	#endregion


	#region アプリ操作用イベント
	/// <summary>
	/// アプリの起動終了などの処理
	/// </summary>
	/// <param name="isPause">If set to <c>true</c> is pause.</param>
	void OnApplicationPause( bool isPause ){
		// アプリ停止時
		if(isPause){
		}
	}

	#endregion

	// ####################
	// 共有処理
	// ####################
	public int getReviewFlg() {
		// Returns 0 until setReviewFlg has been called.
		return PlayerPrefs.GetInt("iReviewFlg",0);
	}
	public void setReviewFlg() {
		PlayerPrefs.SetInt("iReviewFlg",1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 共有処理ツイート時刻を取得
	/// </summary>
	public string getTweetTime() {
		return PlayerPrefs.GetString("sTweetTime");
	}
	public void setTweetTime() {
		string sSaveTime = System.DateTime.Now.Year.ToString()+System.DateTime.Now.Month.ToString("00")+System.DateTime.Now.Day.ToString("00");
		PlayerPrefs.SetString("sTweetTime",sSaveTime);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 共有処理ライン時刻を取得
	/// </summary>
	public string getLineTime() {
		return PlayerPrefs.GetString("sLineTime");
	}
	public void setLineTime() {
		string sSaveTime = System.DateTime.Now.Year.ToString()+System.DateTime.Now.Month.ToString("00")+System.DateTime.Now.Day.ToString("00");
		PlayerPrefs.SetString("sLineTime",sSaveTime);
		PlayerPrefs.Save();
	}
	// ####################
	// 共有処理END
	// ####################
}
