/*
 * Provides one shared gravity reading, adjusted for a resting tilt and clamped to limits for each
 * axis. The first instance to wake keeps itself across scene loads, turns the gyroscope on when
 * the device supports one, and destroys later copies. Instance searches the scene while no
 * instance is stored. The public flags tell other components whether the gyro exists and whether
 * it may be used.
 */
using UnityEngine;

public class GyroManager : MonoBehaviour
{
	/*変数宣言==============================================================*/
	public float GyroMAXTilts_X = 0.3f;	// X軸の動き感度
	public float GyroMAXTilts_Y = 0.5f;	// Y軸の動き感度
	
	private float DifferenceX;			// 端末起動の重心位置誤差をX軸調整
	private float DifferenceY = -0.7f;	// 端末起動の重心位置誤差をY軸調整
	
	private float GyroMAXTilts_XR;
	private float GyroMAXTilts_YR;
	
	private Vector3 mvec3_Gyro = Vector3.zero;	// 重心値に調整を入れたもの
	
	[HideInInspector] public bool GyroUpdateFlg = true;		// ジャイロを使用してよいかどうか
	[HideInInspector] public bool GyroSystemSupportFlg;		// ジャイロが使用できるかどうか
	
	/*シングルトン用変数*/
	private static GyroManager myInstance = null;
	/*プロパティ============================================================*/
	/**
	 * シングルトン用GetSet
	*/
	public static GyroManager Instance
	{
		get {
			if (myInstance == null) {
				myInstance = FindObjectOfType(typeof(GyroManager)) as GyroManager;
			}
			return myInstance;
		}
	}
	
	/**
	 * 重力調整用GetSet
	*/
	public Vector3 vec3_Gyro 
	{
		get 
		{
			mvec3_Gyro = Input.gyro.gravity;
			// Axes are negated after the resting offset is removed: gravity y -0.7 gives 0, and
			// -0.2 gives -0.5, which sits at the lower limit; z is always 0.
			mvec3_Gyro = new Vector3(-( mvec3_Gyro.x - DifferenceX ),-( mvec3_Gyro.y - DifferenceY ),0f); 
			
			/* Ｘ軸修正 */
			if( mvec3_Gyro.x < GyroMAXTilts_XR ){
				mvec3_Gyro = new Vector3(GyroMAXTilts_XR,mvec3_Gyro.y,0f);
			}else if( mvec3_Gyro.x > GyroMAXTilts_X ){
				mvec3_Gyro = new Vector3(GyroMAXTilts_X,mvec3_Gyro.y,0f);
			}
			
			/* Ｙ軸修正 */
			if( mvec3_Gyro.y < GyroMAXTilts_YR ){
				mvec3_Gyro = new Vector3(mvec3_Gyro.x,GyroMAXTilts_YR,0f);
			}else if( mvec3_Gyro.y > GyroMAXTilts_Y ){
				mvec3_Gyro = new Vector3(mvec3_Gyro.x,GyroMAXTilts_Y,0f);
			}
			
			return mvec3_Gyro;
		}
		// The getter recomputes from Input.gyro on every read, so a value set here is replaced at
		// the next get.
		set {mvec3_Gyro = value;}
	}
	/*メソッド==============================================================*/
	/**
	 * リセットメソッド
	*/
	private void Reset()
	{
	}
	
	/**
	 * 初期状態セットメソッド
	 * 
	 * @params none.
	 * 
	 * @return none.
	*/
	private void Awake()
	{
		if (myInstance == null) {
			myInstance = this;
			
			DontDestroyOnLoad(this.gameObject);
			
			// Limits are mirrored once, only for the kept instance; with the defaults, X is held
			// to ±0.3 and Y to ±0.5.
			GyroMAXTilts_XR = -GyroMAXTilts_X;
			GyroMAXTilts_YR = -GyroMAXTilts_Y;
			
			GyroSystemSupportFlg = SystemInfo.supportsGyroscope;
			if(GyroSystemSupportFlg){
				Input.gyro.enabled = true;	// ジャイロスコープを有効にする
			}else{
				Debug.Log("Don't GyroSystem");
			}
		} else {
			Destroy(this.gameObject);
		}
	}
	
	/*============================================================*/
};
