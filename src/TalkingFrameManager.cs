/*
 * Runs the character's dialogue. CSV text assets are parsed into string grids, rows are shown in
 * the speech-bubble label with matching voice clips, and face sprites held by the GameManager on
 * the same object are swapped per row. Item taps pick a random row. Event dialogue moves
 * iStartIndex forward on each FrameTap, and ending dialogue steps through the common grid via
 * EDFrameTap or EDTxtFrameTap. playVoice and voiceFlgOn share bVoiceOKFlg as a lock, so a new clip
 * is refused until the previous clip plus a delay has elapsed. An "End" value in a row's end-mark
 * column makes the tap handlers finish the sequence.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using System.Linq;

public class TalkingFrameManager : MonoBehaviour {
    // メインのスクリプト.
    protected GameManager gameManagerObj;
	//------------------------------

    //顔(デフォルト)
    [NonSerialized]public GameObject goFaceDefalut1;
    [NonSerialized]public UISprite uisFaceDefalut1;
    //セリフ
    [NonSerialized]public GameObject goSerif;
    [NonSerialized]public GameButtonManager gbmSerif;
    [NonSerialized]public UISprite uisSerif;
    [NonSerialized]public GameObject goSerifED;
    [NonSerialized]public GameObject goEDBtn;
    [NonSerialized]public GameButtonManager gbmEDBtn;

    // 通常の会話用ボタンマネージャー[20130806]
    [NonSerialized] public AppButtonManager APM;
	private string sTmpFileName;

    private bool bCommonTalkFlg = false;
    // 以降 Prefab.csvファイルのデータ
    [NonSerialized]public TextAsset csvFileItemTapVoice;
    [NonSerialized]public TextAsset csvEDVoice;
    [NonSerialized]public TextAsset csvEventVoice;
    [NonSerialized]public TextAsset csvCommonVoice;
    /// <summary>
    /// Assigned in the inspector and parsed in Awake. The other TextAssets are loaded at run time
    /// from Resources.
    /// </summary>
    [SerializeField]private TextAsset csvOPVoice;

    // 長さ[20130829]
    [NonSerialized] public float fVoiceLength;

    // CSVから取ってきたテキスト.
    public string[,] stLoadTextItemTapVoice;
    /// <summary>
    /// Each grid is indexed [row, column] as built by SplitCsvGrid. What each column means depends
    /// on the handler that reads the grid.
    /// </summary>
    public string[,] stLoadTextEDVoice;
    public string[,] stLoadTextEventVoice;
    public string[,] stLoadTextOPVoice;
    public string[,] stLoadTextCommonVoice;

    // テキストラベルそのもの。
    [NonSerialized]public GameObject goTextField;
    [NonSerialized]public UILabel uLbTextField;

    // Talkingに入る前に押されたポケットのTextIndex.
    private int TempTextIndexItemTapVoice;
    private int TempTextIndex;

    // テキスト読み込みが完了したかのフラグ.
    private bool boTalkFlg = false;

    // 表情変化中かどうかのフラグ.
    private bool isEyeChangeing;
    private bool isMouthChangeing;

    private string sEndStr;
    
    /// <summary>トークサウンドフラグ</summary>
    [NonSerialized]public bool bVoiceOKFlg = true;
    //スタートIndex
    private int iStartIndex = 1;

    //２つ前に表示された会話の種類
    private string tmpTextType = string.Empty;

    //delayTime
    private float fDelayTime = 1.0f;

    //エンディング時セリフ最後のみptag終了用
    [NonSerialized] public string EndMark = string.Empty;

    //エンディング会話のインデックス
    private int iEDTextIndex = 1;

    //指定箇所のクラス
    [Serializable]
    public class ClassCharaSetting {
        public string CharaName;
        [NonSerialized]public GameObject goObject;
        //リソースのパス。場所指定するプレハブを
        public string ResPath = "Prefabs/Chara/";
        //今の場所。
        [NonSerialized]public string TempPostion = "NoStand";

        /// <summary>
        /// goObject is cleared before Resources.UnloadUnusedAssets so that this reference no longer
        /// holds the prefab's assets.
        /// </summary>
        public void goObjectDelete() {
            Destroy(goObject);
            goObject = null;
            Resources.UnloadUnusedAssets();
        }
    }
    /// <summary>
    /// Raised by StartOp and StartTalking and lowered by EndTalking.
    /// </summary>
    public bool SetGetTalkFlg { get { return boTalkFlg; } set  { boTalkFlg = value; } }
    /// <summary>
    /// Destroys the bubble instance that StartTalking or callSerif created.
    /// </summary>
    void OnDestroy() {
        Destroy(goSerif);
        goSerif = null;
    }

    // 初期化処理。
    void Awake () {
        // GameManager is expected on the same GameObject. Start tolerates its absence, but the
        // other methods dereference gameManagerObj directly.
        gameManagerObj = gameObject.GetComponent<GameManager>();
        //---------------------------------------------------
        // load csv flie. 
		if(csvOPVoice != null){
        	// Reading .text on a null asset would throw NullReferenceException, so the opening
        	// table is parsed only when one is assigned.
        	stLoadTextOPVoice  = CSVLoad(csvOPVoice);
		}
        // 変数の初期化.
        InitVariableSet ();
    }

    void Start() {
        //チュートリアル終了後、該当セクションのアイテムタップCSVを読み込む。
        //セクション遷移される前にロードするため0も除外
        if (gameManagerObj &&
            gameManagerObj.gDM.iTutorialEndFlg == 1 && 
            gameManagerObj.gDM.iNowSection > 0 && 
            gameManagerObj.gDM.iNowSection < gameManagerObj.gSEM.iSectionNum) {
            // Restores the current section's item-tap table when the scene starts after the
            // tutorial. Section 0 and any section at or beyond iSectionNum are excluded.
            loadItemTapCSV();
        }
    }

#region new ボイス
    /// <summary>
    /// アイテムタップのボイスを、該当セクションのものに切り替える
    /// </summary>
    public void loadItemTapCSV() {
        // The previous section's table is dropped before the next one is loaded.
        Resources.UnloadAsset(csvFileItemTapVoice);
        csvFileItemTapVoice = null;

        //------------------------------------------[20130815 新規追加]
        // 該当するセクションのCSVを代入
        if(gameManagerObj.gDM.iNowSection == gameManagerObj.gSEM.iSectionNum - 1){
            // From the next-to-last section on, the previous section's file is reused. For
            // example, with iSectionNum 7 and personality 2, section 6 loads CSV/ItemTap2_5, while
            // section 3 loads CSV/ItemTap2_3.
            csvFileItemTapVoice = Resources.Load("CSV/ItemTap" + gameManagerObj.gDM.iPersonality.ToString() + "_" + (gameManagerObj.gDM.iNowSection - 1).ToString()) as TextAsset;
        }else{
            csvFileItemTapVoice = Resources.Load("CSV/ItemTap" + gameManagerObj.gDM.iPersonality.ToString() + "_" + gameManagerObj.gDM.iNowSection.ToString()) as TextAsset;
        }
        // Resources.Load returns null for a missing path, so the cast yields null and CSVLoad
        // throws.
        stLoadTextItemTapVoice  = CSVLoad(csvFileItemTapVoice);
    }

    /// <summary>
    /// アイテムタップのイベントボイスを、該当セクションのものに切り替える
    /// </summary>
    public void loadEventCSV()
    {
        Resources.UnloadAsset(csvEventVoice);
        csvEventVoice = null;

        //------------------------------------------[20130815 新規追加]
        // 該当するセクションのCSVを代入
        csvEventVoice = Resources.Load("CSV/Event/Event" + gameManagerObj.gDM.iNowSection.ToString()) as TextAsset;
        // The event table for section n comes from CSV/Event/Event<n>. StartTalkingEvent shows its
        // row 0, and FrameTap walks the rows after that.
        stLoadTextEventVoice  = CSVLoad(csvEventVoice);
    }

    /// <summary>
    /// 指定された共通会話のCSVを読み込む
    /// </summary>
    public void loadCSV(string fileName)
    {
        Resources.UnloadAsset(csvCommonVoice);
        csvCommonVoice = null;

        //------------------------------------------[20130815 新規追加]
        // 指定されたCSVを代入
        csvCommonVoice = Resources.Load("CSV" + fileName) as TextAsset;
        // fileName is appended straight after "CSV" with no separator, so it must begin with "/"
        // to reach a path inside the CSV folder.
        stLoadTextCommonVoice = CSVLoad(csvCommonVoice);
    }


    /// <summary>
    /// 共通会話用一行の文章変更メソッド(csvにあるボイス再生はなし)
    /// </summary>
    public void commonTextChange(int iTextIndex)
    {
        // Shows column 0 of the chosen row without touching audio. An index outside the grid
        // throws IndexOutOfRangeException.
        ViewText(stLoadTextCommonVoice[iTextIndex, 0]);
    }

    //------------------------------------------[20130805 新規追加]
    /// <summary>
    /// オープニングでの処理
    /// </summary>
    public void StartOp(int TextIndex) {
        // アイテムタップのボイスファイルindexを指定
        TempTextIndex = TextIndex;

        //テキスト読み込みフラグをON(外で会話が始まったのが分かる)
        SetGetTalkFlg = true;
    }

    /// <summary>
    /// ボイスを再生する
    /// </summary>
    public void playVoice(string voiceFileName, float fDelayPlusTime = 1.0f) {
        // bVoiceOKFlg works as a lock: the first call plays, and later calls are ignored until
        // voiceFlgOn runs. FrameTap and the ending handlers set it to true beforehand to force a
        // new clip.
        if (bVoiceOKFlg){
            bVoiceOKFlg = false;//ボイスを再生したので、フラグを止めておく

            // ボイスをセット
            if (gameManagerObj.gDM.bSoundFlg) {//bSoundFlgでゲーム設定から管理される
                // The sound setting only suppresses playback. The lock and its timer still run, so
                // dialogue pacing is the same with sound off.
                AudioManager.instance._VOICE_Play(voiceFileName, false, true);
            }

            // The length is read even when playback was skipped. For example, a 2.5 s clip with
            // the default 1 s extra reopens the lock after 3.5 s.
            fVoiceLength = AudioManager.instance._VOICE_ReturnAudioLength(voiceFileName);
            // Cancels a pending release from an earlier clip so it cannot reopen the lock partway
            // through this clip.
            if( IsInvoking( "voiceFlgOn") ) {
                CancelInvoke( "voiceFlgOn" );
            }
            // ボイスを再生中は止める.
            Invoke("voiceFlgOn", fVoiceLength + fDelayPlusTime );
        }
    }

    /// <summary>
    ///　ボイス再生終了後、ボイスフラグを戻す
    /// </summary>
    public void voiceFlgOn() {
        // Runs from Invoke once the clip length plus delay has passed. It clears voice sources and
        // unloads unreferenced assets before reopening the lock.
        AudioManager.instance._VOICE_DestroyALL(false);

        // メモリを解放.
        Resources.UnloadUnusedAssets();

        //ボイスフラグを開放する
        bVoiceOKFlg = true;
    }

    /// <summary>
    /// Voiceの再生を開始. アイテムタップ時以外に、無言を出したい時も使用。
    /// </summary>
    public void StartTalking(string voiceType) {
        // A tap made while the lock is held is ignored entirely, including its text and face
        // changes.
        if (!bVoiceOKFlg) {
            return;
        }

        // テキスト読み込みフラグを立てる。
        SetGetTalkFlg = true;

        //最大数の取得
        int iTextMax = 0;

        //要素数の設定
        string stText = String.Empty;
        // ボイス再生が終了したあとに指定の時間が経過してからセリフ削除
        float fWaitForDestroyTextTime = 1.0f;

        // ファイルパス
        string fileName = String.Empty;

        // ボイスの長さ
        float fwaiTime = 0f;

        // データ取得
        iTextMax = stLoadTextItemTapVoice.GetLength(0);
        // The integer Random.Range returns 0 to iTextMax-1. In this table, column 6 is the line
        // text, column 0 is the clip name under ItemTap/, and columns 1 to 3 are the face sprite
        // suffixes read by faceChange. The clip is played with a 3 s extra lock.
        int RandomNum = UnityEngine.Random.Range(0, iTextMax);
        stText = stLoadTextItemTapVoice[RandomNum, 6];
        fileName = "ItemTap/" + stLoadTextItemTapVoice[RandomNum, 0];

        //サイドバーで変更できるように
        if(PlayerPrefs.GetInt("iSkinChangeFlg", 0) == 1){
            //表情変化　
            faceChange(stLoadTextItemTapVoice, RandomNum);
        }

        // ボイス再生
        playVoice(fileName, 3f);

        //ボイス再生が終了したあとにwaittimeが経過してからセリフ削除
        fwaiTime = AudioManager.instance._VOICE_ReturnAudioLength(fileName);

        // 吹き出し読み込み.
        if (!goTextField && !goSerif) {
            //Serifのプレハブを取得
            goSerif = MyLibrary.MyMethod._ObjectInstanceStartRetrun(
                                                "Prefabs/GameSecne/Serif",
                                                gameManagerObj.goUIPanel.transform);
        } else {
            // An existing bubble is reactivated instead of being created again.
            goSerif.SetActive(true);
        }

        //フィールド取得
        goTextField = goSerif.transform.FindChild("Text").gameObject;
        // The label is looked up again on every talk so that ViewText targets the current bubble.
        // The bubble hides and the face resets at clip length + 1 s. For example, a 2.5 s clip
        // hides at 3.5 s, while the voice lock lasts 5.5 s.
        uLbTextField = null != goTextField ? goTextField.GetComponent("UILabel") as UILabel : null;

        //テキスト表示
        ViewText(stText);

        // 吹き出しを消す.
        Invoke("hideSerif", fwaiTime + fWaitForDestroyTextTime);

        //サイドバーで変更できるように
        if(PlayerPrefs.GetInt("iSkinChangeFlg", 0) == 1){
            //表情リセット
            Invoke("faceDefault", fwaiTime + fWaitForDestroyTextTime);
        }
    }

	/// <summary>
	/// Shows row 0 of the event table and sets the index to 1, so the first FrameTap shows row 1.
	/// loadEventCSV must have run first.
	/// </summary>
	public void StartTalkingEvent() {
        EndMark = String.Empty;
        // テキスト表示
        ViewText(stLoadTextEventVoice [ 0, 0 ]);

        //再生開始番号初期化
        iStartIndex = 1;
	}

    //サイドバーで変更できるように
    public void faceChange(string[,] stLoadArray,int TextIndex){
        //目
        gameManagerObj.uisMabuta.spriteName = "face_mabuta" + stLoadArray[TextIndex, 1];
        //眉
        gameManagerObj.uisEyebrows.spriteName = "face_eyebrows" + stLoadArray[TextIndex, 2];
        //口
        gameManagerObj.uisMouth.spriteName = "face_mouth" + stLoadArray[TextIndex, 3];

    }

    /// <summary>
    /// Eyebrows and mouth return to variant 1. The eyelid sprite and the eyelid animation's name
    /// prefix are set together per personality, and any unlisted personality gets the SweetBit
    /// variant 3.
    /// </summary>
    public void faceDefault(){
        //眉
        gameManagerObj.uisEyebrows.spriteName = "face_eyebrows1";
        //口
        gameManagerObj.uisMouth.spriteName = "face_mouth1";

        //目
        switch(gameManagerObj.gDM.iPersonality){
            case (int)EnumList.PersonaEnum.SweetBit:
            default:
                gameManagerObj.uisMabuta.spriteName = "face_mabuta3";
                gameManagerObj.uisaMabuta.namePrefix = "face_mabuta3";
                break;
            case (int)EnumList.PersonaEnum.Exusive:
                gameManagerObj.uisMabuta.spriteName = "face_mabuta5";
                gameManagerObj.uisaMabuta.namePrefix = "face_mabuta5";
                break;
            case (int)EnumList.PersonaEnum.NoWara:
                gameManagerObj.uisMabuta.spriteName = "face_mabuta1";
                gameManagerObj.uisaMabuta.namePrefix = "face_mabuta1";
                break;
        }
    }

    /// <summary>
    ///　吹き出し消す
    /// </summary>
    public void hideSerif(){
        // The Invoke from StartTalking can fire after the bubble has been destroyed, hence the
        // check. The blink flag is raised in both cases.
        if (goSerif) {
            goSerif.SetActive(false);
        }
        //まばたき再開フラグ
        gameManagerObj.bMabatakiFlg = true;
    }


    /// <summary>
    /// Creates the shared bubble if none exists and caches its UISprite. Otherwise it shows the
    /// existing bubble again.
    /// </summary>
    protected void callSerif(string loadPrefab) {
        if (!goSerif) {
            //Serifのプレハブを取得
            goSerif = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Serif", gameManagerObj.goUIPanel.transform);
            uisSerif = (UISprite)goSerif.GetComponent("UISprite");
        } else {
            goSerif.SetActive(true);
        }
    }

    /// <summary>
    /// フッターセリフとセリフBGを表示する.
    /// </summary>
    public void baseSerifProgress() {
        //------------------------- [20130810]
        //フッターセリフを呼ぶ
        if (!gameManagerObj.goSerifFotter) {
            // The footer is built once. Its button, button manager and dummy collider are found by
            // child name and stored on GameManager for the tap handlers and WaitForScene.
            gameManagerObj.goSerifFotter
                    = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FooterSerif", gameManagerObj.goUIPanel.transform);

            //ボタンを返す。
            gameManagerObj.goSerifFotterBtn = gameManagerObj.goSerifFotter.transform.FindChild("FooterBtn").gameObject;
            //ボタンを参照。
            gameManagerObj.gbmSerifFotter = (GameButtonManager)gameManagerObj.goSerifFotterBtn.GetComponent("GameButtonManager");
            //当たり判定を返す。
            gameManagerObj.goDummyCollider = gameManagerObj.goSerifFotter.transform.FindChild("dummyCollider").gameObject;
        } else {
            gameManagerObj.goSerifFotter.SetActive(true);
        }

        //ボタンの引数を進める
        gameManagerObj.gbmSerifFotter.intArgument += 1;

        //セリフBGを呼ぶ
        callSerif("Serif");
    }

    /// <summary>
    /// Closes a conversation by playing the cancel sound and clearing the text and index. When the
    /// current section equals iSectionNum it starts the ending; otherwise it returns to normal play
    /// by removing the footer and re-enabling items.
    /// </summary>
    public void EndTalking() {
		AudioManager.instance._SE_PlayVolume("cancel", 0.5f, false);

        // テキスト読み込みフラグを落とす。
        SetGetTalkFlg = false;

        // テキストも削除.
        ViewText();

        tmpTextType = string.Empty;

        // The index goes to 0 here and to 1 on the ending path. FrameTap sets it to 1 after
        // calling this method in either case.
        iStartIndex = 0;

        // これ以上消すものがないのでメモリを解放
        Resources.UnloadUnusedAssets();

        //セクション数までいったら
        if (gameManagerObj.gDM.iNowSection == gameManagerObj.gSEM.iSectionNum) {
            iStartIndex++;
            //エンディングを呼ぶ
            gameManagerObj.endingPlay();
        } else {
            //あいさつ終了
            gameManagerObj.finishProduction();

            //サイドバーで変更できるように
            if (PlayerPrefs.GetInt("iSkinChangeFlg", 0) == 1) {
                //フッターの顔の初期化
                faceDefault();
            }

            // セリフイメージを消す.
            Destroy(gameManagerObj.goSerifFotter);
            // Cleared so that baseSerifProgress builds a new footer next time.
            gameManagerObj.goSerifFotter = null;


            //アイテムを選択できるようにする
            gameManagerObj.itemAciveChange(true);
            gameManagerObj.itemAlphaChange(0.5f,1f);
        }
    }

    /// <summary>
    /// 吹き出し表示.
    /// </summary>
    /// <param name="Text">表示する文章</param>
    public void ViewText(string Text) {
        // '@' in CSV text marks a line break, because SplitCsvGrid splits rows on '\n'. For
        // example, "Hi@there" shows on two lines. Both overloads require uLbTextField, which
        // StartTalking sets.
        Text = Text.Replace ('@', '\n');
        //テキストラベルにテキストを代入
        uLbTextField.text = Text;
    }

    /// <summary>
    /// 吹き出し表示（空白埋め）.
    /// </summary>
    public void ViewText() {
       uLbTextField.text = string.Empty;
    }

    /// <summary>
    /// 吹き出しのタップ時処理.
    /// </summary>
    public void FrameTap() {
        //エンディングの会話制御
        if ("End" == EndMark) {
            // The row carrying "End" was shown on the previous tap, so this tap closes the
            // conversation and sets the index back to 1 for the next event.
            EndTalking();
            iStartIndex = 1;
            return;
        }

        // SEを入力.
		AudioManager.instance._SE_Play("ok", false);

        //Indexが進んでいけば同一メソッドからセリフを取得
        if (stLoadTextEventVoice [ iStartIndex, 0 ].Length > 0) {
            // Event table columns: 0 text, 1 shake flag, 2 voice clip, 3 illustration name, 4
            // remove-illustration flag, 5 answer flag, 6 end mark, 7 to 9 face suffixes used in
            // section 2.
            ViewText(stLoadTextEventVoice [ iStartIndex, 0 ]);
        }

        // Applies only to the third row of section 6. It opens the parts-change panel, hides the
        // illustration and footer, and removes the skip-event button.
        if( iStartIndex == 3 && gameManagerObj.gDM.iNowSection == 6 ){
            // 020 衣装チェンジボックスを呼ぶ
            gameManagerObj.callPartsChangePanel();
            gameManagerObj.goIllust.SetActive(false);
            gameManagerObj.goSerifFotter.SetActive(false);
            Destroy( gameManagerObj.goSkipEventBtn );
            gameManagerObj.goSkipEventBtn = null;
        }

        //指定されていたらフッターを震わせる
        if (stLoadTextEventVoice [ iStartIndex, 1 ] == "1") {
            iTween.ShakePosition(gameManagerObj.goSerifFotter, iTween.Hash("x", 0.04f));
        }
        
        //ボイスファイルが記述されていたら再生
        if (stLoadTextEventVoice[iStartIndex, 2] != string.Empty) {
            // Forcing the lock open lets every tap start its own clip. From row 2 onward, the
            // previous row's clip is stopped first.
            bVoiceOKFlg = true;
            if (iStartIndex >= 2) {
                AudioManager.instance._VOICE_Stop("ItemTap/" + stLoadTextEventVoice[iStartIndex - 1, 2]);
            }
            playVoice("ItemTap/" + stLoadTextEventVoice[iStartIndex, 2]);
        }

        //指定されていたら挿絵を表示
        if (stLoadTextEventVoice [ iStartIndex, 3 ] == "manual") {
            gameManagerObj.goIllust = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/Event/Manual", gameManagerObj.goUIPanel.transform);
            TweenAlpha.Begin(gameManagerObj.goIllust,0.5f,1f);
        }

        //指定されていたら挿絵を削除
        if (stLoadTextEventVoice [ iStartIndex, 4 ] == "1") {
            TweenAlpha.Begin(gameManagerObj.goIllust,0.5f,0f);
            Destroy(gameManagerObj.goIllust, 1.5f);
            // The illustration fades over 0.5 s and is destroyed after 1.5 s. The field is cleared
            // at once so that a later row can assign a new illustration.
            gameManagerObj.goIllust = null;
        }
            
        //セリフ５で指定されていたら答え選択肢を呼ぶ
        if (stLoadTextEventVoice [ iStartIndex, 5 ] == "1") {
            // Answer rows hand control to the answer buttons. The footer button is hidden, and
            // WaitForScene does not run here to show it again.
            gameManagerObj.callAnswerButton();
            if (gameManagerObj.goIllust) {
                gameManagerObj.goIllust.SetActive(false);
            }
            gameManagerObj.goSerifFotterBtn.SetActive(false);
        } 
        else if( iStartIndex != 3 || gameManagerObj.gDM.iNowSection != 6 ){
            // Otherwise the footer button is briefly disabled by WaitForScene. The section 6 row 3
            // case is excluded because its footer was just hidden.
            StartCoroutine(WaitForScene());
        }

        //終了マークを取得
        EndMark = stLoadTextEventVoice [ iStartIndex, 6 ];

        //番号を進める
        iStartIndex++;

        // セクション2の表情変化
        if (gameManagerObj.gDM.iNowSection == 2) {
            //目
            if (stLoadTextEventVoice [ iStartIndex, 7 ] != null) {
                // These reads come after the index has advanced, so the suffixes are taken from
                // the next row; tapping to show row 2 applies row 3's face. A null cell, which is
                // what SplitCsvGrid leaves past a short row's last field, skips that part.
                gameManagerObj.uisMabuta.spriteName = "face_mabuta" + stLoadTextEventVoice [ iStartIndex, 7 ];
            }
            //眉毛
            if (stLoadTextEventVoice [ iStartIndex, 8 ] != null) {
                gameManagerObj.uisEyebrows.spriteName = "face_eyebrows" + stLoadTextEventVoice [ iStartIndex, 8 ];
            }
            //口
            if (stLoadTextEventVoice [ iStartIndex, 9 ] != null) {
                gameManagerObj.uisMouth.spriteName = "face_mouth" + stLoadTextEventVoice [ iStartIndex, 9 ];
            }

        }
    }

    /// <summary>
    /// Eventの吹き出しのタップ時処理.
    /// </summary>
    public void EDFrameTap() {
        //エンディングの会話制御
        if ("End" == EndMark){
            // endingProduction runs as a coroutine on GameManager, so it keeps running
            // independently of this component.
            gameManagerObj.StartCoroutine("endingProduction");
            iStartIndex = 1;
            return;
        }

        // SEを入力.
		AudioManager.instance._SE_Play("ok", false);

        //Indexが進んでいけば同一メソッドからセリフを取得
        if (stLoadTextCommonVoice [ iStartIndex, 0 ].Length > 0) {
            // Common table columns for this handler: 0 voice clip, 1 to 3 eyelid, eyebrow and
            // mouth suffixes, 4 sweat, 5 tear variant or "0", 6 text, 7 "pumps" illustration, 8
            // fade-illustration flag, 9 end mark.
            if (iStartIndex >= 1) {
                AudioManager.instance._VOICE_Stop("ItemTap/" + stLoadTextCommonVoice[iStartIndex - 1, 0]);
            }
            bVoiceOKFlg = true;
            playVoice("ItemTap/" + stLoadTextCommonVoice [ iStartIndex, 0 ]);
        }

        if (stLoadTextCommonVoice[iStartIndex, 1].Length > 0) {
            // Face parts change through named coroutines so the crossfade can wait 0.5 s. An empty
            // cell leaves that face part unchanged.
            StartCoroutine("changeMabuta",iStartIndex);
        }
        if (stLoadTextCommonVoice[iStartIndex, 2].Length > 0) {
            StartCoroutine("changeEyebrows",iStartIndex);
        }
        if (stLoadTextCommonVoice[iStartIndex, 3].Length > 0) {
            StartCoroutine("changeMouth",iStartIndex);
        }

         //汗フラグ
        if (stLoadTextCommonVoice [ iStartIndex, 4 ] == "1"){
            // Sweat fades in for "1" and fades out for any other value. This method activates the
            // object but does not deactivate it, so a fade to 0 leaves it active but transparent.
            gameManagerObj.goSweat.SetActive(true);
            TweenAlpha.Begin (gameManagerObj.goSweat, 0.5f, 1f);
        }else{
            TweenAlpha.Begin (gameManagerObj.goSweat, 0.5f, 0f);
        }

        //泣きフラグ
        if (stLoadTextCommonVoice [ iStartIndex, 5 ] != "0"){
            // Any value other than "0" selects sprite face_tear<value>; for example, "2" shows
            // face_tear2. An empty cell also takes this branch.
            gameManagerObj.goTear.SetActive(true);
            gameManagerObj.uisTear.spriteName = "face_tear" + stLoadTextCommonVoice [ iStartIndex, 5 ];
            TweenAlpha.Begin (gameManagerObj.goTear, 0.5f, 1f);
        }else{
            TweenAlpha.Begin (gameManagerObj.goTear, 0.5f, 0f);
        }

        //テキスト表示
        if (stLoadTextCommonVoice [ iStartIndex, 6 ].Length > 0) {
            ViewText(stLoadTextCommonVoice [ iStartIndex, 6 ]);
        }
        if (stLoadTextCommonVoice [ iStartIndex, 7 ] == "pumps") {
            // The current illustration is destroyed before the pumps prefab replaces it.
            Destroy(gameManagerObj.goIllust);
            gameManagerObj.goIllust = null;
            gameManagerObj.goIllust = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/Pumps", gameManagerObj.goUIPanel.transform);
        }
        if (stLoadTextCommonVoice [ iStartIndex, 8 ] == "1") {
            if (gameManagerObj.goIllust) {
                TweenAlpha.Begin(gameManagerObj.goIllust, 0.5f, 0f);
            }
        }

        StartCoroutine(WaitForScene());


        //終了マークを取得
        EndMark = stLoadTextCommonVoice [ iStartIndex, 9 ];

        //終了マークが"End"ならエンディング演出へ
        if ("End" == EndMark){
            // Here the end mark takes effect on the same tap that showed the row, unlike FrameTap
            // and EDTxtFrameTap, which act on the following tap.
            gameManagerObj.StartCoroutine("endingProduction");
            iStartIndex = 1;
        }else{
            //番号を進める
            iStartIndex++;
        }
    }

    /// <summary>
    /// 目の表情を切り替える.
    /// </summary>
    public IEnumerator changeMabuta(int iIndex){
        // Crossfades between two eyelid layers. The active layer fades out over 0.5 s while the
        // other layer takes the new sprite and fades in; the old layer is then deactivated. If
        // neither layer is active, nothing changes.
        if (gameManagerObj.goMabuta.activeSelf) {
            TweenAlpha.Begin(gameManagerObj.goMabuta, 0.5f, 0f);
            if(gameManagerObj.goMabuta2) {
                gameManagerObj.uisMabuta2.spriteName = "face_mabuta" + stLoadTextCommonVoice [ iIndex, 1 ];
                gameManagerObj.goMabuta2.SetActive(true);
                TweenAlpha.Begin(gameManagerObj.goMabuta2, 0.5f, 1f);
            }
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goMabuta.SetActive(false);
        } else if (gameManagerObj.goMabuta2.activeSelf) {
            TweenAlpha.Begin (gameManagerObj.goMabuta2, 0.5f, 0f);
            if(gameManagerObj.goMabuta) {
                gameManagerObj.uisMabuta.spriteName = "face_mabuta" + stLoadTextCommonVoice [ iIndex, 1 ];
                gameManagerObj.goMabuta.SetActive(true);
                TweenAlpha.Begin(gameManagerObj.goMabuta, 0.5f, 1f);
            }
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goMabuta2.SetActive(false);
        }
    }

    public IEnumerator changeEyebrows(int iIndex){
        // Leaves the eyebrows alone when the suffix matches the previous row's. iIndex must be at
        // least 1, because index -1 would throw.
        if (stLoadTextCommonVoice[iIndex,2] == stLoadTextCommonVoice [iIndex - 1,2]) {
            yield break;
        }
        if (gameManagerObj.goEyebrows.activeSelf) {
            TweenAlpha.Begin(gameManagerObj.goEyebrows, 0.5f, 0f);
            if(gameManagerObj.goEyebrows2) {
                gameManagerObj.uisEyebrows2.spriteName = "face_eyebrows" + stLoadTextCommonVoice [ iIndex, 2 ];
                gameManagerObj.goEyebrows2.SetActive(true);
                TweenAlpha.Begin(gameManagerObj.goEyebrows2, 0.5f, 1f);
            }
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goEyebrows.SetActive(false);
        } else if (gameManagerObj.goEyebrows2.activeSelf) {
            TweenAlpha.Begin (gameManagerObj.goEyebrows2, 0.5f, 0f);
            if(gameManagerObj.goEyebrows) {
                gameManagerObj.uisEyebrows.spriteName = "face_eyebrows" + stLoadTextCommonVoice [ iIndex, 2 ];
                gameManagerObj.goEyebrows.SetActive(true);
                TweenAlpha.Begin(gameManagerObj.goEyebrows, 0.5f, 1f);
            }
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goEyebrows2.SetActive(false);
        }
    }

    public IEnumerator changeMouth(int iIndex){
        // Same pattern as changeEyebrows, applied to the mouth layers and column 3.
        if (stLoadTextCommonVoice[iIndex,3] == stLoadTextCommonVoice [iIndex - 1,3]) {
            yield break;
        }
        if (gameManagerObj.goMouth.activeSelf) {
            TweenAlpha.Begin(gameManagerObj.goMouth, 0.5f, 0f);
            if(gameManagerObj.goMouth2) {
                gameManagerObj.uisMouth2.spriteName = "face_mouth" + stLoadTextCommonVoice [ iIndex, 3 ];
                gameManagerObj.goMouth2.SetActive(true);
                TweenAlpha.Begin(gameManagerObj.goMouth2, 0.5f, 1f);
            }
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goMouth.SetActive(false);
        } else if (gameManagerObj.goMouth2.activeSelf) {
            TweenAlpha.Begin (gameManagerObj.goMouth2, 0.5f, 0f);
            if(gameManagerObj.goMouth) {
                gameManagerObj.uisMouth.spriteName = "face_mouth" + stLoadTextCommonVoice [ iIndex, 3 ];
                gameManagerObj.goMouth.SetActive(true);
                TweenAlpha.Begin(gameManagerObj.goMouth, 0.5f, 1f);
            }
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goMouth2.SetActive(false);
        }
    }

    /// <summary>
    /// テキストフレームタップ.
    /// </summary>
    public void EDTxtFrameTap() {
        //エンディングの会話制御
        if ("End" == EndMark){
            gameManagerObj.StartCoroutine("endingFinish",1);//明示的に１を入れなければまだRankingに行くため
            // iEDTextIndex was already advanced past the last shown row, so subtracting 1 stops
            // that row's clip. The index is then reset for a new run.
            AudioManager.instance._VOICE_Stop("ED/" + stLoadTextCommonVoice[iEDTextIndex - 1, 0]);
            iEDTextIndex = 1;
            return;
        }

        // SEを入力.
		AudioManager.instance._SE_Play("ok", false);

        //Indexが進んでいけば同一メソッドからセリフを取得
        if (stLoadTextCommonVoice [ iEDTextIndex, 6 ].Length > 0) {
            // This flow uses iEDTextIndex, which starts at 1 and is kept separate from the
            // iStartIndex used by EDFrameTap. Here column 6 is the text and column 7 the end mark.
            ViewText(stLoadTextCommonVoice [ iEDTextIndex, 6 ]);
        }

        //ボイスファイルが記述されていたら再生
        if (stLoadTextCommonVoice[iEDTextIndex,0] != string.Empty) {
            if (iEDTextIndex >= 1) {
                AudioManager.instance._VOICE_Stop("ED/" + stLoadTextCommonVoice[iEDTextIndex - 1, 0]);
            }
            bVoiceOKFlg = true;
            playVoice("ED/" + stLoadTextCommonVoice[iEDTextIndex, 0]);
        }

        //表情変化
        StartCoroutine("changeMabuta",iEDTextIndex);
        StartCoroutine("changeEyebrows",iEDTextIndex);
        StartCoroutine("changeMouth",iEDTextIndex);
        
		//表情汗出し表示
        if (stLoadTextCommonVoice [ iEDTextIndex, 4 ] == "1"){
            gameManagerObj.goSweat.SetActive(true);
            TweenAlpha.Begin (gameManagerObj.goSweat, 0.5f, 1f);
        }else{
            TweenAlpha.Begin (gameManagerObj.goSweat, 0.5f, 0f);
        }

        //涙目表示
        if (stLoadTextCommonVoice [ iEDTextIndex, 5 ] != "0"){
            gameManagerObj.goTear.SetActive(true);
            gameManagerObj.uisTear.spriteName = "face_tear" + stLoadTextCommonVoice [ iEDTextIndex, 5 ];
            TweenAlpha.Begin (gameManagerObj.goTear, 0.5f, 1f);
        }else{
            TweenAlpha.Begin (gameManagerObj.goTear, 0.5f, 0f);
        }

        //前のシーン対応
        StartCoroutine(WaitForScene());

        //終了マークを取得
        EndMark = stLoadTextCommonVoice [ iEDTextIndex, 7 ];

        //番号を進める
        iEDTextIndex++;
    }

    /// <summary>
    /// 当たり判定対応.
    /// </summary>
    private IEnumerator WaitForScene() {
        // Disables the footer button for 0.6 s in total and shows the text field again after 0.3
        // s, so taps during a row change are not taken.
        gameManagerObj.goSerifFotterBtn.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        goTextField.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        gameManagerObj.goSerifFotterBtn.SetActive(true);
    }

    /// <summary>
    /// ポケットのタップでテキストのインデックスを変更.
    /// </summary>
    public void setTmpTextIndex(int iTextIndex, string fileType) {
        // Only "ItemTapVoice" is recognised. Any other fileType leaves the stored index as it was.
        switch (fileType) {
            case ("ItemTapVoice"):
                // インデックスを変える
                TempTextIndexItemTapVoice = iTextIndex;
                break;
        }
    }

    /// <summary>
    /// ポケットのタップで変更されたテキストのインデックスを参照.
    /// </summary>
    public int ReturnTextIndex {
        get {
            return TempTextIndexItemTapVoice;
        }
    }

    /// <summary>
    /// Get系やSet系の初期化.
    /// </summary>
    void InitGetComponent() {
        // GetComponent.
        uLbTextField = null != goTextField ? goTextField.GetComponent("UILabel") as UILabel : null;

        //Labelクラスの代入
        if (null != uLbTextField) {
            // 最大行が５個ではみ出るので。 
            uLbTextField.maxLineCount = 5;
        }
    }
    /// <summary>
    /// 変数のセット.
    /// </summary>
    void InitVariableSet () {
    }

    public void destroyTalkObj() {
    }

    /// <summary>
    /// Prefabのcsvfileを読み込む.
    /// </summary>
    string[,] CSVLoad(TextAsset csvtext) {
        // Throws NullReferenceException when csvtext is null, for example when a Resources path
        // does not exist.
        return SplitCsvGrid(csvtext.text);
    }

    /// <summary>
    /// CSV配列の登録.
    /// </summary>
    string[,] SplitCsvGrid(string csvText) {
        // Splits on '\n' only. The '\r' left at each line end produces an extra empty field in
        // SplitCsvLine.
        string[] lines = csvText.Split("\n"[0]);
        int size = 0;
        int i = 0;
        // The loop exits after its first pass, so the column count comes from the first line
        // alone. For example, a first line "a,b,c\r" gives four fields and size 4.
        while(i < lines.Length){
            string[] row = SplitCsvLine(lines[i]);
            size = Mathf.Max(size, row.Length);
            break;
        }
        // Rows cover every line but the last, which for text ending in '\n' is the empty string
        // after it. Columns are size - 1, which drops the empty field before '\r'; "a,b,c\r" gives
        // 3 columns. Cells that a shorter row does not fill stay null.
        string[,] outputGrid = new string[lines.Length - 1, size - 1];
        for(int y = 0; y < lines.Length - 1; y++) {
            string[] row = SplitCsvLine(lines[y]);
            for(int x = 0; x < row.Length - 1; x++) {
                outputGrid[y, x] = row[x];
                // Doubled quotes inside a field become one quote; for example, He said ""hi""
                // becomes He said "hi".
                outputGrid[y, x] = outputGrid[y, x].Replace("\"\"", "\"");
            }
        }

        return outputGrid;
    }

    string[] SplitCsvLine(string line) {
        // Each match is one field, read from named group x, which is group 1 under
        // ExplicitCapture. An empty lookahead before a comma or line break gives an empty field, a
        // quoted field loses its outer quotes, and otherwise the text runs to the next comma. For
        // example, "a,,b" gives a, "", b, and "a,b\r" gives a, b, "".
        return (from Match m in Regex.Matches(line, @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)", RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }
#endregion
}
