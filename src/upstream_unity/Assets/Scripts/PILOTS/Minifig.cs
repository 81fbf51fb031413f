/*
 * Defines the accessory slots and the minifig variants. Minifig tags an object with its variant,
 * and MinifigAccessory snaps an object onto the humanoid bone that matches its slot.
 */
using UnityEngine;

public enum AccessoryType
{
	Head,
	Body,
	LeftHand,
	RightHand,
	RightFoot,
	LeftFoot
};

public enum MinifigType
{
	MimiBlackViolet,
	MimiBlueBlack,
	MimiBlueBlue,
	MimiBlueLimeGreen,
	MimiWhiteLightBlue,
	MimiWhiteRed,
	MimiWhiteYellow,
	MimiWhiteBase,
	TorsoBlack,
	TorsoRed,
	TorsoWhite,
	BuggyBase,
	BuggyMain,
	BuggyTip,
	RocketBase,
	RocketKey,
	RocketMain,
	RocketSuper,
	UFOBase,
	UFOCRadio,
	UFOSuper
}

public class Minifig : MonoBehaviour
{
	public MinifigType id;
}

public class MinifigAccessory : MonoBehaviour
{
	public AccessoryType type;
	
	public void Attach (Animator animator)
	{
		Transform t = animator.GetBoneTransform(GetBoneForAccessory (type));
		
		this.AttachToBone(t);
	}
	
	/// <summary>
	/// Zeroes the local offset and rotation and sets unit local scale, so the accessory sits on the
	/// bone's pivot and is oriented like the bone.
	/// </summary>
	public void AttachToBone(Transform bone)
	{
		this.transform.parent = bone;
		this.transform.localPosition = Vector3.zero;
		this.transform.localRotation = Quaternion.identity;
		this.transform.localScale = Vector3.one;
	}
	
	public void SetTypeFromString(string typeName)
	{
		this.type = EnumExtensions.GetEnumFromString<AccessoryType>(typeName);
	}
	
	/// <summary>
	/// Body maps to the Spine bone; any value outside the six cases falls back to Head.
	/// </summary>
	public static HumanBodyBones GetBoneForAccessory(AccessoryType type)
	{
		switch(type)
		{
		case AccessoryType.Head:
			return HumanBodyBones.Head;
		case AccessoryType.Body:
			return HumanBodyBones.Spine;
		case AccessoryType.LeftHand:
			return HumanBodyBones.LeftHand;
		case AccessoryType.RightHand:
			return HumanBodyBones.RightHand;
		case AccessoryType.RightFoot:
			return HumanBodyBones.RightFoot;
		case AccessoryType.LeftFoot:
			return HumanBodyBones.LeftFoot;
		}
	
		return HumanBodyBones.Head;
	}
}
