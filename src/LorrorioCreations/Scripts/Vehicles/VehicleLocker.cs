/*
 * Switches a vehicle's renderers between their own materials and flat tinted ones to show it
 * locked. Awake saves the original shared materials and builds the locked ones, so it must run
 * before SetLocked or SetUnlocked.
 */
using UnityEngine;

public class VehicleLocker : MonoBehaviour
{
	MeshRenderer[] renderers;
	Material[] unlockedMaterials;
	Material[][] unlockedMaterialSets;
	Material[] lockedMaterials;
	
	SkinnedMeshRenderer[] skinnedRenderers;
	Material[] unlockedSkinnedMaterials;
	Material[] lockedSkinnedMaterials;
	
	void Awake()
	{
		renderers = gameObject.GetComponentsInChildren<MeshRenderer> ();
		unlockedMaterials = new Material[renderers.Length];
		lockedMaterials = new Material[renderers.Length];
		unlockedMaterialSets = new Material[renderers.Length][];
		for (int i = 0; i < renderers.Length; i++) {
			unlockedMaterials [i] = renderers [i].sharedMaterial;
			unlockedMaterialSets [i] = renderers [i].sharedMaterials;
			
			// Renderers with "shadow" in their name keep their original material as the locked
			// one. SetLocked finds these by reference comparison and leaves their color alone.
			if(!renderers[i].name.ToLower().Contains("shadow")) {
				lockedMaterials [i] = new Material (Shader.Find ("Diffuse"));
				lockedMaterials[i].color = Color.gray;
			} else {
				lockedMaterials [i] = renderers [i].sharedMaterial;
			}
		}
		
		skinnedRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer> ();
		unlockedSkinnedMaterials = new Material[skinnedRenderers.Length];
		lockedSkinnedMaterials = new Material[skinnedRenderers.Length];
		for (int i = 0; i < skinnedRenderers.Length; i++) {
			unlockedSkinnedMaterials [i] = skinnedRenderers [i].sharedMaterial;
			
			lockedSkinnedMaterials [i] = new Material (Shader.Find ("Diffuse"));
			lockedSkinnedMaterials[i].color = Color.gray;
		}
	}
	
	public void SetLocked (Color color)
	{
		for (int i = 0; i < renderers.Length; i++) {
			// Unity's null check skips renderers destroyed since Awake.
			if (!renderers [i]) {
				continue;
			}
			
			if (lockedMaterials[i] != unlockedMaterials[i]) {
				lockedMaterials[i].color = color;
			}
			
			// sharedMaterials returns a copy of the array, so every slot is set to the one locked
			// material and the array is assigned back.
			Material[] materials = renderers[i].sharedMaterials;
			for(int j = 0; j < materials.Length; j++){
				materials[j] = lockedMaterials[i];
			}
			renderers[i].sharedMaterials = materials;
		}

		for (int i = 0; i < skinnedRenderers.Length; i++) {
			if (!skinnedRenderers [i]) {
				continue;
			}
			
			lockedSkinnedMaterials[i].color = color;

			// Only the first material of a skinned renderer is swapped and saved, so its other
			// material slots stay as they are.
			skinnedRenderers[i].sharedMaterial = lockedSkinnedMaterials[i];
		}
	}

	public void SetUnlocked ()
	{
		for (int i = 0; i < renderers.Length; i++) {
			if (!renderers [i]) {
				continue;
			}
			
			// Restores the complete material array saved in Awake.
			renderers[i].sharedMaterials = unlockedMaterialSets [i];
		}

		for (int i = 0; i < skinnedRenderers.Length; i++) {
			if (!skinnedRenderers [i]) {
				continue;
			}

			skinnedRenderers[i].sharedMaterial = unlockedSkinnedMaterials [i];
		}
	}
}
