/*
 * Handles a click by calling functionName through SendMessage. The target is the object tagged
 * GameManager, or this object's root when selfFlg is false. The argument shape depends on what is
 * set: an int and a string together become a string array, otherwise an int, a string or nothing
 * is sent.
 */
using UnityEngine;

/// <summary>
/// ゲームシーン内のボタンマネージャー
/// </summary>
public class GameButtonManager : MonoBehaviour
{
	/// <summary>	ファンクション名	</summary>
	public string	functionName;

	/// <summary>	引数（整数）	</summary>
	public int	intArgument;

	/// <summary>	引数（文字列）	</summary>
	public string	strArgument;

	/// <summary>	0でも送る	</summary>
	public bool zeroFlg;

	/// <summary>
	/// Self flg.<br />
	/// シーン名をタグにしたGameObjectにSendMessageを送る場合のフラグ。<br />
	/// getタグ（シーン名）存在しない場合は、明示的にfalseにしてください。
	/// </summary>
	public bool selfFlg = true;

	private void OnClick() {
		if (functionName == string.Empty) return;

		GameObject goTarget;

		if ( selfFlg ) {
			goTarget = GameObject.FindGameObjectWithTag("GameManager");
		} else {
			goTarget = this.gameObject.transform.root.gameObject;
		}


		// Example: intArgument 3 and strArgument "a" send {"3", "a"}.
		if ( intArgument != 0 && strArgument != string.Empty ) {
			string[] _arg ={ intArgument.ToString(), strArgument };
			goTarget.SendMessage(functionName,_arg);
		} else if( intArgument != 0 || (intArgument == 0 && zeroFlg) ) {
			goTarget.SendMessage(functionName,intArgument);
		} else if ( strArgument != string.Empty ) {
			goTarget.SendMessage(functionName,strArgument);
		} else {
			goTarget.SendMessage(functionName);
		}

	}
}
