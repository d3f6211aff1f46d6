/*
 * Shows a banner and starts the BGMtitle music when the object starts, and hides the banner when
 * the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * ZucksAdNetworkBanner を使用したサンプルソース
 */
public class ZucksAdStartShowBanner : ZucksAdNetworkBanner
{
    void Start() {
        // バナーを表示する
        // nullを明示しないと RectTransformをデシリアライズする際に例外が発生するので
        // 明示的な型指定が困難な場合は、必ずOverload用の引数を指定してください。
        Show(null, null);
        // Plays only if BGMtitle was loaded earlier through _BGM_SetData.
        AudioManager.instance._BGM_Play("BGMtitle");

    }

    void OnDestroy() {
        // バナーを消去する
        Hide();
    }

}
