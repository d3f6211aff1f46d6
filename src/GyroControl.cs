/*
 * Moves or tilts a transform with the device's gravity reading. Awake stores the starting local
 * pose. Start turns the component off when the gyroscope is unsupported and derives a gain for
 * each axis. While GyroUpdateFlg is set, Update adds gain times GyroManager's clamped vector to
 * the stored pose, and it restores that pose once when the flag clears.
 */
using UnityEngine;

public class GyroControl : MonoBehaviour {
	
	public Transform Tf;
	public bool				MovePostionFlg;//移動フラグ
	private Vector3			DefaultLoPostion;//端末起動時のローカル情報
	[SerializeField] private int MAX_PostionX;	//端末初期Vector3位置の最大値X （Inspector設定値）
	private int MAX_PostionXR;
	private float			GravityTilts_PosX;	//重力演算値
	[SerializeField] private int MAX_PostionY;	//端末初期Vector3位置の最大値Y （Inspector設定値）
	private int MAX_PostionYR;
	private float			GravityTilts_PosY;	//重力演算値
	
	public bool				MoveRotationFlg;//回転フラグ
	private Vector3			DefaultLoRotation;	//端末起動時のローカル情報
	[SerializeField] private int MAX_RotationX;	//端末初期Vector3回転の最大値X （Inspector設定値）
	private int MAX_RotationXR;
	private float			GravityTilts_RotX;	//重力演算値
	[SerializeField] private int MAX_RotationY; //端末初期Vector3回転の最大値Y （Inspector設定値）
	private int MAX_RotationYR;
	private float			GravityTilts_RotY;	//重力演算値
	
	
	private Vector3			vec3_Gyro = Vector3.zero;
	private Vector3			Tf_PositionVec3 = Vector3.zero;
	private Vector3			Tf_RotationVec3 = Vector3.zero;
	
	private bool			ResetFlg;
	
	private void Reset(){
		Tf = this.transform;
	}
	
	/*メソッド==================================================================*/
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake () 
	{
		if( null == Tf ){
			Tf = this.transform;
		}
		
		// This is taken in Awake, before any Update moves Tf, so offsets always apply to the pose
		// the object started with.
		DefaultLoPostion = Tf.localPosition;;
		DefaultLoRotation = Tf.localRotation.eulerAngles;
	}

	void Start () 
	{
		if( false == GyroManager.Instance.GyroSystemSupportFlg ){
			this.transform.GetComponent<GyroControl>().enabled = false;
			return;
		}
		
		MAX_PostionXR = -MAX_PostionX;
		MAX_PostionYR = -MAX_PostionY;
		MAX_RotationXR = -MAX_RotationX;
		MAX_RotationYR = -MAX_RotationY;
		
		// Each gain maps full clamped tilt to the Inspector maximum: MAX_PostionX 30 with
		// GyroMAXTilts_X 0.3 gives 100, so x stays within ±30 units of the default.
		GravityTilts_PosX = MAX_PostionX / GyroManager.Instance.GyroMAXTilts_X;
		GravityTilts_PosY = MAX_PostionY / GyroManager.Instance.GyroMAXTilts_Y;
		// Rotation swaps axes: pitch about X follows the vector's y and yaw follows its x, so each
		// gain divides by the other axis's limit; MAX_RotationX 10 with limit 0.5 gives 20.
		GravityTilts_RotX = MAX_RotationX / GyroManager.Instance.GyroMAXTilts_Y;
		GravityTilts_RotY = MAX_RotationY / GyroManager.Instance.GyroMAXTilts_X;
	}
	void Update () 
	{
		if( true == GyroManager.Instance.GyroUpdateFlg ){	// ジャイロを使用できる状態かどうか
			ResetFlg = true;
			vec3_Gyro = GyroManager.Instance.vec3_Gyro;
			
			if(true == MovePostionFlg){		// Vector3位置を使用する
				Tf.localPosition = 
					new Vector3( DefaultLoPostion.x + ( vec3_Gyro.x * GravityTilts_PosX ),
						 DefaultLoPostion.y + ( vec3_Gyro.y * GravityTilts_PosY ),
						 DefaultLoPostion.z );
			}
			if(true == MoveRotationFlg){	// Vector3回転を使用する
				Tf.localRotation = 
					Quaternion.Euler(new Vector3( DefaultLoRotation.x + ( vec3_Gyro.y * GravityTilts_RotX ),
						 DefaultLoRotation.y + ( vec3_Gyro.x * GravityTilts_RotY ),
						 DefaultLoRotation.z ));
			}
		}else{
			// ResetFlg makes the restore happen once per pause instead of every frame.
			if(true == ResetFlg){
				ResetFlg = false;
				Tf.localPosition = DefaultLoPostion;
				Tf.localRotation = Quaternion.Euler(DefaultLoRotation);
			}
		}
	}
	/*========================================================================*/
}
