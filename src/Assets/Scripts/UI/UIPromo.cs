/*
 * Promo code entry screen. `OnSubmit` passes the typed code to `PromoController`, which replies
 * with a success or failure message. Success scrolls the grid to the matching element, flashes a
 * minifig over it and plays its unlock animation. It then asks the controller to provide the
 * content and clears the input. Failure shakes the entry field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPromo : MonoBehaviour
{
	public GameObject codeEntry;
	public GameObject promoGrid;
	public GameObject minifig;
    public UISprite keyboardSprite;
    public UILabel inputLabel;


	
	private UILabel m_codeEntryLabel;
	private UIGrid m_grid;
	private SpringPanel m_spring;
	
	
	private int m_promoElements;
	private UICamera _uiCamera;
	
	/// <summary>
	/// Keyed by uppercased element code; when codes repeat, the first element found is kept.
	/// </summary>
	private Dictionary< string, UIPromoElement > _elements = new Dictionary< string, UIPromoElement >();
	
	
	
	/// <summary>
	/// The panel finds its parts and subscribes to the promo messages while active, then
	/// deactivates itself; the subscriptions stay in place until `OnDestroy`.
	/// </summary>
	private void Awake()
	{
		GetComponent<UIPanel>().enabled = true;
		
		minifig.SetActive( false );
		
		_uiCamera = gameObject.GetComponentInChildren<UICamera>();
	
		UIPromoElement[] elements = gameObject.GetComponentsInChildren<UIPromoElement>();
        m_promoElements = elements.Length;
        for( int i = 0; i < m_promoElements ; i ++ )
		{
			if( !_elements.ContainsKey( elements[i].code.ToUpper() ))
				_elements.Add( elements[i].code.ToUpper(), elements[i]);
		}
		
		Messenger<string>.AddListener("UnlockPromoSuccess", OnUnlockPromoSuccess);
		Messenger<string>.AddListener("UnlockPromoFailed", OnUnlockPromoFailed);
		
		
		m_codeEntryLabel = codeEntry.GetComponentInChildren<UILabel>();
		m_grid = promoGrid.GetComponentInChildren<UIGrid>();
		m_spring = promoGrid.GetComponentInChildren<SpringPanel>();
		
		gameObject.SetActive( false );
	}
	
	void OnDestroy ()
	{
		Messenger<string>.RemoveListener("UnlockPromoSuccess", OnUnlockPromoSuccess);
		Messenger<string>.RemoveListener("UnlockPromoFailed", OnUnlockPromoFailed);
	}
	
	
	public void OnSubmit()
	{		
		string code = UIInputCustom.current.value;

		SingletonBehaviour<PromoController>.Instance.UnlockPromo( code );
	}
	
	
	private void OnUnlockPromoSuccess( string code ){	
		StartCoroutine(SuccessAnimation( code ));
	}
	
	private void OnUnlockPromoFailed( string code ){		
		StartCoroutine(FailureAnimation( code ));
	}

	
	
	/// <summary>
	/// Runs the entry field's position tween for three tween durations, then stops it and puts the
	/// field back where it started.
	/// </summary>
	private IEnumerator FailureAnimation( string code ){
		
		if( null == codeEntry ){
			yield break;
		}
		
		TweenPosition tween = codeEntry.GetComponentInChildren<TweenPosition>();
		tween.enabled = true;
		
		Vector3 pos = tween.transform.position;
		
		yield return new WaitForSeconds( tween.duration * 3f );
		
		tween.enabled = false;
		tween.transform.position = pos;
	}
	
	
	/// <summary>
	/// The UI camera is disabled for the whole sequence, which keeps the screen from taking input
	/// while the animation plays. The timing is a 0.25 s fade-in, a 1.5 s hold, a 0.25 s fade-out
	/// and a 0.2 s unlock animation, followed by the content request.
	/// </summary>
	IEnumerator SuccessAnimation( string code ){
		
		UIPromoElement element = GetElement( code );
		
		if( null == element ){
			yield break;
		}
		
		if( _uiCamera ){
			_uiCamera.enabled = false;	
		}
		
		
		// Number of grid rows at three per row, rounded up. For example, 7 elements give 2 plus 1,
		// which is 3.
		int numColumn              = ( m_promoElements % 3 > 0 )?m_promoElements / 3 + 1 : m_promoElements / 3;
		// Scrolls to the element, but never past the grid's end. Example: with 3 rows and a cell
		// height of 100, the target is at most 50, even if the element's -y is larger.
		m_spring.target            = new Vector3( 0, Mathf.Min( m_grid.cellHeight * ( numColumn - 2.5f ), -element.transform.localPosition.y ), 0 );
		m_spring.enabled           = true;
		
		minifig.SetActive( true );
		// The minifig is parented to the element and placed in front of it, so it follows the
		// element.
		minifig.transform.parent          = element.transform;
		minifig.transform.localPosition   = new Vector3( 0, 0, -10 );
		
		UISprite[] minifigSprites         = minifig.GetComponentsInChildren<UISprite>();
		for( int i = 0; i < minifigSprites.Length ; i ++ ){
			minifigSprites[i].alpha        = 0;
			TweenAlpha.Begin( minifigSprites[i].gameObject, 0.25f, 1 );
		}
		
		
		yield return new WaitForSeconds(1.5f);
		
		for( int i = 0; i < minifigSprites.Length ; i ++ ){
			TweenAlpha.Begin( minifigSprites[i].gameObject, 0.25f, 0 );
		}
        yield return new WaitForSeconds(0.25f);
		element.PlayUnlockAnimation( 0.2f );
		
		yield return new WaitForSeconds(0.2f);
		

		// The code sent here is the one in the success message, so the controller finds it under
		// the same key.
		Messenger<string>.Broadcast("ProvideContentForPromo", code, MessengerMode.DONT_REQUIRE_LISTENER);
		
		codeEntry.GetComponentInChildren<UIInputCustom>().SendMessage("Clear");
		
		if( _uiCamera ){
			_uiCamera.enabled = true;	
		}
		
	}
	
	
	private UIPromoElement GetElement( string code ){
		if( _elements.ContainsKey( code ) ){
			return _elements[code];	
		}
		return null;
	}

    /// <summary>
    /// The keyboard hint is shown only while the input is empty, and the entry label is forced to
    /// uppercase every frame.
    /// </summary>
    void LateUpdate()
    {
        keyboardSprite.enabled = string.IsNullOrEmpty(inputLabel.text);
        m_codeEntryLabel.text = m_codeEntryLabel.text.ToUpper();
    }
}
