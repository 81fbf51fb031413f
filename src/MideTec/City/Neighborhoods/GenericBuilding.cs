using UnityEngine;

/// <summary>
/// A city building's two looks: the materials its renderers wear while its neighborhood is unlocked and while it is locked.
/// </summary>
public class GenericBuilding : MonoBehaviour
{
    public Material unlockedMaterial;
    public Material lockedMaterial;
}
