/*
 * A power-up that caches the paddle script at start. On its first collision only, it plays its
 * clip, calls EnableExpand, hides itself and is destroyed after the clip's length.
 */
using UnityEngine;

public class powerUpExpandScript : MonoBehaviour {
    private paddleScript pScript;
    GameObject paddleObject;
    public AudioClip impact;
    bool doOnce = true;
    

	// Use this for initialization
	void Start ()
    {
        paddleObject = GameObject.Find("Paddle");
        pScript = paddleObject.GetComponent<paddleScript>();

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
            Destroy(gameObject, impact.length);
            pScript.EnableExpand();
            GetComponent<Renderer>().enabled = false;
        }
    }
}
