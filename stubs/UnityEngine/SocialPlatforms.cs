// Stand-in for the namespace UnityEngine.SocialPlatforms (Unity 4 API): ShowroomTutorial imports it and uses nothing from it, so the
// namespace holds one empty marker type.
namespace UnityEngine.SocialPlatforms
{
	internal static class NamespaceMarker { }
}
