using UnityEngine;

public class WoblyMovement : ObjectMovement
{
    protected Quaternion targetRot;
    //start all variables
    void Start () {
        // Set before base.Start. ReadyToSwitch on a swapped object checks for the value 3 to
        // restore rotation.
        objectType = 3;

        // Tilts around z by distance + 10 degrees and keeps the current yaw.
        targetRot = Quaternion.Euler(0, transform.rotation.eulerAngles.y, distance + 10);

        base.Start();

        myTrig.center = new Vector3(0, .5f, 0);
        myTrig.size = new Vector3(.99f, .15f, .95f);

        //Caluclate target and start
        bound1 = startPos + transform.up * distance;
        bound2 = startPos + transform.up * -distance;

        targetPos = bound1;
    }

    //method for determining new rotation and applying it
    protected override void Movement()
    {

        if (ReachedDest())
        {
            // Flips the tilt by swapping x and z with a sign change. For example, (0,y,20) becomes
            // (-20,y,0).
            targetRot = Quaternion.Euler(-targetRot.eulerAngles.z, targetRot.eulerAngles.y, targetRot.eulerAngles.x);
        }
        else
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.fixedDeltaTime * speed);
        }
    }

    protected override bool ReachedDest()
    {
        // Within 10 degrees counts as reached, so the target turns before the Slerp fully settles.
        return Quaternion.Angle(transform.rotation, targetRot) <= 10;
    }

    //deatch anything that sits on the wippenbord ofher than an item
    protected void OnTriggerStay(Collider other)
    {
        // Anything with a rigidbody except items is pushed outward horizontally at 10 times speed.
        // The player loses control and switches to item 0 until leaving.
        if (other.attachedRigidbody != null && !other.CompareTag("Item"))
        {
            if (other.CompareTag("Player"))
            {
                other.GetComponent<PlayerController>().controllable = false;
                other.GetComponent<PlayerController>().ItemSwitch(0);
            }
            other.attachedRigidbody.velocity = Vector3.Scale(other.transform.position - transform.position, new Vector3(1f, 0, 1f)).normalized * 10 * speed;
        }
    }

    //give back control to the player
    protected void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerController>().controllable = true;
        }
    }


    //Unghost object and set rotation back
    public override void Unghost()
    {
        base.Unghost();
        // A ghost falls at its starting rotation.
        transform.rotation = startRot;
    }
}
