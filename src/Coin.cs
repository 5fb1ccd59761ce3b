/*
 * A collectible coin that the ball or any body part can pick up. On pickup it adds to
 * GameController's coin count, plays its sound and records itself as taken in CoinStatus, at the
 * same index it has in AllCoins. It then floats up and fades until Deactivate hides it after
 * destroyTime.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
    public AudioSource aud;

    public float speed = 1f, destroyTime = 1f, decreaseAlfa = 1f;
    private float currentAlfa;
    private bool movingUp;

    private void Start()
    {
        currentAlfa = gameObject.GetComponent<SpriteRenderer>().color.a;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Ball") || other.gameObject.CompareTag("head") || other.gameObject.CompareTag("body") || other.gameObject.CompareTag("legs"))
        {
            GameController.gameController.Coins++;
            aud.Play();
            // Turning the collider off lets the coin count only once, even if other parts touch it
            // while it fades.
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            movingUp = true;
            Invoke("Deactivate", destroyTime);
            int index = GameController.gameController.AllCoins.IndexOf(gameObject);
            GameController.gameController.CoinStatus[index] = true;
        }
    }

    void Update()
    {
        if (movingUp)
        {
            transform.Translate(Vector2.up * Time.deltaTime * speed);
            // Alpha drops by decreaseAlfa a second until Deactivate runs after destroyTime.
            currentAlfa -= decreaseAlfa * Time.deltaTime;
            gameObject.GetComponent<SpriteRenderer>().color = new Color(256, 256, 256, currentAlfa);
        }
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
