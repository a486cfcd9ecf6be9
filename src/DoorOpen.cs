/*
 * Opens a door while the player stands in the trigger and closes it when they leave. It plays this
 * object's animation and one child animation together, forward on entry and backward on exit.
 */
using UnityEngine;


public class DoorOpen : MonoBehaviour {
    Animation myAnim;
    Animation deur;

    //Setup animation
    void Start()
    {
        myAnim = GetComponent<Animation>();
        // If there are several child Animations, the last one found that is not this object's own
        // is kept.
        foreach (Animation anim in GetComponentsInChildren<Animation>())
        {
            if (anim != myAnim)
            {
                deur = anim;
            }
        }
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.tag);
        if (other.CompareTag("Player"))
        {
            myAnim["Take 001"].speed = 1;
            deur["Deur"].speed = 1;

            // Times are reset only when the clip is idle, so a door caught halfway turns around
            // from its current pose.
            if (!myAnim.IsPlaying("Take 001"))
            {
                myAnim["Take 001"].time = 0;
                deur["Deur"].time = 0;
            }

            myAnim.Play("Take 001");
            deur.Play("Deur");


        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            myAnim["Take 001"].speed = -1;
            deur["Deur"].speed = -1;

            if (!myAnim.IsPlaying("Take 001"))
            {
                myAnim["Take 001"].time = myAnim["Take 001"].length;
                deur["Deur"].time = deur["Deur"].length;
            }

            myAnim.Play("Take 001");
            deur.Play("Deur");
        }
    }
}
