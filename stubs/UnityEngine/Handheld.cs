// Stand-in for UnityEngine.Handheld (Unity 4 API): the device's full-screen movie player is not rebuilt; a movie played
// is logged, as Application.ExternalCall is.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("PlayFullScreenMovie " + path + " (" + controlMode + ")");
		}
	}
}
