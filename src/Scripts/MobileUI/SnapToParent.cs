/*
 * Each LateUpdate moves this object to its parent's viewport position, as seen by the first camera
 * on the GUI layer.
 */
using UnityEngine;

public class SnapToParent : MonoBehaviour
{
  private Camera _cam;

  void Start()
  {
    foreach (Camera c in Camera.allCameras)
    {
      if (c.gameObject.layer == LayerMask.NameToLayer("GUI"))
      {
        _cam = c;
        break;
      }
    }
  }
	
  void LateUpdate()
  {
    if (_cam != null)
    {
      this.transform.position = _cam.ScreenToViewportPoint(_cam.WorldToScreenPoint(this.transform.parent.position)); ;
    }
  }
}
