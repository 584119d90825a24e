using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This goes on a levelpanel. There are two levelpanels. Level is the page 1. Level Page 2 is the 2nd part.
/// The function LoadPage1 and LoadPage2 etc are for the buttons to allow user to switch Pages etc.
/// </summary>


public class loadLevelPanelScript : MonoBehaviour {
    public Sprite newSprite;
    private Button[] buttons;
    private Transform parentHandle;
    
	void Start ()
    {
        buttons = GetComponentsInChildren<Button>();
        parentHandle = GetComponent<Transform>();
    }
	
	
	void Update ()
    {
        int i = 0;
        if (parentHandle.parent.name.Equals("CanvasPage1"))
        {
            i = 0;
        }
        else
        {
            i = 25;
        }

        if (parentHandle.parent.name.Equals("PanelControlButtons"))
        {
            return;
        }
        else
        {
            
            foreach (Button child in buttons)
            {
                if (persistentValues.levelUnlocked[i])
                {
                    i++;
                    child.GetComponentInChildren<Text>().text = i.ToString();
                    child.image.sprite = newSprite;
                }
            }
        }
        
	}

    /// <summary>
    /// Page 1 of the levels
    /// </summary>
    /// 
    public void LoadPage1()
    {
        
        Application.LoadLevel("loadLevel");
    }

    /// <summary>
    /// Page 2 of the levels
    /// </summary>
    /// 
    public void LoadPage2()
    {
        
        Application.LoadLevel("loadLevelPage2");
    }

    /// <summary>
    /// Load the high sceores page
    /// </summary>
    /// 
    public void LoadHighScores()
    {
       
        Application.LoadLevel("highScores");
    }

    /// <summary>
    /// Quit the game
    /// </summary>
    /// 
    public void QuitGame()
    {
        
        Application.Quit();
    }
}
