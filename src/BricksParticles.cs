/*
 * Plays every particle system in the array on Start, then after delayToDestroy seconds (scheduled
 * in Awake) stops and clears each one and destroys this game object.
 */
using UnityEngine;

public class BricksParticles : MonoBehaviour {
    public ParticleSystem[] particles;
    public float delayToDestroy = 5.0f;

    void Awake() {
        Invoke("Stop", delayToDestroy);
    }

	// Use this for initialization
	void Start () {
        for (int i = 0; i < particles.Length; i++ )
            particles[i].Play();
    }

    void Stop() {
        for (int i = 0; i < particles.Length; i++) {
            particles[i].Stop();
            particles[i].Clear();
        }

        Destroy(gameObject);
    }
}
