/*
 * Once in Awake, shifts the main panel, header and footer when the UIRoot's maximum height exceeds
 * the screen's pixel height.
 */
using UnityEngine;

public class NGUI_PanelScalable : MonoBehaviour {
	
	/*変数宣言=================================================================*/
	private float Screen_Hight;
	private float Max_Hight;
	private float Min_Hight;
	private float Set_Hight;
	
	public UIRoot C_UIRoot;
	public Transform tfMainPanel;
	public Transform tfHeaderBar;
	public Transform tfFooterBar;
	
	public int manualWidth = 960;
	public int manualHeight = 1136;
	/*========================================================================*/
	
	/*メソッド=================================================================*/
	/**
	 * Awake.
	*/
	void Awake() {
		Screen_Hight = Screen.height;
		Max_Hight = C_UIRoot.maximumHeight;
		Min_Hight = C_UIRoot.minimumHeight;
		float targetAspect = (float)(960*manualWidth) / (640*manualHeight);
		float check_aspect = 0.5633803f;
		float screen_aspect = (1f / 1f);
		
		float screen_height = 0f;
		
		if (check_aspect > screen_aspect) {
			screen_height = screen_aspect / check_aspect;
		} else {
			screen_height = check_aspect / screen_aspect;
		}
		
		if( Max_Hight > Screen_Hight ) {
			// For example, a maximum of 1136 on a 960-pixel screen gives 176: the main panel moves
			// to y 88, the header moves down 176 and the footer down a fixed 13, and x and z of
			// all three become 0.
			Set_Hight = Max_Hight - Screen_Hight;
			tfMainPanel.localPosition = new Vector3( 0f, Set_Hight / 2f, 0f );
			tfHeaderBar.localPosition = new Vector3( 0f, tfHeaderBar.localPosition.y - Set_Hight, 0f );
			tfFooterBar.localPosition = new Vector3( 0f, tfFooterBar.localPosition.y - 13f, 0f );
		}
	}
	
	/*========================================================================*/
}
