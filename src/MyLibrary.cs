using UnityEngine;

namespace MyLibrary
{
	/// <summary>
	/// プロジェクト共通の便利メソッド（プレハブ生成、親子付け、音声読み込み、四捨五入）
	/// </summary>
	public static class MyMethod
	{
		/// <summary>
		/// Resources のパスからプレハブを生成し、親の下に置いて返す（プレハブの位置・大きさはそのまま）
		/// </summary>
		public static GameObject _ObjectInstanceStartRetrun(string path, Transform parent)
		{
			GameObject obj = Object.Instantiate(Resources.Load(path)) as GameObject;
			obj.transform.parent = parent;
			return obj;
		}

		/// <summary>
		/// 親子付けして大きさと位置を設定する。sOrder は描画順の指定（"Under" など）で、ここでは描画しないため使わない
		/// </summary>
		public static void setParrent(ref GameObject obj, ref GameObject parent, Vector3 scale, Vector3 localPosition, string sOrder = "")
		{
			obj.transform.parent = parent.transform;
			obj.transform.localScale = scale;
			obj.transform.localPosition = localPosition;
		}

		/// <summary>
		/// 音声を Resources から読み込む。ボイスは Voice/、BGM と SE は Sound/ の下
		/// </summary>
		public static AudioClip _AudioClipLoadRetrun(string name, bool voiceFlg)
		{
			return Resources.Load((voiceFlg ? "Voice/" : "Sound/") + name) as AudioClip;
		}

		/// <summary>
		/// 指定の桁で四捨五入する（0.5 は 0 から遠い方へ）
		/// </summary>
		public static double ToHalfAdjust(double value, int digits)
		{
			return System.Math.Round(value, digits, System.MidpointRounding.AwayFromZero);
		}
	}
}
