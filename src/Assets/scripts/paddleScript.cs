/*
 * Moves the paddle by keyboard axis or touch and clamps it, holds a new ball above it until
 * launch, steers balls by where they strike, and runs the sticky, expand and extra-ball power-ups.
 * Game flow is also driven here: losing all balls costs a life, the last life ends in a high-score
 * check and the gameOver scene, and a level with no bricks left loads the next one after one
 * second. The power-up flags, level and extraBallCount are static, so other scripts such as the
 * death field read and change them, and their values outlive scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class paddleScript : MonoBehaviour {
    public float paddleSpeed;
    public float fastPaddleSpeed;

    public float ballSpeed;
    public float fastBallSpeed;
    
    public GameObject ballPreFab;
    GameObject attachBall;

    GameObject attachExtraBall1;
    GameObject attachExtraBall2;

    public GUIStyle popupTextStyle;
    public GUIStyle buttonStyle;
    /// <summary>
    /// Set by CheckForBricks once no bricks remain and cleared by nextLevelwithAd; while it is
    /// true, a missing ball costs no life.
    /// </summary>
    public static bool showLevelComplete;
    /// <summary>
    /// Only ever rises to 1, so nextLevelwithAd starts just once for each paddle instance.
    /// </summary>
    private int showLevelCompleteCounter;

    public GUISkin scoreboardSkin;
    public GUISkin levelSkin;


    private int scoreToDisplay;
    private int highScoreToDisplay;

    public static int scoreCounter;

    /// <summary>
    /// Default x range for the paddle. EnableExpand narrows it by about six units on each side, and
    /// both DisablePowerups and the end of expand restore these values.
    /// </summary>
    private float leftLimit = -62.2f;
    private float rightLimit = 21.28f;
    


    // audio
    public AudioClip impact;
    public AudioClip expandAudio;
    public AudioClip loseLifeAudio;
    
    /// <summary>
    /// Counts touch-began events while a ball is attached. It carries over between frames, so every
    /// second tap launches the ball.
    /// </summary>
    private int lTouchCount;

    // powerup info
    public static int extraBallCount;

    public static bool enableSticky;
    private int enableStickyCounter;

    public static bool enableExpand;
    private float startTime;
    private float originalWidth;

    /// <summary>
    /// Makes the end-of-expand sound and the limit reset happen only once, at the moment shrinking
    /// begins.
    /// </summary>
    private bool playOnce;
    private int waitCounter;

    /// <summary>
    /// Stays false for the first 2 seconds after Start; see FlagtoCheckForBricks.
    /// </summary>
    private bool flagtoCheckForBricks;



    public Rect nameRect = new Rect(Screen.width / 2 - 125, Screen.height / 2 + 50, 300, 125);
    
    
	void Start () {
        DisablePowerups();


        Time.timeScale = 1.0f; // sometimes game restarts at pause. weird

        SpawnBall();

        StartCoroutine(FlagtoCheckForBricks());

    }

    public static int level = 1;

    public static string newPlayerName = string.Empty;
    private bool displayNamePanel;
    
    public void SpawnBall ()
    {
        if (ballPreFab == null) return;

        // Unity's object test treats both null and a destroyed ball as empty, so a new ball is
        // made only when no held ball exists, 5 units above the paddle.
        if (attachBall == false)
        {
            attachBall =
            (GameObject)Instantiate(ballPreFab,
                                       transform.position + new Vector3(0f, 5f, 0f),
                                       Quaternion.identity);
        }
        
        
        
    }

    public void OnLevelWasLoaded (int level)
    {

        persistentValues.showLevel = true;
        SpawnBall();
        
    }

    public void LoseLife ()
    {

        
        // While lives remain, a new held ball is spawned. On the last life the game freezes, the
        // saved table is reloaded, the score's rank is found, the paddle is destroyed and gameOver
        // loads with lives reset to 3.
        persistentValues.life -= 1;
        if (persistentValues.life > 0)
        {
            SpawnBall();
        }
        else
        {
            Time.timeScale = 0f;// stop game
            GetComponent<AudioSource>().Stop();
            persistentValues.newHighScore = false;

            // Only nonzero saved slots overwrite the in-memory table.
            for (int i = 0; i < 10; i++)
            {
                if (PlayerPrefs.GetInt("highScore" + i) != 0) // just in case
                {
                    persistentValues.highScore[i] = PlayerPrefs.GetInt("highScore" + i);
                    persistentValues.highLevel[i] = PlayerPrefs.GetInt("highLevel" + i);
                    persistentValues.playerName[i] = PlayerPrefs.GetString("playerName" + i);
                }
            }
        
            // Stops at the first slot the score beats. For a table of 500, 300, 0 and a score of
            // 400, scoreCounter stops at 1 and newHighScore is true; if no slot is beaten, it ends
            // at 10 and the flag stays false.
            scoreCounter = 0;
            while (scoreCounter < 10)
            {
                if (persistentValues.score > persistentValues.highScore[scoreCounter])
                {
                    persistentValues.newHighScore = true;                        
                    break;
                }
                
                scoreCounter++;
            }

            Destroy(gameObject);

            

            persistentValues.life = 3;
            Application.LoadLevel("gameOver");
        }
        
    }

	
	void Update ()
    {
        // LoseLife sets the time scale to 0 at game over, so input and all checks stop here until
        // Start sets it back to 1.
        if (Time.timeScale == 0) return;

        if (flagtoCheckForBricks == true) CheckForBricks();

        // For 8 seconds after EnableExpand, the width grows by 3% each frame until it reaches at
        // least 1.5 times the original (about 14 frames). After that it shrinks by 3% each frame,
        // then snaps back to exactly the original width and the flag clears.
        if (enableExpand == true)
        {
            if (Time.time - startTime >= 8.0f )
            {
                if (playOnce == true) {
                    // set back to normal
                    playOnce = false;
                    GetComponent<AudioSource>().PlayOneShot(expandAudio);

                    leftLimit = -62.2f;
                    rightLimit = 21.28f;
                }
                if (transform.localScale.x > originalWidth)
                {
                    transform.localScale = new Vector3(0.97f * transform.localScale.x,
                                                        transform.localScale.y,
                                                        transform.localScale.z);                    
                }
                else
                {
                    enableExpand = false; // exanded for time limit             
                    transform.localScale = new Vector3(originalWidth, transform.localScale.y, transform.localScale.z);
                }

            }
            else // expanding paddle
            {
                if (transform.localScale.x < 1.5f * originalWidth )
                {
                    transform.localScale = new Vector3(1.03f * transform.localScale.x,
                                                        transform.localScale.y,
                                                        transform.localScale.z); 
                }
            }

        }
        if (persistentValues.speedModifier == 0)
        {
            transform.Translate(paddleSpeed * Time.deltaTime * Input.GetAxis("Horizontal"), 0f, 0f);
        }
        else
        {
            transform.Translate(fastPaddleSpeed * Time.deltaTime * Input.GetAxis("Horizontal"), 0f, 0f);
        }

        // The clamp runs after keyboard movement but before the touch drag below, so a position
        // set by dragging is clamped on the next frame.
        if (transform.position.x > rightLimit)
        {
            transform.position = new Vector3(rightLimit, transform.position.y, transform.position.z);
        }
        else if (transform.position.x < leftLimit)
        {
            transform.position = new Vector3(leftLimit, transform.position.y, transform.position.z);
        }

        if (attachBall)
        {
            attachBall.GetComponent<Rigidbody>().position = transform.position
                                                            + new Vector3(0.01f, 5f, 0f); // less annoying to the
                                                            // bug that the ball gets stuck when paddle and ball x are equal
            
            bool touch = false;

            // Each touch that begins in this frame counts toward the two-tap launch.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    lTouchCount++;
                    if (lTouchCount >= 2)
                    {
                        lTouchCount = 0;
                        touch = true;
                    }

                }
            }
            
                
           
        
            
            if (Input.GetButtonDown("LaunchBall") 
                || touch)
            {
                // stats
                persistentValues.numberOfBallLaunches++;

                // Releases the ball to physics and pushes it up and slightly to the right: x force
                // is 0.2 times y, taken from fastBallSpeed when the speed modifier is set.
                attachBall.GetComponent<Rigidbody>().isKinematic = false;
                if (persistentValues.speedModifier == 0)
                {
                    attachBall.GetComponent<Rigidbody>().AddForce(0.2f * ballSpeed, ballSpeed, 0f);
                }
                else
                {
                    attachBall.GetComponent<Rigidbody>().AddForce(0.2f * fastBallSpeed, fastBallSpeed, 0f);
                }
                // Dropping the reference ends the pinning above and lets SpawnBall make a new held
                // ball later.
                attachBall = null;
            }
            
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
                transform.Translate(touchDeltaPosition.x, 0f, 0f);
                
            }
        }

               

        if (showLevelComplete == true && showLevelCompleteCounter == 0)
        {
            showLevelCompleteCounter++;
            StartCoroutine(nextLevelwithAd());
        }

        // Counts frames that have no Ball-tagged object. The counter resets only when it fires, so
        // separate gaps add up; after 61 such frames a life is lost.
        if (GameObject.FindGameObjectsWithTag("Ball").Length == 0 && showLevelComplete != true)
        {

            waitCounter++;
            if (waitCounter > 60 )
            {
                waitCounter = 0;
                GetComponent<AudioSource>().PlayOneShot(loseLifeAudio);
                LoseLife();
            }
                

            
        }

        
	}

    void OnCollisionEnter(Collision col)
    {
        GetComponent<AudioSource>().PlayOneShot(impact);
        
        foreach (ContactPoint contact in col.contacts)
        {
            // Only contacts on the paddle's own collider bend the ball.
            if (contact.thisCollider == GetComponent<Collider>())
            {
                float ballForce;

                if (persistentValues.speedModifier == 0)
                {
                    // The sideways push grows with the hit's distance from the paddle centre and
                    // is clamped to ±1000; with a ballSpeed of 400, a hit 3 units right of centre
                    // gives 300 to the right.
                    ballForce = 0.25f * ballSpeed * (contact.point.x - transform.position.x);

                }
                else
                {
                    ballForce = 0.25f * fastBallSpeed * (contact.point.x - transform.position.x);
                }

                if (ballForce > 1000)
                {
                    ballForce = 1000;
                }
                else if (ballForce < -1000)
                {
                    ballForce = -1000;
                }

                contact.otherCollider.GetComponent<Rigidbody>().
                    AddForce(ballForce, 0f, 0f);
            }
            // A sticky hit swaps the moving ball for a new held one. The counter then goes 1, 2,
            // 3, 4 and wraps to 0 on the fourth catch, so OnCollisionExit re-arms sticky for
            // exactly four catches.
            if (enableSticky == true)
            {
                ballScript b = contact.otherCollider.GetComponent<ballScript>();
                if (b)
                {
                    b.DestroyBall();
                    SpawnBall();
                    enableStickyCounter++;
                    enableSticky = false;
                    if (enableStickyCounter > 3) enableStickyCounter = 0;
                }
            }
            
        }
    }

    void OnCollisionExit(Collision col)
    {
        // Any collision ending re-arms sticky while a catch sequence is under way; DisableSticky
        // zeroes the counter to stop it.
        if (enableStickyCounter >= 1) enableSticky = true;
    }

    public void AddPoint (int value)
    {
        persistentValues.score += value;
    }

    public void ShowLevelComplete (bool s)
    {
        showLevelComplete = s;
    }

    public int NextLevel ()
    {
        level += 1;
        return level;
    }

    public static void LevelToLoad(int x)
    {
        level = x;
    }

    public void ResetLevel()
    {
        level = 1;
    }


     
    public float BallSpeed ()
    {
        return ballSpeed;
    }
   
    public void CreateBall()
    {
        // Each empty slot gets a free ball: the first goes up and to the right, the second up and
        // to the left. Each one raises extraBallCount, so the death field can remove it without
        // costing a life.
        if (attachExtraBall1 == false)
        {
            attachExtraBall1 =
                (GameObject)Instantiate(ballPreFab,
                                           transform.position + new Vector3(0f, 5f, 0f),
                                           Quaternion.identity);
            attachExtraBall1.GetComponent<Rigidbody>().isKinematic = false;
            attachExtraBall1.GetComponent<Rigidbody>().AddForce(0.2f * ballSpeed, ballSpeed, 0f);
            extraBallCount++;
        }
        if (attachExtraBall2 == false)
        {
        attachExtraBall2 =
            (GameObject)Instantiate(ballPreFab,
                                       transform.position + new Vector3(0f, 5f, 0f),
                                       Quaternion.identity);
        attachExtraBall2.GetComponent<Rigidbody>().isKinematic = false;
        attachExtraBall2.GetComponent<Rigidbody>().AddForce(-0.2f * ballSpeed, ballSpeed, 0f);
        extraBallCount++;
        }
    }

    public void SpawnExtraBall()
    {
        if (!attachBall) // if there is a ball to play with do nothing as it will have the same effect
        {
            // The count goes up before the spawn, so the first ball to reach the death field is
            // removed instead of costing a life.
            extraBallCount++;
            SpawnBall();
        }
    }

    public void EnableSticky()
    {
        enableSticky = true;
    }
    public void DisableSticky()
    {
        enableSticky = false;
        enableStickyCounter = 0;
    }

    public void EnableExpand()
    {
        GetComponent<AudioSource>().PlayOneShot(expandAudio);
        enableExpand = true;
        // The width to return to is read from the current scale, so a second call while expanded
        // takes the enlarged width as the original.
        originalWidth  = transform.localScale.x;
        startTime = Time.time;
        leftLimit = -56f;
        rightLimit = 15.22f;
        playOnce = true;
    }

    public void DisablePowerups()
    {
        // Clears the flags, limits and extra-ball count but leaves the paddle's scale as it is.
        enableExpand = false;
        leftLimit = -62.2f;
        rightLimit = 21.28f;
        DisableSticky();
        extraBallCount = 0;
    }

    IEnumerator nextLevelwithAd ()
    {
        yield return new WaitForSeconds(1);
        // Finishing level 3 makes level 4, loads Level 4 and unlocks index 3, which is the slot
        // loadLevelScript uses for Level 4. The unlock is also saved to PlayerPrefs at once.
        level++;
        Application.LoadLevel("Level " + level);
        persistentValues.levelUnlocked[level - 1] = true;
        PlayerPrefs.SetInt("levelUnlocked" + (level - 1).ToString(), 1);
        showLevelComplete = false;


        if (Advertisement.IsReady())
        {
            // An ad is shown only when it is ready and the new level is even and above 3, so on
            // levels 4, 6, 8 and so on.
            if (level % 2 == 0 && level > 3)
            {
                Advertisement.Show();
            }
        }

    }

    void CheckForBricks ()
    {
        if (GameObject.FindGameObjectsWithTag("Brick").Length <= 0)
        {
            ShowLevelComplete(true);
        }
    }

    IEnumerator FlagtoCheckForBricks ()
    {
        // Brick checks begin 2 seconds after Start, so a brick count of zero at scene load does
        // not end the level.
        yield return new WaitForSeconds(2);
        flagtoCheckForBricks = true;
        
        
    }
}
