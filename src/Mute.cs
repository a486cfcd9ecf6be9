/*
 * Copies the two inspector toggles every frame into the static flags that the audio scripts read
 * as Mute.musicmuted and Mute.sfxmuted.
 */
using UnityEngine;

public class Mute : MonoBehaviour {

    public bool MuteMusic;
    public bool MuteSoundeffects;

    public static bool musicmuted;
    public static bool sfxmuted;

    void Update () {

        if (MuteMusic)
        {
            musicmuted = true;
        }
        else {
            musicmuted = false;
        }

        if (MuteSoundeffects == true)
        {
            sfxmuted = true;
        }
        else {
            sfxmuted = false;
        }

    }
}
