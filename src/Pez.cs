/*
 * A projectile that flies straight along its forward axis at a fixed speed, setting its velocity
 * again each physics step. It removes itself on its first collision or once its dispenser is gone.
 * Hitting an Interactable object, or a child of one, passes that object to the dispenser's Switch
 * and plays a hit sound.
 */
using UnityEngine;

public class Pez : MonoBehaviour {

    //variables
    public float speed;
    private Rigidbody myRig;

    public GhostSwitch dispencer;

    /// <summary>
    /// Set by GhostSwitch when firing, to the object selected at that moment, or null if none is
    /// selected.
    /// </summary>
    [HideInInspector]
    public GameObject target1;


    public AudioClip[]  flying;
    public AudioClip[] audiohit;
    public AudioClip[] doublehit;
	
	//start moving
	void Start () {
        myRig = GetComponent<Rigidbody>();

        if (flying.Length != 0) {
            if (!Mute.sfxmuted) {
                GetComponent<AudioSource>().clip = flying[UnityEngine.Random.Range(0, flying.Length)];

                GetComponent<AudioSource>().Play();
            }
        }
        else Debug.Log("Assign a flying sound to the pez prefab");

    }
	
    //Move One direction until it dies
	void FixedUpdate () {
        myRig.velocity = transform.forward * speed;

        if (dispencer == null)
        {
            Destroy(gameObject);
        }
	}

    //Kill itself and tell its dispencer that the switch needs to happen.
    void OnCollisionEnter(Collision col)
    {
        bool hit = false;

        Collider collider = col.collider;
        Debug.Log("pez hit:  " + collider.gameObject);
        // Either the collider's own object or its direct parent must carry the Interactable tag;
        // the tagged object is what Switch receives.
        if (collider.CompareTag("Interactable"))
        {
            dispencer.Switch(collider.gameObject);
            hit = true;
        }
        else if (collider.transform.parent != null && collider.transform.parent.CompareTag("Interactable"))
        {
            dispencer.Switch(collider.transform.parent.gameObject);
            hit = true;
        }

        if (hit)
        {
            // doublehit plays when the struck object is the selection recorded at firing; with no
            // selection, or with a different object, audiohit plays.
            if(target1 == null)
            {
                PlayAudioExtra(audiohit);
            }else if(collider.gameObject == target1){
                PlayAudioExtra(doublehit);
            }else{
                PlayAudioExtra(audiohit);
            }
        }

        Destroy(gameObject);
    }

    //plays higest priority hit sound, if one can be played from the current clips
    private void PlayAudioExtra(AudioClip[] _clips)
    {
        if (_clips.Length != 0)
        {
            // The sound gets its own object at the hit point with full 3D blend, so it keeps
            // playing after this projectile is destroyed.
            GameObject audioobject = new GameObject("pezSound");
            audioobject.transform.position = transform.position;
            audioobject.AddComponent<AudioSource>().clip = _clips[UnityEngine.Random.Range(0, _clips.Length)];
            audioobject.GetComponent<AudioSource>().spatialBlend = 1f;
            if (!Mute.sfxmuted)
                audioobject.GetComponent<AudioSource>().Play();
            Destroy(audioobject, audioobject.GetComponent<AudioSource>().clip.length);
        }
        else
        {
            Debug.Log("Please assign an audio clip to the pez");
        }
    }
}
