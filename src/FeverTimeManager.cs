/*
 * Runs the fairy and fever-time cycle on the same GameObject as GameManager, GameSettingMng and
 * GameDataMng. While no fever is running and the tutorial is done, Update adds up time until
 * fGSEM's fairy time, then callFairy spawns a fairy that leaves on a timer or opens a movie panel
 * when tapped. startFeverTime turns on a normal or super fever: it spends one stored use,
 * multiplies the tap coefficient, swaps the BGM and builds the gauge and frame. Update then counts
 * the remaining time down until endFeverTime undoes all of this. bTimeAddFlg is the shared switch
 * for the fairy timer: it is cleared when a fairy appears or a fever starts, and set again by
 * delFairy, delMoviePanel and endFeverTime.
 */
using UnityEngine;

/// <summary>
/// Fever time manager.<br />
/// フィーバータイムマネージャ
/// </summary>
public class FeverTimeManager : MonoBehaviour {
	/// <summary>
	/// Parent transform for every prefab created here; found by tag in Awake, so an object tagged
	/// MainPanel must exist by then.
	/// </summary>
	private GameObject goUIPanel;

	/// <summary>
	/// フィーバータイム情報を管理する
	/// </summary>
	[System.NonSerialized]
	public bool
		bFeverTimeFlg,						// フィーバータイムフラグ
		bSuperFeverTimeFlg,					// スーパーフィーバータイムフラグ
		bTimeAddFlg,						// フィーバータイム経過をカウントさせるかのフラグ
		bFeverTimeMinusFlg,					// フィーバータイム時間を減らしていく
		bFairyTapFlg						// 妖精をタップしたかのフラグ
	;
	/// <summary>
	/// Seconds left in the current fever, loaded in startFeverTime from fFeverTime or
	/// fSuperFeverTime.
	/// </summary>
	private float fFeverRmainTime;			// フィーバータイム残り時間
	/// <summary>
	///  計測用変数
	/// </summary>
	[System.NonSerialized]
	public float fCourseTime;								// コース時間

	/// <summary>
	/// 起動空間
	/// </summary>
	[System.NonSerialized]
	public GameObject
		goFairy,							// 妖精
		goWaku,								// フィーバー用の枠
		goWakuMsg,							// フィーバー用の枠のテキスト
		goWakuWindow						// フィーバー用の枠の窓ポイント
	;
	private UISprite uisWakuMsg;

	/// <summary>
	/// 妖精情報
	/// </summary>
	private iTween itFairy;
	private GameObject goFairyMsg;

	/// <summary>
	/// オーバーレイオブジェクト
	/// </summary>
	private GameObject goOverlay;
	/// <summary>
	/// オプションパネル
	/// </summary>
	private GameObject goMoviePanel;
	/// <summary>
	/// Collider of the movie panel's BtnYes child; only valid while goMoviePanel exists.
	/// </summary>
	private BoxCollider boMoviePanel;

	/// <summary>
	/// 追加メッセージオブジェクト
	/// </summary>
	private GameObject goAddMsg;

	/// <summary> フィーバータイムゲージ </summary>
	[System.NonSerialized]
	public GameObject goGuage;
	/// <summary>
	/// Fill sprite of the gauge; fillAmount holds the fraction of fever time left.
	/// </summary>
	private UISprite uisGuage;

	/// <summary> スーパーフィーバー発動ボタン </summary>
	[System.NonSerialized]
	public GameObject goSuperFeverBtn;
	/// <summary> スーパーフィーバー発動残り回数テキスト </summary>
	private GameObject goSuperFeverTxt;
	[System.NonSerialized]
	public UILabel uLbSuperFeverTxt;

	/// <summary> フィーバー発動ボタン </summary>
	[System.NonSerialized]
	public GameObject goFeverBtn;
	/// <summary> フィーバー発動残り回数テキスト </summary>
	private GameObject goFeverTxt;
	[System.NonSerialized]
	public UILabel uLbFeverTxt;


	/// <summary>
	/// マネージャー参照
	/// </summary>
	private GameManager gameManagerObj;
	private GameSettingMng gSEM;
	private GameDataMng gDM;

	/// <summary>
	/// 妖精出現演出<br />
	/// 移動時間
	/// </summary>
	[System.NonSerialized]
	public float fDuration;
	/// <summary>
	/// 妖精出現演出<br />
	/// 移動距離
	/// </summary>
	[System.NonSerialized]
	public float fDistance;
	[System.NonSerialized]
	public GameObject goApperTxt;

	/// <summary>
	/// ゲージ更新処理カウント
	/// </summary>
	[System.NonSerialized]
	public int iGuageCnt = 1;

	/// <summary>
	/// フィーバータイム突入の看板割合
	/// </summary>
	private float fTimePer;
	/// <summary>
	/// 目パカパカのx時間
	/// </summary>
	private float fEyesMoveX;
	/// <summary>
	/// 目パカパカのy時間
	/// </summary>
	private float fEyesMoveY;

	/// <summary>
	/// All three managers come from this same GameObject, so they must sit on it; if one is
	/// missing, later calls fail on a null reference.
	/// </summary>
	void Awake() {
		goUIPanel = GameObject.FindGameObjectWithTag("MainPanel");
		gameManagerObj = gameObject.GetComponent<GameManager>();
		gSEM = gameObject.GetComponent<GameSettingMng>();
		gDM = gameObject.GetComponent<GameDataMng>();
	}
	void Start () {
	}

	void Update() {
		// ゲームマネージャ－でbFeverTimeFlgがfalseの場合処理
		if ( bTimeAddFlg && null==goFairy && !bFeverTimeFlg && !bSuperFeverTimeFlg && gDM.iTutorialEndFlg==1 ) {
			// Time only builds up while the timer switch is on, no fairy is on screen, no fever
			// runs and the tutorial is finished.
			fCourseTime += Time.deltaTime;

			// 効果時間を超えてたら妖精出現させる
			if ( fCourseTime >= gSEM.fFairyTime && PlayerPrefs.GetInt("EndingPlay")==0 ) {
				// While PlayerPrefs EndingPlay is nonzero, fCourseTime keeps growing past the
				// limit, and the fairy appears on the first frame the key reads 0 again.
				callFairy();
				// Stops the timer until delFairy, delMoviePanel or endFeverTime turns it back on.
				bTimeAddFlg = false;
				fCourseTime = 0f;
			}
		}

		// フィーバータイムの時間減算処理
		if ( bFeverTimeFlg || bSuperFeverTimeFlg ) {
			// 時間を減らす処理
			if ( bFeverTimeMinusFlg ) {
				// Counts down only while bFeverTimeMinusFlg is set, which startFeverTime turns on
				// and endFeverTime turns off.
				fFeverRmainTime -= Time.deltaTime;

				// 3回ループに1度ゲージを減らす
				if ( 3==iGuageCnt ) {
					// iGuageCnt starts at 1, so the first refresh happens on the third frame and
					// later ones on every fourth frame (counts 0, 1, 2, 3).
					iGuageCnt = 0;
					// 通常フィーバー時間
					if ( bFeverTimeFlg ) {
						// Example: fFeverTime 10 with 2.5 s left gives a fill of 0.25.
						uisGuage.fillAmount = fFeverRmainTime / gSEM.fFeverTime;

					// スーパーフィーバー時間
					} else {
						uisGuage.fillAmount = fFeverRmainTime / gSEM.fSuperFeverTime;
					}
				} else {
					iGuageCnt++;
				}

				// フィーバータイム終了
				if ( fFeverRmainTime <= 0f ) {
					// Ends on the first frame the time reaches zero or goes below it.
					endFeverTime();
				}
			}
		}
	}
	/// <summary>
	/// 妖精出現メソッド
	/// </summary>
	private void callFairy() {
		// 妖精出現
		goFairy = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/Fairy",goUIPanel.transform);
		AudioManager.instance._SE_PlayVolume("Fairy1",0.4f, false);
		// The wing sound loops until delFairy stops and destroys both fairy sounds.
		AudioManager.instance._SE_PlayVolume("Fairy2",0.2f, true);

		// ジャストフィットしなかったので位置を調整
		if ( goFairy.transform.localPosition.x > 0f ) {
			fEyesMoveX = 2f;
		} else {
			fEyesMoveX = -2f;
		}
		if ( goFairy.transform.localPosition.y > 0f ) {
			fEyesMoveY = 2f;
		} else {
			fEyesMoveY = -2f;
		}


		// The first fairy ever shows its explanation after 1.5 s, and its leave timer is started
		// later by delFairyMsg. Every later fairy leaves after fFairyApperTime, and its entry text
		// is removed after 4 s.
		if ( PlayerPrefs.GetInt("iFirstMovieFlg")==0 ) {
			Invoke("showFirstMsg",1.5f);
		} else {
			// 妖精消える時間
			Invoke("delFairy",gSEM.fFairyApperTime);

			// テキスト出現
			goApperTxt = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/ApperTxt",goUIPanel.transform);
			Invoke("delApperTxt",4f);
		}
		gameManagerObj.fBlinkTime = 0f;
	}
	/// <summary>
	/// 突入テキスト削除
	/// </summary>
	private void delApperTxt() {
		// Cancelling the pending call keeps an early direct call from being followed by a second
		// run.
		if ( IsInvoking("delApperTxt") ) {
			CancelInvoke("delApperTxt");
		}
		Destroy(goApperTxt);
		goApperTxt = null;
	}
	/// <summary>
	/// 妖精削除メソッド
	/// </summary>
	public void delFairy() {
		// tapFairy creates the movie panel before it calls this, so after a tap the timer stays
		// off until delMoviePanel.
		if ( null == goMoviePanel && !gDM.bGalleryFlg ) {
			bTimeAddFlg = true;
		}

		if ( null!=goFairy ) {
			// 突入テキスト削除
			Destroy(goApperTxt);
			goApperTxt = null;

			// 妖精の声消去
			AudioManager.instance._SE_Stop(new string[]{
				"Fairy1",	// 妖精の声
			});
			AudioManager.instance._SE_Destroy(new string[]{
				"Fairy1",	// 妖精の声
			});

			AudioManager.instance._SE_Stop(new string[]{
				"Fairy2",	// 妖精の羽音
			});
			AudioManager.instance._SE_Destroy(new string[]{
				"Fairy2",	// 妖精の羽音
			});


			// 設定パネルが見えている場合、タップ状態の場合は、その場で削除
			iTweenPath.paths.Clear();
			// Removed at once in gallery mode, while the settings panel is open, or after a tap.
			// Otherwise the fairy flies to local position (500, -200).
			if ( gDM.bGalleryFlg || null!=gameManagerObj.goSettingPanel || bFairyTapFlg ) {
				bFairyTapFlg = false;
				Destroy(goFairy);
				goFairy = null;
				iTweenPath.paths.Clear();
			} else {
				// 移動完了後に削除
				// 距離計算
				Vector3 vRtDistance = goFairy.transform.TransformPoint(new Vector3(500, -200, 0));
				fDistance = Vector3.Distance(transform.position,vRtDistance);
				// 時間計算
				fDuration = fDistance * 0.8f;

				// とんでくる
				iTween.MoveTo(goFairy,iTween.Hash("x", 500, "y", -200, "time",fDuration, "easetype", "linear", "isLocal", true));

				// 消去
				Destroy(goFairy,fDuration*1.2f);
				// The field is cleared while the object still flies off, so Update's null check
				// lets the timer run again at once.
				goFairy = null;
			}
		}
		// A tap on a fairy already flying away leaves no fairy here to clear the flag with.
		bFairyTapFlg = false;
	}

	/// <summary>
	/// 妖精メッセージパネルを出すメソッド
	/// </summary>
	private void showFirstMsg() {
		// 会話欄削除
		if ( null != gameManagerObj.GCtalkingframemanager.goSerif ) {
			gameManagerObj.GCtalkingframemanager.goSerif.SetActive(false);
		}
		// 初回起動フラグを立てておく
		PlayerPrefs.SetInt("iFirstMovieFlg",1);
		PlayerPrefs.Save();

		goFairyMsg = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/FairyMsg",goUIPanel.transform);

		// The fairy prefab must carry an iTween component; disabling it freezes the fairy while
		// the message is shown.
		itFairy = goFairy.GetComponent<iTween>();
		itFairy.enabled = false;

		gameManagerObj.callOverlay(1100);
	}

	private void delFairyMsg() {
		Destroy(goFairyMsg);
		goFairyMsg = null;
		gameManagerObj.delOverlay();

		Resources.UnloadUnusedAssets();

		// Restores the fairy's motion and starts the leave countdown that callFairy skipped for
		// the first fairy.
		itFairy.enabled = true;
		Invoke("delFairy",gSEM.fFairyApperTime);
	}

	/// <summary>
	/// 妖精タップイベント
	/// </summary>
	private void tapFairy() {
		// Taps are ignored before the explanation has been shown, while a movie panel is open, or
		// after a tap already counted.
		if ( PlayerPrefs.GetInt("iFirstMovieFlg") == 0 || null != goMoviePanel || bFairyTapFlg ) {
			return;
		}
		
		// 会話欄削除
		if ( null != gameManagerObj.GCtalkingframemanager.goSerif ) {
			gameManagerObj.GCtalkingframemanager.goSerif.SetActive(false);
		}
		AudioManager.instance._SE_Play("ok",false);
		goMoviePanel = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/MoviePanel",goUIPanel.transform);
		boMoviePanel = goMoviePanel.transform.FindChild("BtnYes").gameObject.GetComponent<BoxCollider>();

		// The flag makes delFairy destroy the fairy at once, and delFairy clears the flag again.
		bFairyTapFlg = true;
		delFairy();
		showHideFeverBtn(false);
	}
	/// <summary>
	/// ぼか誘パネルのボタンのcolliderをオンオフ
	/// </summary>
	/// <param name="bOnOff">オンオフ</param>
	public void buttonColliderOnOff( bool bOnOff ) {
		// Without a panel there is no collider to switch.
		if ( null == goMoviePanel ) {
			return;
		}
		boMoviePanel.enabled = bOnOff;
	}

	/// <summary>
	/// Del the movie panel.<br />
	/// パネルを消すと時間が再始動する
	/// </summary>
	public void delMoviePanel() {
		// Undoes tapFairy: the fairy timer runs again, the fever buttons come back and the regular
		// BGM resumes.
		Destroy(goMoviePanel);
		goMoviePanel = null;

		Resources.UnloadUnusedAssets(); 

		bTimeAddFlg = true;
		showHideFeverBtn(true);

		AudioManager.instance._SE_Stop(new string[]{
			"clap02",	// 拍手
		});
		AudioManager.instance._SE_Destroy(new string[]{
			"clap02",	// 拍手
		});

		BtnActController.MsButtonFlg = true;
		gameManagerObj.bTapOKFlg = true;

		gameManagerObj.PlayBGM();
	}

	/// <summary>
	/// 追加メッセージ表示
	/// </summary>
	public void showAddMsg() {
		goAddMsg = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/AddMsg",goUIPanel.transform);
		// Removed on its own after 2.5 s; delAddMsg ends it sooner.
		Destroy(goAddMsg, 2.5f);
	}
	/// <summary>
	/// 追加メッセージの即時終了
	/// </summary>
	public void delAddMsg() {
		Destroy(goAddMsg);
		goAddMsg = null;

		Resources.UnloadUnusedAssets(); 
	}

	public void setSuperFeverBtn() {
		// Creates the button on the first call with uses left and afterwards only updates its
		// label. Example: 3 uses left creates a button showing "3". Starting a super fever lowers
		// the count to 2 and the label to "2".
		if ( null == goSuperFeverBtn && gDM.iSuperFeverNum > 0 ) {
			goSuperFeverBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/SuperFeverBtn",goUIPanel.transform);
			goSuperFeverTxt = goSuperFeverBtn.transform.FindChild("Text1").gameObject;
			uLbSuperFeverTxt = goSuperFeverTxt.GetComponent<UILabel>();
			uLbSuperFeverTxt.text = gDM.iSuperFeverNum.ToString();
		} else if ( gDM.iSuperFeverNum > 0 ) {
			uLbSuperFeverTxt.text = gDM.iSuperFeverNum.ToString();
		}
	}
	public void setFeverBtn() {
		// Same pattern as setSuperFeverBtn, using the normal fever count and prefab.
		if ( null == goFeverBtn && gDM.iFeverNum > 0 ) {
			goFeverBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/FeverBtn",goUIPanel.transform);
			goFeverTxt = goFeverBtn.transform.FindChild("Text1").gameObject;
			uLbFeverTxt = goFeverTxt.GetComponent<UILabel>();
			uLbFeverTxt.text = gDM.iFeverNum.ToString();
		} else if ( gDM.iFeverNum > 0 ) {
			uLbFeverTxt.text = gDM.iFeverNum.ToString();
		}
	}
	public void showHideFeverBtn( bool bShowFlg ) {
		// The null checks are needed because a button does not exist while its count is zero.
		if ( null != goSuperFeverBtn ) {
			goSuperFeverBtn.SetActive(bShowFlg);
		}
		if ( null != goFeverBtn ) {
			goFeverBtn.SetActive(bShowFlg);
		}
	}

	/// <summary>
	///  フィーバータイムのゲージを生成
	/// </summary>
	private void callGuage() {
		goGuage = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/TimeGuageText",goUIPanel.transform);
		// The prefab needs a child TimeGuage with a UISprite; Update writes to this sprite during
		// a fever.
		uisGuage = goGuage.transform.FindChild("TimeGuage").gameObject.GetComponent<UISprite>();
	}
	/// ゲージ削除
	private void delGuage() {
		Destroy(goGuage);
		goGuage = null;
	}


	/// <summary>
	/// フィーバータイム開始
	/// </summary>
	/// <param name="iTimeKind">フィーバータイムの種類、1=スーパーフィーバータイム、2=通常フィーバータイム</param>
	private void startFeverTime( int iTimeKind ) {
		// 発動中の為ボタン処理をしないようにする
		if ( bFeverTimeFlg || bSuperFeverTimeFlg || gDM.iTutorialEndFlg == 0 ) {
			// Blocks a second start while any fever is active, and any start before the tutorial
			// is done.
			return;
		}
		// 会話送りをオフにしておく
		gameManagerObj.bTapOKFlg = true;

		// スーパーフィーバータイムの場合のみUIの処理
		if ( iTimeKind==1 ) {
			// 声を起動
			gameManagerObj.GCtalkingframemanager.voiceFlgOn();
			gameManagerObj.GCtalkingframemanager.playVoice("System/FeverStart2",1f);


			// データ反映
			gDM.calucSuperFeverNum(-1);
			setSuperFeverBtn();	// ボタンを出現させつつ、残り回数減算
			bSuperFeverTimeFlg = true;
			// The multiplier goes on top of the current value: with a coefficient of 1 and
			// iSuperFeverTimeKeisu 3, taps count 3. endFeverTime sets a fixed value back instead
			// of dividing.
			gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iSuperFeverTimeKeisu;
			fFeverRmainTime = gSEM.fSuperFeverTime;

			// 残りゼロの場合、ボタンオブジェクトを消す
			if ( gDM.iSuperFeverNum <= 0 ) {
				Destroy(goSuperFeverBtn);
				goSuperFeverBtn = null;
				Resources.UnloadUnusedAssets();
			}


		// 通常フィーバータイムの場合処理
		} else if ( iTimeKind==2 ) {
			// 声を起動
			gameManagerObj.GCtalkingframemanager.voiceFlgOn();
			gameManagerObj.GCtalkingframemanager.playVoice("System/FeverStart1",1f);

			// データ反映
			gDM.calucFeverNum(-1);
			setFeverBtn();	// ボタンを出現させつつ、残り回数減算
			bFeverTimeFlg = true;
			// Same multiplication as in the super fever branch, using iFeverTimeKeisu.
			gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iFeverTimeKeisu;
			fFeverRmainTime = gSEM.fFeverTime;

			// 残りゼロの場合、ボタンオブジェクトを消す
			if ( gDM.iFeverNum <= 0 ) {
				Destroy(goFeverBtn);
				goFeverBtn = null;
				Resources.UnloadUnusedAssets();
			}
		}

		// 時間ゲージ作成
		callGuage();

		// 現在流れているBGM停止
		AudioManager.instance._BGM_StopALL( false );
		// All current BGM is stopped and destroyed before the fever track is set up and played.
		AudioManager.instance._BGM_DestroyALL( false );
		// 再生データ設定
		AudioManager.instance._BGM_SetData("fever", false, gameManagerObj.fBGMVolume, true);
		// 再生
		AudioManager.instance._BGM_Play("fever");

		// The fairy timer restarts from zero once endFeverTime runs.
		bTimeAddFlg = false;
		fCourseTime = 0f;

		// 経過時間減算起動
		bFeverTimeMinusFlg = true;

		// 枠追加
		callFeverWaku();

		// 妖精を削除する
		if ( null != goFairy ) {
			// The first fairy's explanation has not come up yet: it waits for the next fairy.
			CancelInvoke("showFirstMsg");
			// A delFairy call still pending may run later. With goFairy null it only sets
			// bTimeAddFlg, which Update ignores while a fever flag is set.
			Destroy(goFairy);
			goFairy = null;
			iTweenPath.paths.Clear();
			// 未使用アセット削除
			Resources.UnloadUnusedAssets(); 
		}

		// フィーバーボタン非表示
		showHideFeverBtn(false);
		// 設定ボタンを非表示につつ反応しないように
		gameManagerObj.goSettingBtn.SetActive(false);
	}

	/// <summary>
	/// フィーバータイム終了
	/// </summary>
	public void endFeverTime() {
		// BGMを停止する
		AudioManager.instance._BGM_StopALL( false );
		AudioManager.instance._BGM_DestroyALL( false );

		// BGMをセットする
		gameManagerObj.PlayBGM();

		// 効果の倍率を元に戻す
		gSEM.iTapKeisu = 1;
		// クリアが終わってたらクリア時の倍率
		if ( gDM.clearFlg==1 ) {
			// After a clear, the clear multiplier replaces the plain value of 1.
			gSEM.iTapKeisu = gSEM.iTapKeisuClear;
		}
		bFeverTimeFlg = false;
		// Both flags are cleared, so this ends either kind of fever.
		bSuperFeverTimeFlg = false;

		// 演出を消す
		delFeverWaku();

		// フィーバーボタン表示
		showHideFeverBtn(true);

		// ゲージを消す
		delGuage();
		// Stops Update's countdown; the gauge it wrote to was just destroyed.
		bFeverTimeMinusFlg = false;

		gameManagerObj.goSettingBtn.SetActive(true);

		bTimeAddFlg = true;	// 次に発動する時間計算を始める
	}

	/// <summary>
	/// フィーバーの時の枠を加えるメソッド
	/// </summary>
	private void callFeverWaku() {
		// 枠本体
		goWaku = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/Waku",goUIPanel.transform);
		// The Waku prefab must have Msg and Window children.
		goWakuMsg = goWaku.transform.FindChild("Msg").gameObject;
		goWakuWindow = goWaku.transform.FindChild("Window").gameObject;

		// Only a normal fever changes the message sprite; a super fever keeps the prefab's own
		// sprite.
		if ( bFeverTimeFlg ) {
			uisWakuMsg = goWakuMsg.GetComponent<UISprite>();
			uisWakuMsg.spriteName = "fever3";
		}
	}
	/// <summary>
	/// フィーバーの時の枠を削除するメソッド
	/// </summary>
	private void delFeverWaku() {
		Destroy(goWaku);
		goWaku = null;

		// Frees assets that are no longer referenced now that the frame is gone.
		Resources.UnloadUnusedAssets(); 
	}

	// ####################
	// FeverTimeStatus取得用
	// ####################
	/// <summary>
	/// スーパーフィーバータイムフラグ取得
	/// </summary>
	/// <returns><c>true</c>, if super fever time was ised, <c>false</c> otherwise.</returns>
	public bool isSuperFeverTime(){
		// Read-only view of the fever state for other components.
		return bSuperFeverTimeFlg;
	}
	/// <summary>
	/// フィーバータイムフラグ取得
	/// </summary>
	/// <returns><c>true</c>, if fever time was ised, <c>false</c> otherwise.</returns>
	public bool isFeverTime(){
		return bFeverTimeFlg;
	}
	// ####################
	// FeverTimeStatus取得用END
	// ####################
}
