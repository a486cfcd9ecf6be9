using UnityEngine;

/// <summary>
/// Sits on a child of the thrown object; destroying it always destroys the parent, so the whole
/// thrown object goes.
/// </summary>
public class Unghoster : MonoBehaviour {

    private MeshCollider myColl; //our own collider, removes collision after hitting the first object
    private Rigidbody  myRig; //our rigidbody-> physics
    private bool       moving = true; //this bool defines if we are moving or not
    private ObjectMovement interacted; //defines our ghostable objects
	public  AudioClip start; //our start audio
    public AudioClip[]  bounce, slurp, powerdown; //our various onhit audio, multiple files = random sound->bounce, slurp, and different sound effect for when we unghost
    AudioSource myAudio; //our audiosource on the spooker
    public float throwForce = 2f, timer = 10f; //variables defining our throw velocity, and once our spooker stops its velocity, it destroys itself after a certain time->thats a lot of time
	public bool        active = false; //just determens if the spooker is activated in the scene whether it is being thrown or not
    public Material[] materials; //simple array to change our material
    void Start () {
        myAudio = GetComponent<AudioSource>(); //assign our object private variable
        GetComponent<Animation>().Play(); //play the blinking animation
        GetComponent<MeshRenderer>().material = materials[Random.Range(0, materials.Length)]; //random material set on itself
	}
	
	void FixedUpdate(){
		// myRig is assigned only in Activate, so this guard also keeps the null rigidbody from
		// being read.
		if (!active) { //do not execute any code if we are not active yet.
			return;
		}
		// After a hit on a ghostable object the body is kinematic with zero velocity, so it counts
		// as stopped and the timer runs.
		moving = Vector3.Magnitude(myRig.velocity) > 0.01; //our moving bool changes its state when the "defined" range in magnitude -> very low. breaks at 0.01
		if (!moving) {
            // Stopping without a ghostable target destroys it at once; timer only runs when
            // interacted is set.
            if (interacted == null) { Destroy(transform.parent.gameObject); } //self destruct when bouncing off something that is not ghostable
            if (timer <= 0f) { 
				interacted.UnUnGhost(); //if reached timer, un-ghost our objects
                Destroy(transform.parent.gameObject);  //remove our object -> multiple function calls -> gamebreaking sometimes.
                active = false; //the object goes at the end of the frame: no further physics step un-ghosts again
			}
			timer -= Time.fixedDeltaTime; //decrease our timer
		}
	}

    void OnCollisionEnter(Collision other)
    { //on an object we bounce off -> gathers multiple handling of the spooker effect
        string thetag = other.collider.tag; //make sure we did not hit ourselves or the player
        // Ignores the player and anything with this object's own tag, so other spookers do not
        // interact.
        if (thetag != "Player" && tag != thetag) {
            interacted = other.collider.GetComponent<ObjectMovement>(); //find the script type ghostable->we dont want to ghost everything
            if (interacted == null)
            { //the object we hit is just a boring object -> this expands the use of the spooker, it bounces off objects differently for a different sound effect
                myAudio.clip = bounce[Random.Range(0, bounce.Length)]; //bouncing sfx for being redundant
                if (!Mute.sfxmuted) { myAudio.Play(); } //mute if mute
                return;
            }
            interacted.Unghost();//might need to check before for some edge cases -> but as spooker is active we are very safe

            myAudio.clip = slurp[Random.Range(0, slurp.Length)]; //when we find it-> hit the spooker effect to tell players
            if (!Mute.sfxmuted)
            {
                myAudio.Play();
            }
            PlayAudioExtra(powerdown); //additional powerdown effect when ghosting is happening

            // Velocity is cleared and the body frozen so it cannot register another hit on further
            // objects.
            myRig.velocity = Vector3.zero; //without this, it bounces very hard with high velocity mostly into the players face
            myRig.isKinematic = true; //deactivate our physics->if when mousing down or so the player will still push it away, which might make it able to hit multiple times->bug.
            this.myColl.enabled = false; //disable our collider to make the game more secure
            // The mesh is hidden instead of destroying the object, so the timer and the later
            // UnUnGhost call still run.
            GetComponent<MeshRenderer>().enabled = false; //disable our mesh. this is ugly i know -> it is due to animations.
        }
    }
    public void Remove()
    { //remove our bounced object (in case another one got thrown or something)
        // UnUnGhost runs only when a ghostable target was hit; otherwise the object is just
        // destroyed.
        if (interacted != null) interacted.UnUnGhost(); //we unghost its references
        Destroy(transform.parent.gameObject); //destroy the parent object this script is on
    }
	public void Activate(){ //activate the spooker
        myAudio.clip = start; //save our start audio
        if (!Mute.sfxmuted) { myAudio.Play(); } //play it, mute if mute
        myRig = GetComponent<Rigidbody>(); //find physics
        myColl = GetComponent<MeshCollider>(); //find collider
		// Speed is throwForce regardless of how far the throw was aimed; the direction comes from
		// the rotation set by Player.Throw.
		myRig.velocity = transform.forward.normalized * throwForce; //throw in forward direction through our set variale
		active = true; //activate our bool
		myRig.useGravity = true; //activate our rigidbody physics
        myColl.enabled = true; //activate our collider for normal use
    }

    /// <summary>
    /// The sound lives on a new, separate object so it keeps playing after the spooker itself is
    /// destroyed.
    /// </summary>
    private void PlayAudioExtra(AudioClip[] _clips) { //audio on an empty game file-> to allow the sfx to keep playing after being destroyed
        if (_clips.Length != 0)
        {
            GameObject powerdown = new GameObject("PowerDownSound"); //instantiate an empty gameobject with just an audiosource and a clip
            powerdown.AddComponent<AudioSource>().clip = _clips[Random.Range(0, _clips.Length)]; //play a random clip from our spooker array ->
            if (!Mute.sfxmuted) { powerdown.GetComponent<AudioSource>().Play(); } //mute if mute
            Destroy(powerdown, powerdown.GetComponent<AudioSource>().clip.length); //remove it once its clip is over
        }
        else {
            Debug.Log("Please assign an audio clip to the spooker/unghoster prefab/script");
        }
    }
}
