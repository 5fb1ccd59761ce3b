/*
 * A target figure. At start it subscribes the follower's and the parallax's ChangeTarget to
 * targetHit. When the ball or a box enters its trigger, it invokes them so the view switches to
 * the target, then makes every child Rigidbody2D non-kinematic so the parts fall under physics.
 * reactOnStart releases the parts immediately instead. OnDisable removes both subscriptions again.
 */
using UnityEngine;

public class ReactToBall : MonoBehaviour {

    public delegate void TargetHit();
    public TargetHit targetHit;

    public ProjectileFollow follow;

    public bool reactOnStart;

    // Use this for initialization
    void Start ()
    {
        targetHit += follow.ChangeTarget;
        targetHit += BackgroundParallax.bgParallax.ChangeTarget;
        if (reactOnStart)
        {
            Rigidbody2D[] rgs = gameObject.GetComponentsInChildren<Rigidbody2D>();
            foreach (var rigidbody2D in rgs)
            {
                rigidbody2D.isKinematic = false;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Ball") || other.CompareTag("Box"))
        {
            if (targetHit != null)
            {
                targetHit();
            }
            // Runs on every qualifying entry, so repeated hits invoke targetHit again.
            Rigidbody2D[] rgs = gameObject.GetComponentsInChildren<Rigidbody2D>();
            foreach(var rigidbody2D in rgs)
            {
                rigidbody2D.isKinematic = false;
            }
        }
    }

    private void OnDisable()
    {
        targetHit -= follow.ChangeTarget;
        targetHit -= BackgroundParallax.bgParallax.ChangeTarget;
    }
}
