/*
 * Counts down a brick's hit points on each collision, playing one clip for a surviving hit and
 * another when it breaks. A breaking brick may spawn a power-up one unit below itself, credits its
 * points to the paddle script, and reports level complete if it was the last brick.
 */
using UnityEngine;

public class brickScript : MonoBehaviour {
    
    
	void Start () {
        pScript = GameObject.Find("Paddle").GetComponent<paddleScript>();
	}
    private paddleScript pScript;
    public AudioClip impact;
    public AudioClip hardStone;
    private bool brickDestroyed;
    public int pointValue = 5;
    public int hitPoints = 1;

    public bool powerUpFlag = false;
    public GameObject powerUpPreFab;

    private GameObject powerUp;
	
	void Update () {
	
	}

	void OnCollisionEnter(Collision col) {
        // The brick lingers until its delayed Destroy runs, so this flag stops later collisions
        // from scoring it twice.
        if (brickDestroyed == false)
        {
            // Example: with hitPoints 2, the first hit plays hardStone and the second breaks the
            // brick.
            hitPoints -= 1;
            if (hitPoints <= 0)
            {
                brickDestroyed = true;
                if (powerUpFlag == true)
                {
                    powerUp =
                       (GameObject) Instantiate(powerUpPreFab,
                                                transform.position + new Vector3(0f, -1f, 0f),
                                                Quaternion.identity);
                }

                GetComponent<Renderer>().enabled = false;
                GetComponent<AudioSource>().PlayOneShot(impact);
                
                Die();
            }
            else
            {
                GetComponent<AudioSource>().PlayOneShot(hardStone);                
            }
        }
	}

    void Die ()
    {
        pScript.AddPoint(pointValue);
        Destroy(gameObject, 0.25f * impact.length);
        
        // This brick is still alive and tagged during the delay, so a count of one means it was
        // the last.
        if (GameObject.FindGameObjectsWithTag ("Brick").Length <= 1 )
        {
            pScript.ShowLevelComplete(true);
        }
    }

}
