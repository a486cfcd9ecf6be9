/*
 * Moves two obstruction pieces, which rest 10 units above and 6 below the trigger, to the
 * trigger's position while the player is inside and the eye reports seeing them. They move back
 * when either condition stops.
 */
using UnityEngine;

public class ObstructionTrigger : MonoBehaviour {
    private Vector3 obstructionActive;
    private Vector3 obstructionInactiveTop;
    private Vector3 obstructionInactiveBottom;
    public EyeTracker eye;

    private Vector3 obstructionTargetTop;
    private Vector3 obstructionTargetBottom;
    public GameObject obstructionRootTop;
    public GameObject obstructionRootBottom;


    void Start () {
        // Positions are taken once, so moving the trigger later does not move the rest and active
        // points.
        obstructionActive = transform.position;
        obstructionInactiveTop = transform.position + new Vector3(0, 10, 0);
        obstructionInactiveBottom = transform.position - new Vector3(0, 6, 0);
        obstructionTargetTop = obstructionInactiveTop;
        obstructionTargetBottom = obstructionInactiveBottom;
    }

    void FixedUpdate() {
        // Each step covers 30% of the remaining gap, so a 10 unit gap becomes 7, then 4.9, and the
        // pieces ease in rather than snap.
        obstructionRootBottom.transform.position = Vector3.Lerp(obstructionRootBottom.transform.position, obstructionTargetBottom, .3f);
        obstructionRootTop.transform.position = Vector3.Lerp(obstructionRootTop.transform.position, obstructionTargetTop, .3f);
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (eye.playerHit)
            {
                obstructionTargetTop = obstructionActive;
                obstructionTargetBottom = obstructionActive;
            }
            else
            {
                obstructionTargetTop = obstructionInactiveTop;
                obstructionTargetBottom = obstructionInactiveBottom;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            obstructionTargetTop = obstructionInactiveTop;
            obstructionTargetBottom = obstructionInactiveBottom;
        }
    }
}
