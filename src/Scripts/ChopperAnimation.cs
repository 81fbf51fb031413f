/*
 * Copies Layer1Weight and Layer2Weight into Animator layers 0 and 1 every frame, so a change to
 * either field takes effect on the next Update.
 */
using UnityEngine;

public class ChopperAnimation : MonoBehaviour {
  private Animator animator;
  public float Layer1Weight = 1;
  public float Layer2Weight = 1;
  void Start () {
      animator = GetComponent<Animator>();
      if (!animator){
      }
  }

  void Update () {
      animator.SetLayerWeight(0, Layer1Weight);
      animator.SetLayerWeight(1, Layer2Weight);
  }
}
