/*
 * Shows a completed mission's reward: either a minifig model or a studs amount on the target, with
 * the button icon changed to match. Opening and closing the popup turn the screen blur on and off.
 */
using UnityEngine;

public class UIMissionReward : MonoBehaviour {

    public UILabel label;
    public GameObject prefabStud;
    public Transform target;
    public UISprite buttonIcon;

	private void Start()
	{
		Messenger<bool>.Broadcast("SetBlurEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);
	}

    /// <summary>
    /// The minifig is shown larger here (scale 140) than in the mission menu, and its id is stored
    /// on the user so the unlocked reward can be shown again later.
    /// </summary>
    public void CreateMinifig(string id)
    {
        GameObject minifig = SingletonBehaviour<MinifigFactory>.Instance.Create(id);
        if (null != minifig)
        {
            minifig.transform.parent = target;
            minifig.transform.localPosition = Vector3.zero;
            minifig.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
            minifig.transform.localScale = Vector3.one * 140.0f;
            minifig.SetLayerRecursively(LayerMask.NameToLayer("3D GUI Object"));
        }

        if (buttonIcon)
        {
            buttonIcon.spriteName = "minifigMenuIcon";
            buttonIcon.MakePixelPerfect();
            buttonIcon.transform.localPosition = new Vector3(-3.0f, 3.0f, 0.0f);
        }
        //Used for Thanks and to tell user what was his rewards
        User.Instance.lastMinifigUnlocked = id;
    }

	/// <summary>
	/// The studs label is turned 90 degrees around Y, and the button shows a tick instead of the
	/// minifig icon.
	/// </summary>
	public void CreateStuds(int amount)
    {
        GameObject newTab = Instantiate(prefabStud, target.position, Quaternion.identity) as GameObject;
        newTab.transform.parent = target;
        newTab.transform.localPosition = new Vector3(0.0f, 50.0f, 0.0f);        
        newTab.transform.localScale = Vector3.one;

        UILabel labelTab = newTab.GetComponentInChildren<UILabel>();
        labelTab.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f));
        labelTab.text = amount.ToString();

        if(buttonIcon)
        {
            buttonIcon.spriteName = "tickIcon";
            buttonIcon.MakePixelPerfect();
            buttonIcon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }

	private void OnDestroy()
	{
        Messenger<bool>.Broadcast("SetBlurEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
