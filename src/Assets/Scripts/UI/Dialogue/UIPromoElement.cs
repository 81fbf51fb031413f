/*
 * Builds and drives one entry in a promo list. UIPromoIcons creates the element and calls
 * SetPromoType, which stores the promo code, finds named children under the unlocked root and
 * shows only the ones that fit the promo's type, filling in labels and sprites. Start then asks
 * PromoController whether the code is unlocked and shows or hides that root. OnActivate writes the
 * toggle's state back to PromoController and saves the user. PlayUnlockAnimation turns the element
 * edge-on, swaps in the unlocked view halfway through and turns it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPromoElement : MonoBehaviour
{
	public string code;
	public GameObject unlocked;
	public UIToggle switcher;
	
	/// <summary>
	/// When UIPromoElement is created by UIPromoIcons, SetPromoType runs right after Instantiate,
	/// which is before Start, so code is already set when it is read here.
	/// </summary>
	private void Start()
	{
		if (PromoController.Instance.GetPromoUnlocked(code))
		{
			SetUnlocked();
		}
		else
		{
			SetLocked();
		}
	}
	

	public void SetPromoType(KeyValuePair<string, PromoData> pair)
	{
		code = pair.Key;
		// Each of these children must exist under unlocked; if FindChild finds nothing, reading
		// .gameObject on the null result throws.
		GameObject value = unlocked.transform.FindChild("Value").gameObject;
		GameObject image = unlocked.transform.FindChild("Image").gameObject;
		GameObject lockObj = unlocked.transform.FindChild("Lock").gameObject;
		GameObject job = unlocked.transform.FindChild("Job").gameObject;
		GameObject swtchr = unlocked.transform.FindChild("Switcher").gameObject;
		GameObject vehicleType = unlocked.transform.FindChild("PartsLabel").gameObject;
		GameObject studsLabels = unlocked.transform.FindChild("StudsLabel").gameObject;
		switch (pair.Value.type)
		{
			case PromoType.Vehicle:
			case PromoType.Building:
			case PromoType.Minifig:
			case PromoType.Prop:
			case PromoType.SpecialBuilding:
				// Only the Special type keeps the toggle reference; clearing it here makes
				// UnlockAnimation skip the toggle fade for every other type.
				switcher = null;
				lockObj.SetActive(true);
				swtchr.SetActive(false);
				value.SetActive(false);
				job.SetActive(false);
				image.SetActive(true);
				vehicleType.SetActive(false);
				studsLabels.SetActive(false);
				
				UISprite sprite = image.GetComponent<UISprite>();
				sprite.spriteName = GetSpriteNameForUnlockable(sprite.atlas.spriteList, pair);
				sprite.MakePixelPerfect();
				break;
			case PromoType.Multiplier:
				switcher = null;
				lockObj.SetActive(false);
				swtchr.SetActive(false);
				value.SetActive(true);
				job.SetActive(true);
				// Shows the multiplier with a prefix, so a value of 2 reads "$X2".
				value.GetComponent<UILabel>().text = "$X" + pair.Value.value;
				image.SetActive(false);
				vehicleType.SetActive(false);
				studsLabels.SetActive(false);
				// The promo's data string is parsed as a JobType to pick the job icon; an unmapped
				// job leaves the sprite name empty.
				job.GetComponent<UISprite>().spriteName = GetIconNameByJobType(pair.Value.data);
				job.GetComponent<UISprite>().MakePixelPerfect();

				// Scales the image to 90 percent on x and y and forces z to 1, so a scale of (1,
				// 1, 1) becomes (0.9, 0.9, 1).
				Vector3 imgScale = image.transform.localScale;
				image.transform.localScale = new Vector3(imgScale.x * 0.9f, imgScale.y * 0.9f, 1f);

				Vector3 _pos = image.transform.localPosition;
				_pos.y += 10f;
				image.transform.localPosition = _pos;

				Vector3 _valuePos = value.transform.localPosition;
				_valuePos.x -= 5f;
				value.transform.localPosition = _valuePos;

				break;
			case PromoType.Parts:
				switcher = null;
				lockObj.SetActive(false);
				swtchr.SetActive(false);
				value.SetActive(true);
				job.SetActive(false);
				value.GetComponent<UILabel>().text = "X" + pair.Value.value;
				image.SetActive(false);
				vehicleType.SetActive(true);
				// The data string is parsed as a VehicleType and shown as a bracketed part label,
				// so Fire shows "[part1]".
				vehicleType.GetComponent<UILabel>().text = GetStringPartByVehicleType(pair.Value.data);
				studsLabels.SetActive(false);
				break;
			case PromoType.Studs:
				switcher = null;
				lockObj.SetActive(false);
				swtchr.SetActive(false);
				value.SetActive(true);
				job.SetActive(false);
				value.GetComponent<UILabel>().text = pair.Value.value.ToString();
				image.SetActive(false);
				vehicleType.SetActive(false);
				studsLabels.SetActive(true);
				break;
			case PromoType.Special:
				lockObj.SetActive(false);
				swtchr.SetActive(true);
				value.SetActive(false);
				job.SetActive(false);
				image.SetActive(true);
				vehicleType.SetActive(false);
				studsLabels.SetActive(false);

				UISprite sprite_2 = image.GetComponent<UISprite>();
				sprite_2.spriteName = GetSpriteNameForUnlockable(sprite_2.atlas.spriteList, pair);
				sprite_2.MakePixelPerfect();

				// The toggle is only preset when the promo is unlocked but not active; in that
				// case both expressions below are true, so the toggle starts active and its tween
				// plays forward.
				if (!(PromoController.Instance.GetPromoActive(code)) && 
				PromoController.Instance.GetPromoUnlocked(code))
				{
					switcher.startsActive = !PromoController.Instance.GetPromoActive(code);
					switcher.GetComponent<UIPlayTween>().Play(!PromoController.Instance.GetPromoActive(code));
				}

				break;
		}
	}

	/// <summary>
	/// Builds a key from the type's enum description followed by the promo code, lowercased with
	/// spaces removed, and compares it with each atlas sprite name lowercased. A description "Prop"
	/// with code "Big Tree" gives "propbigtree", which matches a sprite named "PropBigTree". The
	/// first match's own name is returned, or an empty string if nothing matches.
	/// </summary>
	private string GetSpriteNameForUnlockable(List<UISpriteData> spriteList, KeyValuePair<string, PromoData> pair)
	{
		string spriteName = string.Empty;
		foreach (UISpriteData data in spriteList)
		{
			if(data.name.ToLower() == (pair.Value.type.GetEnumDescription() + pair.Key).ToLower().Replace(" ", string.Empty))
			{
				 spriteName = data.name;
				break;
			}
		}
		return spriteName;
	}
	
	private string GetStringPartByVehicleType(string data)
	{
		switch (data.GetEnumFromString<VehicleType>())
		{
			case VehicleType.Airport: return "[part3]";
			case VehicleType.Arctic: return "[part5]";
			case VehicleType.CoastGuard: return "[part2]";
			case VehicleType.Fire: return "[part1]";
			case VehicleType.GreatVehicle: return "[part4]";
			case VehicleType.Police: return "[part0]";
			case VehicleType.Train: return "[part6]";
			case VehicleType.Swamp: return "[part7]";
			case VehicleType.Demolition: return "[part8]";
			case VehicleType.DeepSea: return "[part9]";
			case VehicleType.SPACE: return "[part10]";
			default: return string.Empty;
		}
	}

	/// <summary>
	/// Several job types share an icon: TreasureHunter and DiverRescue both use the deep sea icon,
	/// and Fire and FireHelicopter both use the firefighting icon.
	/// </summary>
	private string GetIconNameByJobType(string data)
	{
		switch (data.GetEnumFromString<JobType>())
		{	
			case JobType.Arctic: return "arcticIcon";
			case JobType.Airport: return "airplaneIcon";
			case JobType.CoastGuard: return "coastguardIcon";
			case JobType.Emergency: return "GVIcon";
			case JobType.Fire: return "firefightingIcon";
			case JobType.Police: return "policeChaseIcon";
			case JobType.Racer: return "octanIcon";
			case JobType.Raid: return "theifRaidIcon";
			case JobType.Train: return "trainIcon";
			case JobType.Swamp: return "swampIcon";
			case JobType.DragRace: return "shiftingIcon";
			case JobType.Demolition: return "demolitionIcon";
			case JobType.TreasureHunter:
			case JobType.DiverRescue: return "deepSeaIcon";
			case JobType.SPACE: return "spaceIcon";
			case JobType.FireHelicopter: return "firefightingIcon";
			default: return string.Empty;
		}
	}

	public void OnActivate() {
		// The stored active flag is the opposite of the toggle's value; the setup in SetPromoType,
		// where startsActive is set to the negated active flag, follows the same inversion.
		bool isActive = !switcher.value;

		PromoController.Instance.SetPromoActive(code, isActive);
		// Saves right away so the change outlasts the session.
		User.Instance.Save();
	}
	
	public void SetLocked()
	{
		unlocked.SetActive(false);
	}
	
	public void SetUnlocked()
	{
		unlocked.SetActive(true);
		// The title shows the raw promo code and is written only when the element is unlocked.
		var titleObj = unlocked.transform.FindChild("Title").gameObject;
		var title = titleObj.GetComponentInChildren<UILabel>();
        title.text = code;
	}
	public void PlayUnlockAnimation(float duration)
	{
		StartCoroutine(UnlockAnimation(duration));
	}

	private IEnumerator UnlockAnimation(float duration)
	{
		// The duration is split into two halves: with a duration of 1, the element turns to 90
		// degrees about Y over 0.5 s, changes content while it is edge-on and turns back over the
		// next 0.5 s.
		float halfDuration = duration*0.5f;
		TweenRotation.Begin(gameObject, halfDuration, Quaternion.Euler(0, 90, 0));
		
		yield return new WaitForSeconds(halfDuration);
		SetUnlocked();
        
        if(null != switcher)
        {
			// A zero-length alpha tween to 1 makes the toggle's active sprite visible at once.
			TweenAlpha.Begin(switcher.activeSprite.gameObject, 0, 1);
        }

		TweenRotation.Begin(gameObject, halfDuration, Quaternion.Euler(0, 0, 0));
        yield return new WaitForSeconds(halfDuration);
	}

}
