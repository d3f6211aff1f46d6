/*
 * Plays the MabutaAnimation clip at start; StopAnimation halts it.
 */
using UnityEngine;

public class Mabuta : MonoBehaviour {
    public Animation Am;

    void Start () {
        Am.Play("MabutaAnimation");
    }

    public void StopAnimation() {
        Am.Stop();
    }
}
