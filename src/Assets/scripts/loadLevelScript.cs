/*
 * Copies saved progress from PlayerPrefs into persistentValues when the scene starts, writes the
 * unlock flags back when the application quits, and starts a level when a level button is pressed.
 * LoadLevel works out which level to load from the name of the object it sits on.
 */
using UnityEngine;
using UnityEngine.UI;


public class loadLevelScript : MonoBehaviour {
    
	void Start ()
    {        
        
        // Only slots from 1 upward are read from storage; a key that was never saved reads as 0,
        // so that level stays locked.
        persistentValues.levelUnlocked[0] = true; // first level always unlocked
        for (int i = 1; i < persistentValues.levelUnlocked.Length; i++)
        {
            bool flag = false;
            if (PlayerPrefs.GetInt("levelUnlocked" + i) == 1) flag = true;
            persistentValues.levelUnlocked[i] = flag;
        }

        // Ten entries, matching the size of the highScore, highLevel and playerName arrays.
        for (int i = 0; i < 10; i++)
        {
            persistentValues.highScore[i] = PlayerPrefs.GetInt("highScore" + i);
            persistentValues.highLevel[i] = PlayerPrefs.GetInt("highLevel" + i);
            persistentValues.playerName[i] = PlayerPrefs.GetString("playerName" + i);
        }
        persistentValues.speedModifier = PlayerPrefs.GetInt("speedModifier");
        // A negative stored value becomes 0 (normal speed); 0 and values of 1 or more are kept as
        // they are.
        if (persistentValues.speedModifier < 1) persistentValues.speedModifier = 0;
        

	}
	
    
	void Update ()
    {

        
        
	}
    void OnApplicationQuit()
    {
        // store all unlocked levels on disk
        for (int i = 0; i < persistentValues.levelUnlocked.Length; i++)
        {
            int unlocked = 0;
            if (persistentValues.levelUnlocked[i] == true) unlocked = 1;
            PlayerPrefs.SetInt("levelUnlocked" + i, unlocked);
        }
    }
    public void LoadLevel ()
    {
        Transform gO_Transform = GetComponentInParent<Transform>();
        string buttonPrefix = "ButtonLevel";
        int levelIndex = 0;
        
        // Names ButtonLevel1 to ButtonLevel50 map to indexes 0 to 49, so ButtonLevel12 gives index
        // 11 and loads Level 12. A name that matches nothing leaves index 0 and loads Level 1,
        // which is always unlocked.
        for (int i = 0; i < 50; i++)
        {
            if (((buttonPrefix + (i + 1).ToString()).Equals(gO_Transform.name)))
            {
                levelIndex = i;
                break;
            }
        }

        // A locked level does nothing. The paddle's static level is set before the scene loads so
        // that it matches the new scene.
        if (persistentValues.levelUnlocked[levelIndex])
        {
            paddleScript.LevelToLoad(levelIndex + 1);
            Application.LoadLevel("Level " + (levelIndex + 1).ToString());
        }

        
    }
}
