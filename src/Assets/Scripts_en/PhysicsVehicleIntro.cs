/*
 * Holds the vehicle during intro and outro sequences that are signalled through Messenger events,
 * then hands control back. While this component lives, the wing's lift coefficient is swapped for
 * introLiftCoefficient and the yaw is pinned to its starting value every physics step.
 * CompleteDriveIntro restores input, crash handling and the wing lift, then destroys this
 * component, and its OnDestroy unregisters the listeners.
 */
using UnityEngine;

public class PhysicsVehicleIntro : MonoBehaviour {
    private float y;
    private float liftCoefficient;

    public float introLiftCoefficient = -25f;

    void Awake() {
        Messenger.AddListener( "BeginIntro", DisableVehicle );
        Messenger.AddListener( "CompleteIntro", EnableVehicle );
        Messenger.AddListener( "BeginOutro", DisableVehicle );
        Messenger.AddListener( "CompleteOutro", DisableVehicle );
        Messenger.AddListener( "CompleteDriveIntro", CompleteDriveIntro );
        // Yaw captured at wake; FixedUpdate writes it back each step so the vehicle can't turn.
        y = transform.rotation.eulerAngles.y;
        Wing wing = GetComponent<Wing>();
        if( null != wing ) {
            // The original lift is kept here so CompleteDriveIntro can restore it.
            liftCoefficient = wing.liftCoefficient;
            wing.liftCoefficient = introLiftCoefficient;
        }
    }
    
    void OnDestroy() {
        Messenger.RemoveListener( "BeginIntro", DisableVehicle );
        Messenger.RemoveListener( "CompleteIntro", EnableVehicle );
        Messenger.RemoveListener( "BeginOutro", DisableVehicle );
        Messenger.RemoveListener( "CompleteOutro", DisableVehicle );
        Messenger.RemoveListener( "CompleteDriveIntro", CompleteDriveIntro );
    }
    
    void DisableVehicle () {
        rigidbody.isKinematic = true;
        GetComponent<PhysicsVehicleKeyboardInput>().enabled = false;
        GetComponent<PhysicsVehicleCrash>().enabled = false;
    }
    
    void EnableVehicle() {
        rigidbody.isKinematic = false;
        // The vehicle is released moving forward at 10 units per second; input stays off until
        // CompleteDriveIntro.
        rigidbody.velocity = transform.forward * 10f;
    }

    void FixedUpdate() {
        Vector3 angles = transform.rotation.eulerAngles;
        angles.y = y;
        transform.rotation = Quaternion.Euler( angles );
    }

    void CompleteDriveIntro() {
        GetComponent<PhysicsVehicleKeyboardInput>().enabled = true;
        GetComponent<PhysicsVehicleCrash>().enabled = true;
        Wing wing = GetComponent<Wing>();
        if( null != wing ) {
            wing.liftCoefficient = liftCoefficient;
        }
        Destroy( this );
    }
}
