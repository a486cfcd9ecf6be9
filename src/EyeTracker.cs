/*
 * Each physics step decides whether the player is seen. If so, it turns the object toward the
 * player; otherwise it turns toward a fixed 30 degree rotation about the x axis, easing the
 * rotation either way.
 */
using UnityEngine;

public class EyeTracker : MonoBehaviour {

    public GameObject player;

    public bool playerHit;

    public float maxAngle;
    public float maxDistance;

    private Quaternion targetRotation;

    public LayerMask layers;

    void FixedUpdate()
    {
        //richtin nemen
        Vector3 direction = player.transform.position - transform.position;

        // The angle is measured from world forward, not from the object's own facing.
        if(direction.magnitude <= maxDistance && Quaternion.Angle(Quaternion.LookRotation(direction.normalized), Quaternion.identity) <= maxAngle){
            playerHit = true;



            RaycastHit hit;
            if(Physics.Raycast(transform.position + transform.forward * 1, direction.normalized, out hit, direction.magnitude - 1, layers)){
                Debug.Log(hit.collider);
                // A collider on the masked layers between eye and player blocks the view unless it
                // is a trigger.
                playerHit = hit.collider.isTrigger;
            }

        }
        else
        {
            playerHit = false;
        }

        targetRotation = playerHit ? Quaternion.LookRotation((player.transform.position - transform.position).normalized) : Quaternion.Euler(30, 0, 0);

        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 5 * Time.deltaTime);
    }
}
