/*
 * Shows a character face on the attached UISprite and loops a blink for faces that have several
 * sprites. SwitchFace maps a face code to a row of C_Face, then either restarts the MabatakiAnime
 * coroutine or shows that row's first sprite. The coroutine ends by calling SwitchFace again with
 * the stored FaceType, so the blink repeats until another face is chosen.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UISprite))]
public class CharaFaceChange : MonoBehaviour
{
	[Serializable]
	private class ClassFaceName{
		public string[] stSpriteName;
	}
	
	/// <summary>
	/// Rows are indexed by face number 0 to 9; element 0 of each row is the resting sprite and any
	/// further elements are blink frames, played in order.
	/// </summary>
	[SerializeField]
	private ClassFaceName[] C_Face;
	
	private int FaceIndex;
	private string FaceType;
	
	private UISprite uisCharaFace;
	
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
		uisCharaFace = GetComponent<UISprite>();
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
			// Any unknown code, null included, falls back to face 0.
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
		// Integer Random.Range excludes its upper bound, so X is always 1 and the eyes stay open
		// one second before the first blink.
		yield return new WaitForSeconds(X);
		
		// Two passes over frames 1 to n-1, separated by 0.13 s on the open sprite, make a double
		// blink; with three sprites each pass takes 0.16 s.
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
		FaceType = F_Type;
		
		FaceIndex = ReturnFaceNo(FaceType);
		
		// StopCoroutine with a name only stops coroutines started by that name, so both calls keep
		// the string form; stopping first leaves at most one blink loop running.
		if(1 < C_Face[FaceIndex].stSpriteName.Length){
			this.StopCoroutine("MabatakiAnime");
			this.StartCoroutine("MabatakiAnime");
		}else{
			this.StopCoroutine("MabatakiAnime");
			SwitchSprite(0);
		}
	}
	
	
	/*====================================================================================*/
}
