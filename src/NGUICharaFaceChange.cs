/*
 * Declares an empty component that only requires a UISprite alongside it.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class NGUICharaFaceChange : MonoBehaviour
{
};
