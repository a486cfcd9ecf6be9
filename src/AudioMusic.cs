/*
 * Keeps one music player alive across scene loads and plays its clips back to back: a random clip
 * first, then the following ones in list order, wrapping at the end. Every frame it also sets the
 * volume to zero or to the volume read in Start, following the shared music mute flag.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioMusic : MonoBehaviour {
    private float startvolume;
    public AudioClip[] possiblesounds;

    private int currentlyplaying;

    void Awake() {
        AudioMusic[] scriptList = FindObjectsOfType(typeof(AudioMusic)) as AudioMusic[];
        // destroyCount makes sure one instance survives: a non-playing instance is destroyed only
        // while more than one is left. For example, a playing player carried over from the last
        // scene and a new silent copy give a count of 2, so only the copy is destroyed.
        int destroyCount = scriptList.Length;
        foreach (AudioMusic script in scriptList)
            if (!script.gameObject.GetComponent<AudioSource>().isPlaying && destroyCount > 1)
            {
                destroyCount--;
                Destroy(script.gameObject);
            }
        DontDestroyOnLoad(this.gameObject);
    }

    void Start () {
        //sound als die nog niet aan is laten spelen
        if (!GetComponent<AudioSource>().isPlaying)
        {
            Play();
        }
        startvolume = GetComponent<AudioSource>().volume;
	}
    public void Play()
    {

        //pick a random sounds and play them één voor één na het beeindigen van de muziek
        if (possiblesounds.Length > 0)
        {
            currentlyplaying = UnityEngine.Random.Range(0, possiblesounds.Length);
            this.GetComponent<AudioSource>().clip = possiblesounds[currentlyplaying];
            this.GetComponent<AudioSource>().Play();
        }
        else
        {
            Debug.Log("A sound was triggered but there are no sounds assigned to this script");
        }
    }
    void Update()
    {
        if (!GetComponent<AudioSource>().isPlaying && possiblesounds.Length > 0)
        {
            // Wraps the index. With three clips, index 2 steps to 3, which is past the end, so it
            // returns to 0.
            currentlyplaying++;
            if(currentlyplaying > possiblesounds.Length - 1){
                currentlyplaying = 0;
            }
            this.GetComponent<AudioSource>().clip = possiblesounds[currentlyplaying];
            this.GetComponent<AudioSource>().Play();
            Debug.Log("musicswitch");
        }
        if (Mute.musicmuted)
        {
            GetComponent<AudioSource>().volume = 0;
        }
        else {
            GetComponent<AudioSource>().volume = startvolume;
        }
    }
}
