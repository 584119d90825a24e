using UnityEngine;

/// <summary>
/// This script goes on the field below the paddle and watches for a ball to hit it, thus destorying it.
/// If there are multiple balls it will only destroy the ball, not resetting the paddle position.
/// </summary>
/// 

public class deathFieldScript : MonoBehaviour {

	void Start () {
	    paddleObject = GameObject.Find("Paddle");
        pScript = paddleObject.GetComponent<paddleScript>();
	}
    public AudioClip impact;
    private paddleScript pScript;
    GameObject paddleObject;
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        
        ballScript ball = other.GetComponent<ballScript>();
        if (!ball) return; // not a ball so do nothing
        if (paddleScript.extraBallCount <= 0)
        {            
            GetComponent<AudioSource>().PlayOneShot(impact);
            ball.Die();
            if (paddleScript.enableSticky == true) pScript.DisableSticky();
            
            

        }
        else
        {
            paddleScript.extraBallCount -= 1;

            ball.DestroyBall();
            
        }
        
        
        
    }
}
