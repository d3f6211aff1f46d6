/*
 * Shows a character face, blinks faces that have several sprites, and cross-fades between
 * single-sprite faces with a second back sprite and its TweenAlpha. SwitchFace looks up both the
 * previous face, from the stored FaceType, and the new one. Blinking faces restart the
 * MabatakiAnime coroutine, which ends by calling SwitchFace again, while single-sprite faces go
 * through the two-argument SwitchSprite. The front sprite, back sprite and tween are set in the
 * Inspector.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharaFaceChange_2 : MonoBehaviour
{
	[Serializable]
	private class ClassFaceName{
		public string[] stSpriteName;
	}
	
	[SerializeField]
	private ClassFaceName[] C_Face;
	
	private int FaceIndex;
	private string FaceType;
	
	[SerializeField]
	private UISprite uisCharaFace;
	[SerializeField]
	private UISprite uisCharaBackFace;
	
	[SerializeField]
	private TweenAlpha TwACharaBackFace;
	
	#region FACETYPE
	private static readonly Dictionary<string, int> dicFaceType = new Dictionary<string, int>() {
		{ "Ft_01", 0 },
		{ "Ft_02", 1 },
		{ "Ft_03", 2 },
		{ "Ft_04", 3 },
		{ "Ft_05", 4 },
		{ "Ft_06", 5 },
		{ "Ft_07", 6 },
		{ "Ft_08", 7 },
		{ "Ft_09", 8 },
		{ "Ft_10", 9 },
	};
	
	#endregion
	/*メソッド=============================================================================*/
	/**
	 * 初期状態セットメソッド
	*/
	private void Awake()
	{
	}
	
	private void OnDestroy()
	{
		for(int i=0; i<C_Face.Length; i++){
			C_Face[i] = null;
		}
		uisCharaFace = null;
	}
	
	/**
	 * 画像切り替えメソッド
	*/
	private void SwitchSprite(int No)
	{
		if(null != uisCharaFace)
			uisCharaFace.spriteName = C_Face[FaceIndex].stSpriteName[No];
		
	}
	
	/**
	 * 画像切り替えメソッド
	*/
	private void SwitchSprite(int NawNo,int NextNo)
	{
		if((null != uisCharaFace)&&(null != uisCharaBackFace)){
			// Rewinding before PlayForward makes every switch replay the tween from its start,
			// even if the last one was still running.
			TwACharaBackFace.ResetToBeginning();
			
			uisCharaBackFace.enabled = true;
			// The back sprite gets the new face and the front keeps the old one, so the tween on
			// the back sprite carries the change; both use element 0 of their rows.
			uisCharaBackFace.spriteName = C_Face[NextNo].stSpriteName[0];
			uisCharaFace.spriteName = C_Face[NawNo].stSpriteName[0];
			
			TwACharaBackFace.PlayForward();
		}
	}
	
	public void TweenAlphaEnd()
	{
	}
	
	/**
	 * 表情番号取得メソッド
	*/
	private int ReturnFaceNo(string FaceName)
	{
		switch(FaceName)
		{
			case("Ft_01"):  return 0;
			case("Ft_02"):  return 1;
			case("Ft_03"):  return 2;
			case("Ft_04"):  return 3;
			case("Ft_05"):  return 4;
			case("Ft_06"):  return 5;
			case("Ft_07"):  return 6;
			case("Ft_08"):  return 7;
			case("Ft_09"):  return 8;
			case("Ft_10"):  return 9;
			default:        return 0;
		}
	}
	
	/**
	 * まばたきアニメーションメソッド
	*/
	private IEnumerator MabatakiAnime()
   	{
		/*変数=========================*/
		int X = UnityEngine.Random.Range(1,2);
		float WaitTime = 0.08f;
		int IndexLength = C_Face[FaceIndex].stSpriteName.Length;
		/*============================*/
		SwitchSprite(0);
		// X is always 1, since integer Random.Range excludes its upper bound; the closing pause of
		// 2 or 3 seconds comes from Range(2,4).
		yield return new WaitForSeconds(X);
		
		for(int i=1; i<IndexLength; i++)
		{
			SwitchSprite(i);
			yield return new WaitForSeconds(WaitTime);
		}
		
		SwitchSprite(0);
		yield return new WaitForSeconds(WaitTime+0.05f);
		
		for(int i=1; i<IndexLength; i++)
		{
			SwitchSprite(i);
			yield return new WaitForSeconds(WaitTime);
		}
		
		SwitchSprite(0);
		
		X = UnityEngine.Random.Range(2,4);
		yield return new WaitForSeconds(X);
		
		SwitchFace(FaceType);
   }
	
	/**
	 * 表情メソッド
	*/
	public void SwitchFace(string F_Type)
	{
		int NextFaceIndex = ReturnFaceNo(F_Type);
		// Read before FaceType is overwritten; on the first call FaceType is null and maps to face
		// 0.
		int NawFaceIndex = ReturnFaceNo(FaceType);
		
		FaceType = F_Type;
		
		FaceIndex = NextFaceIndex;
		
		if(1 < C_Face[FaceIndex].stSpriteName.Length){
			// Faces that blink switch at once with no cross-fade, and the back sprite of an
			// earlier cross-fade no longer covers them.
			if(null != uisCharaBackFace)
				uisCharaBackFace.enabled = false;
			this.StopCoroutine("MabatakiAnime");
			this.StartCoroutine("MabatakiAnime");
		}else{
			this.StopCoroutine("MabatakiAnime");
			
			// For example, switching from Ft_02 to Ft_05 passes 1 and 4, so the front shows row 1
			// and the back shows row 4.
			SwitchSprite(NawFaceIndex,NextFaceIndex);
		}
	}
	
	
	/*====================================================================================*/
}
