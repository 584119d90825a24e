using UnityEngine;

/// <summary>
/// Static state shared across scenes for the whole session.
/// </summary>
public class persistentValues : MonoBehaviour {
    public static int score = 0;
    public static int life = 3;
    public static int coinCount = 3;
    public static int levelToDisplay = 1;
    /// <summary>
    /// LoseLife takes the first slot the score beats, which assumes the table is ordered highest
    /// first.
    /// </summary>
    public static int[] highScore = new int[10];
    public static int[] highLevel = new int[10];
    public static string[] playerName = new string[10];
    public static bool[] levelUnlocked = new bool[51]; // make one more so that [0] is index 1. avoids confusion laters
    public static int speedModifier = 0; // 0 is normal, 1 is fast
    public static bool showLevel = true;
    public static bool newHighScore = false;    
    public static int numberOfBallLaunches = 0;

	void Start () {
	}
	
	void Update () {
        
	}
}
