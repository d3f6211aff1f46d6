/*
 * Moves the fairy back and forth along one of three iTween paths chosen at random. Update runs two
 * independent timers: one starts a blink coroutine on the Eye child's sprite animation, the other
 * shows the Fukidashi child briefly and then hides it again.
 */
using UnityEngine;
using System.Collections;

public class Fairy : MonoBehaviour {
    private float fBlinkTime;
    private UISpriteAnimation uisaEye;
    private GameObject goFukidashi;

    //まばたきにかかる時間
    private float fClearBlinkTime = 1f;
    //まばたきまでの待機時間
    private float fBlinkWaitTime = 2f;
    //吹き出しを表示している時間
    private float fFukidashiShowTime = 1f;
    //吹き出しが出るまでの待機時間
    private float fFukidashiHideTime = 3f;

    void Start() {
        // 20130804 移動先はランダムで行くようにする。
        string path = "FairyPath" + UnityEngine.Random.Range(1, 4).ToString();
        // The integer overload of Random.Range excludes its upper bound, so the path is
        // FairyPath1, 2 or 3. The pingPong loop reverses the 14-second walk at each end and
        // repeats it indefinitely.
        iTween.MoveTo(gameObject, iTween.Hash("path",    iTweenPath.GetPath( path ),
                                              "time",    14,
                                              "easetype",iTween.EaseType.linear,
                                              "looptype",iTween.LoopType.pingPong));
        // Cached because Update toggles it every cycle and OnDestroy destroys it.
        goFukidashi = gameObject.transform.FindChild("Fukidashi").gameObject;
    }

    /// <summary>
    /// フェアリーのまばたき.
    /// </summary>
    void Update() {
        fBlinkTime += Time.deltaTime;
        //まばたきコルーチンを呼び出す
        if (fBlinkWaitTime < fBlinkTime) {
            // The Eye animation is looked up on the first blink and reused after that.
            if(!uisaEye) {
                uisaEye = gameObject.transform.FindChild("Eye").gameObject.GetComponent<UISpriteAnimation>();
            }
            fBlinkTime = 0f;
            StartCoroutine("WaitForIt",uisaEye);
        }

        // なんか喋る処理
        fFukidashiHideTime -= Time.deltaTime;
        // The bubble stays hidden while the 3 s counter runs down, then shows while the 1 s
        // counter runs down; both counters then reset. SetActive(true) repeats each frame while
        // the bubble is shown.
        if (fFukidashiHideTime < 0) {
            goFukidashi.SetActive(true);
            // なんか喋る処理
            fFukidashiShowTime -= Time.deltaTime;
            if (fFukidashiShowTime < 0) {
                goFukidashi.SetActive(false);
                fFukidashiHideTime = 3f;
                fFukidashiShowTime = 1f;
            }
        }


    }

    /// <summary>
    /// まばたき.
    /// </summary>
    private IEnumerator WaitForIt(UISpriteAnimation uisaTarget) {
        if (!uisaTarget) {
            yield break;
        }
        // Update's timer is held off until this blink ends, so only one blink runs at a time.
        fBlinkTime = float.NegativeInfinity;
        uisaTarget.enabled = false;
        uisaTarget.ResetToBeginning();
        // The float overload of Random.Range includes both ends, so the eye stays still for 9 to
        // 10 s.
        yield return new WaitForSeconds(UnityEngine.Random.Range(9f,10f));
        if (!uisaTarget) {
            yield break;
        }
        uisaTarget.enabled = true;
        yield return new WaitForSeconds(fClearBlinkTime);
        // After playing for fClearBlinkTime, the animation is rewound to its first frame so the
        // next blink starts from the beginning. Zeroing fBlinkTime re-arms Update's 2 s wait.
        uisaTarget.enabled = false;
        uisaTarget.ResetToBeginning();
        fBlinkTime = 0f;
    }

    void OnDestroy() {
        Destroy(goFukidashi);
        goFukidashi = null;
        uisaEye = null;
    }
}
