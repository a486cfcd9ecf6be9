/*
 * Drives the switching tool. Shoot fires a Pez toward the point under the camera's centre and
 * opens the tool's animation, which FixedUpdate closes again one second after the last shot. A Pez
 * hit calls Switch, which first selects a target and tints its particles. A second hit on a
 * different target swaps the two objects' ObjectMovement behaviours and clears the selection.
 * LetGo drops the visible selection and removes every Pez still in flight.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GhostSwitch : MonoBehaviour {
    public Color SelectedColor = Color.red;

    //Setup variables Switch method
    GameObject _target1;
    GameObject _target2;
    Type type1;
    Type type2;
    ObjectMovement newScript1;
    ObjectMovement newScript2;
    ObjectMovement script1;
    ObjectMovement script2;
    Color normalColor;

    //Setup variables animations
    Animation myAnim;
    public GameObject pez;
    float timer;
    bool open;

    //Audio
    public AudioClip[] shootaudio;
    public AudioClip[] switched;
    public float shootaudiovolume;

    //Objects shot
    List<Pez> shot = new List<Pez>();

    //Animationsetup
    void Start()
    {
        myAnim = GetComponent<Animation>();
    }

    void FixedUpdate()
    {
        //timer for animaitons
        timer -= Time.fixedDeltaTime;

        // timer keeps falling while the tool is closed; the reverse animation plays once, only
        // when the timer reaches zero while open is set.
        if (timer <= 0 && open)
        {
            myAnim["Take 001"].speed = -1.5f;
            myAnim["Take 001"].time = myAnim["Take 001"].length;
            myAnim.Play("Take 001");
            open = false;
        }
    }

    //switches 2 targets
    public void Switch(GameObject hit)
    {
        //Check if a target is emty
        if (_target1 != null)
        {
            _target2 = hit;

            //Find both targets' scripts
            if (_target1 == _target2)
            {
                // Hitting the selected object again cancels the selection.
                _target1.GetComponent<ParticleSystem>().startColor = normalColor;
                _target2.GetComponent<ParticleSystem>().startColor = normalColor;
                _target1 = null;
                _target2 = null;
                return;
            }

            script1 = _target1.GetComponent<ObjectMovement>();
            script2 = _target2.GetComponent<ObjectMovement>();

            // GetType gives the concrete subclass, such as GrowMovement, so AddComponent below
            // creates that behaviour on the other object.
            type1 = script1.GetType();
            type2 = script2.GetType();

            //Add the scripts to eachothers targets.
            _target1.AddComponent(type2);
            _target2.AddComponent(type1);

            //find the new scripts
            foreach (ObjectMovement c in _target1.GetComponents<ObjectMovement>())
            {
                // The object now carries its old script and the added one; the added one is
                // whichever differs from the old reference.
                if (c != script1)
                {
                    newScript1 = c;
                }
            }
            foreach (ObjectMovement c in _target2.GetComponents<ObjectMovement>())
            {
                if (c != script2)
                {
                    newScript2 = c;
                }
            }

            //Start changing the scripts to be like the other targetscripts.
            newScript1.ReadyToSwitch(script2);
            newScript2.ReadyToSwitch(script1);

            //Delete old scripts
            Destroy(_target2.GetComponent(type2));
            // The old scripts are destroyed only after both new ones have copied from them in
            // ReadyToSwitch. Destroy itself takes effect at the end of the frame.
            Destroy(_target1.GetComponent(type1));

            //Reset colors and variables
            _target1.GetComponent<ParticleSystem>().startColor = normalColor;
            // The second target also takes the colour saved from the first one.
            _target2.GetComponent<ParticleSystem>().startColor = normalColor;
            PlayAudioExtra(switched, 1);
            _target1 = null;
            _target2 = null;
        }
        else
        {
            _target1 = hit;
            normalColor = _target1.GetComponent<ParticleSystem>().startColor;
            _target1.GetComponent<ParticleSystem>().startColor = SelectedColor;
        }
    }

    public void LetGo()
    {
        if (_target1 != null)
        {
            _target1.GetComponent<ParticleSystem>().startColor = normalColor;
        }
        // shot is never emptied; entries already destroyed compare equal to null in Unity and are
        // skipped.
        foreach (Pez p in shot)
        {
            if (p != null)
            {
                Destroy(p.gameObject);
            }
        }
    }

    //Returns the point at which the camera is pointing
    public Vector3 Target()
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit))
        {
            return hit.point;
        }
        else
        {
            return transform.position;
        }
    }

    //Spawn a Pez
    public void Shoot()
    {
        // Only a closed tool restarts the opening animation; while it is open, a shot just renews
        // the one-second timer.
        if (!open)
        {
            myAnim["Take 001"].speed = 1;
            myAnim.Play("Take 001");
        }
        open = true;
        // The projectile starts a third of a unit along the tool's up axis and faces from there
        // toward the aimed point. It is given this dispenser and the current selection.
        GameObject projectile = Instantiate(pez, transform.position + transform.up / 3, Quaternion.LookRotation(Target() - (transform.position + transform.up / 3))) as GameObject;
        Pez script = projectile.GetComponent<Pez>();
        script.dispencer = this;
        script.target1 = _target1;
        PlayAudioExtra(shootaudio, shootaudiovolume);
        shot.Add(script);
        timer = 1f;
    }

    //Audio control
     private void PlayAudioExtra(AudioClip[] _clips, float _volume)
    {
        if (_clips.Length != 0)
        {
            GameObject audioobject = new GameObject("GhostSwitchSound");

            audioobject.AddComponent<AudioSource>().clip = _clips[UnityEngine.Random.Range(0, _clips.Length)];
            audioobject.GetComponent<AudioSource>().volume = _volume;
            if (!Mute.sfxmuted)
                audioobject.GetComponent<AudioSource>().Play();
            // The temporary object is removed after the clip's length, whether or not the clip
            // played.
            Destroy(audioobject, audioobject.GetComponent<AudioSource>().clip.length);

        }
        else {
            Debug.Log("Please assign an audio clip to the pez");
        }
    }
}
