/*
 * Resizes a GUIText to screen width divided by its preset size times 4, or times 5.5 for Russian,
 * then shows localized text.
 */
using UnityEngine;

public class LocalizeLegal : MonoBehaviour
{
  public string string_id;
  // Use this for initialization
  void Start()
  {
    GUIText txt = gameObject.GetComponent<GUIText>();
    if (Application.systemLanguage == SystemLanguage.Russian)
    {
      txt.fontSize = (int)(Screen.width / (txt.fontSize * 5.5f));
    }
    else
    {
      txt.fontSize = Screen.width / (txt.fontSize * 4);
    }
    txt.text = Localization.Get(string_id);
  }
}
