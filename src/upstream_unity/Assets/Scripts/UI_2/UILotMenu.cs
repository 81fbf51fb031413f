/*
 * Base for menus that slide in from below, with only one shown at a time. Enabled menus register
 * in a shared static list. ShowMenu slides every other registered menu to y -150 and the chosen
 * one to y 100, and HideMenu slides them all down. Hidden menus turn their cameras off and mark
 * their panels static once the tween time has passed; a shown menu reverses both at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class UILotMenu : MonoBehaviour
{
    public Transform animationRoot;
	
	public float tweenTime = 0.5f;
	
	/// <summary>
	/// Shared by all subclasses; registering the same menu twice adds it only once.
	/// </summary>
	private static List<UILotMenu> m_menus = new List<UILotMenu>();
	
	private bool m_visible = false;

	public bool visible { get { return m_visible; } }
	
	private UILotInputUnselect m_unselect;
	private UIConfirmConstruction m_confirm;
	
	private MatchTransform m_matchTransform;
	
	public static void RegisterMenu(UILotMenu menu)
	{
		if(!m_menus.Contains(menu))
		{
			m_menus.Add(menu);
		}
	}
	
	public static void UnregisterMenu(UILotMenu menu)
	{
		if(m_menus.Contains(menu))
		{
			m_menus.Remove(menu);
		}
	}
	
	protected static void ShowMenu(UILotMenu menu)
	{
		if(null == menu)
		{
			return;
		}
		
		if(menu.m_visible)
			return;
		
		// if match transform, yay
		MatchTransform match = menu.gameObject.GetComponentInChildren<MatchTransform>();
		if(match)
		{
			match.enabled = true;
		}
		
		foreach(UILotMenu m in m_menus)
		{
			if(m != menu)
			{
				TweenPosition.Begin(m.animationRoot.gameObject, m.tweenTime, new Vector3(0,-150, 0));
				m.m_visible = false;
				m.StartCoroutine(m.SetPanelsStaticAfterSeconds(true, m.tweenTime));
				
				Camera cam = m.gameObject.GetComponentInChildren<Camera>();
				if(cam)
				{
					cam.enabled = false;
				}
			}
		}
		
		TweenPosition.Begin(menu.animationRoot.gameObject, menu.tweenTime, new Vector3(0,100, 0));
		menu.m_visible = true;
		
		// Cancels a pending static-panel coroutine left by an earlier hide or by LateStart, which
		// would otherwise freeze the panels of the now visible menu.
		menu.StopAllCoroutines();
		menu.SetPanelsStatic(false);
		
		Camera cam2 = menu.gameObject.GetComponentInChildren<Camera>();
		if(cam2)
		{
			cam2.enabled = true;
		}
	}
	
	protected static void HideMenu(UILotMenu menu)
	{
		if(null == menu)
		{
			return;
		}
		
		// Hides every registered menu, not only the one passed in; the argument only decides whose
		// MatchTransform is switched off.
		foreach(UILotMenu m in m_menus)
		{
			TweenPosition.Begin(m.animationRoot.gameObject, m.tweenTime, new Vector3(0,-150, 0));
			m.m_visible = false;
			m.StartCoroutine(m.SetPanelsStaticAfterSeconds(true, m.tweenTime));
			
			Camera cam = m.gameObject.GetComponentInChildren<Camera>();
			if(cam)
			{
				cam.enabled = false;
			}
		}
		
		
		MatchTransform match = menu.gameObject.GetComponentInChildren<MatchTransform>();
		if(match)
		{
			match.enabled = false;
		}
	}

	protected virtual void Awake()
	{
		m_unselect = gameObject.GetComponentInChildren<UILotInputUnselect>();
		m_confirm = gameObject.GetComponentInChildren<UIConfirmConstruction>();
	}
	
	// Use this for initialization
	protected virtual void Start()
	{
		// Menus start hidden at the same -150 offset that ShowMenu and HideMenu use.
		animationRoot.transform.localPosition = new Vector3(0, -150, 0);
		
        StartCoroutine("LateStart");
    }
	
	private IEnumerator LateStart()
	{
		yield return 0; // allow others to do their awake
	
		SetPanelsStatic(true);
	}

	protected virtual UILotInputUnselect unselect
	{
		get { return m_unselect; }
		set { m_unselect = value; }
	}
	
	protected virtual UIConfirmConstruction confirm
	{
		get { return m_confirm; }
		set { m_confirm = value; }
	}
	
	/// <summary>
	/// Called with delay equal to tweenTime, so the panels turn static as the slide finishes.
	/// </summary>
	IEnumerator SetPanelsStaticAfterSeconds(bool b, float delay)
	{
		yield return new WaitForSeconds(delay);

		SetPanelsStatic(b);
		yield break;
	}
	
	void SetPanelsStatic(bool b)
	{
		UIPanel[] panels = animationRoot.GetComponentsInChildren<UIPanel>();
		foreach(UIPanel p in panels)
		{
			p.widgetsAreStatic = b;
		}
	}
}
