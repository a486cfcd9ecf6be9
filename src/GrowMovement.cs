/*
 * Grows and shrinks an object along its y scale between two heights, reversing at either bound or
 * when blocked while growing. It also shifts the object along its up axis by half of each scale
 * change.
 */
using UnityEngine;

public class GrowMovement : ObjectMovement
{
    float gbound2;
    float gbound1;

    float ftargetPos;

    public float minSize = .5f;
    public float shrink = 1f;

    private void Start()
    {
        //setup trigger to climb on
        base.Start();

        objectType = 1;

        myTrig.center = new Vector3(0, .5f, 0);
        myTrig.size = new Vector3(.99f, .05f, .95f);

        // Runs after base.Start, so startScale is already set. For example, start height 2,
        // distance 3, shrink 1 and minSize .5 give bounds 6 and 2.
        gbound2 = Mathf.Clamp(startScale.y / shrink, minSize, float.MaxValue);
        gbound1 = startScale.y * distance;

        ftargetPos = gbound1;
    }
    protected override void Movement()
    {
        if ((hitting > 0 && speed > 0) || ReachedDest())
        {
            ftargetPos = ftargetPos == gbound1 ? gbound2 : gbound1;
            speed *= -1;
        }

        transform.localScale += Vector3.up * speed;
        transform.localPosition += transform.up * speed / 2;
    }

    protected override bool ReachedDest()
    {
        return Mathf.Abs(ftargetPos - transform.localScale.y) <= .1;
    }

    public override void ReadyToSwitch(ObjectMovement other)
    {
        base.ReadyToSwitch(other);
        speed = System.Math.Abs(speed);
        // GhostSwitch passes the script whose type this one was added as, so other is a
        // GrowMovement.
        shrink = (other as GrowMovement).shrink;
        minSize = (other as GrowMovement).minSize;
    }
}
