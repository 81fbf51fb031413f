/// <summary>
/// The gender of minifig parts; Universel (last) fits both, so loops over genders stop before it.
/// </summary>
public enum MinifigGender
{
	Male,
	Female,
	Universel,
}
