/*
 * At start, sorts the screen into cases by height against 800 pixels and DPI against 200.
 */
using UnityEngine;

public class ResolutionDetection : MonoBehaviour
{
  public ResolutionDetection()
  {
  }

  void Start()
  {
    if (Screen.height <= 800 && Screen.dpi < 200)
    {
    }
    else if ((Screen.height <= 800 && Screen.dpi > 200) || (Screen.height > 800 && Screen.dpi > 200))
    {
    }
  }
}
