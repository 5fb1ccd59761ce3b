/*
 * Plays an impact sound at a random pitch between 1 and 2 when the ball or the ground hits this
 * body part faster than minMagnitude.
 */
using UnityEngine;

public class BodySound : MonoBehaviour {

    public float minMagnitude = 1f;
    public AudioSource source;

    private void Awake()
    {
        if (source == null)
        {
            // If no source is assigned, the first AudioSource found on this object or its parents
            // is used.
            source = gameObject.GetComponentInParent<AudioSource>();
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.relativeVelocity.magnitude > minMagnitude)
        {
            if (col.gameObject.CompareTag("Ball") || col.gameObject.CompareTag("Ground"))
            {
                source.pitch = Random.Range(1f, 2f);
                source.Play();
            }
        }
    }  
}
