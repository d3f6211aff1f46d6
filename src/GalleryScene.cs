/*
 * Sets up the gallery screen. Awake turns gallery mode on in GameDataMng, and OnDestroy turns it
 * off and removes the back button. Start goes through slot buttons 1 to iGalleryNum from
 * PlayerPrefs. In ending-production mode it rewires the buttons to save handlers. Otherwise it
 * greys out empty slots and shows the back button and a guide line. galleryEndingPlay loads one
 * slot's saved parts, personality and ending type into the managers, rebuilds the character under
 * a white fade, and hands over to GameManager's endingPlay.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ギャラリーシーン
/// </summary>
public class GalleryScene : MonoBehaviour {

	/// <summary>
	/// ギャラリーモード閉じるボタン
	/// </summary>
	[System.NonSerialized]
	public GameObject goBackBtn;
	void Awake () {
		// Needs an object tagged GameManager that also carries GameDataMng.
		gameManagerObj = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		gDM = gameManagerObj.GetComponent<GameDataMng>();

		// ギャラリーフラグon
		gameManagerObj.gDM.bGalleryFlg = true;

	}
	// Use this for initialization
	void Start () {
		if ( gameManagerObj.bEDProductionFlg ) {
			// エンディングシーンバックグラウンド非表示
			gameObject.GetComponent<UISprite>().enabled = false;

			string sFuncVal = string.Empty;
			// Slots are numbered from 1, matching the key suffixes and the GalleryBtn child names.
			for (int i=1;i<=gDM.iGalleryNum;++i) {
				if ( PlayerPrefs.GetInt( ("GalleryEndindType"+i.ToString()), 0 ) > 0 ) {
					// カード画像をセーブ、エンディングテキストをセーブの状態にする
					sFuncVal = "saveConfirmGallery";

					// 保存カードのアイコンを表示
					gameObject.transform.FindChild("GalleryBtn"+i.ToString()+"/Floppy").gameObject.SetActive(true);
				} else {
					// エンディングテキストをセーブの状態にする
					sFuncVal = "saveGallery";
				}
				// A slot that already has a saved ending type gets saveConfirmGallery and shows
				// the floppy icon. Any other slot gets saveGallery.
				gameObject.transform.FindChild("GalleryBtn"+i.ToString()).gameObject.GetComponent<AppButtonManager>().functionName = sFuncVal;
				gameObject.transform.FindChild("GalleryBtn"+i.ToString()).gameObject.GetComponent<AppButtonManager>().TargetObj = null;
			}
		} else {
			for (int i=1;i<=gDM.iGalleryNum;++i) {
				// A stored personality of 0 marks an empty slot, so its button is dimmed to 20%
				// grey and its collider is disabled.
				if ( PlayerPrefs.GetInt( ("GalleryPersonality"+i.ToString()) ) == 0 ) {
					// マイドールが作られていなければグレーにして押せないようにする
					GameObject goGalleryBtn = gameObject.transform.FindChild("GalleryBtn"+i.ToString()).gameObject;
					goGalleryBtn.GetComponent<UISprite>().color = new Color( 0.2f,0.2f,0.2f,1f );
					goGalleryBtn.GetComponent<BoxCollider>().enabled = false;
					goGalleryBtn = null;
				} else {
					// 保存カードのアイコンを表示
					gameObject.transform.FindChild("GalleryBtn"+i.ToString()+"/Floppy").gameObject.SetActive(true);
				}
			}
			// 閉じるボタンを表示
			goBackBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GalleryScene/BackBtn",gameManagerObj.goUIPanel.transform);

			// 会話取得
			gameManagerObj.callCommonText( "ギャラリーモードでは@過去に作成したマイドールとの@思い出を振り返れます。" );
		}

	}
	/// <summary>
	/// ギャラリーエンディング再生
	/// </summary>
	/// <returns>The ending play.</returns>
	private IEnumerator galleryEndingPlay(int iGalleryNo) {
		// タップ無効
		gameManagerObj.bTapOKFlg = false;

		/// ギャラリーからプレイヤー保存情報取得
		gDM.iPartsNo = PlayerPrefsX.GetIntArray( ("GalleryPartsNo"+iGalleryNo.ToString()) );
		// All three values are read from keys carrying the same slot number.
		gDM.iPersonality = PlayerPrefs.GetInt( ("GalleryPersonality"+iGalleryNo.ToString()) );
		gameManagerObj.iEndingType = PlayerPrefs.GetInt( ("GalleryEndindType"+iGalleryNo.ToString()) );

		// 会話テキスト非表示
		gameManagerObj.goCommonText.SetActive( false );

		// 白でフェードイン
		gameManagerObj.whiteAlpha( 1.5f, 1f, false );

		// Waits for the 1.5 s white fade to finish before the character is swapped underneath it.
		yield return new WaitForSeconds(1.5f);

		// 立ち絵削除
		Destroy(gameManagerObj.goCharaStand);
		gameManagerObj.goCharaStand = null;
		// プレイヤー登場
		gameManagerObj.callMainChara();

		// パーツ生成
		for (int i=1;i<=gameManagerObj.gSEM.iSectionNum;++i) {
			// Builds the parts for every section from 1 to iSectionNum, using the iPartsNo array
			// just loaded.
			gameManagerObj.callParts(i);
		}
		// 会話欄生成
		gameManagerObj.goSerifFotter = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FooterSerif",gameManagerObj.goUIPanel.transform);
		gameManagerObj.goSerifFotterBtn = gameManagerObj.goSerifFotter.transform.FindChild("FooterBtn").gameObject;
		gameManagerObj.GCtalkingframemanager.goTextField = gameManagerObj.goSerifFotter.transform.FindChild("Text").gameObject;
		// The label lookup returns null when the footer has no Text child.
		gameManagerObj.GCtalkingframemanager.uLbTextField = null!=gameManagerObj.GCtalkingframemanager.goTextField?gameManagerObj.GCtalkingframemanager.goTextField.GetComponent("UILabel") as UILabel:null;
		gameManagerObj.goSerifFotter.SetActive(false);

		// 白でフェードアウト
		gameManagerObj.whiteAlpha( 1.5f, 0f, false );

		// 閉じるボタン非表示
		goBackBtn.SetActive(false);

		// 背景ぼかし解除
		gameManagerObj.goOverlay.SetActive(false);

		// 開始セリフ表示
		gameManagerObj.Invoke("endingPlay",2f);
		// ギャラリーシーン非表示
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Clearing the flag here lets the fever and fairy logic leave gallery mode.
	/// </summary>
	void OnDestroy() {
		Destroy(goBackBtn);
		goBackBtn = null;

		// ギャラリーフラグoff
		gameManagerObj.gDM.bGalleryFlg = false;
	}

	private GameManager gameManagerObj;
	private GameDataMng gDM;
    private TalkingFrameManager GCtalkingframemanager;

}
