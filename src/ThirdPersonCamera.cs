using UnityEngine;
/// <summary>
/// An orbit camera around the player that pulls in toward the player when geometry blocks the view.
/// </summary>
public class ThirdPersonCamera : MonoBehaviour
{
    public  Transform   player; //the transform the camera follows
    public  Vector3     pivotOffset = new Vector3(0.0f, 1.0f, 0.0f);    //setup our offsets.
    public  Vector3     camOffset   = new Vector3(0.0f, 0.7f, -3.0f);   //camera offset relative to the pivot

    public  float       smooth      = 10f, horizontalAimingSpeed = 400f, verticalAimingSpeed = 400f, //smoothing and rotation speeds
        maxVerticalAngle    = 100f, minVerticalAngle = -80f, mouseSensitivity = 0.3f; //angle limits and sensitivity

    float angleH    = 0;    //horizontal angle ->
    float angleV    = 0; //vertical angle
    Transform cam; //reference to camera

    Vector3 smoothPivotOffset, smoothCamOffset, targetPivotOffset, targetCamOffset; //current and target offsets used for smoothing
    float defaultFOV; //original fov->when we are unaiming

    void Awake() //awake before all other functions-> we need this function in order to set a couple of necessary values before everything kicks off and all errors occur
    {
        cam = transform; //find our camera transform, our main camera

        smoothPivotOffset = pivotOffset; // initial setup -> these values are later used for lerping
        smoothCamOffset = camOffset;
        defaultFOV = cam.GetComponent<Camera>().fieldOfView;
        cam.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.GetComponent<Camera>().fieldOfView, defaultFOV, Time.deltaTime); //set our original camera fov through our default fov
    }

    void LateUpdate() //use this later than all the other updates
    {

        angleH += Mathf.Clamp(Input.GetAxis("Camera X"), -1, 1) * horizontalAimingSpeed * Time.deltaTime; //use our horizontal axis and determine how much we should look sideways
        angleV += Mathf.Clamp(Input.GetAxis("Camera Y"), -1, 1) * verticalAimingSpeed * Time.deltaTime; //same for the vertical axis
        // Vertical angle is limited to the range -80 to 100 by default; the horizontal angle is
        // unbounded.
        angleV = Mathf.Clamp(angleV, minVerticalAngle, maxVerticalAngle);//clamp our vertical angle in order to not destroy our neck

        Quaternion camYRotation = Quaternion.Euler(-angleV, angleH, 0); //rotation for our camera
        // The pivot only turns horizontally so it stays level while the camera pitches.
        Quaternion aimRotation = Quaternion.Euler(0, angleH, 0); //horizontal-only rotation for the pivot
        cam.rotation = camYRotation; //apply our rotation

        
        targetPivotOffset = pivotOffset; //setup our targets for our own offsets in order to have smooother behaviour-> in the actual movement. (movement is sudden)
        targetCamOffset = camOffset;

        Vector3 noCollisionOffset = player.position + aimRotation * targetPivotOffset + camYRotation * camOffset; //the camera position if nothing were in the way
        // Only the z distance is shortened on a hit; the x and y offsets stay as set.
        targetCamOffset.z = ReverseViewingPosCheck(noCollisionOffset, player.position, camOffset.z);//pull the camera closer if a wall is in between

        // Lerp factor smooth*deltaTime, about 0.17 at 60 fps with smooth 10, eases each frame
        // toward the target.
        smoothPivotOffset = Vector3.Lerp(smoothPivotOffset, targetPivotOffset, smooth * Time.deltaTime); //you probably know this by now. lerping. same as update all the other offsets and angles
        smoothCamOffset = Vector3.Lerp(smoothCamOffset, targetCamOffset, smooth * Time.deltaTime);

        cam.position = player.position + aimRotation * smoothPivotOffset + camYRotation * smoothCamOffset; //update our smoothpivotoffset and our smoothcam through the output of our lerp function, and update the cam relative from the player position
    }
    /// <summary>
    /// Returns a negative z offset: the hit distance pulled 0.5 toward the player, or the unchanged
    /// offset when nothing is hit. Example: a wall 2 units away gives -1.5.
    /// </summary>
    float ReverseViewingPosCheck(Vector3 checkPos, Vector3 target, float normal) {//raycast that checks dependent on our target location
        RaycastHit wallhit; //hit container

        // Layer mask 9 selects layers 0 and 3. The ray reaches 0.5 past the normal camera distance
        // so near walls are caught too.
        if (Physics.Raycast(target, checkPos - target, out wallhit, Mathf.Abs(normal) + 0.5f, 9))//shoot a raycast with direction from target to check position. has really small distance, uses normal + 0.5f, layermask 9->layers 0 and 3
            if (wallhit.transform != transform && !wallhit.transform.GetComponent<Collider>().isTrigger && !wallhit.collider.CompareTag("Player"))//if reverse ray ends by hitting anything else than this script!!!!!!, we want to ignore the camera!->and we dont want to go through anything with our camera, so ignore triggers and ignore the player, due to the pivot-> ignores most of entire body
            {
                return -wallhit.distance + 0.5f; //we found a wall! check how far away it is and execute a different return than the norm;
            }
        return normal; //normal is normal.
    }
}
