using UnityEngine;

public class ballScript : MonoBehaviour {

    // the last ball is lost. the paddle sees no ball is left and takes the life
    public void Die ()
    {
        Destroy(gameObject);
    }

    // an extra ball is lost, or the paddle caught it (sticky)
    public void DestroyBall ()
    {
        Destroy(gameObject);
    }
}
