using UnityEngine;

/// <summary>
/// Play picks one random clip. Update sets doneplaying once that clip has started and then stopped.
/// doneplaying is never reset.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioDoorCreak : MonoBehaviour
{

    public AudioClip[] possiblesounds;
    public bool doneplaying;
    private bool startedplaying;

    public void Play()
    {

        //pick a random sound from the list and play it.
        if (possiblesounds.Length > 0)
        {
            this.GetComponent<AudioSource>().clip = possiblesounds[UnityEngine.Random.Range(0, possiblesounds.Length)];
            if (!Mute.sfxmuted)
            {
                this.GetComponent<AudioSource>().Play();
                startedplaying = true;
            }
            else
            {
                // Muted, no clip plays, so doneplaying is set at once for anything waiting on it.
                doneplaying = true;
            }
        }
        else
        {
            // With no clips assigned, doneplaying is set at once so anything waiting on it can
            // continue.
            Debug.Log("A sound was triggered but it has not been assigned to this script");
            doneplaying = true;
        }
    }

    void Update()
    {
        // This only becomes true after playback has actually started, so it is not set before the
        // clip begins.
        if (startedplaying && !GetComponent<AudioSource>().isPlaying)
        {
            doneplaying = true;
        }
    }

}
