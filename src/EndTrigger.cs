/*
 * Ends a level when the player enters the trigger or nextlevel is set. It plays the door creak,
 * waits until that reports done, then loads the next scene in the background behind the loading
 * canvas. The menu methods load fixed scene indices through the same coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EndTrigger : MonoBehaviour {
    public bool nextlevel;
    private Canvas loadscreen;
    private AsyncOperation loadlevel;
    private bool loading;
    private bool loaded;
    void Start()
    {
        loadscreen = GameObject.Find("Loadscreen").GetComponent<Canvas>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            StartCoroutine("EndGame");
        }
    }

    void LateUpdate() {
        if (nextlevel == true)
        {   
            StartCoroutine("EndGame");
            // Cleared right away, so setting the flag once starts only one EndGame.
            nextlevel = false;
        }

        if (loading)
        {
            loadscreen.GetComponentInChildren<Text>().text = "Loading \n" + (loadlevel.progress * 100).ToString() + "%";

            // SwitchLevel holds back scene activation, and an async load held this way stops at
            // 0.9. Reaching 0.9 therefore means the scene is ready, and the text then reads 90%.
            if (loadlevel.progress >= 0.9f)
            {
                loadlevel.allowSceneActivation = true;
            }
        }
    }

    IEnumerator EndGame()
    {
        GetComponent<AudioDoorCreak>().Play();
        while (GetComponent<AudioDoorCreak>().doneplaying == false)
        {
            Debug.Log(!GetComponent<AudioDoorCreak>().doneplaying);
            yield return 0;
        }
        StartCoroutine("SwitchLevel", -1);
    }

    IEnumerator SwitchLevel(int levelID)
    {
        loading = true;
        loadscreen.enabled = true;
        // -1 means the scene after the current one, so from index 2 it loads index 3.
        if (levelID == -1)
        {
            levelID = Application.loadedLevel + 1;
        }
        if (levelID == 0 || levelID == 6)
        {
            Cursor.visible = true;
        }
        loadlevel = Application.LoadLevelAsync(levelID);
        loadlevel.allowSceneActivation = false;
        yield return loadlevel;
    }

    public void Nextlevel()
    {
        StartCoroutine("SwitchLevel", -1);
    }

    public void Quit()
    {
        Application.Quit();
    }
    public void Replay()
    {
        StartCoroutine("SwitchLevel", 1);
    }
    public void ReturnToMenu()
    {
        StartCoroutine("SwitchLevel", 0);
    }
    public void Credits()
    {
        StartCoroutine("SwitchLevel", 7);
    }
}
