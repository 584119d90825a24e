/*
 * A power-up that, on its first collision, plays its clip, hides itself, asks the paddle script to
 * create a ball and destroys itself once the clip ends.
 */
using UnityEngine;

public class powerUp3BallsScript : MonoBehaviour {
   
    GameObject attachBall;
    public GameObject ballPreFab;
    private paddleScript pScript;
    public AudioClip impact;
    bool doOnce = true;

	void Start () {
	}
	
	
	void Update () {
	
	}

    void OnCollisionEnter (Collision col)
    {
        
        if (doOnce == true)
        {
            doOnce = false;
            GetComponent<AudioSource>().PlayOneShot(impact);
            GetComponent<Renderer>().enabled = false;
            Destroy(gameObject, impact.length);
            pScript = GameObject.Find("Paddle").GetComponent<paddleScript>();
            pScript.CreateBall();
        }
    }

}
