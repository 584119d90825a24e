/*
 * A power-up that adds one life to the shared persistentValues count on its first collision, then
 * hides and removes itself after its clip plays.
 */
using UnityEngine;

public class powerUpLifeScript : MonoBehaviour {
    public AudioClip impact;
    bool doOnce = true;
	void Start () {
	    
	}
	
	void Update () {
        

	}

    void OnCollisionEnter(Collision col)
    {
        if (doOnce == true)
        {
            doOnce = false;
            GetComponent<AudioSource>().PlayOneShot(impact);
            persistentValues.life++;
            GetComponent<Renderer>().enabled = false;
            Destroy(gameObject, impact.length);
        }
    }
}
