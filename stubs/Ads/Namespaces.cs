// Stand-in for the namespaces UnityEngine.UI and UnityEngine.SocialPlatforms: src/ names them in usings
// (ZucksAdStartShow*.cs, BtnActController.cs) but uses none of their types; a namespace exists only when
// it holds a type, so each gets one empty placeholder.
namespace UnityEngine.UI
{
	internal static class UsingPlaceholder { }
}

namespace UnityEngine.SocialPlatforms
{
	internal static class UsingPlaceholder { }
}
