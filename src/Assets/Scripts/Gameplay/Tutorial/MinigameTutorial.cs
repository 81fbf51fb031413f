/*
 * Abstract base for minigame tutorials, requiring Next and CompleteTutorial.
 */
using UnityEngine;

public abstract class MinigameTutorial : MonoBehaviour
{
    public abstract void Next();
    public abstract void CompleteTutorial();
}
