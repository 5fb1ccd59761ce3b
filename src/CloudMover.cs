/*
 * Moves each cloud sideways at the wind speed shared by BallMover, but only while
 * GameController.environment is true.
 */
using UnityEngine;


public class CloudMover : MonoBehaviour {
    public static float speed = 0;
    public float leftBorder = -1, rightBorder = 1, maxY = 4.5f;

    private float currentSpeed;

    private void Update()
    {
        if(GameController.environment)
        {
            // Speed scales with world height, e.g. speed 0.3 at y 2.25 with maxY 4.5 gives 0.15
            // units per second. Clouds below y 0 move the opposite way.
            currentSpeed = speed * (transform.position.y / maxY);
            transform.localPosition = new Vector2(transform.localPosition.x + currentSpeed * Time.deltaTime, transform.localPosition.y);
        }
    }
}
