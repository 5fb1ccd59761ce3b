/*
 * Moves a wave left at speed while GameController.environment is true. A foreground wave is
 * deactivated once its world x is below leftBorder. A background wave is deactivated once its
 * world x is above rightBorder. Deactivating instead of destroying lets Waves reuse the object.
 */
using UnityEngine;

public class WaveMover : MonoBehaviour {
    public float leftBorder = -1, rightBorder = 1, speed = 1f;
    public bool foregroundWave = true;

    void Destroy()
    {
        gameObject.SetActive(false); 
    }

    void Start()
    {
    }

    void Update()
    {
        if(GameController.environment)
        {
            transform.localPosition = new Vector2(transform.localPosition.x - speed * Time.deltaTime, transform.localPosition.y);
            if(foregroundWave)
            {
                if (transform.position.x < leftBorder)
                {
                    Destroy();
                }
            }
            else
            {
                if (transform.position.x > rightBorder)
                {
                    Destroy();
                }
            }
        }
    }
}
