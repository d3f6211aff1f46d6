/*
 * Once in Awake, fits the camera viewport to a centred 9:16 area, leaving bars at the sides or at
 * the top and bottom.
 */
using UnityEngine;

public class MainCameraScalable : MonoBehaviour {
	
	/*変数宣言=================================================================*/
	public Camera camera;
	
	// 基準解像度
	private float m_Width_Aspect  = 9f;
	private float m_Height_Aspect = 16f;
	/*========================================================================*/
	
	/*メソッド=================================================================*/
	/**
	 * Awake.
	*/
	void Awake () {
		// カメラサイズ調整メソッド呼び出し
		CameraSizeChanging();
	}
	
	/**
	 * カメラサイズ調整
	 * 
	 * @params none.
	 * 
	 * @return none.
	*/
	private void CameraSizeChanging() {
		if ( null == camera ) {
			// With no camera assigned, the object tagged MainCamera is used.
			camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		}
		
		Rect rt = calcAspect(m_Width_Aspect, m_Height_Aspect);
		camera.rect = rt;
	}

	/**
	 * アスペクト算出
	 * 
	 * @params width  基準の横幅
	 * @params height 基準の縦幅
	 * 
	 * @return カメラの表示領域.
	*/
	private Rect calcAspect( float width, float height ) {
		float aspect     = width / height;
		float realAspect = (float)Screen.width / (float)Screen.height;
		
		// For example, a 1125x2436 screen gives about 0.82, so the view is 0.82 tall at y 0.09; a
		// 1536x2048 screen gives 1.33, so it is 0.75 wide at x 0.125.
		float addAspect = realAspect / aspect;
		Rect rt = new Rect( 0, 0, 1f, 1f);
		
		//　基本解像度・外側の横幅が決まっていて、縦にスケールする場合
		if (1f > addAspect) {
			rt.x = 0;
			rt.y = (1f-addAspect) / 2f;
			rt.width = 1f;
			rt.height  = addAspect;
		// 基本解像度・内側の横幅が決まっていて、横にスケールする場合
		} else {
			float ModAspect = 1f / addAspect;
			rt.x = (1f-ModAspect) / 2f;
			rt.y = 0;
			rt.width = ModAspect;
			rt.height  = 1f;
		}
		
		return rt;
	}
	/*========================================================================*/
}
