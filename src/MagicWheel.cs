/*
 * A bonus wheel. StartWheel spins the UI rect, and the DecreaseSpeed coroutine lowers the speed by
 * a random step every decreaseSpeed seconds until it falls to minSpeed or below. The final angle
 * then picks one of four 45 degree segments. The empty segment awards a coin and allows another
 * spin. The others set GameController.index and hitTarget, swap the spin button for the play
 * button, and leave the wheel locked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicWheel : MonoBehaviour {
    public GameObject playButton, spinButton;
    public RectTransform rt;
    public float speed = 1f, minSpeed = 1f, minDecrease, maxDecrease = 1f, decreaseSpeed = 0.1f;
    float startSpeed;

    bool rotate, coin;
    float angle;

    public enum Target
    {
        empty,
        head,
        body,
        legs
    }
    public Target target;
    public AudioSource aSource;
    public AudioClip coinSound, spinSound;

    bool magicWheelisStarted = false;

    void Start ()
    {
        startSpeed = speed;
	}
	
	public void StartWheel ()
    {
        // Ignores presses while a spin is running or after a non-coin result.
        if (magicWheelisStarted)
        {
            return;
        }
        aSource.PlayOneShot(spinSound);
        // Each spin starts from the speed captured in Start.
        speed = startSpeed;
        rotate = true;
        StartCoroutine("DecreaseSpeed");
	}

    IEnumerator DecreaseSpeed()
    {
        magicWheelisStarted = true;
        while (speed>minSpeed)
        {
            speed -= Random.Range(minDecrease, maxDecrease);
            yield return new WaitForSeconds(decreaseSpeed);
        }
        rotate = false;
        angle = rt.localRotation.eulerAngles.z;
        // Folds the angle into 0 to 180, so opposite halves of the wheel land on the same segment.
        // For example, 250 degrees becomes 70, and 70/45 is about 1.56, which falls in the empty
        // segment.
        if (angle >= 180)
        {
            angle -= 180;
        }
        if(angle/45 < 1)
        {
            target = Target.legs;
            GameController.index = 0;
        }
        else if (angle/45 < 2)
        {
            target = Target.empty;
            coin = true;
        }
        else if (angle/45 < 3)
        {
            target = Target.head;
            GameController.index = 1;
        }
        else if (angle/45 < 4)
        {
            target = Target.body;
            GameController.index = 2;
        }
        // Only a coin result clears magicWheelisStarted, so only then can the wheel spin again.
        if (coin)
        {
            coin = false;
            target = Target.empty;
            GameController.gameController.Coins++;
            aSource.PlayOneShot(coinSound);
            GameData.gameData.LotteryWinner();
            magicWheelisStarted = false;
        }
        else
        {
            spinButton.SetActive(false);
            playButton.SetActive(true);
            string aim = target.ToString();
            GameController.hitTarget = aim;
            Debug.Log(aim);
        }
    }

    void Update()
    {
        if(rotate)
        {
            rt.Rotate(-Vector3.forward, speed*Time.deltaTime);
        }
    }
}
