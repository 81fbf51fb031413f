/*
 * Pushes each collider that enters this trigger directly away from this object with force; the
 * entering object needs a Rigidbody.
 */
using UnityEngine;

public class ExplosionAnim : MonoBehaviour {
    public int force = 100;
    void OnTriggerEnter(Collider other)
    {
        other.GetComponent<Rigidbody>().AddForce((other.transform.position - transform.position).normalized * force);
    }

}
