/*
 * Scene-wide static front end for the pause, win and lose popups, the blur overlay and the pause
 * button, all reached through a single registered instance. `ShowPause` and `Hide` also disable
 * and re-enable every `CameraFader` in the scene. `DisablePopupButton` and `ShowPopupButton` push
 * a button change into the `UIPopupButtonGroup` of all three menus at once. Most static calls do
 * nothing when no instance is registered. `DisableOnPlay`, `DisablePopupButton`, `ShowPopupButton`
 * and `ControlSwitch` read `s_instance` directly, so they need a live instance.
 */
using UnityEngine;

public class UIPopupController : MonoBehaviour 
{	
    public GameObject blur;
    public GameObject pauseButton;
	public GameObject pauseMenu;
	public GameObject resultsWinMenu;
	public GameObject resultsLoseMenu;
    public GameObject controlSettings;
    
	/// <summary>
	/// Set only by the first instance to wake, and cleared only when that same instance is
	/// destroyed; any later instance never registers.
	/// </summary>
	private static UIPopupController s_instance = null;

	void Awake() 
	{
        if (null == s_instance) 
        {
			s_instance = this;
		}
	}

	void OnDestroy() 
	{
		if (this == s_instance) 
		{
			s_instance = null;
		}
	}

	/// <summary>
	/// Hides both results menus before showing pause, so only one popup is up at a time. In
	/// standalone mode the City button is removed, which also re-centers the remaining buttons.
	/// </summary>
	public static void ShowPause()
	{
		if (null != s_instance)
		{
            // Disable all Cameras...
            CameraFader[] cameraFaders = FindObjectsOfType(typeof(CameraFader)) as CameraFader[];
            foreach(CameraFader camera in cameraFaders)
            {
                camera.enabled = false;
            }

            s_instance.resultsWinMenu.SetActive(false);
            s_instance.resultsLoseMenu.SetActive(false);
            s_instance.pauseButton.SetActive(false);
			s_instance.pauseMenu.SetActive(true);
            s_instance.blur.SetActive(true);
            if (GameController.IsStandAlone()) DisablePopupButton(PopupButtonType.City);
		}
	}

	/// <summary>
	/// The win and lose menus are set as opposites, so exactly one of them is shown. Only the win
	/// menu is searched for a `UIScoring`, so a score display sits only on the win screen.
	/// </summary>
	public static void ShowResults(bool win = true)
	{
		if (null != s_instance)
		{
			s_instance.pauseButton.SetActive(false);
			s_instance.pauseMenu.SetActive(false);
			s_instance.resultsWinMenu.SetActive(win);
			s_instance.resultsLoseMenu.SetActive(!win);
            if (GameController.IsStandAlone()) DisablePopupButton(PopupButtonType.City);

            UIScoring scoring = s_instance.resultsWinMenu.GetComponentInChildren<UIScoring>();
            if (scoring)
            {
                scoring.Display();
            }

            s_instance.blur.SetActive(true);
		}
	}
	
	/// <summary>
	/// Reverses `ShowPause` and `ShowResults`: camera faders come back on, every popup and the blur
	/// go off, and the pause button returns.
	/// </summary>
	public static void Hide()
	{
		if (null != s_instance)
		{
            // Reenable all Cameras...
            CameraFader[] cameraFaders = FindObjectsOfType(typeof(CameraFader)) as CameraFader[];
            foreach (CameraFader camera in cameraFaders)
            {
                camera.enabled = true;
            }

            s_instance.pauseMenu.SetActive(false);
			s_instance.resultsWinMenu.SetActive(false);
			s_instance.resultsLoseMenu.SetActive(false);
			s_instance.pauseButton.SetActive(true);
            s_instance.blur.SetActive(false);
        }
	}

	/// <summary>
	/// While playing, the pause button is hidden. Once play stops, it is restored only if neither
	/// results menu is showing, so a results screen keeps it hidden.
	/// </summary>
	public static void DisableOnPlay(bool isplaying)
	{
		if (isplaying)
		{
			s_instance.pauseButton.SetActive(false);
		}
		else
		{
			if (!s_instance.resultsWinMenu.activeSelf && !s_instance.resultsLoseMenu.activeSelf) {
                s_instance.pauseButton.SetActive(true);
			}
		}
	}

	/// <summary>
	/// All three menus are switched on first because `GetComponentInChildren` without arguments
	/// skips inactive objects, so the button groups would not be found. Their earlier states are
	/// then written back.
	/// </summary>
	public static void DisablePopupButton(PopupButtonType type)
	{
        bool isPauseMenuActive = s_instance.pauseMenu.activeInHierarchy;
        bool isResultsWinMenuActive = s_instance.resultsWinMenu.activeInHierarchy;
        bool isResultsLoseMenuActive = s_instance.resultsLoseMenu.activeInHierarchy;

        s_instance.pauseMenu.SetActive(true);
        s_instance.resultsWinMenu.SetActive(true);
        s_instance.resultsLoseMenu.SetActive(true);

        UIPopupButtonGroup pauseGroup = s_instance.pauseMenu.GetComponentInChildren<UIPopupButtonGroup>();
        UIPopupButtonGroup resultsWinGroup = s_instance.resultsWinMenu.GetComponentInChildren<UIPopupButtonGroup>();
        UIPopupButtonGroup resultsLoseGroup = s_instance.resultsLoseMenu.GetComponentInChildren<UIPopupButtonGroup>();
        if (pauseGroup)
        {
            pauseGroup.Hide(type);
		}
        if (resultsWinGroup)
        {
            resultsWinGroup.Hide(type);
		}
        if (resultsLoseGroup)
        {
            resultsLoseGroup.Hide(type);
		}

        s_instance.pauseMenu.SetActive(isPauseMenuActive);
        s_instance.resultsWinMenu.SetActive(isResultsWinMenuActive);
        s_instance.resultsLoseMenu.SetActive(isResultsLoseMenuActive);
    }

    /// <summary>
    /// When `b` is true, the button is reactivated. When false, it is deactivated without re-laying
    /// out the row, unlike `DisablePopupButton`, so the gap stays where it was. The same activate,
    /// find and restore steps are used so the groups can be reached inside inactive menus.
    /// </summary>
    public static void ShowPopupButton(PopupButtonType type, bool b = true)
    {
        bool isPauseMenuActive = s_instance.pauseMenu.activeInHierarchy;
        bool isResultsWinMenuActive = s_instance.resultsWinMenu.activeInHierarchy;
        bool isResultsLoseMenuActive = s_instance.resultsLoseMenu.activeInHierarchy;

        s_instance.pauseMenu.SetActive(true);
        s_instance.resultsWinMenu.SetActive(true);
        s_instance.resultsLoseMenu.SetActive(true);

        UIPopupButtonGroup pauseGroup = s_instance.pauseMenu.GetComponentInChildren<UIPopupButtonGroup>();
        UIPopupButtonGroup resultsWinGroup = s_instance.resultsWinMenu.GetComponentInChildren<UIPopupButtonGroup>();
        UIPopupButtonGroup resultsLoseGroup = s_instance.resultsLoseMenu.GetComponentInChildren<UIPopupButtonGroup>();

        if (b)
        {
            if (pauseGroup)
            {
                pauseGroup.Show(type);
            }
            if (resultsWinGroup)
            {
                resultsWinGroup.Show(type);
            }
            if (resultsLoseGroup)
            {
                resultsLoseGroup.Show(type);
            }
        }
        else
        {
            if (pauseGroup)
            {
                pauseGroup.HideWithoutChanges(type);
            }
            if (resultsWinGroup)
            {
                resultsWinGroup.HideWithoutChanges(type);
            }
            if (resultsLoseGroup)
            {
                resultsLoseGroup.HideWithoutChanges(type);
            }
        }

        s_instance.pauseMenu.SetActive(isPauseMenuActive);
        s_instance.resultsWinMenu.SetActive(isResultsWinMenuActive);
        s_instance.resultsLoseMenu.SetActive(isResultsLoseMenuActive);    
    }
    
    public void OnClickPause() 
	{ 
		ShowPause();
	}
	
	public void OnClickResume() 
	{
		Hide();
    }

    /// <summary>
    /// Hands out the control settings object; requires a registered instance.
    /// </summary>
    public static GameObject ControlSwitch()
    {
        return s_instance.controlSettings;
    }
}
