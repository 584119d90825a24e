/*
 * Plays the victory clip when the scene starts, resets the saved speed modifier and level unlocks,
 * then loads the level select scene once the clip has finished.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class allLevelsCompleteScript : MonoBehaviour {
    public Font font;
    public GUIStyle customStyle;
    public AudioClip vSong;



	void Start () {
        
        startTime = Time.time;
        GetComponent<AudioSource>().PlayOneShot(vSong);
        persistentValues.speedModifier = 1;
        PlayerPrefs.SetInt("speedModifier", persistentValues.speedModifier);
        
        // Starts at 1, so the saved unlock entry for index 0 keeps its previous value.
        for (int i = 1; i < persistentValues.levelUnlocked.Length; i++)
        {
            PlayerPrefs.SetInt("levelUnlocked" + i, 0);
        }
        
	}

    public float startTime;

    void Update () {
        if (Time.time - startTime > vSong.length)
        {
            Application.LoadLevel("loadLevel");
        }
	}
}
