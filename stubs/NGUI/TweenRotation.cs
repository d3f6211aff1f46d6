// Stand-in for NGUI's TweenRotation: keeps its settings only (the scripts just hold a reference); rotates nothing.
using UnityEngine;

public class TweenRotation : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
}
