using UnityEngine;

public class VideoPlayer : MonoBehaviour
{
}
