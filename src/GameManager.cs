/*
 * Runs the main scene of a game in which a character is assembled part by part. Each tap on an
 * item capsule adds to that item's tap count and to a section total, and both are kept in
 * GameDataMng and PlayerPrefs. When the total reaches the section's endurance value, breakEffect
 * moves to the next section, installingParts draws a random new part, and a curtain and
 * illustration event plays. After that, newPartsProduction or skipEvent and then finishProduction
 * bring play back. Reaching the last section starts the ending chain: endingPlay, endingDollTalk,
 * endingProduction, endingFinish, then gallery saving and a reset. Many handlers are reached by
 * name through AppButtonManager.functionName strings, Invoke or string-based StartCoroutine, so
 * renaming a method breaks those links.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using MyLibrary;
using Random = UnityEngine.Random;

/// <summary>
/// Almost every field is [NonSerialized] and is filled at run time, mostly by instantiating prefabs
/// from Resources under goUIPanel. Only goUIPanel, goTapEffect, goAddMobNo, webViewURL, the blink
/// timings and the debug/test flags come from the Inspector.
/// </summary>
public class GameManager : MonoBehaviour
{
	/***********************************************************
	* GameObject
	***********************************************************/
	//UIパネル
	//(ゲームオブジェクト)
	public GameObject goUIPanel;

	//背景
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goBg;

	//カーテン左右
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goCurtainRight;
	/// <summary>
	/// Both curtain halves are created by callCurtain. They are moved with iTween by breakEffect,
	/// newPartsProduction and delPartsChangePanel, and destroyed once their tween ends or by
	/// skipEvent.
	/// </summary>
	[System.NonSerialized]
	public GameObject	goCurtainLeft;

	/***********************************************************
	* タップ制御
	***********************************************************/
	//タップ可能かどうかフラグ
	//(ブーリアン)
	[System.NonSerialized]
	public bool			bTapOKFlg = true;

	//タップチュートリアル用カウンター変数
	//(整数)
	[System.NonSerialized]
	public int			iTutorialStep = 1;
	/// <summary>
	/// With iTutorialStep starting at 1, tutorialStep adds one per qualifying tap. At 3 (End-2) the
	/// tap cursor appears, at 4 (End-1) it is swapped for the settings cursor, and at 5 the
	/// tutorial ends. That takes four steps, triggered when the total lands on 10, 20, 30 and 40.
	/// </summary>
	public int			iTutorialEnd = 5;
	/// <summary>
	/// When set, chkTutorialEnd and dataResetPrefs use gSEM.iItemEnduranceValueTest in place of the
	/// normal endurance tables.
	/// </summary>
	public bool			bTestFlg = false;

	//アイテムの耐久値
	//(整数型(配列))
	[System.NonSerialized]
	public int[]		iItemValue;

	/***********************************************************
	* 立ち絵
	***********************************************************/
	//立ち絵本体のGameObject
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goCharaStand;

	//立ち絵の当たり判定
	//(BoxCollider型)
	[System.NonSerialized]
	public BoxCollider		bcCharaStand;

	//ランダムの場合の分岐通知用
	public bool			bDebugFlg = false;

	/// <summary>
	/// The event illustration is created by breakEffect for the new section and hidden by
	/// callPartsChangePanel. It is destroyed by finishProduction, skipEvent or endingFinish.
	/// </summary>
	[System.NonSerialized]
	public GameObject			goIllust;

	//椅子
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goChair;

	//ミュージックボックス
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goMusicBox;

	/***********************************************************
	* パーツ差し替え確認ダイアログ
	***********************************************************/
	//パーツ作成OKボタンのGameObject
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goAnswerButton;

	//パーツ差し替え確認ポップアップのGameObject
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goPartsChangePanel;

	/***********************************************************
	* セリフフッター・ロード画面
	***********************************************************/
	//セリフ表示用フッター
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goSerifFotter, goSerifFotterBtn;

	//フッターボタン制御
	//(スクリプト型)
	[System.NonSerialized]
	public GameButtonManager	gbmSerifFotter;

	//フッターのダミー当たり判定
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goDummyCollider;

	//ロード画面
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goLoading, goLoadingMsg;

	/***********************************************************
	* キャラクターの各パーツ
	***********************************************************/
	//キャラクターのベースパーツ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject goHeadGroup, goChest, goBody, goThighs;

	//キャラクターのベースパーツ
	//(Sprite型)
	[System.NonSerialized]
	public UISprite uisChest, uisThighs;

	//髪の毛のパーツ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goHairGroup, goHairOption, goHairFrontWidget, goHairBuckWidget;

	//髪の毛のパーツ
	//(Sprite型)
	[System.NonSerialized]
	public UISprite uisHairFrontWidget, uisHairBuckWidget;

	//股下パーツ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goBottoms;

	//股下パーツ
	//(Sprite型)
	[System.NonSerialized]
	public UISprite uisBottoms;

	//上着パーツ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goTops, goTopsRight, goTopsLeft;

	//上着パーツ
	//(Sprite型)
	[System.NonSerialized]
	public UISprite uisTops;

	//アクセサリーパーツ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goAccessory1, goAccessory2, goAccessory3;

	/***********************************************************
	* 腕（振って見せる用）
	***********************************************************/
	//EDの枠
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goEDWaku;

	//汎用テキスト
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goCommonText;

	//汎用テキスト
	//(Label型)
	[System.NonSerialized]
	public UILabel				uilCommonText;

	//スキップボタンのGameObject
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goSkipEventBtn;

	//通常の腕制御
	[System.NonSerialized]
	public GameObject			goArmLeftWidget, goArmRightWidget;

	//袖用の腕制御
	[System.NonSerialized]
	public GameObject			goSodeLeft, goSodeLeftBack, goSodeRight, goSodeRightBack;

	//袖用の位置調整用ポジション
	//(Vector3型)
	[System.NonSerialized]
	public Vector3				goSodeLeftPos, goSodeLeftBackPos, goSodeRightPos, goSodeRightBackPos;

	//袖用の腕制御
	[System.NonSerialized]
	public UISprite				uisSodeLeft, uisArmLeft;
	[System.NonSerialized]
	public UISpriteAnimation	uisaSodeLeft;
	[System.NonSerialized]
	public UISprite				uisSodeRight, uisArmRight;
	[System.NonSerialized]
	public UISpriteAnimation	uisaSodeRight;
	/// <summary>
	/// Taken from the arm widgets in callMainChara, so these point at the current stand and change
	/// whenever the stand is rebuilt.
	/// </summary>
	[System.NonSerialized]
	public TweenRotation		trArmLeftWidget, trArmRightWidget;

	//EDの腕制御
	[System.NonSerialized]
	public GameObject			goArmED;

	/***********************************************************
	* 肩（アクセサリー用）
	***********************************************************/
	//ウィングを表示させた場合固定させる用
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goShoulerLeftWidget, goArmLock;

	/***********************************************************
	* 足（アクセサリー用）
	***********************************************************/
	//アクセサリーとして差し込むため
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goLegLeftWidget, goLegRightWidget;

	//足の制御用Sprite
	//(Sprite型)
	[System.NonSerialized]
	public UISprite				uisLegLeft, uisLegRight;

	//足の制御用アニメーション
	//(UISpriteAnimation型)
	[System.NonSerialized]
	public UISpriteAnimation	uisaLegLeft, uisaLegRight;

	/***********************************************************
	* ポジション保持
	***********************************************************/
	//キャラクターホームポジション
	//(Vector3型)
	[System.NonSerialized]
	public Vector3				v3HeadGroupPos, v3Body, v3LegLeftWidget, v3LegRightWidget;

	/***********************************************************
	* 顔
	***********************************************************/
	//顔全体
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goFace;

	//キャラクターベース顔情報
	//(Sprite型)
	[System.NonSerialized]
	public UISprite				uisFace;

	//まぶたパーツ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goMabuta, goMabuta2;

	//まぶたパーツ
	//(Sprite型)
	[System.NonSerialized]
	public UISprite				uisMabuta, uisMabuta2;

	//まぶたのアニメーション制御
	//(UISpriteAnimation型)
	[System.NonSerialized]
	public UISpriteAnimation	uisaMabuta;

	//口パーツ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goMouth, goMouth2;

	//口パーツ
	//(Sprite型)
	[System.NonSerialized]
	public UISprite				uisMouth, uisMouth2;

	//眉毛パーツ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goEyebrows, goEyebrows2;

	//眉毛パーツ
	//(Sprite型)
	[System.NonSerialized]
	public UISprite				uisEyebrows, uisEyebrows2;

	//瞳パーツ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goEyes;

	//瞳パーツ
	//(Sprite型)
	[System.NonSerialized]
	public UISprite		uisEyes;

	//汗パーツ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goSweat;

	//涙パーツ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goTear;

	//涙パーツ
	//(Sprite型)
	[System.NonSerialized]
	public UISprite		uisTear;

	/***********************************************************
	* 演出関連
	***********************************************************/
	//立ち絵にタップしていないか感知する用
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goDummyColliderFull;

	//白いパネル
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goWhite;

	//黒いパネル
	//(Sprite型)
	[System.NonSerialized]
	public UISprite		uisBlack;

	//黒いパネル
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goBlack;

	//背景
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goBgBefore;

	//Gyroスクリプト
	//(スクリプト型)
	[System.NonSerialized]
	public GyroControl	GyroComponent;

	/***********************************************************
	* 設定ボタン・アイテム制御
	***********************************************************/
	//設定ボタン
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goSettingBtn, goResetBtn, goClearResetBtn;

	//設定パネル
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goSettingPanel;

	//BGM設定ボタン
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goSoundSettingBtn;

	//BGM設定ボタン
	//(Sprite型)
	[System.NonSerialized]
	public UISprite		uisSoundSettingBtn;

	//Gyro機能設定ボタン
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject	goGyroSettingBtn;

	//Gyro機能設定ボタン
	//(Sprite型)
	[System.NonSerialized]
	public UISprite		uisGyroSettingBtn;

	//ブラウザ起動用のURL
	public string			webViewURL;

	//レビュー導線
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goReviewBtn;

	//レビュー導線
	//(Sprite型)
	[System.NonSerialized]
	public UISprite			uisReviewBtn;

	//レビュー導線
	//(BoxCollider型)
	[System.NonSerialized]
	public BoxCollider		bcReviewBtn;

	//Twitter導線
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goTwitterBtn;

	//Twitter導線
	//(Sprite型)
	[System.NonSerialized]
	public UISprite			uisTwitterBtn;

	//Twitter導線
	//(BoxCollider型)
	[System.NonSerialized]
	public BoxCollider		bcTwitterBtn;

	//LINE上で広める
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goLineBtn;

	//LINE上で広める
	//(Sprite型)
	[System.NonSerialized]
	public UISprite			uisLineBtn;

	//LINE上で広める
	//(BoxCollider型)
	[System.NonSerialized]
	public BoxCollider		bcLineBtn;

	//タイトル・ロゴ用ゲームオブジェクト
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goTitle, goLogo;

	//汎用ウィンドウ内のカーソル
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goCursor;

	//汎用ブラウザのCloseボタン
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goWebViewClose;

	//チュートリアルパネル・カーソル
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goTutorialPanel, goTutorialCursor;

	//チュートリアルパネル
	//(Sprite型)
	[System.NonSerialized]
	public UISprite			uisTutorialPanel;

	//Capsuleごとのタップカウンター用
	//(Label型)
	[System.NonSerialized]
	public UILabel			uilCounter0, uilCounter1, uilCounter2,uilCounter3, uilCounter4, uilCounter5;

	//Capsuleを納めているParentオブジェクト
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goItemParent;

	//Capsule本体用の配列GameObject
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject[]		goItem;

	//Capsule本体の初期位置
	//(ベクター3型)
	[System.NonSerialized]
	public Vector3[]		goItemPos;

	//一分子の配置位置
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject[,]	goItemChild;

	//一分子の配置位置
	//(ベクター3型)
	[System.NonSerialized]
	public Vector3[,]		goItemChildPos;

	//カウンター用の配列GameObject
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject[]		goCounter;

	//各アイテムの子の数
	//(整数型(配列))
	[System.NonSerialized]
	public int[]			iItemChildNum;

	//全体ゲージ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goTotalCounter;

	//全体ゲージ数値
	//(Label型)
	[System.NonSerialized]
	public UILabel				uilTotalCounter;

	//全体ゲージゲージ
	//(Sprite型)
	[System.NonSerialized]
	public UISprite				uisTotalCounterGuage, uisTotalCounterText;

	//各カウンター親オブジェクト
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goGuageParent;

	//カウンター本体配列
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject[]			goGuage;

	//ゲージ本体配列
	//(Sprite型)
	[System.NonSerialized]
	public UISprite[]			uisGuage;

	/***********************************************************
	* 演出用
	***********************************************************/
	//設定ボタンの表示回数
	//(整数型)
	[System.NonSerialized]
	public int					iSettingShowCnt;

	//アイテムに起こるエフェクト用
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goItemSholder;

	//アイテムが壊れるときに表示するエフェクト用
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goBreakEffect;

	//アイテムが壊れるときに表示するエフェクト用
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject			goBreakChain, goBreakFire;

	//キャラクターのボイス用
	//(オーディオソース)
	[System.NonSerialized]
	public AudioSource			asCharaVoice;

	//タップ時に表示するエフェクト用
	public GameObject			goTapEffect;

	//タップ割合
	//(小数型)
	private float	fTapPer;

	//ロードしたオブジェクト用
	//(ゲームオブジェクト型(配列))
	[System.NonSerialized]
	public GameObject[] LoadGameObject;

	/***********************************************************
	* エンディング用設定値
	***********************************************************/
	[System.NonSerialized]
	public bool			bMabatakiFlg		= false;
	/// <summary>
	/// Set while moveEyes is moving the pupils, and also forced true by breakEffect and endingPlay
	/// so that Update stops both blinking and eye movement.
	/// </summary>
	[System.NonSerialized]
	public bool			bEyesMoveFlg		= false;
	/// <summary>
	/// When true, itemTap skips its tap sound. itemTap clears it at the end of every tap.
	/// </summary>
	[System.NonSerialized]
	public bool			bGirlTapFlg			= false;
	[System.NonSerialized]
	public bool			bAutoFlg			= false;
	/// <summary>
	/// True from the start of breakEffect until finishProduction or dataResetPrefs. While set,
	/// breakEffect cannot start again, girlTap and callSetting do nothing, and callParts leaves the
	/// eyes disabled.
	/// </summary>
	[System.NonSerialized]
	public bool			bEffectFlg			= false;
	[System.NonSerialized]
	public bool			bGirlMoveFlg		= false;
	[System.NonSerialized]
	public bool			bArmAnimeFlg		= false;
	/// <summary>
	/// endingPlay returns at once while this is true. endingFinish takes its gallery shortcut only
	/// while it is false, and callResetButton clears it.
	/// </summary>
	[System.NonSerialized]
	public bool			bEDBranchFlg		= false;
	/// <summary>
	/// Makes endingProduction run only once per ending. callGallery also reads it to decide whether
	/// to show the save prompt. saveGallery, callResetButton and allResetPrefs clear it.
	/// </summary>
	[System.NonSerialized]
	public bool			bEDProductionFlg	= false;

	//エンディングタイプ
	//(整数型)
	[System.NonSerialized]
	public int				iEndingType;

	//EDのオブジェクト
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goED;

	//EDの白演出
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goEDWhite;

	//「おめでとうございます」メッセージ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goClearMsg;

	//ギャラリーコンテンツ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goMask, goEDLogo, goEDGalleryButton, goSNSBtn, goPosting, goNonSaveBtn;

	//ヒントメッセージ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goHint;

	//ギャラリー
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goGallery;

	//ギャラリーメッセージ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goGalleryMsg;

	//真エンド開放
	//(ブーリアン型)
	[System.NonSerialized]
	public bool				bTrueEDApFlg			= false;


	/***********************************************************
	* 時間
	***********************************************************/
	//現時点の時間を保持しておく
	//(整数型)
	[System.NonSerialized]
	public int				nowHour					= 0;

	/***********************************************************
	* スクリプト
	***********************************************************/
	//ゲームステータス管理スクリプト
	//(スクリプト型)
	[System.NonSerialized]
	public GameStatusMng	gSTM;

	//保存データ管理スクリプト
	//(スクリプト型)
	[System.NonSerialized]
	public GameDataMng		gDM;

	//設定管理スクリプト
	//(スクリプト型)
	[System.NonSerialized]
	public GameSettingMng	gSEM;

	//フィーバータイム用のスクリプト
	//(スクリプト型)
	[System.NonSerialized]
	public FeverTimeManager	FTM;

	//CharaManagerのスクリプト
	//(スクリプト型)
	[System.NonSerialized]
	public CharaManager		CM;

	//会話フレーム管理スクリプト
	//(スクリプト型)
	[System.NonSerialized]
	public TalkingFrameManager	GCtalkingframemanager;

	//--------------------
	[System.NonSerialized]
	public GameObject goBlackImg;
	/// <summary>
	/// Only turns the eyelid animation on. Unlike WaitForIt it never stops or rewinds it.
	/// </summary>
	void Blink()
	{
		uisaMabuta.enabled = true;
	}

	/// <summary>
	/// Blink cycle started by Update with uisaMabuta. It clears bMabatakiFlg so Update stops
	/// counting, waits 9–10 seconds, plays the eyelid animation for fClearBlinkTime seconds,
	/// rewinds it, then sets bMabatakiFlg again so Update can schedule the next cycle.
	/// </summary>
	IEnumerator WaitForIt(UISpriteAnimation uisaTarget)
	{
		if(!uisaTarget)yield break;
		bMabatakiFlg = false;
		fBlinkTime = 0.0f;
		uisaTarget.enabled = false;
		uisaTarget.ResetToBeginning();
		yield return new WaitForSeconds(Random.Range(9.0f, 10.0f));
		// The target is checked again after the wait because the stand, and so its animation
		// component, can be destroyed and rebuilt meanwhile. Unity's bool conversion is false for
		// destroyed objects.
		if(!uisaTarget)yield break;
		uisaTarget.enabled = true;
		// With the default fClearBlinkTime of 1.0, the eyelid animation plays for one second
		// before it is stopped.
		yield return new WaitForSeconds(fClearBlinkTime);
		uisaTarget.enabled = false;
		uisaTarget.ResetToBeginning();
		bMabatakiFlg = true;
	}

	/**
	 * フレーム毎の処理
	 */
	void Update ()
	{
		// Counts time only while blinking is armed and the pupils are still. Once fBlinkTime
		// passes fBlinkWaitTime (4 s by default), the timer resets and either an eye movement or a
		// blink cycle starts.
		if(bMabatakiFlg && !bEyesMoveFlg)
		{
			fBlinkTime += Time.deltaTime;
			if(fBlinkWaitTime < fBlinkTime)
			{
				fBlinkTime = 0.0f;
				// The integer Random.Range(1,5) returns 1–4, so "< 2" is a 1-in-4 chance of moving
				// the eyes. Before the skin change (iSkinChangeFlg 0) the eyes always move and the
				// stand never blinks.
				if(Random.Range(1,5) < 2 || PlayerPrefs.GetInt("iSkinChangeFlg",0) == 0)
				{
					StartCoroutine("moveEyes");
				}else
				{
					// The eyelid animation's sprite prefix depends on the stored personality.
					// Values other than the two listed enum members use the "face_mabuta3" frames.
					switch(gDM.iPersonality)
					{
						case (int)EnumList.PersonaEnum.NoWara:
							uisaMabuta.namePrefix = "face_mabuta1";
							break;
						case (int)EnumList.PersonaEnum.Exusive:
							uisaMabuta.namePrefix = "face_mabuta5";
							break;
						default:
							uisaMabuta.namePrefix = "face_mabuta3";
							break;
					}
					// Started by name so that resetMabataki, itemTap, breakEffect and endingPlay
					// can stop it with StopCoroutine("WaitForIt").
					StartCoroutine("WaitForIt",uisaMabuta);
				}
			}
		}
	}

	/// <summary>
	/// Moves the pupils by a random offset of up to ±4.5 x and ±2.5 y local units over 0.5 s,
	/// holds, then tweens them back to local (0,0) and frees the flag 0.8 s later, about 2 s in
	/// all. Returning to zero assumes the pupils' home is the origin, which callParts sets.
	/// </summary>
	IEnumerator moveEyes()
	{
		// Makes overlapping starts from Update do nothing while a movement is already running.
		if(bEyesMoveFlg)yield break;
		bEyesMoveFlg = true;
		float moveValueX = Random.Range(-4.5f,4.5f);
		float moveValueY = Random.Range(-2.5f,2.5f);
		iTween.MoveTo(goEyes,iTween.Hash("x",goEyes.transform.localPosition.x + moveValueX,"y",goEyes.transform.localPosition.y + moveValueY,"time",0.5f,"easetype","linear","isLocal",true));
		yield return new WaitForSeconds(1.2f);
		iTween.MoveTo(goEyes,iTween.Hash("x",0,"y",0,"time",0.5f,"easetype","linear","isLocal",true));
		yield return new WaitForSeconds(0.8f);
		bEyesMoveFlg = false;
	}

	/// <summary>
	/// Stops the blink cycle and any eye movement. Blinking stays off until something sets
	/// bMabatakiFlg true again, as Start, finishProduction and dataResetPrefs do.
	/// </summary>
	void resetMabataki()
	{
		bMabatakiFlg = false;
		uisaMabuta.enabled = false;
		uisaMabuta.ResetToBeginning();
		fBlinkTime = 0.0f;
		// StopCoroutine by string only stops coroutines started by string, which is how Update
		// starts both of these.
		StopCoroutine("WaitForIt");
		StopCoroutine("moveEyes");
	}

	/// <summary>
	/// Seconds since the last blink or eye-move decision. Each item tap resets it, which delays the
	/// next idle action.
	/// </summary>
	[System.NonSerialized]
	public float fBlinkTime;

	/// <summary>
	/// Length of the eyelid animation inside WaitForIt, set in the Inspector.
	/// </summary>
	public float fClearBlinkTime = 1.0f;

	/// <summary>
	/// Idle seconds Update waits before choosing between eye movement and a blink.
	/// </summary>
	public float fBlinkWaitTime = 4.0f;

	/// <summary>
	/// Volume passed to every _BGM_SetData call in this class, including the section BGMs, BGM4 and
	/// the ending tracks.
	/// </summary>
	[System.NonSerialized]
	public float			fBGMVolume		= 0.4f;

	//背景・BGM・ボイス・CSV名
	//(文字型)
	private string bgObjName			= string.Empty;
	/// <summary>
	/// bgObjName starts empty, so the first callBgAndBGM always takes one of its branches and sets
	/// both names together.
	/// </summary>
	private string bgmName				= string.Empty;
	private string voiceName			= string.Empty;
	/// <summary>
	/// Set by installingParts or changePartsExec to the event text file of the new part.
	/// newPartsProduction and skipEvent load it, so one of those must run first.
	/// </summary>
	private string LoadCsvName			= string.Empty;
	/// <summary>
	/// Built in endingPlay as "END" plus the ending type, and read by endingFinish to fade that
	/// track out.
	/// </summary>
	private string EDBGMName			= string.Empty;

	/// <summary>
	/// Each call instantiates a fresh stand and re-reads every cached part reference from it, so
	/// callers such as callParts(2), saveGallery and delGallery destroy the old stand first. The
	/// skin prefab is used once part slot 2 is set. It alone provides the tops, bottoms, hair,
	/// tear, sweat, ED arm and second face set. Home positions for the head, body and legs are
	/// recorded here.
	/// </summary>
	public void callMainChara()
	{
		// The chair is created only once and survives stand rebuilds.
		if(!goChair)
		{
			goChair = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Chair", goUIPanel.transform);
		}

		// スキン決定していたら
		if(gDM.iPartsNo[2] >= 1)
		{
			// goBottoms, uisBottoms, goTops, uisTops and goHairGroup are assigned only in this
			// branch, and callParts for slots 3–5 reads them.
			goCharaStand = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/CharaStandSkin", goUIPanel.transform);
			goBottoms = goCharaStand.transform.FindChild("LegGroup/Bottoms").gameObject;
			uisBottoms = goBottoms.GetComponent<UISprite>();
			goTops = goCharaStand.transform.FindChild("Body-NoAnimation/Chest/Tops").gameObject;
			uisTops = goTops.GetComponent<UISprite>();
			goHairGroup = goCharaStand.transform.FindChild("Body-NoAnimation/HeadGroup/HairGroup").gameObject;
			// The hair group starts shown when a hair part is already stored, such as after a
			// relaunch.
			if(gDM.iPartsNo[3] >= 1)
			{
				goHairGroup.SetActive(true);
			}
		}else
		{
			goCharaStand = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/CharaStand", goUIPanel.transform);
		}
		// This collider is turned off during events (breakEffect, skin install) and back on in
		// finishProduction and skipEvent.
		bcCharaStand = goCharaStand.GetComponent<BoxCollider>();
		CM = goCharaStand.GetComponent<CharaManager>();

		//-----------------以下　共通-----------------
		goLegLeftWidget = goCharaStand.transform.FindChild("LegGroup/LegLeftWidget").gameObject;
		// Leg widget home positions are stored as they are when the stand is built.
		v3LegLeftWidget = goLegLeftWidget.transform.localPosition;
		uisLegLeft = goLegLeftWidget.transform.FindChild("LegLeft").gameObject.GetComponent<UISprite>();
		uisaLegLeft = goLegLeftWidget.transform.FindChild("LegLeft").gameObject.GetComponent<UISpriteAnimation>();
		goLegRightWidget = goCharaStand.transform.FindChild("LegGroup/LegRightWidget").gameObject;
		v3LegRightWidget = goLegRightWidget.transform.localPosition;
		uisLegRight = goLegRightWidget.transform.FindChild("LegRight").gameObject.GetComponent<UISprite>();
		uisaLegRight = goLegRightWidget.transform.FindChild("LegRight").gameObject.GetComponent<UISpriteAnimation>();

		goChest = goCharaStand.transform.FindChild("Body-NoAnimation/Chest").gameObject;
		uisChest = goChest.GetComponent<UISprite>();
		goThighs = goCharaStand.transform.FindChild("LegGroup/Thighs").gameObject;
		uisThighs = goThighs.GetComponent<UISprite>();

		goFace = goCharaStand.transform.FindChild("Body-NoAnimation/HeadGroup/FaceGroup").gameObject;
		uisFace = goFace.transform.FindChild("Face").gameObject.GetComponent<UISprite>();

		goMabuta = goFace.transform.FindChild("Mabuta").gameObject;
		uisMabuta = goMabuta.GetComponent<UISprite>();
		uisaMabuta = goMabuta.GetComponent<UISpriteAnimation>();
		goMouth = goFace.transform.FindChild("Mouth").gameObject;
		uisMouth = goMouth.gameObject.GetComponent<UISprite>();
		goEyebrows = goFace.transform.FindChild("Eyebrows").gameObject;
		uisEyebrows = goEyebrows.GetComponent<UISprite>();


		goEyes = goFace.transform.FindChild("Eyes").gameObject;
		uisEyes = goEyes.GetComponent<UISprite>();
		// Tear, sweat, the ED arm and the second face set exist only on the skin prefab, so they
		// are looked up only here.
		if(gDM.iPartsNo[2] >= 1)
		{
			// スキンだった時に表示
			goTear = goFace.transform.FindChild("Tear").gameObject;
			uisTear = goTear.GetComponent<UISprite>();
			goSweat = goFace.transform.FindChild("Sweat").gameObject;

			goArmED = goCharaStand.transform.FindChild("Body-NoAnimation/ArmED").gameObject;

			//　変更位置
			uisEyes.spriteName = "face_eye" + gDM.iPartsNo[1].ToString();

			// スキンだった時はこの顔を表示
			goMabuta2 = goFace.transform.FindChild("Mabuta2").gameObject;
			uisMabuta2 = goMabuta2.GetComponent<UISprite>();
			goMouth2 = goFace.transform.FindChild("Mouth2").gameObject;
			uisMouth2 = goMouth2.GetComponent<UISprite>();
			goEyebrows2 = goFace.transform.FindChild("Eyebrows2").gameObject;
			uisEyebrows2 = goEyebrows2.GetComponent<UISprite>();
		}

		goHeadGroup = goCharaStand.transform.FindChild("Body-NoAnimation/HeadGroup").gameObject;
		// Head group and body home positions are recorded for later restoring.
		v3HeadGroupPos = goHeadGroup.transform.localPosition;

		goBody = goCharaStand.transform.FindChild("Body-NoAnimation").gameObject;
		v3Body = goBody.transform.localPosition;

		// Each arm widget's TweenRotation and inner sprite are cached. accessories 9 and 10 are
		// parented to the left arm widget.
		goArmLeftWidget = goCharaStand.transform.FindChild("Body-NoAnimation/ArmLeftWidget").gameObject;
		trArmLeftWidget = goArmLeftWidget.GetComponent<TweenRotation>();
		uisArmLeft = goArmLeftWidget.transform.FindChild("ArmLeft").gameObject.GetComponent<UISprite>();

		goArmRightWidget = goCharaStand.transform.FindChild("Body-NoAnimation/ArmRightWidget").gameObject;
		trArmRightWidget = goArmRightWidget.GetComponent<TweenRotation>();
		uisArmRight = goArmRightWidget.transform.FindChild("ArmRight").gameObject.GetComponent<UISprite>();
	}

	//ポジションカメラ
	//(ゲームオブジェクト)
	[System.NonSerialized]
	public GameObject		goPosCamera;

	/**
	 * ポジションカメラ配置関数
	 **/
	void callPosCamera()
	{
		// The camera button is instantiated on the first call and only reactivated afterwards.
		if(!goPosCamera)
		{
			goPosCamera = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Camera", goUIPanel.transform);
		}else
		{
			goPosCamera.SetActive(true);
		}
		// The Notice child is hidden when chkTweetDate says today's share bonus has already been
		// used.
		if(!chkTweetDate())
		{
			goPosCamera.transform.FindChild("Notice").gameObject.SetActive(false);
		}
		// The hint message shows only early in a first playthrough: section below 3, not yet
		// cleared, and no tweet time stored.
		if(gDM.iNowSection < 3 && gDM.clearFlg == 0 && PlayerPrefs.GetString("sTweetTime").Length == 0)
		{
			goPosCamera.transform.FindChild("Msg").gameObject.SetActive(true);
		}else
		{
			goPosCamera.transform.FindChild("Msg").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Both halves are instantiated fresh on each call and the fields are overwritten. Callers set
	/// their positions and tweens.
	/// </summary>
	public void callCurtain()
	{
		goCurtainRight	= MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/CurtainRight", goUIPanel.transform);
		goCurtainLeft	= MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/CurtainLeft", goUIPanel.transform);
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	void Awake ()
	{
		/***********************************************************
		* スクリプト設定
		***********************************************************/
		gSTM = this.gameObject.GetComponent<GameStatusMng>();
		// All sibling managers are taken from this GameObject. Most methods here use gDM, gSEM and
		// FTM without checks, so those components must be present.
		gDM = this.gameObject.GetComponent<GameDataMng>();
		gSEM = this.gameObject.GetComponent<GameSettingMng>();
		FTM = this.gameObject.GetComponent<FeverTimeManager>();
		GCtalkingframemanager = this.gameObject.GetComponent<TalkingFrameManager>();

		// If the opening has not been seen, this scene is replaced. The arrays are then never
		// allocated, so the component is turned off and its Start and Update don't run.
		if(PlayerPrefs.GetInt("iOPShowFlg",0) == 0)
		{
			// まだオープニングを見ていなかったらOP表示
			Application.LoadLevel("OpenningScene");
			enabled = false;
		}else
		{

			// A stored 0 is reset to 1 here. Start therefore sees 1 afterwards and plays the
			// title, and OnDestroy also writes 1.
			if(PlayerPrefs.GetInt("iTitleShowFlg",1) == 0)
			{
				// 戻ってきた時に、セーブ。マジック対策
				PlayerPrefs.SetInt("iTitleShowFlg",1);
				PlayerPrefs.Save();
			}
			/***********************************************************
			* ゲームオブジェクト
			***********************************************************/
			goItem			= new GameObject[gSEM.iMaxItemNum + 1];
			goItemPos		= new Vector3[gSEM.iMaxItemNum + 1];
			goCounter		= new GameObject[gSEM.iMaxItemNum + 1];
			goGuage			= new GameObject[gSEM.iMaxItemNum + 1];
			uisGuage		= new UISprite[gSEM.iMaxItemNum + 1];
			iItemChildNum	= new int[gSEM.iMaxItemNum];
			goItemChild		= new GameObject[gSEM.iMaxItemNum + 1, gSEM.iMaxItemChildNum + 1];
			goItemChildPos	= new Vector3[gSEM.iMaxItemNum + 1, gSEM.iMaxItemChildNum + 1];
			iItemValue		= new int[gSEM.iMaxItemNum + 1];

			// Buttons stay disabled until chkTutorialEnd has built the UI and sets the flag back
			// to true.
			BtnActController.MsButtonFlg = false;
		}
	}

	//AMRU
	GameObject goAMRU;
	AdfurikunMovieRewardUtility aur;

	/**
	 * 初回表示時にゲーム内容を表示させる
	 **/
	// Use this for initialization
	public void Start ()
	{
		// Shows the banner ad as the scene starts.
		AdsManager.instance.ctrlShowBanner(1, true);
		//「動画視聴」ボタン
		goAMRU = goUIPanel.transform.FindChild("AdfurikunMovieRewardUtility").gameObject;
		goAMRU.SetActive(true);
		aur = goAMRU.GetComponent<AdfurikunMovieRewardUtility>();

		Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^"+aur+"^^^^^^^^^^^^^^^^^^^^^^^");
		aur.setMovieRewardSrcObject (this.gameObject);
		// The debug reset button, whose handler is allResetPrefs, exists only when bDebugFlg is
		// set.
		if(bDebugFlg)
		{
			goResetBtn = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/BtnResetWigdet", goUIPanel.transform);
		}

		GCtalkingframemanager = GetComponent<TalkingFrameManager>();

		// The title coroutine runs alongside the rest of Start. Its later steps assume Start has
		// finished building the stand.
		if(PlayerPrefs.GetInt("iTitleShowFlg",1) == 1)
		{
			StartCoroutine("callTitle");
		}

		// Must run before callItems can work, since it sets iItemValue. It also builds the
		// tutorial panel or camera, the settings button and the item capsules.
		chkTutorialEnd();

		// The stand must exist before faceDefault and callParts below, which modify its parts.
		callMainChara();

		//------------------------------マジック対策---------------------
		if(PlayerPrefs.GetInt("iSkinChangeFlg",0) == 1)
		{
			GCtalkingframemanager.faceDefault();
		}
		// Re-applies the stored parts for slots 1 to iSectionNum-1. Each callParts branch shows
		// its part only once the section has been reached. Slot 2 with a skin rebuilds the stand,
		// so later slots attach to the new one.
		for(int i = 1; i < gSEM.iSectionNum; i++)
		{
			callParts(i);
		}
		// Once the game has been cleared, each tap adds the clear-time coefficient.
		if(gDM.clearFlg == 1)
		{
			gSEM.iTapKeisu = gSEM.iTapKeisuClear;
		}
		// Chooses the background and BGM for the current hour.
		callBgAndBGM();
		//------------------------------マジック対策---------------------
		
		if(PlayerPrefs.GetInt("EndingPlay") == 1)
		{
			// Ending mode, set when the last section was reached before the app closed. The idle
			// animation stops, the settings button is removed, and iGameFlg becomes 0, which makes
			// endingPlay delay the doll talk. endingPlay itself is started from callTitle.
			CM.StopAnimation();
			Destroy(goSettingBtn);
			goSettingBtn = null;
			PlayerPrefs.SetInt("iGameFlg",0);
		}else
		{
			// Normal play: fever buttons, idle animation and blinking are started, and iGameFlg 1
			// marks the ongoing game.
			FTM.setSuperFeverBtn();
			FTM.setFeverBtn();
			StartCoroutine("defaultAnimationStart");
			//まばたき初期化
			bMabatakiFlg = true;
			PlayerPrefs.SetInt("iGameFlg",1);
		}
	}

	//オーバーレイ
	[System.NonSerialized]
	public GameObject goOverlay;
	UISprite uisOverlay;

	/// <summary>
	/// Creates a new overlay each call and overwrites goOverlay, so callers call delOverlay first
	/// when replacing one (callWebView does). Depth 10 keeps the prefab depth; other values
	/// override it: 600 for settings, 1200 for the gallery, 6000 for the web view.
	/// </summary>
	public void callOverlay(int iDepth = 10)
	{
		goOverlay = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/ReadOverlay", goUIPanel.transform);
		if(iDepth != 10)
		{
			uisOverlay = goOverlay.GetComponent<UISprite>();
			uisOverlay.depth = iDepth;
		}
	}

	public void delOverlay()
	{
		Destroy(goOverlay);
		goOverlay = null;
	}

	/**
	 * 潰していく背景や、BGMを制御する
	 **/
	public void callBgAndBGM(bool bBgmChangeFlg = false)
	{
		// Uses the device's local hour. 6–16 selects Bg1/BGM1, 17–18 Bg2/BGM2, and 19–23 or 0–5
		// Bg3/BGM3. At 18:30 the hour is 18, so Bg2 is chosen.
		nowHour = System.DateTime.Now.Hour;

		// Each branch fires only when the background differs from the one shown, so a repeat call
		// in the same period leaves this false.
		bool bChangeObj = false;
		//--- 潰していく背景 ---
		if(nowHour >= 6 && nowHour < 17 && bgObjName != "Bg1")
		{
			bgObjName = "Bg1";
			bgmName = "BGM1";
			bChangeObj = true;
		}else if(nowHour >= 17 && nowHour < 19 && bgObjName != "Bg2")
		{
			bgObjName = "Bg2";
			bgmName = "BGM2";
			bChangeObj = true;
		}else if(nowHour >= 19 || nowHour < 6)
		{
			if(bgObjName != "Bg3")
			{
				bgObjName = "Bg3";
				bgmName = "BGM3";
				bChangeObj = true;
			}
		}

		//背景が時間経過で変わった場合にBGM切替える
		if(bChangeObj)
		{
			// A new period destroys the old background, forcing a new one below, and forces the
			// BGM restart.
			Destroy(goBg);
			goBg = null;
			bBgmChangeFlg =true;
		}

		//--- 潰していく背景 ---
		if(bBgmChangeFlg)
		{
			// BGM追加
			AudioManager.instance._BGM_StopALL(false);
			// Clears all BGM before starting the new track. finishProduction, delGallery and
			// dataResetPrefs pass true to restart even without a period change, replacing BGM4 or
			// ending tracks.
			AudioManager.instance._BGM_DestroyALL(false);
			AudioManager.instance._BGM_SetData(bgmName, false, fBGMVolume, true);
			AudioManager.instance._BGM_Play(bgmName);
		}

		if(!goBg)
		{
			// For a cross-fade, the previously saved background is spawned at depth 2 with its
			// TweenAlpha enabled and destroyed after 15.5 s. The field is cleared at once, so only
			// the timed Destroy removes it.
			if(gDM.sBgName != bgObjName && gDM.sBgName != string.Empty)
			{
				goBgBefore = MyMethod._ObjectInstanceStartRetrun("Prefabs/"+gDM.sBgName, goUIPanel.transform);
				UISprite uisBgBefore = goBgBefore.GetComponent<UISprite>();
				uisBgBefore.depth = 2;
				TweenAlpha taBg = goBgBefore.GetComponent<TweenAlpha>();
				taBg.enabled = true;
				Destroy(goBgBefore,15.5f);
				goBgBefore = null;
			}
			// The new background's GyroControl is what GyroOnOff toggles. Its name is saved so the
			// next launch can fade from it.
			goBg = MyMethod._ObjectInstanceStartRetrun("Prefabs/"+bgObjName, goUIPanel.transform);
			GyroComponent = goBg.GetComponent<GyroControl>();
			PlayerPrefs.SetString("sBgName",bgObjName);
			gDM.sBgName = bgObjName;
		}else
		{
			// Same period: the existing background is only reactivated.
			goBg.SetActive(true);
		}
	}

	/**
	 * BGM再生
	 **/
	public void PlayBGM()
	{
		// Picks the BGM by the same hours without touching the background. Each branch also
		// requires bgObjName to differ. At 10:00 with "Bg1" shown, no branch is taken and bgmName
		// keeps the value callBgAndBGM set. Used by soundOnOff.
		nowHour = System.DateTime.Now.Hour;

		//--- 潰していく背景 ---
		if(nowHour >= 6 && nowHour < 17 && bgObjName != "Bg1")
		{
			bgmName = "BGM1";
		}else if(nowHour >= 17 && nowHour < 19 && bgObjName != "Bg2")
		{
			bgmName = "BGM2";
		}else if(nowHour >= 19 || nowHour < 6)
		{
			if(bgObjName != "Bg3")
			{
				bgmName = "BGM3";
			}
		}

		// BGM追加3
		AudioManager.instance._BGM_StopALL(false);
		AudioManager.instance._BGM_DestroyALL(false);
		AudioManager.instance._BGM_SetData(bgmName, false, fBGMVolume, true);
		AudioManager.instance._BGM_Play(bgmName);
	}

	/**
	 * Title再生
	 **/
	IEnumerator callTitle()
	{
		//グリッドを含んだゲームオブジェクト
		goDummyColliderFull = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/dummyColliderFull", goUIPanel.transform);

		// The full-screen dummy collider goes up first so taps are caught while the title and logo
		// are on screen.
		goTitle = MyMethod._ObjectInstanceStartRetrun("Prefabs/Title/Title", goUIPanel.transform);

		goLogo = MyMethod._ObjectInstanceStartRetrun("Prefabs/Title/Logo", goUIPanel.transform);

		//ロゴを揺らしながら小刻みにアニメーション
		iTween.ShakePosition(goLogo, iTween.Hash("y",0.1f,"time",0.5f,"easeType","linear","delay",0.3f));
		// The logo shake starts after a 0.3 s delay; the title voice follows at 1 s.
		yield return new WaitForSeconds(1.0f);

		//ドールが登場してボイスを再生
		AudioManager.instance._SE_StopALL(false);
		AudioManager.instance._SE_DestroyALL(false);
		GCtalkingframemanager.playVoice("System/Title",0.0f);

		yield return new WaitForSeconds(2.5f);
		// Title and logo fade out over 1.5 s before being destroyed.
		TweenAlpha.Begin(goTitle,1.5f,0.0f);
		TweenAlpha.Begin(goLogo,1.5f,0.0f);
		// In ending mode the ending starts while the title is still fading.
		if(PlayerPrefs.GetInt("EndingPlay") == 1)
		{
			endingPlay();
		}
		yield return new WaitForSeconds(1.5f);

		Destroy(goTitle);
		Destroy(goLogo);
		goTitle = null;
		goLogo = null;

		Destroy(goDummyColliderFull);
		goDummyColliderFull = null;

		Resources.UnloadUnusedAssets();
		yield return new WaitForSeconds(1.5f);

		//ゲーム内容を表示させる
		if(gDM.iTutorialEndFlg == 1)
		{
			// Year, then zero-padded month and day. The 7th of March gives the year followed by
			// "0307", so the strings compare as whole days.
			string thisDay = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString("00") + System.DateTime.Now.Day.ToString("00");

			// Stores the first day the game was played on today. Only done once the tutorial is
			// finished.
			if(PlayerPrefs.GetString("gameStart",string.Empty) != thisDay)
			{
				// ログインを今日行っていなかったら
				PlayerPrefs.SetString("gameStart", thisDay);
				PlayerPrefs.Save();
			}
			if(PlayerPrefs.GetInt("EndingPlay") == 0)
			{
				// The fever timer is resumed here only outside ending mode.
				FTM.bTimeAddFlg = true;
			}
		}
	}

	IEnumerator defaultAnimationStart()
	{
		// Waits 1 s. Before eyes are installed (part slot 1 below 1) it waits another second and
		// plays the face animation; otherwise it plays the body animation. Started by name from
		// many places to return to idle.
		yield return new WaitForSeconds(1.0f);
		if(gDM.iPartsNo[1] < 1)
		{
			yield return new WaitForSeconds(1.0f);
			CM.changeAnimationName("CharaStand@Face");
		}else
		{
			CM.changeAnimationName("CharaStand@Body");
		}
		CM.playAnimation();
	}

	/**
	 * チュートリアルが終わっているか終わってないか判定
	 **/
	void chkTutorialEnd()
	{
		// Chooses the endurance table: test values, the second-round table once cleared, or the
		// first-round table. Arrays are reference types, so iItemValue then refers to gSEM's array
		// itself.
		if(bTestFlg)
		{
			iItemValue		= gSEM.iItemEnduranceValueTest;
		}else
		{
			if(gDM.clearFlg == 1)
			{
				iItemValue		= gSEM.iItemEnduranceValueSecond;
			}else
			{
				iItemValue		= gSEM.iItemEnduranceValue;
			}
		}

		// チュートリアルが終わっていなかったら
		if(gDM.iTutorialEndFlg == 0)
		{
			// The tutorial panel exists only until tutorialStep ends the tutorial. Otherwise the
			// camera button is placed, except in ending mode.
			goTutorialPanel = Instantiate(Resources.Load("Prefabs/GameSecne/Tutorial/TutorialPanel")) as GameObject;
			uisTutorialPanel = goTutorialPanel.GetComponent<UISprite>();
			MyMethod.setParrent(ref goTutorialPanel,ref goUIPanel,Vector3.one, goTutorialPanel.transform.localPosition);
		}else
		{
			// カメラ
			if(PlayerPrefs.GetInt("EndingPlay") == 0)
			{
				callPosCamera ();
			}
		}

		// 設定ボタン
		goSettingBtn = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/BtnSettingWigdet", goUIPanel.transform);

		// アイテム表示
		callItems();

		// Re-enables buttons that Awake disabled.
		BtnActController.MsButtonFlg = true;
	}

	/**
	 * カウンターとカウンターゲージの画面表示
	 **/
	public void callItems()
	{
		// Nothing is built once the section count has reached the final section, where the ending
		// runs instead.
		if(gDM.iNowSection >= gSEM.iSectionNum)return;

		if(!goTotalCounter)
		{
			//全体ゲージ表示
			goTotalCounter			= MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Counter/TotalCounter", goUIPanel.transform);
			// The total counter's label, gauge and caption sprites are cached once and used by
			// changeCounterLabel.
			uilTotalCounter			= goTotalCounter.transform.FindChild("Number").gameObject.GetComponent<UILabel>();
			uisTotalCounterGuage	= goTotalCounter.transform.FindChild("Guage").gameObject.GetComponent<UISprite>();
			uisTotalCounterText		= goTotalCounter.transform.FindChild("Text").gameObject.GetComponent<UISprite>();

			//最終パーツの表示テキスト画像のみ変更
			if(gDM.iNowSection == gSEM.iSectionNum - 2)
			{
				// The last tappable section is iSectionNum-2; with iSectionNum 8 that is section
				// 6, which shows "gauge_text2".
				uisTotalCounterText.spriteName = "gauge_text2";
			}else
			{
				uisTotalCounterText.spriteName = "gauge_text";
			}
		}

		// Needs uilTotalCounter and uisTotalCounterGuage, so it comes after the block above
		// creates them.
		changeCounterLabel();
		
		// The capsule and gauge parents are created together, and only when both are missing.
		if(!goItemParent && !goGuageParent)
		{
			goItemParent			= MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Item/Items", goUIPanel.transform);//Capsule本体
			goGuageParent			= MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Counter/Guages", goUIPanel.transform);//カウンター数表記
		}
		for (int i = 1; i <= gSEM.iMaxItemNum; i++)
		{
			// Capsules are found by name ("Item1", "Item2", ...), and their start positions are
			// kept so shakeItem can put them back.
			if(!goItem[i])
			{
				//Capsule本体の配置
				goItem[i]		= goItemParent.transform.FindChild("Item" + i.ToString()).gameObject;
				goItemPos[i]	= goItem[i].transform.localPosition;
			}

			//内容を表示させる
			if(gDM.iItemTapValue[gDM.iNowSection, i] >= iItemValue[i])
			{
				// A stored item count at or above that item's endurance is capped to endurance-1
				// and saved, so a gauge never loads full. With endurance 50 and a stored 50, it
				// becomes 49.
				gDM.iItemTapValue[gDM.iNowSection, i] = iItemValue[i] - 1;
				PlayerPrefs.SetInt("iItem" + gDM.iNowSection + "_" + i.ToString() + "TapValue",gDM.iItemTapValue[gDM.iNowSection, i]);
				PlayerPrefs.Save();
			}

			//ゲージ表記
			fTapPer = ((float)gDM.iItemTapValue[gDM.iNowSection, i] / (float)iItemValue[i]);

			// Gauge sprites are looked up at "Guage{n}/Guage" under the gauge parent each call.
			goGuage[i] = goGuageParent.transform.FindChild("Guage" + i.ToString() + "/Guage").gameObject;
			uisGuage[i] = goGuage[i].GetComponent<UISprite>();

			// Both branches set the same ratio; 49 of 50 gives a fill of 0.98.
			if(fTapPer == 1.0f)
			{
				uisGuage[i].fillAmount = 1f;
			}else
			{
				uisGuage[i].fillAmount = fTapPer;
			}
		}

		//エフェクト表示位置
		Item1Pos = goItem[1].transform.localPosition;
		// Effect positions for items 1–5 are read straight from goItem[1..5], so at least five
		// capsules must exist. itemTap places its effects at these points.
		Item2Pos = goItem[2].transform.localPosition;
		Item3Pos = goItem[3].transform.localPosition;
		Item4Pos = goItem[4].transform.localPosition;
		Item5Pos = goItem[5].transform.localPosition;
	}

	/*
	 * 画面を黒くフェードアウト
	 */
	public void blackAlpha(float fChangeTime = 1f, float fChangeAlpha = 1f, bool bDestroyFlg = false)
	{
		// The black panel is created on first use. With bDestroyFlg it is destroyed when the tween
		// ends and the field is cleared, so the next call creates a fresh one.
		if(!goBlack)
		{
			goBlack			= MyMethod._ObjectInstanceStartRetrun("Prefabs/Black", goUIPanel.transform);
		}
		TweenAlpha.Begin(goBlack,fChangeTime,fChangeAlpha);
		if(bDestroyFlg)
		{
			Destroy(goBlack, fChangeTime);
			goBlack = null;
			Resources.UnloadUnusedAssets();
		}
	}

	/*
	 * 画面を白くフェードアウト
	 */
	public void whiteAlpha(float fChangeTime = 1f, float fChangeAlpha = 1f, bool bDestroyFlg = false)
	{
		// Same pattern as blackAlpha, without unloading assets. endingProduction and endingFinish
		// use it for white flashes.
		if(!goWhite)
		{
			goWhite			= MyMethod._ObjectInstanceStartRetrun("Prefabs/White", goUIPanel.transform);
		}
		TweenAlpha.Begin(goWhite,fChangeTime,fChangeAlpha);
		if(bDestroyFlg)
		{
			Destroy(goWhite, fChangeTime);
			goWhite = null;
		}
	}

	/*
	 * パーツ差し替え確認ダイアログを開く
	 */
	public void callAnswerButton()
	{
		// Instantiates the yes/no dialog and re-enables buttons. changeParts then routes its
		// buttons.
		goAnswerButton		= MyMethod._ObjectInstanceStartRetrun("Prefabs/Event/AnswerButton", goUIPanel.transform);
		BtnActController.MsButtonFlg = true;
		return;
	}

	/*
	 * 差し替え演出
	 */
	public IEnumerator newPartsProduction()
	{
		// Plays after a part swap is accepted: loading screen for 3.5 s, the new part applied, a
		// break effect with a white flash, curtains opening over 3 s, cleanup, then the event
		// text. Started by name in changePartsExec so skipEvent can stop it.
		Destroy(goAnswerButton);
		goAnswerButton = null;
		
		goSerifFotter.SetActive(false);

		//--- Loading演出 ---
		goLoading		= MyMethod._ObjectInstanceStartRetrun("Prefabs/Event/Loading", goUIPanel.transform);
		goLoadingMsg	= MyMethod._ObjectInstanceStartRetrun("Prefabs/Event/LoadingMsg", goUIPanel.transform);
		yield return new WaitForSeconds(3.5f);

		Destroy(goLoading);
		goLoading = null;
		Destroy(goLoadingMsg);
		goLoadingMsg = null;
		// The eyes and chair, hidden for the event, come back before the curtains open.
		uisEyes.enabled = true;
		goChair.SetActive(true);

		//--- チュートリアル表示 ---
		goSerifFotter.SetActive(false);

		//--- キャラクターのパーツ毎の表示 ---
		callParts(gDM.iNowSection);

		// The break effect fades over 3 s and is destroyed when the curtains finish.
		goBreakEffect = Instantiate (Resources.Load ("Prefabs/Common/Effect/BreakEffect")) as GameObject;
		MyMethod.setParrent (ref goBreakEffect, ref goUIPanel, Vector3.one, new Vector3 (0, 0, 0));
		AudioManager.instance._SE_PlayVolume("kaijyo",0.4f, false);

		//--- ホワイト・カーテン演出 ---
		goWhite = MyMethod._ObjectInstanceStartRetrun("Prefabs/WhiteForOpEd", goUIPanel.transform);
		// The white panel fades from full to clear over 2.5 s after a 0.5 s delay.
		TweenAlpha.Begin(goWhite, 2.5f, 0.0f);
		goWhite.GetComponent<TweenAlpha>().delay = 0.5f;

		//-----------数字の表記を次のものへ---
		if(gDM.iNowSection < gSEM.iSectionNum)
		{
			// The counter is refreshed only while a tappable section remains.
			changeCounterLabel();
		}

		goCharaStand.SetActive(true);

		//マジック対策
		if(gDM.iNowSection == 1)
		{
			// 目を表示
			goMabuta.transform.localPosition = Vector3.zero;
			// In section 1, the eyelid and mouth are moved back to their local origin.
			goMouth.transform.localPosition = Vector3.zero;
		}else if(gDM.iNowSection == 3)
		{
			GCtalkingframemanager.faceDefault();
		}

		TweenAlpha.Begin(goBreakEffect, 3f, 0.0f);

		// The curtains start closed at x = 0 and slide out to ±350 over 3 s, revealing the stand.
		iTween.MoveTo(goCurtainRight, iTween.Hash("x", 350, "easeType", "linear", "isLocal", true, "time", 3.0f));
		iTween.MoveTo(goCurtainLeft, iTween.Hash("x", -350, "easeType", "linear", "isLocal", true, "time", 3.0f));
		AudioManager.instance._SE_PlayVolume("curtain",0.2f, false);
		yield return new WaitForSeconds (3.0f);
		Destroy (goBreakEffect);
		goBreakEffect = null;

		Destroy(goCurtainRight);
		goCurtainRight = null;
		Destroy(goCurtainLeft);
		goCurtainLeft = null;
		Destroy(goWhite);		// DestroyじゃなくてSetUnActiveにすると効果音停止される
		goWhite = null;
		goSerifFotter.SetActive(true);

		//--- チュートリアル表示 ---
		GCtalkingframemanager.loadCSV(LoadCsvName);
		// 6は例外
		if(gDM.iNowSection == 6)
		{
			// 変更点Textを需要する場合はTalkingFrameManagerで日本語を変更しておいてください
			GCtalkingframemanager.commonTextChange(PlayerPrefs.GetInt("iChangeParts") - 1);
			// Section 6 shows the text row for the part number stored as iChangeParts minus one,
			// then returns to idle.
			CM.StopAnimation();
			StartCoroutine("defaultAnimationStart");
		}else if(gDM.iNowSection == 7)
		{
			// ボーナスパーツ発動時の変換
			FTM.bTimeAddFlg = false;
			FTM.fCourseTime = 0.0f;

			// The bonus-section text joins the names in column 0 of the rows given by part slots
			// 7, 8 and 9. Items, gauges, the settings button and the total counter are then
			// destroyed, since section 7 leads on to the ending.
			string txt = GCtalkingframemanager.stLoadTextCommonVoice[gDM.iPartsNo[gDM.iNowSection],0];
			txt += "・";
			txt += GCtalkingframemanager.stLoadTextCommonVoice[gDM.iPartsNo[gDM.iNowSection + 1],0];
			txt += "・";
			txt += GCtalkingframemanager.stLoadTextCommonVoice[gDM.iPartsNo[gDM.iNowSection + 2],0];
			txt += "@が装着されました";
			GCtalkingframemanager.ViewText(txt);
			txt = null;

			for (int i = 1; i <= gSEM.iMaxItemNum; i++)
			{
				//エンディング時は邪魔だから無し
				Destroy(goItem[i]);
				goItem[i] = null;
				Destroy(goGuage[i]);
				goGuage[i] = null;
			}
			Destroy(goSettingBtn);
			goSettingBtn = null;
			Destroy(goTotalCounter);
			goTotalCounter = null;
			Resources.UnloadUnusedAssets();
		}else
		{
			// Other sections show the text row for their part number minus one, so part 3 uses row
			// 2.
			GCtalkingframemanager.commonTextChange(gDM.iPartsNo[gDM.iNowSection] -1);
			CM.StopAnimation();
			StartCoroutine("defaultAnimationStart");
		}

		//--- ゲームシーン継続　フラグをオン ---
		goSerifFotterBtn.SetActive(true);
	}

	/*
	 * 次フェーズ開始
	 */
	public void finishProduction()
	{
		// Brings play back after an event. It rebuilds counters and the camera, restarts the fever
		// timer or running fever, re-enables taps, voices and the stand collider, restarts the
		// BGM, idle animation and blinking, then removes the illustration and skip button.
		callItems();
		// カメラ表示
		callPosCamera ();

		FTM.bTimeAddFlg = true;

		//---演出関連フラグ--- 
		bEyesMoveFlg = false;

		if(FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
		{
			// A running fever resumes its countdown and gauge. Otherwise the fever buttons are
			// shown again.
			FTM.bFeverTimeMinusFlg = true;
			FTM.goGuage.SetActive(true);
			FTM.goWaku.SetActive(true);
		}else
		{
			FTM.showHideFeverBtn(true);
		}

		//ゲーム起動ターンを再開
		bTapOKFlg = true;	//★操作可能フラグ☆
		GCtalkingframemanager.bVoiceOKFlg = true;

		GCtalkingframemanager.loadItemTapCSV();

		// Checked because the stand may be missing. Its collider was turned off in breakEffect.
		if(goCharaStand){bcCharaStand.enabled = true;}//当たり判定復活

		//--- バックグラウンド表現 ---
		callBgAndBGM(true);

		//演出から本システムのフラグを戻す
		BtnActController.MsButtonFlg = true;
		bEffectFlg = false;
		StartCoroutine("defaultAnimationStart");
		bMabatakiFlg = true;

		// The caption is fetched again from the current counter and given the same last-section
		// rule as callItems.
		uisTotalCounterText = goTotalCounter.transform.FindChild("Text").gameObject.GetComponent<UISprite>();
		//最終パーツの表示テキスト画像のみ変更
		if(gDM.iNowSection == gSEM.iSectionNum - 2)
		{
			uisTotalCounterText.spriteName = "gauge_text2";
		}else
		{
			uisTotalCounterText.spriteName = "gauge_text";
		}
		goTotalCounter.SetActive(true);
		goSettingBtn.SetActive(true);//表示

		//演出を削除
		Destroy(goIllust);
		goIllust = null;
		Destroy(goSkipEventBtn);
		goSkipEventBtn = null;
	}
 
	/*
	 * スキップ (マジック対策)
	 */
	void skipEvent()
	{
		// Breaks off an event at any point. Both coroutines were started by name, so they can be
		// stopped by name. Each event object is destroyed if it exists, and the stand, chair and
		// current part are restored.
		StopCoroutine("breakEffect");
		StopCoroutine("newPartsProduction");

		if(goIllust)
		{
			 Destroy(goIllust);
			goIllust = null;
		}
		if(goAnswerButton)
		{
			Destroy(goAnswerButton);
			goAnswerButton = null;
		}

		// ロード画面削除
		if(goLoading)
		{
			Destroy(goLoading);
			goLoading = null;
		}

		// ロード画面削除
		if(goLoadingMsg)
		{
			Destroy(goLoadingMsg);
			goLoadingMsg = null;
		}

		if(goBreakEffect)
		{
			Destroy (goBreakEffect);
			goBreakEffect = null;
		}

		// カーテン削除
		if(goCurtainRight)
		{
			Destroy(goCurtainRight);
			goCurtainRight = null;
		}
		if(goCurtainLeft)
		{
			Destroy(goCurtainLeft);
			goCurtainLeft = null;
		}
		// ホワイトパネル削除
		if(goWhite)
		{
			Destroy(goWhite);
			goWhite = null;
		}
		// The skip button itself is always removed.
		Destroy(goSkipEventBtn);
		goSkipEventBtn = null;

		uisEyes.enabled = true;
		goChair.SetActive(true);
		callParts(gDM.iNowSection);

		goCharaStand.SetActive(true);
		bcCharaStand.enabled = true;

		//マジック対策
		if(gDM.iNowSection == 1)
		{
			// 目を表示
			goMabuta.transform.localPosition = Vector3.zero;
			goMouth.transform.localPosition = Vector3.zero;
		}else if(gDM.iNowSection == 3)
		{
			GCtalkingframemanager.faceDefault();
		}
		// For every section except 6, the footer shows the part text and its button is routed to
		// continueGame. Section 6 resumes play directly.
		if(gDM.iNowSection != 6)
		{
			//--- チュートリアル表示 ---
			if(!goSerifFotter)
			{
				goSerifFotter	= MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FooterSerif", goUIPanel.transform);
				goSerifFotterBtn	= goSerifFotter.transform.FindChild("FooterBtn").gameObject;
			}else
			{
				goSerifFotter.SetActive(true);
			}

			//--- Text入れ替え ---
			GCtalkingframemanager.loadCSV(LoadCsvName);

			// ボーナスパーツ発動時の変換
			if(gDM.iNowSection == 7)
			{
				string txt = GCtalkingframemanager.stLoadTextCommonVoice[gDM.iPartsNo[gDM.iNowSection],0];
				txt += "・";
				txt += GCtalkingframemanager.stLoadTextCommonVoice[gDM.iPartsNo[gDM.iNowSection + 1],0];
				txt += "・";
				txt += GCtalkingframemanager.stLoadTextCommonVoice[gDM.iPartsNo[gDM.iNowSection + 2],0];
				txt += "@が装着されました";
				GCtalkingframemanager.ViewText(txt);
				txt = null;
			}else
			{
				GCtalkingframemanager.commonTextChange(gDM.iPartsNo[gDM.iNowSection] -1);
			}

			// AppButtonManager calls the method named here, so this string must match
			// continueGame.
			goSerifFotterBtn.gameObject.GetComponent<AppButtonManager>().functionName="continueGame";
			goSerifFotterBtn.SetActive(true);
		}else
		{
			if(goPartsChangePanel)
			{
				Destroy(goPartsChangePanel);
				goPartsChangePanel = null;
			}

			finishProduction();
			itemAciveChange(true);
			itemAlphaChange(0.3f, 1.0f);

			Destroy(goSerifFotter);
			goSerifFotter = null;
		}
	}

	/*
	 * フォーターゲームボタン押下時の処理
	 */
	void continueGame()
	{
		// Removes the footer, then either starts the ending, when the last section has been
		// reached, or resumes normal play.
		Destroy(goSerifFotter);
		goSerifFotter = null;

		if(gDM.iNowSection == gSEM.iSectionNum)
		{
			endingPlay();		
		}else
		{
			finishProduction();
			itemAciveChange(true);
			itemAlphaChange(0.3f, 1.0f);
		}
	}
	
	/*
	 * 入手パーツ決定用
	 */
	public void installingParts()
	{
		// Called by breakEffect after the section number has advanced, and never for section 6.
		// Integer Random.Range excludes its upper bound, so eyes draw 1–7 and hair, bottoms and
		// tops draw 1–5. Skin is always 1; it sets iSkinChangeFlg and turns off the stand's
		// collider. Drawing hair also fixes the personality.
		int iRandomNumber = 0;
		switch(gDM.iNowSection)
		{
			case 1:		//目
				iRandomNumber = Random.Range(1,8);
				uisEyes.spriteName = "face_eye" + iRandomNumber.ToString();
				LoadCsvName = "/Event/Eyes";
				break;
			case 2:		//肌
				iRandomNumber = 1;
				LoadCsvName = "/Event/Skin";
				PlayerPrefs.SetInt("iSkinChangeFlg",1);
				BoxCollider bcDummy	= goCharaStand.GetComponent<BoxCollider>();
				bcDummy.enabled = false;
				break;
			case 3:		//髪の毛
				iRandomNumber = Random.Range(1,6);
				LoadCsvName = "/Event/Hair";
				branchPersonality();
				break;
			case 4:		//下着
				iRandomNumber = Random.Range(1,6);
				LoadCsvName = "/Event/Bottoms";
				break;
			case 5:		//上着
				iRandomNumber = Random.Range(1,6);
				LoadCsvName = "/Event/Tops";
				break;
			case 7:		//アクセサリー
				LoadCsvName = "/Event/Accessory";
				for(int i = 0; i < 3; i++)
				{
					// Three accessories are drawn without repeats from gSEM.iAccessoryArray, which
					// starts as 0..12. Indices start at 1, so the entry at index 0 is never drawn.
					// Each pick is removed, leaving the second draw 11 candidates. The picks go to
					// slots 7, 8 and 9.
					iRandomNumber = Random.Range(1,gSEM.iAccessoryArray.Count);
					gDM.iPartsNo[gDM.iNowSection + i] = gSEM.iAccessoryArray[iRandomNumber];
					PlayerPrefs.SetInt("iPartsNo" + (gDM.iNowSection + i).ToString(), gSEM.iAccessoryArray[iRandomNumber]);
					gSEM.iAccessoryArray.RemoveAt(iRandomNumber);
				}
				break;
		}
		if(gDM.iNowSection != 7)
		{
			// All other sections store their single draw in the slot numbered after the section.
			gDM.iPartsNo[gDM.iNowSection] = iRandomNumber;
			PlayerPrefs.SetInt("iPartsNo" + (gDM.iNowSection).ToString(), iRandomNumber);
		}
		PlayerPrefs.Save();
	}

	/*
	 * 髪を手にしたときに分岐発生
	 */
	void branchPersonality()
	{
		// Sums the tap counts of items 1, 2 and 3 over all sections. The largest total picks
		// personality 1, 2 or 3, and ties go to the lower item. Totals 30/20/40 give 3; 10/10/5
		// gives 1; 5/10/10 gives 2.
		int tmpValue0 = 0;
		int tmpValue1 = 0;
		int tmpValue2 = 0;
		for(int i = 1; i <= gSEM.iMaxItemNum; i++)
		{
			for(int j = 0; j < gSEM.iSectionNum; j++)
			{
				if(i == 1)
				{
					tmpValue0 += gDM.iItemTapValue[j,i];
				}else if(i == 2)
				{
					tmpValue1 += gDM.iItemTapValue[j,i];
				}else if(i == 3)
				{
					tmpValue2 += gDM.iItemTapValue[j,i];
				}
			}
		}

		if(tmpValue0 >= tmpValue1 && tmpValue0 >= tmpValue2)
		{
			PlayerPrefs.SetInt("iPersonality", 1);
			gDM.iPersonality = 1;
		}else if(tmpValue1 > tmpValue0 && tmpValue1 >= tmpValue2)
		{
			PlayerPrefs.SetInt("iPersonality", 2);
			gDM.iPersonality = 2;
		}else if(tmpValue2 > tmpValue0 && tmpValue2 > tmpValue1)
		{
			PlayerPrefs.SetInt("iPersonality", 3);
			gDM.iPersonality = 3;
		}else
		{
			PlayerPrefs.SetInt("iPersonality", 1);
			gDM.iPersonality = 1;
		}
		PlayerPrefs.Save();
	}

	/*
	 * アイテム破壊エフェクト
	 */
	IEnumerator breakEffect(int iTargetNo)
	{
		// Re-entry guard. itemTap can call this again before the effect ends.
		if(bEffectFlg) yield break;
		if(goCharaStand)
		{
			bcCharaStand.enabled = false;	//立ち絵タップするとバグが発生するため制御
			StopCoroutine("girlTap");
		}

		bEffectFlg = true;

		// The fever timer stops and its elapsed time resets for the event.
		FTM.bTimeAddFlg = false;
		FTM.fCourseTime = 0.0f;

		CM.StopAnimation();

		// All audio is cleared so that only BGM4 plays during the event.
		AudioManager.instance._Audio_StopALL();
		AudioManager.instance._Audio_DestroyALL();
		Resources.UnloadUnusedAssets();
		
		AudioManager.instance._BGM_SetData("BGM4", false, fBGMVolume, true);
		AudioManager.instance._BGM_Play("BGM4");

		// The section advances and is saved at once, and the total counter starts over from zero.
		gDM.iNowSection++;
		PlayerPrefs.SetInt("iNowSection",gDM.iNowSection);
		gDM.iTotalTapValue = 0;
		PlayerPrefs.SetInt("iTotalTapValue",0);

		if(gDM.iNowSection != 6)
		{
			installingParts();
			if(gDM.iNowSection == gSEM.iSectionNum)
			{
				// On the final section, EndingPlay is saved so a relaunch starts in ending mode
				// (see Start).
				PlayerPrefs.SetInt("EndingPlay",1);
			}
		}

		//---演出関連フラグ--- 
		bMabatakiFlg = false;
		// Blinking stops and the eyes count as moving, so Update stays idle during the event.
		bEyesMoveFlg = true;

		bTapOKFlg = false;	//★操作可能フラグ☆
		GCtalkingframemanager.bVoiceOKFlg = false;

		if(FTM.goFairy)
		{
			// Any fairy is removed with its two sounds and the iTween paths, and a pending
			// delFairy invoke is cancelled.
			Destroy(FTM.goFairy);
			FTM.goFairy = null;
			AudioManager.instance._SE_Stop(new string[]{"Fairy1"});
			AudioManager.instance._SE_Destroy(new string[]{"Fairy1"});
			AudioManager.instance._SE_Stop(new string[]{"Fairy2"});
			AudioManager.instance._SE_Destroy(new string[]{"Fairy2"});
			iTweenPath.paths.Clear();
		}
		if(FTM.IsInvoking("delFairy"))
		{
			FTM.CancelInvoke("delFairy");
		}
		if(FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
		{
			// A running fever's countdown pauses and its gauge hides; finishProduction restores
			// both.
			FTM.bFeverTimeMinusFlg = false;
			FTM.goGuage.SetActive(false);
		}
		FTM.showHideFeverBtn(false);
		if(FTM.goWaku){FTM.goWaku.SetActive(false);}

		//スキル系は削除
		bMabatakiFlg = false;
		StopCoroutine("WaitForIt");
		StopCoroutine("moveEyes");
		fBlinkTime = 0.0f;

		if(goSettingPanel)
		{
			closeSettingPanel();
		}

		//--- チュートリアル表示 ---
		GCtalkingframemanager.hideSerif();

		//---アイテム削除---
		itemAlphaChange(1f, 0f);
		// Items fade out over 1 s while the gauges hide at once. The wait below lets the fade
		// finish before deactivation.
		goGuageParent.SetActive(false);

		yield return new WaitForSeconds(1.0f);
		goTotalCounter.SetActive(false);

		//パーツ消し
		itemAciveChange(false);

		callCurtain();

		// The curtains start open at ±350 and close to x = 0 over 1 s. The stand is hidden once
		// they meet.
		goCurtainRight.transform.localPosition = new Vector3(350, 0, 0);
		goCurtainLeft.transform.localPosition = new Vector3(-350, 0, 0);

		float fCurtainTime = 1.0f;
		iTween.MoveTo(goCurtainRight,iTween.Hash("x",0,"easeType","linear","isLocal",true,"time",fCurtainTime));
		iTween.MoveTo(goCurtainLeft,iTween.Hash("x",-0,"easeType","linear","isLocal",true,"time",fCurtainTime));
		AudioManager.instance._SE_PlayVolume("curtain",0.2f, false);

		//待機
		yield return new WaitForSeconds(fCurtainTime);

		goCharaStand.SetActive(false);

		//--- スキップボタン ---
		goSkipEventBtn = MyMethod._ObjectInstanceStartRetrun("Prefabs/Event/SkipEventBtn", goUIPanel.transform);

		if(gDM.iNowSection != 6)
		{
			// The illustration prefab is "IllustSection" plus the section number; section 6 uses
			// the Manual prefab instead.
			goIllust	= MyMethod._ObjectInstanceStartRetrun("Prefabs/Event/IllustSection" + gDM.iNowSection.ToString(), goUIPanel.transform);
		}else
		{
			goIllust	= MyMethod._ObjectInstanceStartRetrun("Prefabs/Event/Manual", goUIPanel.transform);
		}
		TweenAlpha.Begin(goIllust,0.5f, 1.0f);

		goChair.SetActive(false);

		//--- チュートリアル表示 ---
		if(!goSerifFotter)
		{
			// The footer is built on first use, and its text field is handed to
			// TalkingFrameManager, which then writes the dialogue there.
			goSerifFotter		= MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FooterSerif", goUIPanel.transform);
			goSerifFotterBtn	= goSerifFotter.transform.FindChild("FooterBtn").gameObject;
			gbmSerifFotter = (GameButtonManager)goSerifFotterBtn.GetComponent("GameButtonManager");
			goDummyCollider = goSerifFotter.transform.FindChild("dummyCollider").gameObject;
			GCtalkingframemanager.goTextField = goSerifFotter.transform.FindChild("Text").gameObject;
			GCtalkingframemanager.uLbTextField = null != GCtalkingframemanager.goTextField ? GCtalkingframemanager.goTextField.GetComponent("UILabel") as UILabel : null;
		}else
		{
			goSerifFotter.SetActive(true);
		}
		// Loads the event dialogue and starts it. The event continues through the footer and
		// answer buttons.
		GCtalkingframemanager.loadEventCSV();
		BtnActController.MsButtonFlg = true;
		GCtalkingframemanager.StartTalkingEvent();

		Resources.UnloadUnusedAssets();
	}

	/**
	 * パーツの画面表示
	 **/
	public void callParts(int iPartsPlace)
	{
		//目
		if(iPartsPlace == 1)
		{
			// The sprite name comes from part slot 1, and the pupils are reset to the origin that
			// moveEyes returns to.
			uisEyes.spriteName = "face_eye" + gDM.iPartsNo[iPartsPlace].ToString();
			goEyes.transform.localPosition = Vector3.zero;

			// 演出中は未使用状態に
			if(!bEffectFlg)
			{
				// Eyes are enabled only when a part exists and no event is running. During an
				// event, newPartsProduction or skipEvent enable them later.
				if(gDM.iPartsNo[iPartsPlace] >= 1)
				{
					uisEyes.enabled = true;
				}
			}

		//スキン
		}else if(iPartsPlace == 2)
		{
			// A skin rebuilds the whole stand through callMainChara, which replaces every cached
			// part reference. faceDefault then sets the face for the new skin.
			if(gDM.iPartsNo[2] >= 1)
			{
				//一旦アンロードして最振りだす
				if(goCharaStand)
				{
					Destroy(goCharaStand);
					goCharaStand = null;
				}
				//------
				callMainChara();

				// スキンは物によって表情変わるので差し替え
				GCtalkingframemanager.faceDefault();
			}
		//髪の毛
		}else if(iPartsPlace == 3)
		{
			// Hair shows once section 3 is reached or in gallery view. Sprites are named
			// "Hair{n}_front" and "Hair{n}_buck".
			if(gDM.iNowSection >= 3 || gDM.bGalleryFlg)
			{
				goHairGroup.SetActive(true);
				goHairFrontWidget = goHairGroup.transform.FindChild("HairFrontWidget").gameObject;
				uisHairFrontWidget = goHairFrontWidget.transform.FindChild("HairFront").gameObject.GetComponent<UISprite>();
				uisHairFrontWidget.spriteName = "Hair" + gDM.iPartsNo[iPartsPlace].ToString() + "_front";
				goHairBuckWidget = goHairGroup.transform.FindChild("HairBuckWidget").gameObject;
				uisHairBuckWidget = goHairBuckWidget.transform.FindChild("HairBuck").gameObject.GetComponent<UISprite>();
				uisHairBuckWidget.spriteName = "Hair" + gDM.iPartsNo[iPartsPlace].ToString() + "_buck";

				//前フレームのオプションは破棄
				if(goHairOption)
				{
					// The previous hair's option group is hidden before a new one is chosen.
					goHairOption.SetActive(false);
				}

				//option使用
				if(gDM.iPartsNo[iPartsPlace] == 3 || gDM.iPartsNo[iPartsPlace] == 4)
				{
					// Hair 3 and 4 each have an extra child group, named "HairGroup3" and
					// "HairGroup4". widgetRotateReset relies on goHairOption being set for them.
					goHairOption = goHairGroup.transform.FindChild("HairGroup" + gDM.iPartsNo[iPartsPlace].ToString()).gameObject;
					goHairOption.SetActive(true);
				}
			}
		//股下
		}else if(iPartsPlace == 4)
		{
			if(gDM.iNowSection >= 4 || gDM.bGalleryFlg)
			{
				// Bottoms sprite is "botomusu" plus the part number.
				uisBottoms.spriteName = "botomusu" + gDM.iPartsNo[iPartsPlace].ToString();
				goBottoms.SetActive(true);
			}
		//上着
		}else if(iPartsPlace == 5)
		{
			if(gDM.iNowSection >= 5 || gDM.bGalleryFlg)
			{
				// Tops sprite is "tops" plus the part number. Tops 3 also shows sleeve pieces on
				// both arm widgets; changePartsExec hides them again.
				uisTops.spriteName = "tops" + gDM.iPartsNo[iPartsPlace].ToString();
				//sholder除外
				if(gDM.iPartsNo[iPartsPlace] == 3)
				{
					goTopsRight = goArmRightWidget.transform.FindChild("TopsRight").gameObject;
					goTopsRight.SetActive(true);
					goTopsLeft = goArmLeftWidget.transform.FindChild("TopsLeft").gameObject;
					goTopsLeft.SetActive(true);
				}
				goTops.SetActive(true);
			}
		//アクセサリー
		}else if(iPartsPlace == 7)
		{
			if(gDM.iNowSection >= 7 || gDM.bGalleryFlg)
			{
				// Slots 7, 8 and 9 each get a new accessory object.
				goAccessory1 = callAccessory(iPartsPlace);
				goAccessory2 = callAccessory(iPartsPlace + 1);
				goAccessory3 = callAccessory(iPartsPlace + 2);
			}
		}
	}

	/**
	 * アクセサリー表示用関数
	 **/
	Vector3 tmpObjPos;
	GameObject parentObj;
	/// <summary>
	/// Instantiates the accessory for the part number in the given slot and attaches it, returning
	/// the new object for the caller to keep. Numbers 1 and 2 use their own prefabs on the left
	/// leg, keeping the prefab's x and y. Number 3 is the wing on the chest. Every other number
	/// uses the generic prefab with sprite "accessory_{n}".
	/// </summary>
	public GameObject callAccessory(int iAccessoryNo)
	{
		GameObject goTmpObj;
		//---- 衣服系 ----
		if(gDM.iPartsNo[iAccessoryNo] == 1) //黒ニーソ（左）
		{
			goTmpObj = Instantiate (Resources.Load ("Prefabs/GameSecne/Accessory/AccessoryNisoBlack")) as GameObject;
			MyMethod.setParrent (ref goTmpObj, ref goLegLeftWidget, Vector3.one, new Vector3(goTmpObj.transform.localPosition.x, goTmpObj.transform.localPosition.y, 0));
		}else if(gDM.iPartsNo[iAccessoryNo] == 2) //白ニーソ（右）
		{
			goTmpObj = Instantiate (Resources.Load ("Prefabs/GameSecne/Accessory/AccessoryNisoWhite")) as GameObject;
			MyMethod.setParrent (ref goTmpObj, ref goLegLeftWidget, Vector3.one, new Vector3(goTmpObj.transform.localPosition.x, goTmpObj.transform.localPosition.y, 0));

		}else if(gDM.iPartsNo[iAccessoryNo] == 3)//ウイング（左）
		{
			goTmpObj = Instantiate (Resources.Load ("Prefabs/GameSecne/Accessory/AccessoryWing")) as GameObject;
			MyMethod.setParrent (ref goTmpObj, ref goChest, Vector3.one, new Vector3(0, 0, 0));

		//---- それ以外 ----
		}else
		{
			goTmpObj = Instantiate (Resources.Load ("Prefabs/GameSecne/Accessory/AccessoryParts")) as GameObject;

			//表示先の親要素選定
			switch(gDM.iPartsNo[iAccessoryNo])
			{
				case 4: //マして（左）
				case 5:	//帽子赤
				case 6:	//帽子白
				case 7: //おめめ（左）
				case 8: //メガネ
				case 12://マジック
					// Face accessories sit at the face group's origin.
					tmpObjPos = Vector3.zero;
					parentObj = goFace; 
					break;
				case 9: //剣右
				case 10: //かわいいわんこ（左）
					parentObj = goArmLeftWidget; 
					// The offset is the arm widget's position negated. A widget at (40,-20) puts
					// the accessory at (-40,20) inside it, so that its world position matches the
					// parent of the arm widget.
					tmpObjPos = new Vector3(goArmLeftWidget.transform.localPosition.x * -1, goArmLeftWidget.transform.localPosition.y * -1, 0); 
					break;
				case 11://女キャラ足
					parentObj = goLegLeftWidget; 
					// Same negated offset for the leg accessory inside the left leg widget.
					tmpObjPos = new Vector3(goLegLeftWidget.transform.localPosition.x * -1, goLegLeftWidget.transform.localPosition.y * -1, 0); 
					break;
				default:
					parentObj = goCharaStand; 
					tmpObjPos = Vector3.zero;
					break;
			}

			MyMethod.setParrent (ref goTmpObj, ref parentObj, Vector3.one, tmpObjPos);
			goTmpObj.transform.localRotation = Quaternion.Euler(0,0,0);

			// Each rotating widget is zeroed first, so the generic accessory attaches to a stand
			// in its rest pose.
			widgetRotateReset();
			//スプライトを指定×画像
			UISprite tmpObjUISprite = goTmpObj.GetComponent<UISprite>();
			tmpObjUISprite.spriteName = "accessory_" + gDM.iPartsNo[iAccessoryNo].ToString();
			//目の差分のみdepth変更
			if(gDM.iPartsNo[iAccessoryNo] == 4)
			{
				// Depth overrides: 4 uses 82, 5–7 use 81, 8 uses 109, and all others keep the
				// prefab depth.
				tmpObjUISprite.depth = 82;
			}else if(gDM.iPartsNo[iAccessoryNo] == 5 || gDM.iPartsNo[iAccessoryNo] == 6 || gDM.iPartsNo[iAccessoryNo] == 7)
			{
				tmpObjUISprite.depth = 81;
			}else if(gDM.iPartsNo[iAccessoryNo] == 8)
			{
				tmpObjUISprite.depth = 109;
			}
			// parentObj and tmpObjPos are fields and keep their last values between calls.
			parentObj = null;

		}
		//回転だけ初期化
		goTmpObj.transform.localRotation = Quaternion.Euler(0,0,0);

		return goTmpObj;
	}

	private void widgetRotateReset()
	{
		// Zeroes local rotation on the legs, face, body, both hair widgets, and the side or tail
		// widgets of hair 3 or 4. For those two hairs goHairOption must already be set by
		// callParts(3).
		goLegLeftWidget.transform.localRotation = Quaternion.Euler(0,0,0);
		goLegRightWidget.transform.localRotation = Quaternion.Euler(0,0,0);
		goFace.transform.localRotation = Quaternion.Euler(0,0,0);
		goCharaStand.transform.FindChild("Body-NoAnimation").gameObject.transform.localRotation = Quaternion.Euler(0,0,0);
		goHeadGroup.transform.FindChild("HairGroup/HairFrontWidget").gameObject.transform.localRotation = Quaternion.Euler(0,0,0);
		goHeadGroup.transform.FindChild("HairGroup/HairBuckWidget").gameObject.transform.localRotation = Quaternion.Euler(0,0,0);
		if(gDM.iPartsNo[3] == 3 || gDM.iPartsNo[3] == 4)
		{
			if(gDM.iPartsNo[3] == 3)
			{
				goHairOption.transform.FindChild("HairSideWidget").gameObject.transform.localRotation = Quaternion.Euler(0,0,0);
			}else if(gDM.iPartsNo[3] == 4)
			{
				goHairOption.transform.FindChild("HairTailRightWidget").gameObject.transform.localRotation = Quaternion.Euler(0,0,0);
				goHairOption.transform.FindChild("HairTailLeftWidget").gameObject.transform.localRotation = Quaternion.Euler(0,0,0);

			}
		}
	}

	/*
	 * パーツ差し替え ステートメント
	 * パーツ差し替え確認ダイアログを展開してパーツを差し替える
	 */
	void changeParts(int iPartsPlace = 0)
	{
		// Opens the yes/no dialog over the footer. Its button and dummy collider are hidden so
		// only the dialog responds. Yes calls changePartsExec with this slot; No calls
		// callPartsChangePanel.
		callAnswerButton();
		goSerifFotter.SetActive(true);
		goSerifFotterBtn.SetActive(false);
		goDummyCollider = goSerifFotter.transform.FindChild("dummyCollider").gameObject;
		goDummyCollider.SetActive(false);

		GameObject goTmp;
		goTmp		= goAnswerButton.transform.FindChild("BtnYes").gameObject;
		goTmp.gameObject.GetComponent<AppButtonManager>().intArgument = iPartsPlace;
		goTmp.gameObject.GetComponent<AppButtonManager>().functionName = "changePartsExec";
		goTmp		= goAnswerButton.transform.FindChild("BtnNo").gameObject;
		goTmp.gameObject.GetComponent<AppButtonManager>().intArgument = iPartsPlace;
		goTmp.gameObject.GetComponent<AppButtonManager>().functionName = "callPartsChangePanel";
		//差し込むパーツを消しとく
		Destroy(goPartsChangePanel);
		goPartsChangePanel = null;
	}

	/*
	 * パーツ差し替え実行
	 * 同じパーツが出た場合は引き直す
	 */
	void changePartsExec(int iPartsPlace = 0)
	{
		// Draws a new part for slot 1, 3, 4 or 5 and redraws recursively while it equals the
		// current one. With hair 2 shown, a draw of 2 repeats; each hair draw has a 1-in-5 chance
		// of repeating. Any other slot leaves the draw at 0.
		int iRandomNumber = 0;
		switch(iPartsPlace)
		{
			case 1:		//目
				iRandomNumber = Random.Range(1,8);
				uisEyes.spriteName = "face_eye" + iRandomNumber.ToString();
				LoadCsvName = "/Event/Eyes";
				break;
			case 3:		//髪の毛
				iRandomNumber = Random.Range(1,6);
				LoadCsvName = "/Event/Hair";
				break;
			case 4:		//下着
				iRandomNumber = Random.Range(1,6);
				LoadCsvName = "/Event/Bottoms";
				break;
			case 5:		//上着
				iRandomNumber = Random.Range(1,6);
				LoadCsvName = "/Event/Tops";
				//袖破壊してたら消しとく
				if(goTopsLeft && goTopsRight)
				{
					// Sleeve pieces from tops 3 are hidden whenever tops are redrawn.
					goTopsLeft.SetActive(false);
					goTopsRight.SetActive(false);
				}
				break;
		}

		//同じパーツだったら引き直す
		if(gDM.iPartsNo[iPartsPlace] == iRandomNumber)
		{
			changePartsExec(iPartsPlace);
			return;
		}

		gDM.iPartsNo[iPartsPlace] = iRandomNumber;
		PlayerPrefs.SetInt("iPartsNo" + (iPartsPlace).ToString(), iRandomNumber);
		// iChangeParts is the number newPartsProduction uses for the section 6 text.
		PlayerPrefs.SetInt("iChangeParts", iRandomNumber);

		// The dialog goes, the new part is shown, and the swap production is started by name so
		// skipEvent can stop it.
		Destroy(goAnswerButton);
		goAnswerButton = null;

		//パーツ表示
		callParts (iPartsPlace);

		//パーツ入れ替え用フェーズを追加
		StartCoroutine("newPartsProduction");
	}

	/*
	 * パーツ差し替えパネルを表示
	 */
	public void callPartsChangePanel()
	{
		// Opened by the dialog's No button; the illustration and footer hide behind the panel.
		if(goAnswerButton)
		{
			Destroy(goAnswerButton);
			goAnswerButton = null;
		}
		goPartsChangePanel = MyMethod._ObjectInstanceStartRetrun("Prefabs/Event/PartsChangePanel", goUIPanel.transform);

		//イラストを消す
		goIllust.SetActive(false);

		//フッターメッセージウィンドウも消しとく
		goSerifFotter.SetActive(false);
	}

	/*
	 * 差し替えたパーツを消して本体を表示させる→分岐へ
	 */
	void delPartsChangePanel()
	{
		// Hides the panel, ends the talk, and opens the curtains over 3 s. The timed Destroy
		// removes each curtain as its tween ends, and the fields clear at once.
		Destroy(goPartsChangePanel);
		goPartsChangePanel = null;

		GCtalkingframemanager.EndTalking();
		goCharaStand.SetActive(true);
		goChair.SetActive(true);
		iTween.MoveTo(goCurtainRight,iTween.Hash("x",350,"easeType","linear","isLocal",true,"time",3.0f));
		iTween.MoveTo(goCurtainLeft,iTween.Hash("x",-350,"easeType","linear","isLocal",true,"time",3.0f));
		AudioManager.instance._SE_PlayVolume("curtain",0.2f, false);
		Destroy(goCurtainRight,3);
		goCurtainRight = null;
		Destroy(goCurtainLeft,3);
		goCurtainLeft = null;
	}

	/*
	 * 全画面タップ用ダミー配置
	 */
	public void callDummyColliderFull()
	{
		goDummyColliderFull = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/DummyColliderFull", goUIPanel.transform);
	}

	/*
	 * Web系処理
	 */
	//------
	public void callWebView()
	{
		// Opens the in-app browser on webViewURL with a close button. The overlay is replaced at
		// depth 6000 to cover the hidden settings panel.
		goWebViewClose = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/WebViewClose", goUIPanel.transform);
		WebViewManager.instance.setShow(webViewURL, 50, 50, 250, 50);
		delOverlay();
		callOverlay(6000);
		goSettingPanel.SetActive(false);
	}

	public void delWebView()
	{
		// Closing restores the gameplay UI via closeSettingPanel before the browser is hidden.
		closeSettingPanel();
		Destroy(goWebViewClose);
		goWebViewClose = null;
		Resources.UnloadUnusedAssets();

		WebViewManager.instance.setHide();
	}
	//------

	/*
	 * 設定画面を開いて設定する用
	 */
	public void callSetting()
	{
		// Settings cannot open during the tutorial, an event or a fever.
		if(gDM.iTutorialEndFlg == 0 || bEffectFlg || FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg){return;}
		callOverlay(600);

		bTapOKFlg = false;
		AdsManager.instance.ctrlShowIcon(1, true);
		// Every third open shows an interstitial: the count goes 1, 2, 3, shows the ad, and starts
		// again from 0.
		iSettingShowCnt++;
		if(iSettingShowCnt % 3 == 0){
			iSettingShowCnt = 0;
			//広告表示
			AdsManager.instance.ctrlShowInters(true, 9999f);
		}
		GCtalkingframemanager.hideSerif();
		FTM.delFairy();

		FTM.bTimeAddFlg = false;
		bTapOKFlg = false;

		goSettingPanel = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/SettingPanel", goUIPanel.transform);

		goSoundSettingBtn = goSettingPanel.transform.FindChild("Btn/Sound").gameObject;
		uisSoundSettingBtn = goSoundSettingBtn.GetComponent<UISprite>();
		// Only the off state is written to the sound and gyro buttons, reflecting gDM's flags.
		if(!gDM.bSoundFlg)
		{
			uisSoundSettingBtn.spriteName = "button_off";
		}

		goGyroSettingBtn = goSettingPanel.transform.FindChild("Btn/Gyro").gameObject;
		uisGyroSettingBtn = goGyroSettingBtn.GetComponent<UISprite>();
		if(!gDM.bGyroFlg)
		{
			uisGyroSettingBtn.spriteName = "button_off";
		}

		//レビュー導線
		if(gDM.getReviewFlg() == 1)
		{
			// After a review the button is dimmed and its collider disabled, as reviewMove does.
			goReviewBtn = goSettingPanel.transform.FindChild("Btn/Review").gameObject;
			uisReviewBtn = goReviewBtn.GetComponent<UISprite>();
			uisReviewBtn.color = new Color(0.2f, 0.2f, 0.2f, 1f);
			bcReviewBtn = goReviewBtn.GetComponent<BoxCollider>();
			bcReviewBtn.enabled = false;
		}

		//Twitter導線
		if(!chkTweetDate())
		{
			// The share frame is dimmed to alpha 0.16 when today's share bonus has already been
			// used.
			goSettingPanel.transform.FindChild("MngFrame2").gameObject.GetComponent<UISprite>().alpha = 0.16f;
		}

		// 立ち絵
		FTM.showHideFeverBtn(false);
		// Gameplay UI is hidden while settings are open; closeSettingPanel shows it again.
		itemOnOff(false);
		goCharaStand.SetActive(false);
		goSettingBtn.SetActive(false);
		goTotalCounter.SetActive(false);
		goPosCamera.SetActive(false);
	}

	/*
	 * 設定画面を閉じる
	 */
	public void closeSettingPanel()
	{
		// In gallery view only the panel and overlay are removed. Otherwise the timer, items,
		// stand, idle animation, fever buttons, counter, camera and taps all come back.
		AdsManager.instance.ctrlShowIcon(1, false);
		if(!gDM.bGalleryFlg)
		{
			FTM.bTimeAddFlg = true;
			AudioManager.instance._SE_Play("Cancel", false);

			itemOnOff(true);

			// 立ち絵
			goCharaStand.SetActive(true);
			StartCoroutine("defaultAnimationStart");
			goSettingBtn.SetActive(true);
			FTM.setSuperFeverBtn();
			FTM.setFeverBtn();
			FTM.showHideFeverBtn(true);
			bTapOKFlg = true;
			goTotalCounter.SetActive(true);
			goPosCamera.SetActive(true);
		}
		AudioManager.instance._VOICE_Destroy(new string[] {"System/Setting"});
		BtnActController.MsButtonFlg = true;

		Destroy(goSettingPanel);
		goSettingPanel = null;
		goGyroSettingBtn = null;
		goSoundSettingBtn = null;

		delOverlay();

		Resources.UnloadUnusedAssets();
	}

	public void itemOnOff(bool bOnOff)
	{
		// The capsules and gauges are shown or hidden together.
		goItemParent.SetActive(bOnOff);
		goGuageParent.SetActive(bOnOff);
	}

	/*
	 * 立ち絵タップ時
	 */
	public IEnumerator girlTap()
	{
		// Tapping the character is ignored during the tutorial, an event, the ending, gallery view
		// or while taps are off.
		if(gDM.iTutorialEndFlg == 0 || !bTapOKFlg || bEndingPlay || bEffectFlg || gDM.bGalleryFlg)
		{
			yield break;
		}

		// A character tap counts as a tap on a random item, then plays the skin-specific move
		// animation for 1.5 s before returning to idle.
		randomTap();
		girlTapSE();
		CM.StopAnimation();
		if(PlayerPrefs.GetInt("iSkinChangeFlg",0) == 0)
		{
			CM.changeAnimationName("CharaStand@Move");
		}else
		{
			CM.changeAnimationName("CharaStand@MoveSkin");
		}
		CM.playAnimation();
		bGirlMoveFlg = false;
		yield return new WaitForSeconds(1.5f);

		CM.StopAnimation();
		StartCoroutine("defaultAnimationStart");
	}

	/*
	 * 立ち絵タップ時のボイス
	 */
	void girlTapSE()
	{
		AudioManager.instance._SE_PlayVolume("tapGirl",0.2f, false);
	}

	/*
	 * ランダムにアイテムをタップ
	 */
	int iRandomNumber;
	public void randomTap()
	{
		// Picks the item to tap from gDM.iRandomTarget: a random entry when there are two or more,
		// else its only entry. It is passed by name to itemTap.
		if(gDM.iTutorialEndFlg == 0 || !bTapOKFlg || bEndingPlay)
		{
			return;
		}
		if(gDM.iRandomTarget.Count >= 2)
		{
			iRandomNumber = gDM.iRandomTarget[Random.Range(0, gDM.iRandomTarget.Count)];
		}else
		{
			iRandomNumber = gDM.iRandomTarget[0];
		}
		StartCoroutine("itemTap",iRandomNumber);
	}

	private void tutorialStep()
	{
		// At 5 the cursor and panel are removed, the tutorial is saved as finished, and the camera
		// appears. The method returns before touching the destroyed panel's sprite.
		iTutorialStep++;
		if( iTutorialStep >= iTutorialEnd )
		{
			Destroy(goTutorialCursor);
			goTutorialCursor = null;
			Destroy(goTutorialPanel);
			goTutorialPanel = null;
			gDM.iTutorialEndFlg = 1;
			PlayerPrefs.SetInt("iTutorialEndFlg",1);

			//--- カメラ配置 ---
			callPosCamera ();
			//---------
			return;

		}else if(iTutorialStep == iTutorialEnd - 2)
		{
			goTutorialCursor = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Tutorial/Cursor", goUIPanel.transform);
		}else if(iTutorialStep == iTutorialEnd - 1)
		{
			Destroy(goTutorialCursor);
			goTutorialCursor = null;
			goTutorialCursor = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Tutorial/CursorSetting", goUIPanel.transform);

			//カーソルアニメーション
			iTween.MoveTo(goTutorialCursor,iTween.Hash("y",goTutorialCursor.transform.localPosition.y - 10,"easeType","linear","isLocal",true,"time",2.0f, "looptype", iTween.LoopType.pingPong));
		}
		// The panel shows the sprite for the new step, so step 3 shows "Tutorial3".
		uisTutorialPanel.spriteName = "Tutorial" + iTutorialStep.ToString();
	}

	/*
	 * 全体カウンター表記の更新
	 */
	private void changeCounterLabel()
	{
		// iItemValue is indexed by section here, while callItems indexes it by item. With
		// endurance 200 and a total of 150, the label reads 50 and the gauge fills 0.75. The label
		// never drops below 0.
		int tmpV = iItemValue[gDM.iNowSection] - gDM.iTotalTapValue;
		if(tmpV < 0)tmpV = 0;
		uilTotalCounter.text = tmpV.ToString();

		fTapPer = ((float)gDM.iTotalTapValue / (float)iItemValue[gDM.iNowSection]);
		uisTotalCounterGuage.fillAmount = fTapPer;
	}

	//スクリーンショット待機時間
	float time = 0.0f;

	/*
	 * アイテムタップ時
	 */
	public IEnumerator itemTap(int iTargetNo = 0)
	{
		// Taps are ignored while taps are off, in the ending, or in gallery view.
		if(!bTapOKFlg || bEndingPlay  || gDM.bGalleryFlg)
		{
			yield break;
		}

		// Any tap stops blinking and eye movement and resets the idle timer.
		bMabatakiFlg = false;
		uisaMabuta.enabled = false;
		fBlinkTime = 0.0f;
		StopCoroutine("WaitForIt");
		StopCoroutine("moveEyes");

		//----------

		gDM.iItemTapValue[gDM.iNowSection, iTargetNo] += gSEM.iTapKeisu;
		// The per-item count is saved under a key like "iItem2_3TapValue" for section 2, item 3.
		// Both counters grow by iTapKeisu per tap and are saved at once.
		PlayerPrefs.SetInt("iItem" + gDM.iNowSection + "_" + iTargetNo.ToString() + "TapValue",gDM.iItemTapValue[gDM.iNowSection, iTargetNo]);
		gDM.iTotalTapValue += gSEM.iTapKeisu;
		PlayerPrefs.SetInt("iTotalTapValue",gDM.iTotalTapValue);
		PlayerPrefs.Save();
		changeCounterLabel();
		
		string serifType = string.Empty;

		//タップ音は立ち絵タップ時と吹っ切って時は別に
		if(!bGirlTapFlg)
		{
			// The tap sound is skipped when bGirlTapFlg is set.
			tapSE();
		}

		serifType = "ItemTap";

		//---- リアクション ----
		switch(iTargetNo)
		{
			case 0:
				// Item 0 puts the effect at the centre; items 1–5 use the positions cached in
				// callItems.
				effectPos = new Vector3(0,0, 0);
				break;
			case 1:
				effectPos = Item1Pos;
				break;
			case 2:
				effectPos = Item2Pos;
				break;
			case 3:
				effectPos = Item3Pos;
				break;
			case 4:
				effectPos = Item4Pos;
				break;
			case 5:
				effectPos = Item5Pos;
				break;
		}

		GameObject particles = (GameObject)Instantiate (goTapEffect);
		MyMethod.setParrent (ref particles, ref goUIPanel, Vector3.one, Vector3.zero, "Under");
		// The particle object is destroyed one second later at the end of this coroutine.
		particles.transform.localPosition = effectPos;

		//数値を吹っ切って動かす
		StartCoroutine("waitForAddTapMob");

		//ゲージ表記文
		fTapPer = ((float)gDM.iItemTapValue[gDM.iNowSection, iTargetNo] / (float)iItemValue[iTargetNo]);
		// This item's gauge shows its own count over its own endurance.
		uisGuage[iTargetNo].fillAmount = fTapPer;

		//アイテムを揺らす
		StartCoroutine("shakeItem", iTargetNo);


		//パーツ破壊に入ったかどうか判定
		if( iItemValue[gDM.iNowSection] - gDM.iTotalTapValue <= 0 )
		{
			// The section finishes when the total reaches the section's endurance. With endurance
			// 300 and 2 per tap, a total of 298 plus one tap gives 300, so 300 - 300 ≤ 0 starts
			// breakEffect. Further taps are blocked.
			if(goSettingBtn) goSettingBtn.SetActive(false);
			if(goPosCamera) goPosCamera.SetActive(false);
			BtnActController.MsButtonFlg = false;
			StartCoroutine("breakEffect",  iTargetNo);
			bTapOKFlg = false;

		//チュートリアルかどうか
		}else if(gDM.iTutorialEndFlg == 1)
		{
			if(gDM.iNowSection > 0)
			{
				// Outside the tutorial, each tap may start a reaction line, except in section 0.
				GCtalkingframemanager.StartTalking(serifType);
			}

		//チュートリアルの場合
		}else
		{
			// During the tutorial, a step advances only when the total lands exactly on a multiple
			// of 10 while the panel is shown.
			if(gDM.iTotalTapValue % 10 == 0 && goTutorialPanel.activeSelf)
			{
				tutorialStep();
			}
		}

		bAutoFlg = false;
		bGirlTapFlg = false;

		// After one second the particles are removed and the idle timer is reset.
		yield return new WaitForSeconds(1.0f);
		Destroy(particles);
		particles = null;
		fBlinkTime = 0.0f;
	}

	/// <summary>
	/// Prefab for the floating "+n" label that waitForAddTapMob creates.
	/// </summary>
	public GameObject goAddMobNo;
	private UILabel uilAddMobNo;
	private TweenAlpha twaAddMobNo;
	private TweenPosition twpAddMobNo;
	private Vector3 v3setLabeScale;

	GameObject goTmp;
	public Vector3 Item1Pos, Item2Pos, Item3Pos, Item4Pos, Item5Pos;
	/// <summary>
	/// Written by itemTap just before it starts waitForAddTapMob. StartCoroutine runs a coroutine
	/// up to its first yield at once, so the label reads this tap's position.
	/// </summary>
	[System.NonSerialized]
	public Vector3 effectPos;

	private IEnumerator waitForAddTapMob()
	{
		// The label shows "+" and the per-tap value, such as "+2", rises 100 units over 1 s, and
		// is destroyed.
		GameObject goTmpLabel = (GameObject)Instantiate (goAddMobNo);
		MyMethod.setParrent (ref goTmpLabel, ref goUIPanel, Vector3.one, effectPos, "Under");
		goTmpLabel.GetComponent<UILabel>().text = "+" + gSEM.iTapKeisu.ToString();
		iTween.MoveTo(goTmpLabel,iTween.Hash("y",goTmpLabel.transform.localPosition.y + 100 ,"easeType","linear","isLocal",true,"time",1.0f));
		yield return new WaitForSeconds(1.0f);
		Destroy(goTmpLabel);
		goTmpLabel = null;
	}

	private float fDelayTime;
	private float fShakeX, fShakeY;
	private int iShakeKeisu;
	private float fShakeKeisu;

	//アイテムを揺らす
	IEnumerator shakeItem(int iTargetNo)
	{
		//ゆれ設定関連
		fShakeX = 0.02f;
		fShakeY = 0.01f;

		//--通常時のゆれ--
		if(!FTM.bFeverTimeFlg && !FTM.bSuperFeverTimeFlg)
		{
			// Integer Random.Range(-1,1) returns -1 or 0, and 0 becomes 1. So the capsule shakes
			// by (0.02, 0.01) or (-0.02, -0.01) for 0.1 s and is put back at its stored position
			// after 0.2 s.
			iShakeKeisu = Random.Range(-1, 1);
			if(iShakeKeisu == 0)iShakeKeisu = 1;
			fShakeX = fShakeX * iShakeKeisu;
			fShakeY = fShakeY * iShakeKeisu;

			iTween.ShakePosition(goItem[iTargetNo],iTween.Hash("x",fShakeX,"y",fShakeY,"time",0.1f,"easeType","linear"));
			yield return new WaitForSeconds(0.2f);
			goItem[iTargetNo].transform.localPosition = goItemPos[iTargetNo];
		//--フィーバーの場合のゆれ--
		}else
		{
			// During a fever the whole UI panel shakes instead, and its position is restored after
			// 0.2 s.
			iTween.ShakePosition(goUIPanel,iTween.Hash("x",fShakeX,"y",fShakeY,"time",0.1f,"easeType","linear"));
			Vector3 vPanelPos = goUIPanel.transform.localPosition;
			yield return new WaitForSeconds(0.2f);
			goUIPanel.transform.localPosition = vPanelPos;
		}
	}

	/*
	 * エンディング発動
	 */
	private bool bEndingPlay			= false;
	private Vector3 vBgPos, vChairPos;
	public void endingPlay()
	{
		// Runs once per ending. callResetButton clears bEDBranchFlg, and endingFinish clears
		// bEndingPlay.
		if(bEndingPlay || bEDBranchFlg){return;}	//再度発動しないように

		bEndingPlay = true;

		FTM.bTimeAddFlg = false;
		FTM.fCourseTime = 0.0f;

		bMabatakiFlg = false;
		bEyesMoveFlg = true;

		bTapOKFlg = false;	//★操作可能フラグ☆

		CM.StopAnimation();

		BtnActController.MsButtonFlg = true;
		// The pupils return to the origin and stay there while the flags above keep Update idle.
		goEyes.transform.localPosition = Vector3.zero;

		if(goSkipEventBtn)
		{
			Destroy(goSkipEventBtn);
			goSkipEventBtn = null;
		}

		//Clear後は保存してあったデータから持ってくる
		if(!goAccessory1)
		{
			// Missing accessories are reloaded from slots iSectionNum, iSectionNum+1 and
			// iSectionNum+2 in PlayerPrefs, as after a relaunch in ending mode.
			gDM.iPartsNo[gSEM.iSectionNum] = PlayerPrefs.GetInt("iPartsNo" + gSEM.iSectionNum);
			goAccessory1 = callAccessory(gSEM.iSectionNum);
		}
		if(!goAccessory2)
		{
			gDM.iPartsNo[gSEM.iSectionNum + 1] = PlayerPrefs.GetInt("iPartsNo" + (gSEM.iSectionNum + 1));
			goAccessory2 = callAccessory(gSEM.iSectionNum + 1);
		}
		if(!goAccessory3)
		{
			gDM.iPartsNo[gSEM.iSectionNum + 2] = PlayerPrefs.GetInt("iPartsNo" + (gSEM.iSectionNum + 2));
			goAccessory3 = callAccessory(gSEM.iSectionNum + 2);
		}

		// クリアフラグを保存
		PlayerPrefs.SetInt("clearFlg",1);
		PlayerPrefs.Save();
		// The game counts as cleared from here on. Later rounds use the second endurance table and
		// the clear tap coefficient.
		gDM.clearFlg = 1;

		FTM.showHideFeverBtn(false);
		//スキル系は削除
		FTM.bTimeAddFlg = false;
		bMabatakiFlg = false;
		StopCoroutine("WaitForIt");
		StopCoroutine("moveEyes");
		fBlinkTime = 0.0f;

		if(PlayerPrefs.GetInt("iGameFlg") == 0)
		{
			// iGameFlg is 0 only when Start began in ending mode. The doll talk then waits 1.5 s,
			// until the title has faded.
			Invoke("endingDollTalk",1.5f);
		}else
		{
			endingDollTalk();
		}

		if(!gDM.bGalleryFlg)
		{
			// The score is the taps on the item matching the personality, summed over all
			// sections. It is taken as a percentage of all iItemValue entries except the last.
			// With a maximum of 1000 and 450 taps, the score is 45%: type 1 at or above the happy
			// threshold, type 2 at or above the normal one, else 3.
			int maxValue = 0;
			int tmpValue = 0;
			for(int j = 0; j < (iItemValue.Length - 1); j++)
			{
				maxValue += iItemValue[j];
			}
			for(int j = 0; j < gSEM.iSectionNum; j++)
			{
				tmpValue += gDM.iItemTapValue[j,gDM.iPersonality];
			}
			float tmpF = ((float)tmpValue / (float)maxValue) * 100f;
			if(tmpF >= gSEM.iHappyEDThreshold)
			{
				iEndingType = 1;
			}else if(tmpF >= gSEM.iNomalEDThreshold)
			{
				iEndingType = 2;
			}else
			{
				iEndingType = 3;
			}
		}else
		{
			//Endingに行く前に、変更させておく
			bMabatakiFlg = false;
			// In gallery view the camera button becomes the way back: intArgument 3 and depth
			// 5000, with its notice hidden. delGallery restores 1 and 500.
			bEyesMoveFlg = true;
			bTapOKFlg = false;	//★操作可能フラグ☆
			callPosCamera();
			goPosCamera.gameObject.GetComponent<AppButtonManager>().intArgument = 3;
			goPosCamera.GetComponent<UISprite>().depth = 5000;
			goPosCamera.transform.FindChild("Notice").gameObject.SetActive(false);
		}

		//---新 BGM追加---
		EDBGMName = "END" + iEndingType.ToString();
		// The ending track is "END" plus the type, such as "END2".
		AudioManager.instance._BGM_StopALL(false);
		AudioManager.instance._BGM_DestroyALL(false);
		AudioManager.instance._BGM_SetData(EDBGMName, false, fBGMVolume, true);
		AudioManager.instance._BGM_Play(EDBGMName);
	}

	/*
	 * エンディング発動時にドールからお話
	 */
	public void endingDollTalk()
	{
		//--- チュートリアル表示 ---
		GCtalkingframemanager.loadCSV("/Event/EDDollTalk" + gDM.iPersonality.ToString());
		// Loads "/Event/EDDollTalk" plus the personality, building the footer if it is missing. In
		// row 0, columns 1–3 hold optional eyelid, eyebrow and mouth sprite suffixes, column 6 the
		// line and column 0 the voice file.
		if(!goSerifFotter)
		{
			goSerifFotter = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FooterSerif", goUIPanel.transform);
			goSerifFotterBtn = goSerifFotter.transform.FindChild("FooterBtn").gameObject;
			GCtalkingframemanager.goTextField = goSerifFotter.transform.FindChild("Text").gameObject;
			GCtalkingframemanager.uLbTextField = null != GCtalkingframemanager.goTextField ? GCtalkingframemanager.goTextField.GetComponent("UILabel") as UILabel : null;
		}

		// 表情の指定があれば差し替え
		if(GCtalkingframemanager.stLoadTextCommonVoice[0,1].Length > 0)
		{
			uisMabuta.spriteName = "face_mabuta" + GCtalkingframemanager.stLoadTextCommonVoice[0,1];
		}

		if(GCtalkingframemanager.stLoadTextCommonVoice[0,2].Length > 0)
		{
			uisEyebrows.spriteName = "face_eyebrows" + GCtalkingframemanager.stLoadTextCommonVoice[0,2];
		}

		if(GCtalkingframemanager.stLoadTextCommonVoice[0,3].Length > 0)
		{
			uisMouth.spriteName = "face_mouth" + GCtalkingframemanager.stLoadTextCommonVoice[0,3];
		}

		GCtalkingframemanager.ViewText(GCtalkingframemanager.stLoadTextCommonVoice[0,6]);
		goSerifFotter.SetActive(true);
		AudioManager.instance._VOICE_Play("ItemTap/" + GCtalkingframemanager.stLoadTextCommonVoice[0,0],false, true);
		// The footer button now calls the handler named EDFrameTap.
		goSerifFotterBtn.gameObject.GetComponent<AppButtonManager>().functionName = "EDFrameTap";
		GCtalkingframemanager.EndMark = string.Empty;
	}

	//エンディング演出
	public IEnumerator endingProduction()
	{
		// Runs only once per ending; the flag is cleared in endingFinish's gallery branch,
		// saveGallery or callResetButton.
		if(bEDProductionFlg)yield break;

		if(goPosCamera)
		{
			goPosCamera.SetActive(false);
		}
		//フッター削除(マジック対策)
		goSerifFotter.SetActive(false);

		// Set after the footer is hidden and before the first wait, so a second start returns at
		// once.
		bEDProductionFlg = true;

		yield return new WaitForSeconds(1.0f);
		
		//--- ホワイト・カーテン演出 ---
		goBreakEffect = Instantiate (Resources.Load ("Prefabs/Common/Effect/BreakEffect")) as GameObject;
		MyMethod.setParrent (ref goBreakEffect, ref goUIPanel, Vector3.one, new Vector3 (0, 0, 0));
		AudioManager.instance._SE_PlayVolume("kaijyo",0.4f, false);

		//ホワイトパネル表示
		whiteAlpha(2f, 1f);

		//待機
		yield return new WaitForSeconds(2.5f);
		// The face goes back to default while the white panel covers the screen.
		GCtalkingframemanager.faceDefault();

		Destroy (goBreakEffect);
		goBreakEffect = null;

		//白画面がまだ残ってたら消しとく
		if(goWhite)
		{
			// A white panel still left is faded out over 2 s and destroyed.
			whiteAlpha(2, 0, true);
		}

		// The stand, background and chair are doubled and raised to y = 600, then tweened to y =
		// -340 over 3 s, panning across the enlarged scene. The background and chair positions are
		// saved so endingFinish can restore them.
		goCharaStand.transform.localScale = new Vector3(2, 2, 1);
		goBg.transform.localScale = new Vector3(2, 2, 1);
		goChair.transform.localScale = new Vector3(2, 2, 1);
		float fMovePos = 600.0f;
		goCharaStand.transform.localPosition = new Vector3(0,fMovePos,0);
		vBgPos = goBg.transform.localPosition;
		goBg.transform.localPosition = new Vector3(0,fMovePos,0);
		vChairPos = goChair.transform.localPosition;
		goChair.transform.localPosition = new Vector3(0,fMovePos,0);

		// The ED arm replaces both normal arms; it exists only on the skin stand.
		goArmED.SetActive(true);
		goArmRightWidget.SetActive(false);
		goArmLeftWidget.SetActive(false);

		//--- 枠 ---
		goEDWaku		= MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/EDWaku", goUIPanel.transform);

		//--- テキスト ---
		GCtalkingframemanager.loadCSV("/ED/ED" + gDM.iPersonality.ToString() + "_" + iEndingType.ToString());
		// The ending text is "/ED/ED{personality}_{type}". Personality 2 with type 1 loads
		// "/ED/ED2_1", and row 0 sets the face.
		GCtalkingframemanager.faceChange(GCtalkingframemanager.stLoadTextCommonVoice,0);

		//--- 立ち絵の移動 ---
		float fMoveTime = 3.0f;
		fMovePos = -340.0f;
		iTween.MoveTo(goCharaStand,iTween.Hash("y",fMovePos,"easeType","linear","isLocal",true,"time",fMoveTime));
		iTween.MoveTo(goBg,iTween.Hash("y",fMovePos,"easeType","linear","isLocal",true,"time",fMoveTime));
		iTween.MoveTo(goChair,iTween.Hash("y",fMovePos,"easeType","linear","isLocal",true,"time",fMoveTime));

		yield return new WaitForSeconds(fMoveTime);

		//--- チュートリアル表示 ---
		goSerifFotter.SetActive(true);

		//テキスト、ボイス開始
		GCtalkingframemanager.ViewText(GCtalkingframemanager.stLoadTextCommonVoice[0,6]);
		// The voice plays only when row 0 names one, after a 1 s delay.
		if(GCtalkingframemanager.stLoadTextCommonVoice[0,0] != string.Empty)
		{
			GCtalkingframemanager.bVoiceOKFlg = true;
			GCtalkingframemanager.playVoice("ED/" + GCtalkingframemanager.stLoadTextCommonVoice[0,0], 1.0f);
		}
		// The footer button now calls the handler named EDTxtFrameTap.
		goSerifFotterBtn.gameObject.GetComponent<AppButtonManager>().functionName = "EDTxtFrameTap";
		GCtalkingframemanager.EndMark = string.Empty;
		goSerifFotter.SetActive(true);
	}

	/// <summary>
	/// Called with step 1 to show the ending logo, and with any other step to play the closing
	/// sequence. In gallery view it instead restores the gallery and the saved data.
	/// </summary>
	IEnumerator endingFinish(int iEDStep)
	{
		//ギャラリー経由だった場合は、演出を飛ばす
		//--- メッセージ ---
		if(gDM.bGalleryFlg && !bEDBranchFlg)
		{
			// Gallery replay ends here: the gallery UI comes back, and the background and chair
			// are restored. Parts and personality are reloaded from PlayerPrefs, the ending type
			// returns to 0, and the ending flags clear.
			goOverlay.SetActive(true);
			goGallery.SetActive(true);
			goCommonText.SetActive(true);
			goGallery.GetComponent<GalleryScene> ().goBackBtn.SetActive(true);

			//元に戻す
			goBg.transform.localScale = new Vector3(1,1,1);
			goChair.transform.localScale = new Vector3(1,1,1);
			goBg.transform.localPosition = vBgPos;
			goChair.transform.localPosition = vChairPos;
			for(int i = 0;i < gDM.iPartsNum;i++)
			{
				gDM.iPartsNo[i] = PlayerPrefs.GetInt("iPartsNo" + i.ToString());
			}

			iEndingType = 0;
			gDM.iPersonality = PlayerPrefs.GetInt("iPersonality");

			Destroy(goIllust);
			goIllust = null;
			Destroy(goSerifFotter);
			goSerifFotter = null;
			Destroy(goEDWaku);
			goEDWaku = null;

			bEndingPlay = false;
			bEDProductionFlg = false;

			yield break;
		}

		if(iEDStep == 1)
		{
			goSerifFotter.SetActive(false);

			//--- ロゴ ---
			goEDLogo = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/EDLogo", goUIPanel.transform);
			UISprite uisEDLogo = goEDLogo.GetComponent<UISprite>();
			// Logo index = personality + (type-1)*3. Personality 2 with type 3 gives 2 + 6 = 8, so
			// "ED8_rogo". Three personalities times three types give logos 1 to 9.
			string fileNoName = (gDM.iPersonality + (iEndingType - 1) * 3).ToString();
			uisEDLogo.spriteName = "ED" + fileNoName + "_rogo";

		}else
		{
			// Closing sequence: logo removed, break effect and white flash, stand raised 250
			// units, ending track faded over 0.5 s, then END4 after 2.5 s.
			bEndingPlay = false;

			Destroy(goEDLogo);
			goEDLogo = null;

			goBreakEffect = Instantiate (Resources.Load ("Prefabs/Common/Effect/BreakEffect")) as GameObject;
			MyMethod.setParrent (ref goBreakEffect, ref goUIPanel, Vector3.one, new Vector3 (0, 0, 0));
			AudioManager.instance._SE_PlayVolume("kaijyo",0.4f, false);

			whiteAlpha(2.0f, 1.0f);
			iTween.MoveTo(goCharaStand,iTween.Hash("y",goCharaStand.transform.localPosition.y + 250,"easeType","linear","isLocal",true,"time",1.0f));

			AudioManager.instance._BGM_EffectStop(EDBGMName, 0.5f);
			//待機
			yield return new WaitForSeconds(2.5f);

			//--- BGM再生 ---
			AudioManager.instance._BGM_Destroy();
			AudioManager.instance._BGM_SetData("END4", false, fBGMVolume, true);
			AudioManager.instance._BGM_Play("END4");

			//元に戻す
			goBg.transform.localScale = new Vector3(1,1,1);
			// Background and chair return to normal scale and their saved positions; the stand
			// keeps its ending transform until callPostingSelect.
			goChair.transform.localScale = new Vector3(1,1,1);
			goBg.transform.localPosition = vBgPos;
			goChair.transform.localPosition = vChairPos;

			yield return new WaitForSeconds(1.5f);

			//--- ミュージックボックス ---
			goMusicBox = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/MusicBox", goUIPanel.transform);

			//エンディング再生フラグをオフに
			PlayerPrefs.SetInt("EndingPlay",0);
			// EndingPlay is cleared and resetFlg set, so a relaunch no longer starts in ending
			// mode.
			PlayerPrefs.SetInt("resetFlg",1);
			PlayerPrefs.Save();

			//タップパーツ　エンディング時は邪魔だから無し
			if(goItemParent)
			{
				// Capsules, gauges, illustration and frame are destroyed and the stand is hidden.
				// Only the music box and the white fade remain.
				Destroy(goItemParent);
				goItemParent = null;
			}
			if(goGuageParent)
			{
				Destroy(goGuageParent);
				goGuageParent = null;
			}
			Destroy(goIllust);
			goIllust = null;
			Destroy(goEDWaku);
			goEDWaku = null;
			goCharaStand.SetActive(false);

			Destroy (goBreakEffect);
			goBreakEffect = null;
			whiteAlpha(1, 0, true);

			yield return new WaitForSeconds(1.0f);
			Resources.UnloadUnusedAssets();
		}
	}

	/*
	 * クリアメッセージ
	 */
	void callClearMsg()
	{
		// The footer shows the congratulations line with its voice and then leads to
		// callPostingSelect. The music box collider is turned off.
		goSerifFotter.SetActive(true);
		GCtalkingframemanager.ViewText("完成おめでとうございます。");
		GCtalkingframemanager.bVoiceOKFlg = true;
		AudioManager.instance._VOICE_Play("ED/clear",false, true);

		goSerifFotterBtn.gameObject.GetComponent<AppButtonManager>().functionName = "callPostingSelect";

		goMusicBox.GetComponent<BoxCollider>().enabled = false;
	}

	/*
	 * Posting選択肢の配置用
	 */
	void callPostingSelect()
	{
		// Puts the stand back at its normal scale and origin, hides the footer, and shows the
		// share choice.
		goCharaStand.transform.localScale = new Vector3(1, 1, 1);
		goCharaStand.transform.localPosition = new Vector3(0,0,0);
		goCharaStand.SetActive(true);
		goSerifFotter.SetActive(false);
		goPosting = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/Posting", goUIPanel.transform);
	}

	/*
	 * Gallery選択肢の配置用
	 */
	void callGallerySelect()
	{
		// Replaces the share choice with the gallery button. It is reached from WaitSS after a
		// type 2 share.
		if(goPosting)
		{
			Destroy(goPosting);
			goPosting = null;
		}
		goSerifFotter.SetActive(false);
		goEDGalleryButton = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/EDGalleryButton", goUIPanel.transform);

	}

	/*
	 * リセットボタンの配置用
	 */
	void callResetButton()
	{
		// Removes the stand and every ending or gallery object that exists, then shows the reset
		// button and clear message, plus a hint for ending type 3. Both ending flags clear.
		if(goCharaStand)
		{
			Destroy(goCharaStand);
			goCharaStand = null;
		}
		if(goSerifFotter)
		{
			Destroy(goSerifFotter);
			goSerifFotter = null;
		}
		if(goGallery)
		{
			Destroy(goGallery);
			goGallery = null;
		}
		if(goEDGalleryButton)
		{
			Destroy(goEDGalleryButton);
			goEDGalleryButton = null;
		}
		if(goNonSaveBtn)
		{
			Destroy(goNonSaveBtn);
			goNonSaveBtn = null;
		}

		delCommonText();
		delOverlay();

		goClearResetBtn = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/BtnClearResetWigdet", goUIPanel.transform);
		goClearMsg = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/ClearMsg", goUIPanel.transform);
		if(iEndingType == 3)
		{
			goHint = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/Hint", goUIPanel.transform);
		}
		bEDBranchFlg = false;
		bEDProductionFlg = false;
	}

	/*
	 * パーツの透明度をアルファ値に
	 */
	public void itemAlphaChange(float fDulation, float fAlpha)
	{
		//パーツの表示を消す
		for (int i = 1; i <= gSEM.iMaxItemNum; i++)
		{
			// Fades every capsule from 1 to iMaxItemNum, so all of them must still exist.
			TweenAlpha.Begin(goItem[i], fDulation, fAlpha);
		}
	}

	/*
	 * パーツの表示非表示処理を行う
	 */
	public void itemAciveChange(bool bActive)
	{
		//パーツの表示を消す
		for (int i = 1; i <= gSEM.iMaxItemNum; i++)
		{
			// Shows or hides each capsule and the gauge parent, which must exist.
			goItem[i].SetActive(bActive);
		}
		goGuageParent.SetActive(bActive);
	}

	[System.NonSerialized]
	public GameObject		goRed;

	/*
	 * 憎しみ演出用
	 */
	IEnumerator playRedBg()
	{
		// Flashes the red panel three times, fading to 0 and back to 1 every 0.2 s, for 1.2 s in
		// all. It then destroys it.
		goRed			= MyMethod._ObjectInstanceStartRetrun("Prefabs/Red", goUIPanel.transform);

		float flashInterval = 0.2f;
		for (int i = 0; i < 3; i++ )
		{
			// goRed is checked before each tween, since it may already be gone.
			if(goRed)TweenAlpha.Begin(goRed,flashInterval, 0.0f);
			yield return new WaitForSeconds(flashInterval);
			if(goRed)TweenAlpha.Begin(goRed,flashInterval, 1.0f);
			yield return new WaitForSeconds(flashInterval);
		}
		Destroy (goRed);
		goRed = null;
	}

	/*
	 * 通知メッセージの表示の追加
	 */
	int ichangeMsgStep = 0;
	private void changeMsg()
	{
		// Two-step message: the first call shows "Tutorial3", a settings button with its collider
		// off, and a cursor. The second removes them, builds the items and enables the settings
		// button, timer and taps. Later calls only raise the counter.
		if(ichangeMsgStep == 0)
		{
			//--- チュートリアル表示 ---
			UISprite uisTutorialPanel = goTutorialPanel.GetComponent<UISprite>();
			uisTutorialPanel.spriteName = "Tutorial3";

			goSettingBtn = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/BtnSettingWigdet", goUIPanel.transform);
			goSettingBtn.GetComponent<BoxCollider>().enabled = false;

			goCursor = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Tutorial/Cursor", goUIPanel.transform);
			AudioManager.instance._SE_Play("window", false);
		}else if(ichangeMsgStep == 1)
		{
			Destroy(goTutorialPanel);
			goTutorialPanel = null;
			Destroy(goCursor);
			goCursor = null;
			Resources.UnloadUnusedAssets();
			callItems();

			AudioManager.instance._SE_Play("Cancel", false);
			goSettingBtn.GetComponent<BoxCollider>().enabled = true;
			FTM.bTimeAddFlg = true;
			bTapOKFlg = true;	//★操作可能フラグ☆
		}
		ichangeMsgStep++;
	}

	/*
	 * SE系の再生
	 */
	private void tapSE()
	{
		AudioManager.instance._SE_PlayVolume("tap",0.2f, false);
	}

	//ギャラリー保存確認
	private GameObject		goConfirmGallery;

	/*ギャラリーコンテンツの呼び出し*/
	void callGallery()
	{
		// A pending voiceFlgOn invoke on TalkingFrameManager is cancelled before the gallery
		// opens.
		if(GCtalkingframemanager.IsInvoking("voiceFlgOn"))
		{
			GCtalkingframemanager.CancelInvoke("voiceFlgOn");
		}
		if(goEDGalleryButton)
		{
			Destroy(goEDGalleryButton);
			goEDGalleryButton = null;
		}

		goGallery = MyMethod._ObjectInstanceStartRetrun("Prefabs/GalleryScene/GalleryBg", goUIPanel.transform);
		// closeSettingPanel runs before the overlay is set, and delOverlay inside it would
		// otherwise remove it. Taps and the timer are then stopped.
		closeSettingPanel();
		callOverlay(1200);
		FTM.bTimeAddFlg = false;

		bTapOKFlg = false;
		if(bEDProductionFlg)
		{
			// The save prompt and skip button appear only during the ending production. '@'
			// becomes a line break.
			callCommonText("どのファイルに@保存しますか?");
			goNonSaveBtn = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/NonSaveBtn", goUIPanel.transform);
		}
	}

	void saveGallery(int iGalleryNo)
	{
		// gDM.iPartsNo may hold a slot preview from saveConfirmGallery, so the real parts are read
		// back from PlayerPrefs. The stand and all parts are rebuilt, then the set is saved to the
		// chosen slot with its personality and ending type.
		for(int i = 0;i < gDM.iPartsNum;i++)
		{
			gDM.iPartsNo[i] = PlayerPrefs.GetInt("iPartsNo" + i.ToString());
		}
		Destroy(goCharaStand);
		goCharaStand = null;
		Destroy(goAccessory1);
		goAccessory1 = null;
		Destroy(goAccessory2);
		goAccessory2 = null;
		Destroy(goAccessory3);
		goAccessory3 = null;

		//一回全部下げて再度表示
		callMainChara();

		//------------------------------マジック対策---------------------
		GCtalkingframemanager.faceDefault();
		for(int i = 1; i < gSEM.iSectionNum; i++)
		{
			callParts(i);
		}
		gDM.iPartsNo[gSEM.iSectionNum] = PlayerPrefs.GetInt("iPartsNo" + gSEM.iSectionNum);
		goAccessory1 = callAccessory(gSEM.iSectionNum);
		gDM.iPartsNo[gSEM.iSectionNum + 1] = PlayerPrefs.GetInt("iPartsNo" + (gSEM.iSectionNum + 1));
		goAccessory2 = callAccessory(gSEM.iSectionNum + 1);
		gDM.iPartsNo[gSEM.iSectionNum + 2] = PlayerPrefs.GetInt("iPartsNo" + (gSEM.iSectionNum + 2));
		goAccessory3 = callAccessory(gSEM.iSectionNum + 2);

		//---------------------------------------------------

		PlayerPrefsX.SetIntArray("GalleryPartsNo" + iGalleryNo.ToString(),gDM.iPartsNo);
		PlayerPrefs.SetInt("GalleryPersonality" + iGalleryNo,gDM.iPersonality);
		PlayerPrefs.SetInt("GalleryEndindType" + iGalleryNo,iEndingType);
		PlayerPrefs.Save();

		bEDProductionFlg = false;

		delOverlay();
		delCommonText();

		GCtalkingframemanager.ViewText("ファイルが保存されました。");

		// The footer's next tap leads to callResetButton.
		goSerifFotterBtn.gameObject.GetComponent<AppButtonManager>().functionName = "callResetButton";
		goSerifFotter.SetActive(true);

		//ギャラリー関連削除
		Destroy(goConfirmGallery);
		goConfirmGallery = null;
		Destroy(goGallery);
		goGallery = null;
		Destroy(goNonSaveBtn);
		goNonSaveBtn = null;
	}

	void saveConfirmGallery(int iGalleryNo)
	{
		// Shows the confirmation with the slot number on its Yes button. gDM.iPartsNo is replaced
		// by the slot's saved array and the stand is rebuilt from it, previewing that slot's
		// contents.
		goGallery.SetActive(false);
		goNonSaveBtn.SetActive(false);
		goConfirmGallery = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/EDGalleryConfirm", goUIPanel.transform);
		goConfirmGallery.transform.FindChild("BtnYes").gameObject.GetComponent<AppButtonManager>().intArgument = iGalleryNo;
		gDM.iPartsNo = PlayerPrefsX.GetIntArray("GalleryPartsNo" + iGalleryNo.ToString());
		Destroy(goCommonText);
		goCommonText = null;
		//---ギャラリー立ち絵差し込み---
		Destroy(goCharaStand);
		goCharaStand = null;
		Destroy(goAccessory1);
		goAccessory1 = null;
		Destroy(goAccessory2);
		goAccessory2 = null;
		Destroy(goAccessory3);
		goAccessory3 = null;
		callMainChara();
		for(int i = 1; i < gSEM.iSectionNum; i++)
		{
			callParts(i);
		}

		goAccessory1 = callAccessory(gSEM.iSectionNum);
		goAccessory2 = callAccessory(gSEM.iSectionNum + 1);
		goAccessory3 = callAccessory(gSEM.iSectionNum + 2);
		//----

		delOverlay();
	}

	void delConfirmGallery()
	{
		//ギャラリー用パーツ→ゲーム内パーツを入れて表示させる
		for(int i = 0;i < gDM.iPartsNum;i++)
		{
			gDM.iPartsNo[i] = PlayerPrefs.GetInt("iPartsNo" + i.ToString());
		}

		Destroy(goConfirmGallery);
		goConfirmGallery = null;
		goGallery.SetActive(true);
		goNonSaveBtn.SetActive(true);
		callCommonText("どのファイルに@保存しますか?");
		callOverlay(1200);
	}

	public void callCommonText(string showTxt)
	{
		// '@' in the text becomes a newline, so "どのファイルに@保存しますか?" shows as two lines.
		goCommonText = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/CommonText", goUIPanel.transform);
		uilCommonText = goCommonText.transform.FindChild("Text").gameObject.GetComponent<UILabel>();
		uilCommonText.text = showTxt.Replace('@', '\n');
	}
	public void delCommonText()
	{
		Destroy(goCommonText);
		goCommonText = null;
	}

	/*
	 * ギャラリー閉じる
	 */
	void delGallery()
	{
		//--- 音系再生停止 ---
		AudioManager.instance._SE_StopALL(false);
		// Leaving the gallery: sounds stop, the gallery flag clears, and the timer, items, camera
		// (intArgument 1, depth 500), background and BGM come back.
		AudioManager.instance._SE_DestroyALL(false);

		//----
		gDM.bGalleryFlg = false;
		FTM.bTimeAddFlg = true;

		//--- UI削除 ---
		Destroy(goGallery);
		goGallery = null;
		delOverlay();
		delCommonText();

		itemOnOff(true);

		goPosCamera.SetActive(true);
		goPosCamera.gameObject.GetComponent<AppButtonManager>().intArgument = 1;
		goPosCamera.GetComponent<UISprite>().depth = 500;
		if(chkTweetDate())
		{
			goPosCamera.transform.FindChild("Notice").gameObject.SetActive(true);
		}

		//背景だけ再度呼び直す
		callBgAndBGM(true);
		Destroy(goCharaStand);
		goCharaStand = null;
		Resources.UnloadUnusedAssets();
		callMainChara();
		// This loop includes slot iSectionNum, unlike the loops in Start and saveGallery.
		for(int i = 1; i <= gSEM.iSectionNum; i++)
		{
			callParts(i);
		}

		StartCoroutine("defaultAnimationStart");

		goTotalCounter.SetActive(true);
		goSettingBtn.SetActive(true);
		FTM.showHideFeverBtn(true);
		bTapOKFlg = true;
	}

	void soundOnOff()
	{
		// Turning sound off stops and destroys all audio. Turning it on replays the BGM through
		// PlayBGM. The button sprite shows the new state.
		AudioManager.instance._SE_Play("kati", false);
		if(gDM.bSoundFlg)
		{
			gDM.bSoundFlg = false;
			uisSoundSettingBtn.spriteName = "button_off";
			AudioManager.instance._Audio_StopALL();
			AudioManager.instance._Audio_DestroyALL();
			Resources.UnloadUnusedAssets();
		}else
		{
			gDM.bSoundFlg = true;
			uisSoundSettingBtn.spriteName = "button_on";
			PlayBGM();
		}
	}

	void GyroOnOff()
	{
		// Toggles the GyroControl that callBgAndBGM took from the current background.
		AudioManager.instance._SE_Play("kati", false);
		if(gDM.bGyroFlg)
		{
			gDM.bGyroFlg = false;
			uisGyroSettingBtn.spriteName = "button_off";
			GyroComponent.enabled = false;
		}else
		{
			gDM.bGyroFlg = true;
			uisGyroSettingBtn.spriteName = "button_on";
			GyroComponent.enabled = true;
		}
	}

	/*
	 * LINE
	 */
	public void callLine()
	{
		// Once per day: one fever charge is added, the share time is recorded, the button is
		// dimmed and disabled, and the share URL from gSEM is opened.
		if(!chkLineDate())return;
		gDM.calucFeverNum(1);
		

		FTM.setFeverBtn();
		FTM.showHideFeverBtn(false);

		gDM.setLineTime();

		goLineBtn = goSettingPanel.transform.FindChild("Btn/Line").gameObject;
		uisLineBtn = goLineBtn.GetComponent<UISprite>();
		uisLineBtn.color = new Color(0.2f, 0.2f, 0.2f, 1f);
		bcLineBtn = goLineBtn.GetComponent<BoxCollider>();
		bcLineBtn.enabled = false;

		AudioManager.instance._SE_Play("ok", false);

		Application.OpenURL(gSEM.getLineURL());
	}

	private bool chkLineDate()
	{
		// Today and the stored date are compared as whole yyyyMMdd numbers. A date stored earlier
		// today equals today and returns false until the next calendar day. Nothing stored returns
		// true.
		string nowDate = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString("00") + System.DateTime.Now.Day.ToString("00");
		string prefsDate = gDM.getLineTime();
		if(prefsDate == string.Empty)
		{
			return true;
		}else
		{
			//大きい値ならFalse
			if(Int32.Parse(prefsDate) >= Int32.Parse(nowDate))
			{
				return false;
			}else
			{
				return true;
			}
		}
	}

	/*
	 * Twitter
	 */
	public void callTwitter()
	{
		// Same flow as callLine, using the tweet time and the Twitter URL.
		if(!chkTweetDate())return;
		gDM.calucFeverNum(1);
		FTM.setFeverBtn();
		FTM.showHideFeverBtn(false);

		gDM.setTweetTime();

		goTwitterBtn = goSettingPanel.transform.FindChild("Btn/Twitter").gameObject;
		uisTwitterBtn = goTwitterBtn.GetComponent<UISprite>();
		uisTwitterBtn.color = new Color(0.2f, 0.2f, 0.2f, 1f);
		bcTwitterBtn = goTwitterBtn.GetComponent<BoxCollider>();
		bcTwitterBtn.enabled = false;

		AudioManager.instance._SE_Play("ok", false);
		Application.OpenURL(gSEM.getTwitterURL());
	}

	private bool chkTweetDate()
	{
		// Same date rule as chkLineDate, using the tweet time. Besides sharing, it also decides
		// the camera's notice and the dimmed share frame.
		string nowDate = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString("00") + System.DateTime.Now.Day.ToString("00");
		string prefsDate = gDM.getTweetTime();
		if(prefsDate == string.Empty)
		{
			return true;
		}else
		{
			//大きい値ならFalse
			if(Int32.Parse(prefsDate) >= Int32.Parse(nowDate))
			{
				return false;
			}else
			{
				return true;
			}
		}
	}

	/*
	 * レビュー導線
	 */
	public void reviewMove()
	{
		//しててた場合は何もしない
		if(gDM.getReviewFlg() == 1)return;

		//Review完了
		gDM.setReviewFlg();
		//SuperFeverカウント追加
		gDM.calucSuperFeverNum(1);

		// A first review adds one super fever charge, dims and disables the button, and opens the
		// review URL.
		goReviewBtn = goSettingPanel.transform.FindChild("Btn/Review").gameObject;
		uisReviewBtn = goReviewBtn.GetComponent<UISprite>();
		uisReviewBtn.color = new Color(0.2f, 0.2f, 0.2f, 1f);
		bcReviewBtn = goReviewBtn.GetComponent<BoxCollider>();
		bcReviewBtn.enabled = false;

		AudioManager.instance._SE_Play("ok", false);
		Application.OpenURL(gSEM.getReviewURL());
	}

	//---動画再生---

	// リワード再生します
	public IEnumerator showVideoAd() {
		// All audio stops before the reward video plays, and the fever button colliders are off
		// for 10 s.
		AudioManager.instance._Audio_StopALL();
		AudioManager.instance._Audio_DestroyALL();
		aur.playMovieReward();

		FTM.buttonColliderOnOff(false);
		yield return new WaitForSeconds(10.0f);
		FTM.buttonColliderOnOff(true);
	}

	void MovieRewardCallback(ArrayList vars) {
		// The list carries the status as an int, then a code and a message as strings. Close,
		// reward and play failure each load the next video. A reward also grants the bonus.
		int status = (int)vars[0];
		string code = (string)vars[1];
		string message = (string)vars[2];
		
		switch (status) {
		case (int)AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAYING:
			break;
			
		case (int)AdfurikunMovieRewardUtility.ADF_MovieStatus.FINISHED:
			break;

		case (int)AdfurikunMovieRewardUtility.ADF_MovieStatus.CLOSE:
			aur.reloadMovieReward();
			break;
			
		case (int)AdfurikunMovieRewardUtility.ADF_MovieStatus.PREPARE_SUCCESS:
			break;

		case (int)AdfurikunMovieRewardUtility.ADF_MovieStatus.REWARD:
			setVideoRewardFairy();
			aur.reloadMovieReward();
			break;
			
		case (int)AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAY_FAILURE:
			aur.reloadMovieReward();
			break;
			
		default:
			break;
		}
	}

	private void setVideoRewardFairy()
	{
		// Adds a super fever charge. Both fever buttons are destroyed and recreated 0.25 s later
		// via Invoke on FeverTimeManager, with the message shown after 1 s.
		FTM.Invoke("showAddMsg", 1f);
		FTM.delMoviePanel();

		//SuperFeverカウント追加
		gDM.calucSuperFeverNum(1);
		Destroy(FTM.goSuperFeverBtn);
		FTM.goSuperFeverBtn = null;
		FTM.Invoke("setSuperFeverBtn", 0.25f);
		Destroy(FTM.goFeverBtn);
		FTM.goFeverBtn = null;
		FTM.Invoke("setFeverBtn", 0.25f);
	}

	/*
	 * ゲームデータを初期化 かつ Title表示を入れる 通知バーはTrue
	 */
	public IEnumerator dataResetPrefs(int iResetType)
	{
		// Starts a new round after clearing: it always uses the second-round endurance table, or
		// the test table when bTestFlg is set.
		if(bTestFlg)
		{
			iItemValue		= gSEM.iItemEnduranceValueTest;
		}else
		{
			iItemValue		= gSEM.iItemEnduranceValueSecond;
		}

		//--- クリアメッセージ削除----
		if(goClearMsg)
		{
			Destroy(goClearMsg);
			goClearMsg = null;
		}

		//--- ギャラリーメッセージ削除----
		if(goGalleryMsg)
		{
			Destroy(goGalleryMsg);
			goGalleryMsg = null;
		}

		
		//--- EDを消す ---
		if(goED)
		{
			// Ending objects are removed by a coroutine started by name.
			StartCoroutine("delEndingObj");
		}

		Destroy(goClearResetBtn);
		goClearResetBtn = null;
		Destroy(goEDLogo);
		goEDLogo = null;
		Destroy(goMusicBox);
		goMusicBox = null;
		if(goHint)
		{
			Destroy(goHint);
			goHint = null;
		}
		
		//Button系の制御を元に戻す
		BtnActController.MsButtonFlg = true;

		//パーツのタップカウンターを初期化
		for(int i = 1; i <= gSEM.iMaxItemNum; i++)
		{
			for(int j = 0; j < gSEM.iSectionNum; j++)
			{
				PlayerPrefs.SetInt("iItem" + j.ToString() + "_" + i.ToString() + "TapValue",0);
				// All tap counts are zeroed for every section, and item numbers 1..iMaxItemNum are
				// added to gDM.iRandomTarget.
				gDM.iItemTapValue[j,i] = 0;
			}

			//---ランダム系 最初に戻す---
			gDM.iRandomTarget.Add(i);
		}

		//初期化
		for(int i = 1; i <= 9; i++)
		{
			PlayerPrefs.SetInt("iPartsNo" + i.ToString(),0);
			// Part slots 1 through 9 are cleared in memory and in PlayerPrefs.
			gDM.iPartsNo[i] = 0;
		}

		//アクセサリーの種類配列も戻す
		gSEM.iAccessoryArray = new List<int>();
		// The accessory pool is rebuilt as 0..12, 13 entries. installingParts never draws index 0.
		for(int i = 0; i < 13; i++)
		{
				gSEM.iAccessoryArray.Add(i);
		}

		PlayerPrefs.SetInt("iGameFlg",1);
		PlayerPrefs.SetInt("EndingPlay",0);
		PlayerPrefs.SetInt("iTotalTapValue",0);
		PlayerPrefs.SetInt("iPersonality",0);
		PlayerPrefs.SetInt("iNowSection",0);
		PlayerPrefs.SetInt("iSkinChangeFlg",0);
		PlayerPrefs.SetInt("resetFlg",0);

		// Section, personality and total return to 0 to match the PlayerPrefs written above.
		gDM.iNowSection = 0;
		gDM.iPersonality = 0;
		gDM.iTotalTapValue = 0;
		
		// The white panel covers the screen for 0.5 s while audio and the background are rebuilt.
		whiteAlpha(0.5f, 1f);
		yield return new WaitForSeconds(0.5f);

		//--- BGM・音声再生停止 ---
		//重複オブジェクト防止
		AudioManager.instance._Audio_StopALL();
		AudioManager.instance._Audio_DestroyALL();
		//--- バックグラウンド表現 ---
		callBgAndBGM(true);

		delOverlay();
		
		Resources.UnloadUnusedAssets();
		PlayerPrefs.Save();

		//--- OPを再生して戻る ---
		if(iResetType == 1)
		{
			// Reset type 1 fades the white panel out and loads the opening scene.
			whiteAlpha(0.5f,0, true);
			Application.LoadLevel("OpenningScene");
			yield break;
		}else
		{
			//スキンを再度先頭のに変更させておく
			if(!goCharaStand)
			{
				// Any other type rebuilds the stand only if it is missing, rebuilds the items, and
				// restarts the idle animation after 1 s.
				callMainChara();
			}
			callItems();
			itemAciveChange(true);
			itemAlphaChange(0.3f, 1.0f);

			whiteAlpha(0.5f,0, true);

			yield return new WaitForSeconds(1.0f);
			StartCoroutine("defaultAnimationStart");
		}
		
		if(!goSettingBtn)
		{
			goSettingBtn = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/BtnSettingWigdet", goUIPanel.transform);
		}else
		{
			goSettingBtn.SetActive(true);
		}

		goTotalCounter.SetActive(true);

		callPosCamera();

		//---演出関連フラグ--- 
		bEffectFlg = false;
		bTapOKFlg = true;
		bMabatakiFlg = true;
		FTM.bTimeAddFlg = true;
		bEyesMoveFlg = false;
		// The per-tap value restarts from the clear value and is multiplied when a fever is
		// running. A clear value of 2 with a fever multiplier of 3 gives 6.
		gSEM.iTapKeisu = gSEM.iTapKeisuClear;
		if(FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
		{
			if(FTM.bFeverTimeFlg)
			{
				gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iFeverTimeKeisu;
			}else if(FTM.bSuperFeverTimeFlg)
			{
				gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iSuperFeverTimeKeisu;
			}
			FTM.bFeverTimeMinusFlg = true;
			FTM.goGuage.SetActive(true);
			FTM.goWaku.SetActive(true);
		}else
		{
			FTM.setSuperFeverBtn();
			FTM.setFeverBtn();
			FTM.showHideFeverBtn(true);
		}
	}

	/// <summary>
	/// Removes the capsule and gauge parents, the stand and the background, then unloads unused
	/// assets.
	/// </summary>
	public void DestroyMainChara()
	{
		//キャラ表示関係をすべて消去
		if(goItemParent)
		{
			Destroy(goItemParent);
			goItemParent = null;
		}
		if(goGuageParent)
		{
			Destroy(goGuageParent);
			goGuageParent = null;
		}
		Destroy(goCharaStand);
		goCharaStand = null;
		Destroy(goBg);
		goBg = null;
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Only acts when bDebugFlg is set. It wipes tap counts, parts, saved gallery slots and every
	/// progress flag, then reloads MainScene. With iOPShowFlg now 0, Awake redirects to the
	/// opening.
	/// </summary>
	public void allResetPrefs()
	{
		//Button系の制御を元に戻す
		BtnActController.MsButtonFlg = true;
		bEDProductionFlg = false;   //クリアー演出フラグオフ

		//デバッグ用のリセットボタンを押したら
		if (bDebugFlg == true)
		{
			for(int i = 1; i <= gSEM.iMaxItemNum; i++)
			{
				for(int j = 0; j < gSEM.iSectionNum; j++)
				{
					PlayerPrefs.SetInt("iItem" + j.ToString() + "_" + i.ToString() + "TapValue",0);
					gDM.iItemTapValue[j,i] = 0;
				}

				//---ランダム系 最初に戻す---
				gDM.iRandomTarget.Add(i);
			}

			//初期化
			for(int i = 1; i <= 9; i++)
			{
				PlayerPrefs.SetInt("iPartsNo" + i.ToString(),0);
			}

			//ギャラリー系リセット
			for(int i = 1; i <= gDM.iGalleryNum; i++)
			{
				// 保存有りの場合はリセットがかかる
				if(PlayerPrefs.GetInt("GalleryEndindType" + i.ToString(),0) > 0)
				{
					PlayerPrefsX.SetIntArray("GalleryPartsNo" + i.ToString(),new int[1]);
					PlayerPrefs.SetInt("GalleryPersonality" + i.ToString(),0);
					PlayerPrefs.SetInt("GalleryEndindType" + i.ToString(),0);
				}
			}

			// EDbGM再生空
			PlayerPrefs.SetInt("ED6",0);

			iTweenPath.paths.Clear();

			PlayerPrefs.SetInt("iPersonality",0);
			PlayerPrefs.SetInt("iNowSection",0);
			PlayerPrefs.SetInt("iOPShowFlg",0);
			PlayerPrefs.SetInt("iTotalTapValue",0);
			PlayerPrefs.SetInt("iFirstMovieFlg",0);
			PlayerPrefs.SetInt("resetFlg",0);
			PlayerPrefs.SetInt("clearFlg",0);
			PlayerPrefs.SetInt("iTutorialEndFlg",0);
			PlayerPrefs.SetInt("iFirstEDFlg",0);
			PlayerPrefs.SetInt("iReviewFlg",0);
			PlayerPrefs.SetInt("iSuperFeverNum",0);
			PlayerPrefs.SetInt("iFeverNum",0);
			PlayerPrefs.SetInt("iReviewFlg",0);
			PlayerPrefs.SetString("sLineTime",string.Empty);
			PlayerPrefs.SetString("sTweetTime",string.Empty);

			PlayerPrefs.SetInt("EndingPlay",0);
			PlayerPrefs.SetInt("iSkinChangeFlg",0);
			PlayerPrefs.Save();

			Application.LoadLevel ("MainScene");
			return;
		}
	}

	void OnApplicationQuit()
	{
	}

	void OnDestroy()
	{
		// On leaving the scene the title is armed for the next visit and the character objects are
		// destroyed.
		PlayerPrefs.SetInt("iTitleShowFlg",1);
		PlayerPrefs.Save();
		DestroyMainChara();
	}

	void OnShareBtn(int iShareType)
	{
		// Share type 1 from normal play is refused during a fever. It grants one fever charge if
		// today's share is still available. It closes settings and hides the gameplay UI so the
		// screenshot shows only the scene.
		if(iShareType == 1)	//フィーバー仮削除
		{
			if(FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)return;
			FTM.showHideFeverBtn(false);
			//フィーバー発動を消す
			FTM.bTimeAddFlg = false;
			
			if(chkTweetDate())
			{
				gDM.calucFeverNum(1);
				gDM.setTweetTime();
			}
			if(goSettingPanel)
			{
				closeSettingPanel();
			}

			itemOnOff(false);
			goSettingBtn.SetActive(false);

			goTotalCounter.SetActive(false);
			bTapOKFlg = false;

			goPosCamera.SetActive(false);

		}else if(iShareType == 2)	//投稿画面仮削除
		{
			// Type 2 removes the share choice before the capture.
			Destroy(goPosting);
			goPosting = null;
		}else if(iShareType == 3)	//スクショSNS仮削除
		{
			// Type 3 hides the camera, footer and any illustration before the capture.
			goPosCamera.SetActive(false);
			goSerifFotter.SetActive(false);

			if(goIllust)
			{
				goIllust.SetActive(false);
			}
		}
		StartCoroutine("WaitSS",iShareType);
	}

	/*
	 * スクリーンショット撮って保存
	 */ 
	IEnumerator WaitSS(int iShareType) 
	{
		// Waits 0.1 s so hidden UI is gone from the frame, captures the screen, then waits 1.3 s.
		// It checks the file under Application.persistentDataPath each frame until it has a size
		// or 3 s pass, then opens the share sheet and restores the UI for the share type.
		string StrFileName = "Screenshot.png";
		yield return new WaitForSeconds (0.1f);

		Application.CaptureScreenshot (StrFileName);

		//スクショできてるかどうかチェック
		//ロード待機
		yield return new WaitForSeconds(1.3f);
		long filesize = 0;
		time = 0.0f;
		// time grows by each frame's deltaTime, so the loop gives up after about 3 s even if no
		// file appears.
		while (filesize == 0) {
			time += Time.deltaTime;
			if(time > 3f)break;

			yield return null;
			FileInfo fileinfo = new FileInfo (Application.persistentDataPath + "/" + StrFileName);
			if (fileinfo != null && fileinfo.Exists) {
				filesize = fileinfo.Length;
			}
		}

		SocialConnector.Share (gSEM.getTwitterURL(), "【Android】https://download.example/android 【iOS】https://download.example/ios", Application.persistentDataPath + "/" + StrFileName);

		//もとにもどす
		if(iShareType == 1)	//フィーバー仮削除
		{
			// After a type 1 share, the timer, items, settings button, counter, taps, camera and
			// fever buttons return.
			FTM.bTimeAddFlg = true;
			itemOnOff(true);
			goSettingBtn.SetActive(true);
			goTotalCounter.SetActive(true);
			bTapOKFlg = true;

			callPosCamera();
			FTM.setFeverBtn();
			FTM.showHideFeverBtn(true);
		}else if(iShareType == 2)	//投稿画面の場合gallery
		{
			callGallerySelect();
		}else if(iShareType == 3)	//スクショSNSの場合
		{
			callPosCamera();
			goSerifFotter.SetActive(true);
			if(goIllust)
			{
				goIllust.SetActive(true);
			}
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// When the app is paused with the browser open, it is closed and the game UI restored.
		if(goWebViewClose && pauseStatus)
		{
			delWebView();
		}
	}
}
