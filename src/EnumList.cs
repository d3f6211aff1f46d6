/// <summary>
/// 列挙型の一覧
/// </summary>
public class EnumList
{
	/// <summary>性格（0は未設定）</summary>
	public enum PersonaEnum
	{
		SweetBit = 1,
		Exusive = 2,
		NoWara = 3,
	}
}
