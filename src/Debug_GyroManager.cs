/*
 * Draws a debug label of gyroscope readings. Each frame, Update formats gravity, the unbiased
 * rotation rate and GyroManager's adjusted vector into Debug_Text, and OnGUI joins them into one
 * green-on-black label. Reset and Start both build the style and rectangle, so the label can also
 * draw in the editor, where ExecuteInEditMode lets Update and OnGUI run.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Debug_GyroManager : MonoBehaviour {
	
	private GUIStyle guiStyle;
	private Rect rectView;
	/// <summary>
	/// Holds one line per reading; entries stay null until the first Update and concatenate as
	/// empty text.
	/// </summary>
	private string[] Debug_Text = new string[3];
	private string Debug_ViewText = string.Empty;
	
	private void Reset()
	{
		GUI_ViewSeting();
	}

	private void Start()
	{
		GUI_ViewSeting();
	}

	private void Update()
	{
		Debug_Text[0] = "gravity:"            + ReturnFloat(Input.gyro.gravity);
		Debug_Text[1] = "rotationRateUnbiased:" + ReturnFloat(Input.gyro.rotationRateUnbiased);
		Debug_Text[2] = "vec3_Gyro:"          + ReturnFloat(GyroManager.Instance.vec3_Gyro);
		// The label itself is drawn by OnGUI, the only place GUI calls may run.
	}
	
	private void OnGUI()
	{
		ViewText();
	}

	/**
	 * GUIViewSetメソッド
	*/
	private void GUI_ViewSeting()
	{
		Texture2D GUITexture = new Texture2D(1,1);
		// Sets the texture that becomes the label background: one black pixel, stretched.
		GUITexture.SetPixel(0,0,Color.black);
		GUITexture.Apply();
		
		guiStyle = new GUIStyle();
		guiStyle.fontSize                = 20;
        guiStyle.normal.textColor        = Color.green;
        guiStyle.normal.background       = GUITexture;
		
		// The label area is in GUI pixels from the top-left corner: 400 wide and 100 tall.
		rectView = new Rect( 10f, 5f, 400f,100f );
	}
	
	/**
	 * GUIView表示メソッド
	*/
	private void ViewText()
	{
		string Text;
		Text = "【Gyro_Debug】 \n"+
			   Debug_Text[0] +"\n"+
			   Debug_Text[1] +"\n"+
			   Debug_Text[2];
		
        GUI.Label(rectView, Text,guiStyle);
	}

	/**
	 * テキストメソッド（Vector3型用）
	*/
	private string ReturnFloat( Vector3 Vect )
	{
		string[] C_Label = new string[3];
		
		// Each component is rounded to two places and formatted with "0.00", giving text such as
		// "( X:0.50 Y: -0.10 Z: 0.00 )".
		C_Label[0] = "( X:" + MyLibrary.MyMethod.ToHalfAdjust(Vect.x,2).ToString("0.00");
		C_Label[1] = " Y: " + MyLibrary.MyMethod.ToHalfAdjust(Vect.y,2).ToString("0.00");
		C_Label[2] = " Z: " + MyLibrary.MyMethod.ToHalfAdjust(Vect.z,2).ToString("0.00") + " )";
		
		return C_Label[0] + C_Label[1] + C_Label[2];
	}
	
	/**
	 * テキストメソッド（Quaternion用）
	*/
	private string ReturnFloat( Quaternion Qa )
	{
		string[] C_Label = new string[4];
		
		C_Label[0] = "( X:" + MyLibrary.MyMethod.ToHalfAdjust(Qa.x,2).ToString("0.00");
		C_Label[1] = " Y: " + MyLibrary.MyMethod.ToHalfAdjust(Qa.y,2).ToString("0.00");
		C_Label[2] = " Z: " + MyLibrary.MyMethod.ToHalfAdjust(Qa.z,2).ToString("0.00");
		C_Label[3] = " W: " + MyLibrary.MyMethod.ToHalfAdjust(Qa.w,2).ToString("0.00") + " )";
		
		return C_Label[0] + C_Label[1] + C_Label[2] + C_Label[3];
	}
	
};
