/*
 * Keeps the interstitial component alive across scene loads, polls its callback value on every
 * OnGUI call, and hides the interstitial when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZucksAdStartShowInterstitial : ZucksAdNetworkInterstitial
{

    private int callback_value;

    // Wake up
    void Awake()
    {
        //破棄しないようにする
        //DontDestroyOnLoadは Awake()メソッド内で呼び出す
        DontDestroyOnLoad(this);
    }

    // OnGUI
    void OnGUI()
    {
        callback_value = InterstitialCallback();
        // A negative value means no event. Each matched code only breaks, so no action follows.
        if (callback_value >= 0)
        {
            switch (callback_value)
            {
                case CALLBACK_CLICKED://クリック
                    break;
                case CALLBACK_CLOSED://゛表示閉じる
                    break;
                case CALLBACK_COMPLETED://完了
                    break;
            }
        }
    }

    void OnDestroy()
    {
        // ゛表示を閉じる
        HideInterstitial();
    }

}
