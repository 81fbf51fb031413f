/*
 * Swap replaces each shared material on this object's renderer with the controller's match for its
 * name, keeping the original where GetMoblieMaterial returns null. It then assigns the array as
 * the renderer's materials.
 */
using UnityEngine;

public class SwapMobileMaterial : MonoBehaviour 
{
	public void Swap(SwapMaterialController controller)
	{
		Renderer _renderer = GetComponent<Renderer>();
		Material[] mats = new Material[_renderer.sharedMaterials.Length];
		for( int i = 0; i < _renderer.sharedMaterials.Length; ++i )
		{
			Material mat = controller.GetMoblieMaterial(_renderer.sharedMaterials[i].name);
			if(mat != null)
			{
				mats[i] = mat;
			}
			else
			{
				mats[i] = _renderer.sharedMaterials[i];
			}
		}
		_renderer.materials = mats;
	}
}
