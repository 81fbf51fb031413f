/*
 * Serializable record of one figure: its gender, one material name per part and one prefab name
 * per accessory slot, indexed by MinifigPart and AccessoryType. The gender constructor fills
 * accessory slot 0 and parts 0 to 2 with that gender's defaults, turning part names into material
 * names through MinifigFactory. IsDefault compares back against the same constants.
 */
using UnityEngine;

[System.Serializable]
public class CustomMinifigData
{
    public const string MALE_ACCESSORY = "prefab_wigMan02ReddishBrown";
    public const string MALE_HEAD = "male_01";
    public const string MALE_BODY = "surf_jacket";
    public const string MALE_LEGS = "black_legs";

    public const string FEMALE_ACCESSORY = "prefab_wigWoman01CoolYellow";
    public const string FEMALE_HEAD = "female_01";
    public const string FEMALE_BODY = "blue_blouse";
    public const string FEMALE_LEGS = "white_legs";

    public MinifigGender gender = MinifigGender.Male;
    public string[] parts = new string[System.Enum.GetValues(typeof(MinifigPart)).Length];
    public string[] accessories = new string[System.Enum.GetValues(typeof(AccessoryType)).Length];
    
    /// <summary>
    /// Leaves every name null; Export uses it and then fills every slot.
    /// </summary>
    public CustomMinifigData()
    {

    }

    public CustomMinifigData(MinifigGender _gender)
    {
        gender = _gender;

        if (gender == MinifigGender.Male)
        {


            // Positions 0, 1 and 2 pair with Head, Body and Legs in the lookups. Other accessory
            // slots stay null, which Import treats as index 0.
            accessories[0] = MALE_ACCESSORY;
            parts[0] = SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationMaterialFromPartName(gender, MinifigPart.Head, MALE_HEAD);
            parts[1] = SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationMaterialFromPartName(gender, MinifigPart.Body, MALE_BODY);
            parts[2] = SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationMaterialFromPartName(gender, MinifigPart.Legs, MALE_LEGS);
        }
        else
        {
       
            accessories[0] = FEMALE_ACCESSORY;
            parts[0] = SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationMaterialFromPartName(gender, MinifigPart.Head, FEMALE_HEAD);
            parts[1] = SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationMaterialFromPartName(gender, MinifigPart.Body, FEMALE_BODY);
            parts[2] = SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationMaterialFromPartName(gender, MinifigPart.Legs, FEMALE_LEGS);
        }
    }

    /// <summary>
    /// Compares the accessory name directly, but each part through a name lookup, because parts
    /// stores material names while the constants are part names. Any mismatch falls through to
    /// false.
    /// </summary>
    public bool IsDefault()
    {
        if (gender == MinifigGender.Male)
        {
            if (MALE_ACCESSORY == accessories[0]
             && MALE_HEAD == SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationPartNameFromMaterial(gender, MinifigPart.Head, parts[0])
             && MALE_BODY == SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationPartNameFromMaterial(gender, MinifigPart.Body, parts[1])
             && MALE_LEGS == SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationPartNameFromMaterial(gender, MinifigPart.Legs, parts[2]))
            {
                return true;
            }
        }
        else
        {
            if (FEMALE_ACCESSORY == accessories[0]
             && FEMALE_HEAD == SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationPartNameFromMaterial(gender, MinifigPart.Head, parts[0])
             && FEMALE_BODY == SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationPartNameFromMaterial(gender, MinifigPart.Body, parts[1])
             && FEMALE_LEGS == SingletonBehaviour<MinifigFactory>.Instance.GetCustomizationPartNameFromMaterial(gender, MinifigPart.Legs, parts[2]))
            {
                return true;
            }
        }

        return false;
    }
}
