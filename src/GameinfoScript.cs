/*
 * Keeps the current stage in a static field and reads the last cleared stage from PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// ステージ情報（挑戦中のステージとクリア済みステージ）
/// </summary>
public static class GameinfoScript
{
	/// <summary>挑戦中のステージ番号</summary>
	public static int challengeStageNum;

	/// <summary>最後にクリアしたステージ（未クリアは0）</summary>
	public static int getClearStage()
	{
		return PlayerPrefs.GetInt("ClearStage", 0);
	}
}
