// Stand-in for NGUI's RealTime: the frame time, here the same as the engine's game time.
using UnityEngine;

public class RealTime : MonoBehaviour
{
	public static float deltaTime { get { return Time.deltaTime; } }
}
