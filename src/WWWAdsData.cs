/// <summary>
/// 広告設定JSONの1件分（AdsWWW が読む）
/// </summary>
public class WWWAdsData
{
	public string adType;
	public int number;
	/// <summary>
	/// Double here, while AdsManager holds switch and interval times as float.
	/// </summary>
	public double switchTime;
	public int rateNend;
	public int rateZucks;
	public int frequency;
	public double interval;
	public int rateIm;
}
