using UnityEngine;
using System.Collections.Generic;
using System;

public class GameSettingMng : MonoBehaviour {
	/*--------詳細設定項目--------*/
	/*アイテム耐久値 */
	public int[] iItemEnduranceValue; //「店能力０回数、店能力１回数」
	//シーズナル挿入アイテム
	public int[] iItemEnduranceValueSecond; //「店能力０回数、店能力１回数」
	//テスト実装用アイテム
	public int[] iItemEnduranceValueTest; //「店能力０回数、店能力１回数」

	/*スーパーフィーバー*/
	public float fSuperFeverTime; //継続時間「秒」
	public float fFeverTime; //継続時間「秒」
	/// <summary>
	/// Multiplier applied to the normal duration rather than a number of seconds.
	/// </summary>
	public int iSuperFeverTimeKeisu; //通常時間のn倍継続
	public int iFeverTimeKeisu; //通常時間のn倍継続

	/*妖精*/
	public float fFairyTime; //継続時間「秒」
	public float fFairyApperTime; //出現間隔「秒」

    /*SNS*/
    public string AndroidLineUrl = string.Empty;
    public string AndroidTwitterUrl = string.Empty;
    public string iOSLineUrl = string.Empty;
    public string iOSTwitterUrl = string.Empty;
    public string AndroidReviewUrl = string.Empty;
    public string iOSReviewUrl = string.Empty;

	/*‐‐‐‐以下管理用‐‐‐‐*/
	[NonSerialized]
	public List<int> iAccessoryArray = new List<int>();
	[NonSerialized]
	public List<int> iAccessoryArrayBase = new List<int>();
	public int iEDNum = 6; //ED枚数
	public int iMaxItemNum = 5; //アイテムの数
	public int iMaxItemChildNum = 7; //子供カテゴリの数
	public int iTapSENum = 1; //SE数
	public int iGirlTapSENum = 1; //SE数
	public int iSectionNum = 7;	//ゲーム中のセクションが変更できるタイミングカウント数。
	public int iTapKeisu = 1;
	public int iTapKeisuClear = 2;
	/// <summary>
	/// Both thresholds are floats despite the i prefix; the happy value should stay above the
	/// normal one.
	/// </summary>
	public float iHappyEDThreshold = 80f; //happyエンド閾値
	public float iNomalEDThreshold = 50f; //nomalエンド閾値

	/*‐‐‐‐アニメーション系設定‐‐‐‐*/
	[NonSerialized]
	public float fLegChangeTime = 9.0f;

	void Awake(){
		// Both lists hold 0 to 12, thirteen entries, filled again on every Awake since they are
		// not serialized.
		for(int i = 0; i <13; ++i){
			iAccessoryArray.Add(i);
			iAccessoryArrayBase.Add(i);
		}
	}
	
	public void gameStartDate() {
		// Only the first call ever writes; later launches keep the original value.
		if(!PlayerPrefs.HasKey("gameStart")) {
			// Month and day are zero-padded, so every date gives its own eight digits.
			string mTime = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString("00") + System.DateTime.Now.Day.ToString("00");
			PlayerPrefs.SetString("gameStart",mTime);	
			
			PlayerPrefs.Save();
		}
	}

    public string getLineURL()
    {
        // An iPhone gets the iOS value, every other platform the Android one.
        return Application.platform == RuntimePlatform.IPhonePlayer ? iOSLineUrl : AndroidLineUrl;
    }

    public string getTwitterURL()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer ? iOSTwitterUrl : AndroidTwitterUrl;
    }

    public string getReviewURL()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer ? iOSReviewUrl : AndroidReviewUrl;
    }
}
