/*
 * The power step of aiming, active once SelectDir sets selectPower. The power marker moves up and
 * down between 0 and powerBallMaxPosition. A tap freezes it, passes the scaled value to the ball,
 * and stops the motion. Through hideBars, the marker and its background fade together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectPow : MonoBehaviour, IPointerDownHandler {
    public static bool selectPower = false;
    public BallMover ball;
    public Transform powerBall;
    public GameObject powerBack;

    [Range(0.1f, 3)]
    public float speed = 1f;
    public float powerBallMaxPosition = 3.9f, powerValue = 2f;

    private float power, pow;
    private float currentAlfa;

    private void Start()
    {
        BallMover.hideBars += StartFade;
        currentAlfa = powerBall.gameObject.GetComponent<SpriteRenderer>().color.a;
    }

    private void Update()
    {
        if (selectPower)
        {
            // pow runs between 0 and powerBallMaxPosition at the given speed, and the marker's
            // local y shows it.
            pow = Mathf.PingPong(Time.time * speed, powerBallMaxPosition);
            powerBall.localPosition = new Vector2(powerBall.localPosition.x, pow); 
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (selectPower)
        {
            selectPower = false;
            // Power is the marker height times powerValue, e.g. 2 times the default 2 gives 4, and
            // at most 3.9 times 2 gives 7.8 with the defaults.
            power = pow * powerValue;
            ball.SetPowerValues(power);

            if(BallMover.hideBars!=null)
            {
                BallMover.hideBars();
            }
        }
    }

    void StartFade()
    {
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        // Both sprites get the same alpha, which drops by 0.05 per frame.
        while (currentAlfa > 0)
        {
            currentAlfa -= 0.05f;
            powerBall.gameObject.GetComponent<SpriteRenderer>().color = new Color(256, 256, 256, currentAlfa);
            powerBack.GetComponent<SpriteRenderer>().color = new Color(256, 256, 256, currentAlfa);
            yield return new WaitForEndOfFrame();
        }
    }

    void OnDisable()
    {
        BallMover.hideBars -= StartFade;
    }
}
