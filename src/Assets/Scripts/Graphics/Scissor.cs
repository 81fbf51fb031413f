using UnityEngine;

/// <summary>
/// Crops a camera's view to a viewport rectangle without rescaling what it shows.
/// </summary>
public static class Scissor
{
	public static void SetScissorRect(Camera camera, Rect r)
	{
		if (r.x < 0)
		{
			r.width += r.x;
			r.x = 0;
		}
		if (r.y < 0)
		{
			r.height += r.y;
			r.y = 0;
		}
		r.width = Mathf.Min(1 - r.x, r.width);
		r.height = Mathf.Min(1 - r.y, r.height);

		camera.rect = new Rect(0, 0, 1, 1);
		camera.ResetProjectionMatrix();
		Matrix4x4 m = camera.projectionMatrix;
		camera.rect = r;
		Matrix4x4 m1 = Matrix4x4.TRS(new Vector3((1 / r.width - 1), (1 / r.height - 1), 0), Quaternion.identity, new Vector3(1 / r.width, 1 / r.height, 1));
		Matrix4x4 m2 = Matrix4x4.TRS(new Vector3(-r.x * 2 / r.width, -r.y * 2 / r.height, 0), Quaternion.identity, Vector3.one);
		camera.projectionMatrix = m2 * m1 * m;
	}
}
