/*
 * Launches the ball and plays the launch sound in one call.
 */
using UnityEngine;

public class BallStarter : MonoBehaviour {
    public BallMover ballMover;
    public AudioSource source;

    public void ex()
    {
        ballMover.ApplyForce();
        source.Play();
    }
}
