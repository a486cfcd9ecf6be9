using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads input in Update and applies it in FixedUpdate, so button presses are latched in flags
/// until a physics step consumes them.
/// </summary>
[RequireComponent(typeof (Player))]
public class PlayerController : MonoBehaviour
{
    float v, h; //axes for moving our player
    public bool controllable = true; //a boolean that tells if our player can move, without it would be anarchy in some cases, like menu's and such

    Player m_Character; //our player class
    Transform m_Cam; //our main camera
    Vector3 m_CamForward; //our relative forward axis using camera values
    Vector3 m_Move; //our directional movement, combination out of cameraforward and horizontal axis
    bool m_Jump, crouch, m_Throw, m_Cancel, m_Holding; //booleans for all inputs->whether we're actually holding or pressing the inputs -> this orders actions
    int item; //the amount of items we have -> we can also switch through items using this integer

    Image itemImage, crosshair; //the image of our UI item->the spooker currently looks different from the switch, therefore we need to change the image. crosshair is turned off whenever we have the spooker in our hands
    Animator myAnim; //our animator class

    public Sprite[] ItemSprites; //an array of, sprites. just two. for the spooker and switch
    public float vertThrowoffset; //extra upward offset applied to the throw direction

    void Start()
    {
        myAnim = GetComponent<Animator>(); //get our animator from our class
        itemImage = GameObject.Find("Item Image").GetComponent<Image>();//reference our item in our UI
        crosshair = GameObject.Find("Crosshair").GetComponent<Image>();
        itemImage.sprite = ItemSprites[item];
        if (Camera.main != null){
            m_Cam = Camera.main.transform; //if our main camera is not empty, reference it
        }else{//in case it is empty we want to return a warning to unity
            Debug.LogWarning(
                "Warning: no main camera found. Player needs a Camera tagged \"MainCamera\", for camera-relative controls.");
        }
        m_Character = GetComponent<Player>(); //get our player class
    }

    private void Update()
    {
        if (controllable)//only if we are able to control our character
        {
            // Latching jump keeps a press that happened between physics steps; FixedUpdate clears
            // it after use.
            if (!m_Jump) //if our jump key is not already pressed, save it
            {
                m_Jump = Input.GetButtonDown("Jump");
            }
            if (Input.GetAxis("Item Select") != 0){ //save our item switching axis, which is simply negative or position. Using mod of 2 is thus a safe move (below aswell)
                // The absolute axis value is added and wrapped by 2, so scrolling either way
                // toggles between items 0 and 1.
                ItemSwitch((item + (int)Mathf.Abs(Input.GetAxis("Item Select"))) % 2);
            }
            // After a cancel, throw input is ignored until the throw button is released, so
            // holding it does not start a new aim right away.
            if (!m_Cancel) //if we are not already pressing cancel
            {
                m_Throw = Input.GetButton("Throw"); //save our throw button down state
            }
            if (m_Cancel)//if we are pressing cancel
            {
                m_Cancel = Input.GetButton("Throw"); //keep getting our pressing state
            }
            if (Input.GetButtonDown("CancelThrow"))//if we actually want to cancel instantly, no longer wait on the for our throw key to get released
            {
                m_Cancel = true;
                m_Throw = false; //update our booleans
                m_Holding = false;
                // Hold with false destroys the object in hand if one was being aimed.
                m_Character.Hold(m_Holding, m_Cam.forward.normalized, item); //update our object in our hands itself, remove it as we want to cancel it
            }
        }

        if (Input.GetButtonDown("Menu"))//pause mechanics
        {
            // The pause toggle is read even when controls are disabled, otherwise the menu could
            // never be closed by key.
            if (menu)
            {
                ReturnGame(); //return to game function, green lights for clicking on resume
            }
            else
            {
                controllable = false; //disable controls
                GameObject.Find("UI").GetComponent<Canvas>().enabled = false; //disable our own UI
                GameObject.Find("Menu").GetComponent<Canvas>().enabled = true;//enable our Pause menu, its the same image as when we started the game
                Cursor.visible = true; //enable our cursor in game
                // A time scale of zero also stops FixedUpdate, so no movement or physics runs
                // while paused.
                Time.timeScale = 0f; //freeze the game->animations, SFX, Physics
                menu = true;//update our menu boolean
            }
        }

        if (Input.GetKeyDown(KeyCode.Semicolon))//debug key to go to the next level
        {
            GameObject.Find("End").GetComponent<EndTrigger>().nextlevel = true; //jump to next level
        }
    }

    bool menu = false; //saved our bool, whether the pause menu is open
    private void FixedUpdate()
    {
        if (!controllable)
        {//if we are unable to control, do not execute remaining update code
            return;
        }
        if (item == 0)//select what to do when we have the spooker in our hands
        {
            // While the spooker is held the player stands still; Movement is not called, so the
            // last velocity set by HandleSpeed stays.
            if (!m_Holding)//only update our movement when our character is not holding anything, prevents weird unstopable locomotion
            {
                HandleMovement();//execute our movement function
            }
            HandleItem0();//our function for holding our spooker in hands
            HandleThrow();
        }
        else if (item == 1)//if we have other items in our hands-> just the switch here-=> it disables movement whenever aiming
        {
            // Item 1 never calls HandleMovement, so the player does not walk while the switch is
            // selected.
            HandleItem1();//execute our function for holding the item-> we dont want to stop movement as we want to move whilst holding our switch->thus different controls
            HandleSwitch();
        }

        m_Jump = false; //false all our different bools after they have been used once
    }

    private void HandleMovement()
    {
        v = Input.GetAxis("Vertical"); //get our input axis for our movement
        h = Input.GetAxis("Horizontal");
        crouch = Input.GetButton("Crouch");

        if (m_Cam != null)
        {
            m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized; //cut our y value from our cam forward, as it also uses y axis which would really mess up our movement if we'd be jumping and crouching whilst pressing our axes
            m_Move = v * m_CamForward + h * m_Cam.right; //update our movement and direction with our heading, our cam forward, horizontal axis and camera right
        }

        m_Character.Movement(m_Move.normalized, crouch, m_Jump); //execute our movement through our player controller->throw the direction vector normalized through our movement function. thus sending it throug our character,
        
    }

    private void HandleItem0()//our function for holding the spooker
    {
        // Aiming starts only when grounded; Hold then runs every step while holding stays true.
        if (m_Throw && !m_Holding && m_Character.grounded) { //make sure we're on ground before we throw
            m_Character.Aim(m_Cam.forward.normalized, item); //sets the actual aiming mode
            m_Holding = true; //update our holding mode as we do not want to run this one time only, but our holding mode as long as we are pressing the "throw" key
        }

        m_Character.Hold(m_Holding, m_Cam.forward.normalized, 0); //execute our holding
    }

    private void HandleItem1()//similar as HandleItem0, but slightly different
    {
        if(!m_Holding){
            m_Character.Aim(m_Cam.forward.normalized, item);
            m_Holding = true;
        }
        
        m_Character.Hold(m_Holding, m_Cam.forward.normalized, 1);//we want to aim/hold our item

    }

    private void HandleThrow()
    {
        if(!m_Throw && m_Holding){
            // The throw waits until the current animator state's normalizedTime passes its length
            // plus one, so the release lines up with the aiming animation.
            if(myAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= myAnim.GetCurrentAnimatorStateInfo(0).length + 1f ){ //save the current normalized time for our current animation, use that to make sure we do not throw our object in idle position ->its meant for blending animations together
            	// vertThrowoffset tilts the throw upward before normalizing; with 0 the throw
            	// follows the camera forward exactly.
            	m_Character.Throw ((m_Cam.forward + Vector3.up * vertThrowoffset).normalized); //throw our object towards our camera forward
                m_Holding = false; //stop holding our object, allow us to pick of a new one
            }
        }
    }

    public void ItemSwitch(int newitem) { //function to change the items-> it currently does this with the mouse wheel
        if (newitem != item) { //only execute code when something changed
            item = newitem; //update our item
            // The old item is released before the index changes its UI and camera, so nothing
            // stays in hand across a switch.
            m_Character.Hold(false, Vector3.zero , item); //unhold the old item, change the arguments from hold 
            itemImage.sprite = ItemSprites[item]; //update the image due to the physical change
            crosshair.enabled = newitem == 1;//enable only if we have the switch, otherwise disable
            m_Holding = false; //we are not holding our items anymore
            foreach (SkinnedMeshRenderer mesh in GetComponentsInChildren<SkinnedMeshRenderer>()) //disable our player if we have the switch, keep it if we have the spooker
            { //redunadant yes, yet more readable/debuggable than a couple of lines saving array size pennies
                mesh.enabled = item == 0;
            }
            // The switch uses a close, almost first-person offset and hides the player meshes; the
            // spooker uses an over-the-shoulder offset.
            Camera.main.GetComponent<ThirdPersonCamera>().camOffset = item == 0 ? new Vector3(0, 0.7f, -3) : new Vector3(0, 0.5f, -0); //just updates our camera distance and location in relation to our player->spooker is in front of me, switch is just my UI, my wings, my clothes, or whatever. (nb: better to not use camera.main, but reference it to the floating point for efficiency rather than constantly checking main)
        }
    }

    private void HandleSwitch()
    {
        if (m_Throw)
        { //our fire item, as the handle is combined with our spooker code
            m_Character.ActivateSwitch(); //activate the switch when fire is happening
            // Setting cancel makes Update ignore throw until the button is released, so one click
            // fires once.
            m_Cancel = true; //avoid multiple uses with one click
            m_Throw = false;
        }
    }

    public void Quit()
    {//powerful. quitting the game!
        Application.Quit(); //we can exit broooo!!
    }

    public void ReturnGame()
    {
        Debug.Log("pressed resume");
        controllable = true; //allow controls
        GameObject.Find("UI").GetComponent<Canvas>().enabled = true; //enable our UI
        GameObject.Find("Menu").GetComponent<Canvas>().enabled = false;//disable our menu
        Time.timeScale = 1f;//unfreeze time, enable movement, lame
        menu = false;
        if (!Application.isEditor) { Cursor.visible = false; }//hide cursor, not necessary if we are in fact already in editor
    }

    /// <summary>
    /// Resets to item 0 and its sprite, but leaves crosshair, meshes and camera offset as they
    /// were.
    /// </summary>
    public void Reset()
    { //function for if we dead/respawned
        m_Throw = false; //false all our bools as we dont want any fancy
        m_Holding = false;
        m_Cancel = false;
        m_Jump = false;
        item = 0;
        itemImage.sprite = ItemSprites[item];
    }
}
