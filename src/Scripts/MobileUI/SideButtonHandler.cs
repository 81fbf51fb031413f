/*
 * Fades two side buttons according to where a finger moves. One button becomes opaque and
 * clickable while the other stays at alpha 0.2 with its collider off. The object deactivates
 * itself in Awake, so Update runs only after something else activates it.
 */
using UnityEngine;

public class SideButtonHandler : MonoBehaviour {

  [SerializeField]
  private GameObject leftButton;
  [SerializeField]
  private GameObject rightButton;

  private bool enableKey = false;
  private float alphaValue = 0.2f;
  private string rightSide = "right";
  private string leftSide = "left";

	void Awake () {
    gameObject.SetActive(false);
	}
	
	
  void Update()
  {
    for (int i = 0; i < Input.touchCount; i++)
    {
      Vector2 touchPosition = Input.GetTouch(i).position;
      if (Input.GetTouch(i).phase == TouchPhase.Moved)
      {
        // A moving touch on the right half lights the left button, and one on the left half lights
        // the right button; each touch resets both first, so with several touches the last one
        // processed wins.
        if (touchPosition.x > Screen.width * 0.5f)
        {
          ResetUIProperties();
          SetAlpha(1f, leftSide);
          SetColliderStates(enabled, leftSide);
        }
        else
        {
          ResetUIProperties();
          SetAlpha(1f, rightSide);
          SetColliderStates(enabled, rightSide);
        }
      }
    }
  }

  void SetColliderStates(bool enabled, string side)
  {
    if (side == leftSide)
    {
      leftButton.GetComponentInChildren<Collider>().enabled = enabled;
    }
    else
    {
      rightButton.GetComponentInChildren<Collider>().enabled = enabled;
    }
  }

  void SetAlpha(float value, string side)
  {
    if (side == leftSide)
    {
      leftButton.GetComponent<UIWidget>().alpha = value;
    }
    else
    {
      rightButton.GetComponent<UIWidget>().alpha = value;
    }
  }

  void ResetUIProperties()
  {
    leftButton.GetComponentInChildren<Collider>().enabled = false;
    rightButton.GetComponentInChildren<Collider>().enabled = false;
    leftButton.GetComponent<UIWidget>().alpha = alphaValue;
    rightButton.GetComponent<UIWidget>().alpha = alphaValue;
  }

}
