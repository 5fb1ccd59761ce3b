/*
 * Keeps this object's x on the followed transform, clamped between farLeft and farRight, while
 * canFollow is set. ChangeTarget switches from the ball to the target transform. The first time
 * the followed x leaves the bounds, BackgroundParallax is disabled.
 */
using UnityEngine;

public class ProjectileFollow : MonoBehaviour {
    public static bool canFollow = true;
    public Transform ball, target, farLeft, farRight;

    private bool outOfBorders;

    public void ChangeTarget()
    {
        ball = target;
    }

    private void Update()
    {
        if(canFollow)
        {
            Vector3 newPos = transform.position;
            newPos.x = ball.position.x;
            if(newPos.x > farRight.position.x || newPos.x < farLeft.position.x)
            {
                // outOfBorders is never cleared here, so the parallax is disabled at most once.
                if(!outOfBorders)
                {
                    outOfBorders = true;
                    BackgroundParallax.bgParallax.enabled = false;
                }
            }
            newPos.x = Mathf.Clamp(newPos.x, farLeft.position.x,farRight.position.x);
            transform.position = newPos;
        }
    }
}
