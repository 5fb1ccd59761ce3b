/*
 * Plays this box's sound at a random pitch whenever something hits it with a relative speed above
 * minMagnitude. If no source is assigned, the sound comes from an AudioSource on the same object.
 */
using UnityEngine;

public class Box : MonoBehaviour {
    public float minMagnitude = 1f;
    public AudioSource source;

    private void Awake()
    {
        if(source==null)
        {
            source = gameObject.GetComponent<AudioSource>();
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.relativeVelocity.magnitude > minMagnitude)
        {
            source.pitch = Random.Range(-2f, 2f);
            source.Play();
        }
    }
}
