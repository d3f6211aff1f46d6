/*
 * Keeps game-wide UI state in static flags shared by every instance, and records tutorial
 * progress, the first-enemy mark and the opening-movie mark in PlayerPrefs. setPPTutorial stores
 * and saves a stage, while GSMNGPause and getPPTutorial read it back, so input stays paused until
 * stage 8 is stored.
 */
using UnityEngine;

public class GameStatusMng : MonoBehaviour {
	public static bool bShopActiveFlg;	//武器屋、アクセサリ屋表示状態。
	public static bool bStatusActiveFlg;	//ステータス表示状態。
	public static bool bEffectNowFlg;	//エフェクトの表示状態。
	public static bool bNewItemFlg;	//新アイテム（武器屋）が出現したことを知らせるフラグ。
	public bool GSMNGPause() {	//チュートリアル中は操作を停止するためのメソッド
		// A missing key reads as 0, so a fresh install counts as being in the tutorial and is
		// paused.
		if(PlayerPrefs.GetInt("Tutorial") <= 7 || !PlayerPrefs.HasKey("Tutorial")) {
			return true;
		}
		return false;
	}
	public static bool bMainPlayFlg = false;		//ストーリー再生状態、遊び方画像が出ているときの操作停止のためのフラグ
	public static bool bStoryActiveFlg;	//ストーリー表示状態。
	public static bool bTutorialDoneFlg;

	// チュートリアル終了状態を記録
	public void setPPTutorial(int tutoNo=0) {
		// Only 1 through 8 are written; any other value, including the default 0, returns before
		// Save and leaves the stored stage unchanged.
		switch(tutoNo){
			case 1:
				PlayerPrefs.SetInt("Tutorial",1);
				break;
			case 2:
				PlayerPrefs.SetInt("Tutorial",2);
				break;
			case 3:
				PlayerPrefs.SetInt("Tutorial",3);
				break;
			case 4:
				PlayerPrefs.SetInt("Tutorial",4);
				break;
			case 5:
				PlayerPrefs.SetInt("Tutorial",5);
				break;
			case 6:
				PlayerPrefs.SetInt("Tutorial",6);
				break;
			case 7:
				PlayerPrefs.SetInt("Tutorial",7);
				break;
			case 8:
				PlayerPrefs.SetInt("Tutorial",8);
				break;
			default:
				return;//あってはならない分岐
		}
		PlayerPrefs.Save();
	}

	public void setFirstEnemy() {
		// Written without a Save call here, unlike setPPTutorial.
		PlayerPrefs.SetInt("FirstEnemy",1);
	}

	//チュートリアル進捗を返す
	public int getPPTutorial() {
		// Returns 0 before any stage is recorded.
		return PlayerPrefs.GetInt("Tutorial");
	}

	public bool getFirstEnemy() {
		if(PlayerPrefs.GetInt("FirstEnemy",0) == 1) {
			return true;
		} else {
			return false;
		}
	}

	//エフェクト表示状態を切り替える
	public void changeEffectFlg(bool Flg){
		bEffectNowFlg=Flg;
	}
	
	/*********************************
	 * オープニングムービー 再生終了処理
	 *********************************/
	public void finishOP(){
		PlayerPrefs.SetInt("iOPShowFlg",1);
	}

	/*********************************
	 * 新アイテムが出現したことを知らせるフラグ
	 *********************************/
	public void newItemFlgOn(){
		bNewItemFlg = true;
	}

}
