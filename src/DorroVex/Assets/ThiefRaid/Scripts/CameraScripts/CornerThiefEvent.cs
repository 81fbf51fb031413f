/*
 * When an object tagged "Enemy" enters this object's trigger sphere while within `distance` of the
 * Player-tagged object, its NavAgentFlee is disabled and it is captured as `target`. From then on,
 * every frame turns that target to face the player.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class CornerThiefEvent : MonoBehaviour
{
    private GameObject player;
    private bool update;
    private Transform target;
    public float smooth = 10;
    public float distance = 20;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");

        // Forcing the sphere to be a trigger is what makes OnTriggerEnter fire for overlapping
        // enemies.
        GetComponent<SphereCollider>().isTrigger = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            if (Vector3.Distance(player.transform.position, other.transform.position) <= distance)
            {
                other.GetComponent<NavAgentFlee>().enabled = false;
                target = other.transform;
                update = true;
            }
        }
    }

    private void Update()
    {
        if (update && target != null)
        {
            // The Slerp fraction is smooth * deltaTime. With smooth 10 at 60 fps, about 0.17 of
            // the remaining turn is covered each frame. `update` is never cleared, so the captured
            // enemy keeps being turned while it exists.
            target.forward = Vector3.Slerp(target.forward, (player.transform.position - target.position).normalized, smooth * Time.deltaTime);
        }
    }
}
