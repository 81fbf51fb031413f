/*
 * Spawns one random vehicle of the chosen type as a static prop under this object, then fits this
 * object's box collider and rigidbody mass to it.
 */
using UnityEngine;

public class SpawnRandomVehicle : MonoBehaviour 
{
    public Vehicle.Type type;

	void Awake () 
    {
        GameObject vehicle = SingletonBehaviour<VehicleFactory>.Instance.CreateRandom(1, type, false)[0];
        
        if (vehicle != null)
        {
            // The joint, rigidbodies, colliders, reset component and trailer are removed so the
            // vehicle has no physics of its own; this object's collider and body stand in for it.
            ConfigurableJoint joint = vehicle.GetComponentInChildren<ConfigurableJoint>();
            if (joint != null)
                GameObject.Destroy(joint);

            Rigidbody[] rigidbodies = vehicle.GetComponentsInChildren<Rigidbody>();
            if (rigidbodies != null)
            {
                for (int i = 0; i < rigidbodies.Length; ++i)
                    GameObject.Destroy(rigidbodies[i]);
            }
            
            Collider[] colliders = vehicle.GetComponentsInChildren<Collider>();
            if (colliders != null)
            {
                for (int i = 0; i < colliders.Length; ++i)
                    GameObject.Destroy(colliders[i]);
            }

            ResetOnCollisionsTrailer onCol = vehicle.GetComponentInChildren<ResetOnCollisionsTrailer>();
            if (onCol != null)
                GameObject.Destroy(onCol);

            MeshRenderer[] renderers = vehicle.GetComponentsInChildren<MeshRenderer>();
            
            // Bounds start at the vehicle's position with zero size, so the box always contains
            // the pivot, and renderers named with shadow are skipped. Size and centre are then
            // expressed in the vehicle's local frame.
            Bounds bound = new Bounds(vehicle.transform.position, Vector3.zero);
            for (int i = 0; i < renderers.Length; ++i)
            {
                if (!renderers[i].name.ToLower().Contains("shadow"))
                    bound.Encapsulate(renderers[i].bounds);
            }

            ((BoxCollider)collider).size = vehicle.transform.InverseTransformDirection(bound.size);
            ((BoxCollider)collider).center = vehicle.transform.InverseTransformPoint(bound.center);

            // Mass is the product of the extents times 300, held to 1000 to 2000: extents 1, 1 and
            // 2 give 600, which is raised to 1000.
            if (rigidbody)
                rigidbody.mass = Mathf.Clamp(bound.extents.x * bound.extents.y * bound.extents.z * 300f, 1000, 2000);

            Trailer trailer = vehicle.GetComponentInChildren<Trailer>();
            if (trailer != null)
                GameObject.Destroy(trailer);

            // Zero local position and identity rotation line the vehicle's local frame up with
            // this object's, where the collider values apply.
            vehicle.transform.parent = transform;
            vehicle.transform.localPosition = Vector3.zero;
            vehicle.transform.localRotation = Quaternion.identity;
        }
	}
}
