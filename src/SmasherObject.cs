using UnityEngine;

/// <summary>
/// A hammer that grows down along its up axis and shrinks back up. StartTime is the delay before it
/// moves and gets re-armed with timer.
/// </summary>
public class SmasherObject : MonoBehaviour {

    public  float   timer       = 5f,       speed       = 0.1f,     speedUp = 0.05f, StartTime;
    private bool    goingUp,    logged;
    public  Vector3 resetPos    = new Vector3(-30.740002f, -24.5f, 1);
    private Vector3 startSize, startPos;

    public AudioClip deathsquelch, death_inbetween;//two different sound effects, one for when the desired audiofile ends the other seamlessly continues.

    void Start () {
        startSize = transform.localScale; //getting our scale
	}
	
	void FixedUpdate() { //this looks a little difficult
        if (StartTime <= 0f) {  //only execute whenever our starttime, a delay is zero
            if (!logged) { //set our logged value to true if we havent reset before
                logged = true;
            }
            if (goingUp) {//determines if we should go up or down through a bool
                // Moving by half of the scale change keeps one end of the object fixed while the
                // scale changes along its up axis.
                transform.position += transform.up * speedUp / 2;//move our hammer up
                transform.localScale += Vector3.up * -speedUp;//shrink it back along its up axis
                // Stops once the scale is within 0.1 of the starting size, then waits timer
                // seconds before going down again.
                if (Vector3.Distance(transform.localScale, startSize) <= 0.1) { //if our scale is roughly similar as our starting scale, stop,  update our counter for delay, allow logging of events.
                    goingUp = false;
                    StartTime = timer;
                    logged = false;
                }
            }
            else { //basically the mirror of going up
                // Going down has no end check; it keeps growing until a trigger contact reverses
                // it.
                transform.position += transform.up * -speed / 2;
                transform.localScale += Vector3.up * speed;
            }
        }
        else {
            StartTime -= Time.fixedDeltaTime; //if starttime positive -> decrease it until we start.
        }
    }

    void OnTriggerEnter(Collider other) {
        Debug.Log(other);
        // Hitting the player teleports it to resetPos but does not reverse the hammer; any other
        // collider sends it back up.
        if (other.CompareTag("Player")) {
            other.GetComponent<Player>().Reset(resetPos); //reset our player, using the reset function
            PlayAudioExtra(deathsquelch); 
            PlayAudioExtra(death_inbetween);
        }
        else {
            StartTime = timer; //some random object is being smushed -> no special effect
            goingUp = true;
        }
    }

    private void PlayAudioExtra(AudioClip _clip)
    { //same function as other scripts. accessible to play audio on empty gameobjects
        GameObject playerdeathSound = new GameObject("PlayerDiedSound"); //empty gameobject
        playerdeathSound.AddComponent<AudioSource>().clip = _clip; //add audiosource and assign clip
        if (!Mute.sfxmuted) { playerdeathSound.GetComponent<AudioSource>().Play(); } //only execute audio if sfx is not muted
        Destroy(playerdeathSound, _clip.length); //remove the sound object once its clip is over
    }
}
