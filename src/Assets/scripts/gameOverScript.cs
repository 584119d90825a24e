/*
 * Runs the game-over scene. It waits a number of frames before loading the high score scene, or
 * shows the name entry panel when the game set a new high score. Once a name is submitted, the
 * score is inserted into the ten-entry table and every entry is saved to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameOverScript : MonoBehaviour {

    private int counter;
	void Start () {
        panelEnterName = GameObject.Find("PanelEnterName");

        
	}
    private int counter2;
    private bool done;
    private GameObject panelEnterName;
    private string enteredName;
	
	void Update () {
        // Counts frames, not seconds: with no new high score the scene changes after 190 frames,
        // and it changes 75 frames after a name is submitted.
        counter++;
        if (done) counter2++;
        if ((done && counter2 >= 75) || ((counter >= 190 && !persistentValues.newHighScore) && done != true))
        {
            Application.LoadLevel("highScores");
            counter = 0;
            persistentValues.score = 0; // the next game starts from 0, high score or not
        }

        if (persistentValues.newHighScore && !done)
        {
            panelEnterName.SetActive(true);
        }
        else if (!persistentValues.newHighScore)
        {
            // DoneEnteringName clears newHighScore, so this branch also hides the panel after a
            // name is submitted.
            panelEnterName.SetActive(false);
        }
        
        
	
	}

    public void DoneEnteringName()
    {
        done = true;
        counter2 = 0;
        persistentValues.newHighScore = false;
        

        GameObject gO_InputText = GameObject.Find("InputFieldEnterName");
        InputField iF_InputText = gO_InputText.GetComponent<InputField>();
        enteredName = iF_InputText.text;
    
        
        // A zero top score is taken to mean an empty table, so only slot 0 is written and saved.
        if (persistentValues.highScore[0] == 0)
        {
            // no highscores yet
            persistentValues.highScore[0] = persistentValues.score;
            persistentValues.playerName[0] = enteredName;
            
            persistentValues.highLevel[0] = paddleScript.level;
            PlayerPrefs.SetString("playerName" + 0, persistentValues.playerName[0]);
            PlayerPrefs.SetInt("highScore" + 0, persistentValues.highScore[0]);
            PlayerPrefs.SetInt("highLevel" + 0, persistentValues.highLevel[0]);
        }
        else
        { // other high scores exist
            // Moves each entry from the insert position scoreCounter down by one and drops slot 9;
            // for example, scoreCounter 3 moves entries 3 through 8 into slots 4 through 9.
            for (int i = 9; i > paddleScript.scoreCounter; i--)
            {
                persistentValues.highScore[i] = persistentValues.highScore[i - 1];
                persistentValues.playerName[i] = persistentValues.playerName[i - 1];
                persistentValues.highLevel[i] = persistentValues.highLevel[i - 1];
            }

            persistentValues.highScore[paddleScript.scoreCounter] = persistentValues.score;
            persistentValues.playerName[paddleScript.scoreCounter] = enteredName;
            persistentValues.highLevel[paddleScript.scoreCounter] = paddleScript.level;
            for (int i = 0; i < 10; i++)
            {
                PlayerPrefs.SetString("playerName" + i, persistentValues.playerName[i]);
                PlayerPrefs.SetInt("highScore" + i, persistentValues.highScore[i]);
                PlayerPrefs.SetInt("highLevel" + i, persistentValues.highLevel[i]);
            }
        }
        persistentValues.score = 0;
    }

}
