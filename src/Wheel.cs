/*
 * While GameController.environment is true, turns the wheel clockwise each frame by the wind value
 * shared by BallMover times speed, in degrees per frame with no deltaTime scaling.
 */
using UnityEngine;

public class Wheel : MonoBehaviour {
    public static float rotateValue = 0;
    public float speed = 1f;
    
    private void Update()
    {
        if(GameController.environment)
        {
            transform.Rotate(-Vector3.forward, rotateValue * speed);
        }
    }
}
