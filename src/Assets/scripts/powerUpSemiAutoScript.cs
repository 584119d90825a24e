/*
 * A power-up that, on its first collision only, plays its clip, hides itself, schedules its
 * destruction after the clip and asks the paddle script to spawn an extra ball.
 */
using UnityEngine;

public class powerUpSemiAutoScript : MonoBehaviour {
    private paddleScript pScript;
    public AudioClip impact;
    bool doOnce = true;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision col)
    {
        if (doOnce == true)
        {
            doOnce = false;
            GetComponent<AudioSource>().PlayOneShot(impact);
            GetComponent<Renderer>().enabled = false;
            Destroy(gameObject, impact.length);
            pScript = GameObject.Find("Paddle").GetComponent<paddleScript>();
            pScript.SpawnExtraBall();
        }
    }
}
