using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives the player's rigidbody, ground checks, jump, audio and the held or thrown items;
/// PlayerController feeds it input every physics step.
/// </summary>
public class Player : MonoBehaviour
{
    private enum audiostates { jump, walk, land }; //different states for audio, i want to use these for different files

    public float   MaxSpeed         = 20f,              acceleration    = 4f;   //first the various statistics of our character
    public float   jumpPower        = 6f,               extraGrav       = 3f;
    public float   groundCheckDistance = 3f, switchCooldown = 2f; //groundcheck checks if we're on the ground
    
    Rigidbody myRig; //our rigidbody, this is what our physics are controlled by.
    bool wasGrounded, aiming; //again checking if we were grounded last update, and if our spooker is being aimed->alternative might be less elegant
    public bool grounded; //if we're grounded or not

    public GameObject item1, item2; //the items in our hands. the spooker and switch.
    GameObject throwing1, active1, active2; /* after we instatiate our throwable items these 
                                               variables are set to the instantiated object*/

    float actualCooldown; //the actual cooldown for using our second item, should be primitive due to some weird clash happening
    
    /* a bunch of audioclips, entire arrays for different sound effects
     * we base the audiostate off these arrays and switch when necessary
     */
    public AudioClip[]      thejump, walk, land, jumpgrunt, landgrunt; 
    AudioSource myAudio; //sounds emitted from the player itself
    Animator    myAnim; //our animator, used  to animate the player
    public float    jumpgruntvolume, landgruntvolume; //how loud jumpgrunt and landgrunt should be, float and set through the inspector
    RaycastHit hitInfo; //our raycast for checking the ground
    audiostates audiostate; //which state? ( in this context via an enum)

    void Start()
    {
        myRig = GetComponent<Rigidbody>(); //reference our rigidbody, this allows us to actually use it
        
        if (!Application.isEditor) { Cursor.visible = false; } //if we're not in editor, hide cursor visibility.

        myAudio = GetComponent<AudioSource>(); //reference our audiosource
        myAnim = GetComponent<Animator>(); //reference our animator
    }

    /// <summary>
    /// Grounding is sampled once per physics step, so the landing sound and trigger fire only on
    /// the step where grounded turns from false to true.
    /// </summary>
    void FixedUpdate()
    {
        // Keeps falling while idle; it only matters that it is at or below zero when
        // ActivateSwitch checks it.
        actualCooldown -= Time.fixedDeltaTime; //if our cooldown counter is lowering. 
        wasGrounded = grounded; //save our grounded state from the last fixedupdate->we don't want to play audio if we're already grounded
        grounded    = checkGrounded(); //raycast down and check if we're grounded
        myAnim.SetBool("Grounded", grounded); //applies bool check to the animator
        myAnim.SetBool("Aiming", aiming);

        if (grounded)
        {
            myRig.drag = 2.5f; //set our drag to action->due to many forces our drag is necessary so that our character doesnt slide of the edges forever
            if(!wasGrounded){ //if last fixedupdate we weren't grounded -> play landing sound with random landing sound
                myAudio.clip = land[Random.Range(0, land.Length)];
                audiostate = audiostates.land;
                myAudio.loop = false;
                PlayAudio();
                PlayAudioExtra(landgrunt, landgruntvolume);
                myAnim.SetTrigger("Land");
            }
        }
        else
        {
            // Extra downward force each airborne step, added on top of the rigidbody's normal
            // gravity.
            myRig.AddForce(Vector3.down * extraGrav);   //applies our addition gravity->this is done so on airtime you can turn around better instead of getting washed up in whatever direction you were looking towards
            myRig.drag = 0.1f; //if we aint grounded we need less drag otherwise it will have the same weird movement as our action drag
        }
    }

    /// <summary>
    /// heading is expected to be normalized or zero; its magnitude drives the animator and is
    /// multiplied by MaxSpeed in HandleSpeed.
    /// </summary>
    public void Movement(Vector3 heading, bool crouch, bool jump) //the main movement function. heading represents a vector3 magnitude for movement, crouch is a boolean that tells if we should crouch, jump is a boolean which tells if we should jump
    {
        myAnim.SetFloat("Moving", heading.magnitude); //set our moving bool based upon if our velocity is > 0->important for animations, update animator through state	
        if (heading != Vector3.zero) //if the vector3 heading is not 0->thus we allow movement
        {
            if (grounded && !myAudio.isPlaying)
            { //if we are grounded and our audio is not playing
                // Random.Range with ints excludes the upper bound, so any index in the array can
                // be picked; an empty walk array throws here.
                myAudio.clip = walk[Random.Range(0, walk.Length)]; //make sure our walk array constains some clips
                audiostate = audiostates.walk; //update the state
                PlayAudio(); //play audio
            }
            if (!aiming)
            {//if our user is not throwing/aiming we want to make sure our character does not look weird, set the rotation to the heading,
                transform.rotation = Quaternion.LookRotation(heading.normalized);
            }
        }
        else if (grounded && audiostate == audiostates.walk)
        {//if we are not moving, and we are grounded->stop our audio
            myAudio.Stop();
        }
        // Runs even with a zero heading, which clears horizontal velocity so the player stops dead
        // instead of sliding.
        HandleSpeed(heading); //move through called function
        if (jump && grounded && !aiming)
        { //if we want to jump, check if we are grounded and not aiming at the same time
            // A heading under 0.1 counts as standing still, and the coroutine then delays the
            // actual lift so the idle jump animation can play first.
            StartCoroutine("Jump", heading.magnitude < 0.1f); //start the coroutine jump, checking idle jump animation is executed before full jump occurs
        }
    }

    IEnumerator Jump(bool wait)
    {
        myAnim.SetTrigger("Jump"); //execute our jump animation first thing
        myAudio.clip = thejump[Random.Range(0, thejump.Length)]; //play random jump audio-> make sure the thejump array is not 0 or the game will crash
        audiostate = audiostates.jump; //set our state to jump all because of convenience with stopping and playing our audio.
        myAudio.loop = false;
        PlayAudio(); //play our fancy sound
        PlayAudioExtra(jumpgrunt, jumpgruntvolume); //play a random additional jumpgrunt sound, using an external function within this class

        if (wait)//check if we should wait a moment before jumping->gives the effect that jumping whilst idle is delayed
        {
            yield return new WaitForSeconds(0.4f);
        }
        // Clearing vertical velocity before adding jumpPower gives every jump the same height,
        // whether the player was falling or rising.
        myRig.velocity = Vector3.Scale(myRig.velocity, new Vector3(1, 0, 1)); //lose our y velocity, we want to have the same jumping power each time we press jump. if you were to fall and jump you would jump higher
        myRig.velocity += Vector3.up * jumpPower; //instantly apply our velocity upwards->no fancy physics
    }

    /// <summary>
    /// Only one held object exists at a time; any previous one is destroyed before the new one is
    /// spawned. An itemindex other than 0 or 1 spawns nothing.
    /// </summary>
    public void Aim(Vector3 heading, int itemindex)
    {
        aiming = true; //set the bool aiming to true
        if(throwing1 != null) { //we only want one spooker in our hands
            Destroy(throwing1); 
        }
        switch (itemindex){
                case 0:
                    throwing1 = (GameObject)Instantiate(item1, transform.position + transform.right, Quaternion.LookRotation(heading));
                    break;
                case 1:
                    throwing1 = (GameObject)Instantiate(item2, transform.position + transform.right/2 + transform.forward, Quaternion.LookRotation(heading));
                    break;
            }
    } //instantiate our object in our hands

	public void Hold(bool holding, Vector3 heading, int itemindex)
    {
        if (holding) //update our positions and rotations accordingly->simple
        {
            // Flattening the heading keeps the body upright while aiming up or down.
            transform.rotation = Quaternion.LookRotation(Vector3.Scale(heading, new Vector3(1, 0, 1)).normalized);
            // Item 0 sits at the right hand; item 1 sits in front along the aim direction,
            // slightly raised.
            throwing1.transform.position = itemindex == 0 ? transform.position + transform.right : transform.position + heading + transform.right/2 + transform.up;
            throwing1.transform.rotation = Quaternion.LookRotation(heading);
        }
        else if(aiming)
                { //if we are not aiming/trying to hold it, throw our spooker-> we only want that one to be held, not to because it also destroyes our third person camera if we destroy all thrown objects
                    GhostSwitch throwswitch = throwing1.GetComponent<GhostSwitch>();
                    if (throwswitch != null)
                    { //this is just in case if we are aiming my switch, i need this to solve a bug
                        throwswitch.LetGo();
                    }
                    Destroy(throwing1.gameObject);
                    aiming = false;
                    myAnim.SetTrigger("Cancel Throw");
                }
    }

    /// <summary>
    /// Only two thrown items are kept. The older one in active2 is removed, active1 moves to
    /// active2, and the new throw becomes active1.
    /// </summary>
    public void Throw(Vector3 heading)
    {
        if(active2 != null){active2.GetComponentInChildren<Unghoster>().Remove();} //if we have a thrown spooker, which is invisible we want to permanently ungost it
        if(active1 != null){active2 = active1;} //if we have an active one, we want to move it to the other variable (2)
        // If nothing is in hand, a spooker is spawned and positioned here so the throw below
        // always has an object.
        if(throwing1 == null){ //as a failsafe
            Aim(heading, 0);
            Hold(true, heading, 0);
        }

        throwing1.transform.rotation = Quaternion.LookRotation(heading); //apply our correct rotation to our new spooker
        throwing1.GetComponentInChildren<Unghoster>().Activate(); //spooker is now flying away->make it a ghost
        active1 = throwing1; //save in memmory
        throwing1 = null;//nothing in our hands now. this lets us pick up a new one
        aiming = false; //we're not aiming anymore
        myAnim.SetTrigger("Throwing");
    }

    public void ActivateSwitch(){ //function for our switch, fairly simple
        // Worked example: with switchCooldown 2, after a shot the next one is accepted only once
        // about 2 seconds of physics steps have passed.
        if (actualCooldown <= 0f) {
            throwing1.GetComponent<GhostSwitch>().Shoot(); //shoot the switch
            actualCooldown = switchCooldown; //set our actual cooldown
        }
    }

    /// <summary>
    /// Clears every held and thrown item, stops motion and moves the player, then clears the input
    /// state in PlayerController.
    /// </summary>
    public void Reset(Vector3 position)
    { //in case we get struck by all kind of gigantic hammers smash players, or fallen of the map we want to reset, using this function from our spooker, and reset our PlayerController through its own new function
        if (throwing1 != null)
        {
            Destroy(throwing1);
        }
        if(active1 != null){
            Destroy(active1);
        }
        if (active2 != null)
        {
            Destroy(active2);
        }
        aiming = false;
        myRig.velocity = Vector3.zero;
        transform.position = position;
        GetComponent<PlayerController>().Reset();
    }

    private void HandleSpeed(Vector3 heading) //uses the magnitude of the current movement and moves the player relative to that amount
    { 
        // Velocity is set directly, not via force, so movement responds immediately; vertical
        // speed is kept so gravity and jumps still apply.
        Vector3 velocity = heading.magnitude > 0.01 ? heading * MaxSpeed : Vector3.zero;
        myRig.velocity = velocity + Vector3.up * myRig.velocity.y;
    } 

    private void PlayAudio()
    {
        if (!Mute.sfxmuted)
        { //if we're not muted
            myAudio.Play(); //play the audio
        }
    }

    private void PlayAudioExtra(AudioClip[] _clips, float _volume)
    { 
        if (_clips.Length != 0)
        { // make sure an audio clip is atleast attached
            GameObject playerExtraSound = new GameObject("PlayerExtraSound");
            playerExtraSound.AddComponent<AudioSource>().clip = _clips[Random.Range(0, _clips.Length)]; //instantiate our audiosource with the clip in our array->assign the right audio
            playerExtraSound.GetComponent<AudioSource>().volume = _volume; //set our volume to our float given
            if (!Mute.sfxmuted) { playerExtraSound.GetComponent<AudioSource>().Play(); } //play our sound
            Destroy(playerExtraSound, playerExtraSound.GetComponent<AudioSource>().clip.length); //remove the sound object once its clip is over
        }
        else
        {
            Debug.Log("Please assign at least one sound for every category");
        }
    }
     
    /// <summary>
    /// Five rays (centre, front, back, right, left) let the player stay grounded on ledges where
    /// the centre ray alone would miss; the first hit short-circuits the rest.
    /// </summary>
    private bool checkGrounded()
    { //uses raycast hit on 5 different spots around our player
        return Physics.Raycast(transform.position, Vector3.down, out hitInfo, groundCheckDistance) || Physics.Raycast(transform.position + transform.forward, Vector3.down, out hitInfo, groundCheckDistance) ||
         Physics.Raycast(transform.position - transform.forward, Vector3.down, out hitInfo, groundCheckDistance) || Physics.Raycast(transform.position + transform.right, Vector3.down, out hitInfo, groundCheckDistance) ||
         Physics.Raycast(transform.position - transform.right, Vector3.down, out hitInfo, groundCheckDistance);
    }
}
