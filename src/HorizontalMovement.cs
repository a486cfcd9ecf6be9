using UnityEngine;

public class HorizontalMovement : ObjectMovement
{
    private void Start () {   
        //setup trigger to climb on
        base.Start();

        objectType = 0;
        
        // dir is the sign of speed. A speed of 0 gives NaN here.
        float dir = speed/Mathf.Abs(speed);
        Vector3 localdirection = transform.InverseTransformDirection(moveDirection);

        // The trigger sits half a unit toward the leading face and is thin along the movement
        // axis.
        myTrig.center = localdirection / 2 * dir;
        myTrig.size = new Vector3(.99f, .99f, .99f) - new Vector3(Mathf.Abs(localdirection.x), Mathf.Abs(localdirection.y), Mathf.Abs(localdirection.z)) * .98f;

        //calculate the boundaries on each side of the startPos
        bound1 = startPos + moveDirection * distance * dir;
        bound2 = startPos + moveDirection * -distance * dir;

        targetPos = bound1;
	}

    protected override void Movement(){
        yDiff = startPos.y - transform.position.y;
        // If pushed below the start height, it lifts back up before any horizontal movement.
        if (yDiff > 0.01)
        {
            myRig.velocity = Vector3.up * (yDiff + .1f);
        }
        else if (hitting > 0 || ReachedDest())
        {
            speed *= -1;
            myTrig.center *= -1;
            targetPos = targetPos == bound1 ? bound2 : bound1;
            // Removes sideways drift. For moveDirection (0,0,1) the rotated vector is (1,0,0), so
            // only x is reset to startPos.x; for (1,0,0) it is (0,0,-1), whose sign is dropped.
            Vector3 side = Quaternion.Euler(0,90,0) * moveDirection;
            transform.position += Vector3.Scale(startPos - transform.position, new Vector3(Mathf.Abs(side.x), Mathf.Abs(side.y), Mathf.Abs(side.z)));
        }
        else {
            myRig.velocity = moveDirection * speed;
        }
    }
}
