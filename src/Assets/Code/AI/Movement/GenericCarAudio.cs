/*
 * Keeps one looping engine sound on each vehicle in step with its Movement component, choosing a
 * car or truck clip set from the inspector field. Awake creates the "Engine" channel, Start begins
 * with the idle loop, and Update switches between the idle and moving loops every frame as needed.
 * A switch stops the channel and starts the new clip only when the wanted clip is not already
 * playing, so a vehicle that stays in one state costs one check per frame.
 */
using UnityEngine;

public class GenericCarAudio : MonoBehaviour
{
    public enum VehicleType
    {
        Car,
        Truck
    }

    /// <summary>
    /// Chooses which clip pair Update uses; any value other than Car falls through to the truck
    /// branch.
    /// </summary>
    public VehicleType type;

    private Movement m_movement;

    void Awake()
    {
        // Requires a Movement component on the same object, because Update reads its maxSpeed
        // every frame.
        m_movement = gameObject.GetComponent<Movement>();
        AudioManager.Instance.AddAudioSource(gameObject, "Engine", false);  //Audio del motor
    }

    void Start()
    {
        AudioManager.Instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop", 0.5f, true, 1.0f,
            false, 0, 20f, 128, AudioRolloffMode.Linear);
    }

    // Update is called once per frame
    void Update()
    {
        // Moving is decided by maxSpeed alone, against a strict threshold: 0.6 selects the moving
        // loop, while 0.5 or 0 selects the idle loop.
        if (type == VehicleType.Car)
        {
            if (m_movement.maxSpeed > 0.5f)
            {
                if (!AudioManager.Instance.isPlaying(gameObject, "Engine",
                    "Sfx_Other_vehicle's_engine_car_moving_loop"))
                {
                    AudioManager.Instance.Stop(gameObject, "Engine");
                    AudioManager.Instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_moving_loop", 0.5f,
                        true, 1.0f, false, 0, 20.0f, 130, AudioRolloffMode.Linear);
                }
            }
            else
            {
                if (!AudioManager.Instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop"))
                {
                    AudioManager.Instance.Stop(gameObject, "Engine");
                    AudioManager.Instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop", 0.5f,
                        true, 1.0f, false, 0, 20.0f, 128, AudioRolloffMode.Linear);
                }
            }
        }
        else
        {
            if (m_movement.maxSpeed > 0.5f)
            {
                if (!AudioManager.Instance.isPlaying(gameObject, "Engine",
                    "Sfx_Other_vehicle's_engine_truck_moving_loop"))
                {
                    AudioManager.Instance.Stop(gameObject, "Engine");
                    AudioManager.Instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_moving_loop", 0.5f,
                        true, 1.0f, false, 0, 20.0f, 128, AudioRolloffMode.Linear);
                }
            }
            else
            {
                if (!AudioManager.Instance.isPlaying(gameObject, "Engine",
                    "Sfx_Other_vehicle's_engine_truck_still_loop"))
                {
                    AudioManager.Instance.Stop(gameObject, "Engine");
                    AudioManager.Instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_still_loop", 0.5f,
                        true, 1.0f, false, 0, 20.0f, 128, AudioRolloffMode.Linear);
                }
            }
        }
    }
}
