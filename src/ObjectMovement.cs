using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ObjectMovement : MonoBehaviour {

    //variables for ObjectMovement
    public float speed;
    public float distance;
    protected bool unghost;
    protected bool kinematic;
    protected bool switched;
    protected Rigidbody myRig;
    protected float yDiff;
    protected Material myMat;
    protected int hitting = 0;

    //unparanted vairables for Objectmovement
    protected Vector3 bound1;
    protected Vector3 bound2;
    protected Vector3 startPos;
    protected Vector3 targetPos;
    protected Vector3 startScale;
    protected Quaternion startRot;
    protected BoxCollider myTrig;

    protected int objectType;

    //the direction in which the object is allowed to move
    public Vector3 moveDirection = Vector3.forward;

    //setup the normal version from wich the others will inherit
    protected void Start() {
        moveDirection = moveDirection.normalized;
        myRig = GetComponent<Rigidbody>();

        // After a swap the start pose comes from the other object in ReadyToSwitch, so it must not
        // be overwritten here.
        if (!switched)
        {
            startPos = transform.position;
            startRot = transform.rotation;
            startScale = transform.localScale;
        }

        //instatiate the trigger
        foreach (BoxCollider c in GetComponents<BoxCollider>())
        {
            if (c.isTrigger)
            {
                myTrig = c;
            }
        }
        // The original kinematic state is kept so UnUnGhost and swaps can restore it.
        kinematic = myRig.isKinematic;
    }

    //if the object is not a ghost move.
    protected void FixedUpdate () {
        if (!unghost)
        {
            Movement();
        }
    }

    //is different for each type of object.
    protected virtual void Movement() {
        return;
    }

    //turn an object into a ghost wich means it will drop down with normal gravity and pass through anything.
    public virtual void Unghost() { 
        // A ghost skips Movement, falls with gravity and drops its trigger.
        unghost = true;
        myRig.useGravity = true;
        myTrig.enabled = false;
        myRig.isKinematic = false;
        GetComponent<ParticleSystem>().enableEmission = false;
    }

    //undo the ghost effect
    public virtual void UnUnGhost(){
        unghost = false;
        myRig.useGravity = false;
        myTrig.enabled = true;
        myRig.isKinematic = kinematic;
        GetComponent<ParticleSystem>().enableEmission = true;
    }

    //Check if the two objects are switches and if they are replace the old scripts with the new that belong to the other object.
    public virtual void ReadyToSwitch(ObjectMovement other) 
    {
        switched = true;

        speed = other.speed;
        distance = other.distance;
        GetComponent<Rigidbody>().isKinematic = other.kinematic;

        // Every movement script on the object is visited, including this new one, so the values
        // copied are those of the last component returned. Rotation is reset when another
        // component has type 3.
        foreach(ObjectMovement o in GetComponents<ObjectMovement>()){
            startPos = o.startPos;
            startRot = o.startRot;
            startScale = o.startScale;
            moveDirection = o.moveDirection;
            if (o != this && o.objectType == 3)
                transform.rotation = startRot;
        }
        
    }

   
    protected void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Level") || other.CompareTag("Interactable"))
        {
            // hitting counts overlapping Level or Interactable colliders. Movers treat any value
            // above 0 as blocked.
            hitting++;
        }
    }

    protected void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Level") || other.CompareTag("Interactable"))
        {
            hitting--;
        }
    }

    protected virtual bool ReachedDest() {
        // Within 0.1 units counts as arrived.
        return Vector3.Distance(targetPos, transform.position) <= 0.1;
    }
}
