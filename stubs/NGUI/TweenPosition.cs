// Stand-in for NGUI's TweenPosition: keeps its settings only (the scripts just hold a reference); moves nothing.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
}
