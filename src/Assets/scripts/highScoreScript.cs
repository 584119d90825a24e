/*
 * Shows the saved high-score table from persistentValues as text on this object's children and
 * scrolls the parent ScrollRect automatically. Awake counts the slots with a positive score once,
 * and Update uses that count to decide whether to scroll and where the scroll wraps, then rewrites
 * every child's text each frame. The object named ButtonPlay skips Update and only serves the
 * scene-load and quit buttons. Children map to score slots by their order, so each child needs a
 * matching slot in highScore.
 */
using UnityEngine;
using UnityEngine.UI;

public class highScoreScript : MonoBehaviour {
    private Text text;
    private int numberOfHighScores;
    private float scrollMove = 2.5f;
    

	void Awake ()
    {
        NumberOfHighScores();
    }
	
	
	void Update ()
    {
        
        if (transform.name.Equals("ButtonPlay")) return;

        // Each frame lowers the position by 0.003, so going from 2.5 down to 1 takes 500 frames.
        // With fewer than seven scores, scrolling stops once scrollMove drops below 1, so the wrap
        // below is never reached.
        if (numberOfHighScores >= 7 || scrollMove >= 1)
        {
            GetComponentInParent<ScrollRect>().verticalNormalizedPosition = scrollMove;
            scrollMove = scrollMove - 0.003f;
        }
        // Fewer scores mean a shorter list, so the wrap point is higher: seven scores wrap at
        // -0.75, eight at -1, nine at -1.25, and any other count at -1.5.
        float scrollReset = -1.5f;
        
        if (numberOfHighScores == 7)
        {
            scrollReset = -0.75f;
        }
        else if (numberOfHighScores == 8)
        {
            scrollReset = -1f;
        }
        else if (numberOfHighScores == 9)
        {
            scrollReset = -1.25f;
        }
        if (scrollMove <= scrollReset)
        {
            scrollMove = 2.5f;
            
        }

        // A zero in slot 0 is taken to mean there are no scores, so only the first child gets the
        // placeholder text and the others are cleared.
        if (persistentValues.highScore[0] > 0)
        {
            int i = 0;
            
            foreach (Transform child in transform)
            {
                if (persistentValues.highScore[i] > 0)
                {
                    child.GetComponent<Text>().text = persistentValues.playerName[i] + "  Score: "
                                                        + persistentValues.highScore[i] + "  Level: "
                                                        + persistentValues.highLevel[i];
                }
                else
                {
                    child.GetComponent<Text>().text = string.Empty;
                }
                i++;
            }

        }
        else
        {
            int i = 0;
            
            foreach (Transform child in transform)
            {
                if (i == 0)
                {
                    child.GetComponent<Text>().text = "No High Scores Yet";
                }
                else
                {
                    child.GetComponent<Text>().text = string.Empty;
                }
                i++;
            }
        }
	}

    public void LoadPage1()
    {        
        Application.LoadLevel("loadLevel");
    }

    public void QuitGame()
    {        
        Application.Quit();
    }

    /// <summary>
    /// Adds one for each child whose matching slot holds a positive score. It runs once from Awake,
    /// so scores saved while the page is open do not change the count.
    /// </summary>
    void NumberOfHighScores()
    {
        int i = 0;

        foreach (Transform child in transform)
        {
            if (persistentValues.highScore[i] > 0) numberOfHighScores++;
            i++;

        }
    }
}
