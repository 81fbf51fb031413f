/*
 * Runs a step-by-step showroom tutorial as a small state machine. Start checks the global tutorial
 * stage and either removes this component or runs the first step. Each step is a coroutine that
 * greys out and disables colliders, re-enables only the control the player should touch next, and
 * points the shared tutorial arrow at it. Clicks on the customization UI buttons call Next, which
 * advances m_stage by one and dispatches the matching coroutine through ProgressTutorial. The
 * final step reports completion to TutorialController and re-enables the level-loading button.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

public class ShowroomTutorial : MonoBehaviour {
	/// <summary>
	/// Starts at the enum's default value and changes only in Next, so the declared order of
	/// TutorialPlazaStage members sets the step order.
	/// </summary>
	private TutorialPlazaStage m_stage;
	
	private UITutorialArrow m_tutorialArrow = null;
	private UITutorialAvatar m_tutorialAvatar = null;
	
	/// <summary>
	/// Filled in Intro; Customization and Valided iterate it, so both rely on Intro having run
	/// first.
	/// </summary>
	private UICustomButton[] m_uiCustomButton;
	
	private BoxCollider[] m_colliders;
	private CustomMinifig m_minifig = null;
	
	private List<UIButtonMessage> m_buttonMessage = new List<UIButtonMessage>();
	
	public TutorialPlazaStage stage { get { return m_stage; } }
	
	private void Start () {
		// Destroy(this) removes only this component, so the tutorial runs only while the global
		// stage is MinifigShowroom.
		if(SingletonBehaviour<TutorialController>.Instance.stage != TutorialStage.MinifigShowroom) {
			Destroy(this);
			return;
		}
		ProgressTutorial();
	}
	
	// Turn off all UI and highlight one minifig
	private IEnumerator Intro() {
		
		GameObject UIRoot = GameObject.FindGameObjectWithTag("UIRoot");
		if(UIRoot) {
			UIRoot.SetColor(Color.gray);
			LoadLevelOnClick cityButton = UIRoot.GetComponentInChildren<LoadLevelOnClick>();
			if(cityButton) {
				BoxCollider[] colliders = cityButton.gameObject.GetComponentsInChildren<BoxCollider>();
				foreach(BoxCollider c in colliders) {
					c.enabled = false;
					c.gameObject.SetColor(Color.gray);
				}
			}
			
			UIControls arrows = UIRoot.GetComponentInChildren<UIControls>();
			if(arrows) {
				BoxCollider[] colliders = arrows.gameObject.GetComponentsInChildren<BoxCollider>();
				foreach(BoxCollider c in colliders) {
					c.enabled = false;
					c.gameObject.SetColor(Color.gray);
				}
			}
		}
		
		CustomMinifig[] minifigs = FindObjectsOfType(typeof(CustomMinifig)) as CustomMinifig[];
		// Picks an index near the middle, clamped to the last index: 5 minifigs give 2+1=3, 4 give
		// 2+0=2, 1 gives min(1,0)=0. With none, middle is -1, the loop never runs and m_minifig
		// stays null.
		int pair = minifigs.Length % 2;
		int middle = Mathf.Min((int)(minifigs.Length * 0.5f) + pair, minifigs.Length - 1);
		for(int i = 0; i < minifigs.Length; i++) {
			if(i != middle) {
				minifigs[i].collider.enabled = false;
				minifigs[i].gameObject.SetLayerRecursively(LayerMask.NameToLayer("Default"));
			} else {
				m_minifig = minifigs[i];
				m_minifig.Gender = MinifigGender.Male;
				m_minifig.Reset();
				SingletonBehaviour<TutorialController>.Instance.HighlightObject(m_minifig.gameObject);
				minifigs[i].collider.enabled = true;
				SingletonBehaviour<TutorialController>.Instance.SetArrow(m_minifig.transform, Vector3.up * 150, true);
			}
		}
		
		Camera.main.SendMessage("SetInputEnabled", false, SendMessageOptions.DontRequireReceiver);
		InputCustomisation input = FindObjectOfType(typeof(InputCustomisation)) as InputCustomisation;
		// Polls once per frame until input.focus becomes false before moving on.
		while(input.focus == true) {
			yield return 0;
		}
		
		SingletonBehaviour<TutorialController>.Instance.HideArrow();
		
		yield return new WaitForSeconds(1f);
		
		// Disables every BoxCollider in the scene, including the highlighted minifig's, so only
		// controls that later steps re-enable respond.
		BoxCollider[] boxColliders = FindObjectsOfType(typeof(BoxCollider)) as BoxCollider[];
		foreach(BoxCollider c in boxColliders) {
			c.enabled = false;
			c.gameObject.SetColor(Color.gray);
		}
		
		GameObject maleButton = GameObject.Find("Button Male");
		if(maleButton) {
			maleButton.SetColor(Color.white);
		}
		
		GameObject UICustomization = GameObject.FindGameObjectWithTag("UI");
		if(UICustomization) {
			UIButton[] buttons = UICustomization.GetComponentsInChildren<UIButton>();
			for(int i = 0; i < buttons.Length; i++) {
				if(buttons[i] != null) {
					// Every UIButton click calls Next, so one click advances exactly one stage.
					EventDelegate.Add(buttons[i].onClick, Next);
				}
			}
		}
		
		m_uiCustomButton = FindObjectsOfType(typeof(UICustomButton)) as UICustomButton[];
		
		// Moves from Intro to the first customization stage without waiting for a click.
		Next();
	}
	
	/// <summary>
	/// _step is cast to UICustomButton.MinifigParts; ProgressTutorial passes 0 to 3 for
	/// HeadAccessory, Head, Body and Legs.
	/// </summary>
	private IEnumerator Customization(int _step) {
		
		GameObject UICustomization = GameObject.FindGameObjectWithTag("UI");
		if(UICustomization) {
			UICustomization.gameObject.SetColor(Color.gray);
		}
		
		foreach(UICustomButton button in m_uiCustomButton) {
			if(button.minifigParts != (UICustomButton.MinifigParts)_step) {
				BoxCollider[] colliders = button.GetComponentsInChildren<BoxCollider>();
				foreach(BoxCollider c in colliders) {
					c.enabled = false;
					c.gameObject.SetColor(Color.gray);
				}
			} else {
				m_colliders = button.GetComponentsInChildren<BoxCollider>();
				foreach(BoxCollider c in m_colliders) {
					// Colliders named "Next" stay disabled. SetArrow is called once for each other
					// collider, in child order.
					if(c.name != "Next") {
						c.enabled = true;
						c.gameObject.SetColor(Color.white);
						SingletonBehaviour<TutorialController>.Instance.SetArrow(c.transform, Vector3.up * 23, false);
					} else {
						c.enabled = false;
						c.gameObject.SetColor(Color.gray);
					}
				}
			}
		}
		yield return 0;
	}
	
	private IEnumerator Valided() {
		foreach(UICustomButton button in m_uiCustomButton) {
			BoxCollider[] colliders = button.GetComponentsInChildren<BoxCollider>();
			foreach(BoxCollider c in colliders) {
				c.enabled = false;
				c.gameObject.SetColor(Color.gray);
			}
		}
		
		UIConfirm confirm = FindObjectOfType(typeof(UIConfirm)) as UIConfirm;
		if(confirm) {
			confirm.gameObject.SetColor(Color.white);
			confirm.valid.GetComponent<BoxCollider>().enabled = true;
			confirm.cancel.gameObject.SetColor(Color.gray);
			SingletonBehaviour<TutorialController>.Instance.SetArrow(confirm.transform, Vector3.right * 30 + Vector3.up * 10, false);
		}
		
		// Null when no UIConfirm exists, in which case every UIButtonMessage in the list is
		// destroyed.
		GameObject confirmButton = confirm ? confirm.valid.GetComponent<BoxCollider>().gameObject : null;
		foreach(UIButtonMessage b in m_buttonMessage) {
			if(confirmButton != b.gameObject) {
				Destroy(b);
			}
		}
		yield return 0;
	}
	
	private IEnumerator SetNormal() {
		
		GameObject UICustomization = GameObject.FindGameObjectWithTag("UI");
		if(UICustomization) {
			UIButton[] buttons = UICustomization.GetComponentsInChildren<UIButton>();
			for(int i = 0; i < buttons.Length; i++) {
				if(buttons[i] != null) {
					// Adds Next to each button again; later clicks push m_stage past Completed,
					// and ProgressTutorial starts nothing for values without a case.
					EventDelegate.Add(buttons[i].onClick, Next);
				}
			}
		}
		
		CustomMinifig[] minifigs = FindObjectsOfType(typeof(CustomMinifig)) as CustomMinifig[];
		for(int i = 0; i < minifigs.Length; i++) {
			minifigs[i].collider.enabled = false;
			minifigs[i].gameObject.SetLayerRecursively(LayerMask.NameToLayer("Default"));
		}
		SingletonBehaviour<TutorialController>.Instance.HighlightObject(null);
		SingletonBehaviour<TutorialController>.Instance.HideArrow();
		m_minifig.collider.enabled = false;
		
		GameObject UIRoot = GameObject.FindGameObjectWithTag("UIRoot");
		if(UIRoot) UIRoot.gameObject.SetColor(Color.gray);
		
		// Reports completion to TutorialController before the bubble and level button are shown.
		ContinueMinifigTutorial();
		
		UIBubble bubble = FindObjectOfType(typeof(UIBubble)) as UIBubble;
		if(bubble) {
			bubble.SetContent(BubbleContent.Minifig);
		}
		
		// SetInputEnabled(false) is sent after 0.37 s and again after a further 1.23 s, 1.6 s in
		// total.
		yield return new WaitForSeconds(0.37f);
		
		Camera.main.SendMessage("SetInputEnabled", false, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(1.23f);
		
		Camera.main.SendMessage("SetInputEnabled", false, SendMessageOptions.DontRequireReceiver);
		
		// Set buttons in city & go visible
		LoadLevelOnClick level = FindObjectOfType(typeof(LoadLevelOnClick)) as LoadLevelOnClick;
		// Only the level-loading button gets its collider back. The bubble content is cleared
		// before the arrow is pointed at that button.
		if(level) {
			level.collider.enabled = true;
			level.gameObject.SetColor(Color.white);
			if(bubble) {
				bubble.SetContent(BubbleContent.None);
			}
			SingletonBehaviour<TutorialController>.Instance.SetArrow(level.transform, Vector3.up * 45, false);
		}
	}
	private void ContinueMinifigTutorial () {
		SingletonBehaviour<TutorialController>.Instance.CompleteMinifigShowroomTutorial();
	}
	
	private void Next() {
		// Enum arithmetic with no upper bound check.
		m_stage = m_stage + 1;
		ProgressTutorial();
	}
	
	/// <summary>
	/// Each call starts a new coroutine and leaves any earlier one running.
	/// </summary>
	private void ProgressTutorial() {
		switch(m_stage) 
		{
			case TutorialPlazaStage.Intro:
				StartCoroutine(Intro());
				break;
			case TutorialPlazaStage.HeadAccessory:
				StartCoroutine(Customization(0));
				break;
			case TutorialPlazaStage.Head:
				StartCoroutine(Customization(1));
				break;
			case TutorialPlazaStage.Body:
				StartCoroutine(Customization(2));
				break;
			case TutorialPlazaStage.Legs:
				StartCoroutine(Customization(3));
				break;
			case TutorialPlazaStage.Valid:
				StartCoroutine(Valided());
				break;
			case TutorialPlazaStage.Completed:
				StartCoroutine(SetNormal());
				break;
		default:
			break;
		}
	}
}
