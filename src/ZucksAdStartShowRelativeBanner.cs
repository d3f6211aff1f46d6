using UnityEngine;
using UnityEngine.UI;

public class ZucksAdStartShowRelativeBanner : ZucksAdNetworkBanner
{

    // Wake up
    void Awake()
    {
        //破棄しないようにする
        //DontDestroyOnLoadは Awake()メソッド内で呼び出す
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
        // バナーを消去する
        Hide();
    }

}
