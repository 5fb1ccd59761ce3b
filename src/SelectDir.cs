/*
 * The direction step of aiming. While selectDirection is true, the arrow swings back and forth
 * between 0 and maxAngle. A tap freezes the swing and turns it into x and y values for the ball.
 * It also hands over to the power step by setting SelectPow.selectPower. Through hideBars, the
 * parent sprite fades once power is chosen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectDir : MonoBehaviour, IPointerDownHandler
{
    public static bool selectDirection = false;

    public BallMover ball;
    public Transform arrow;

    public float normalizedX = 0.5f, normalizedY = 0.5f, maxYDirection = 0.8f, minXDirection = 0.2f, maxAngle = 90;

    private float dir = 0.5f;

    [Range(0.1f,2)]
    public float arrowSpeed = 1;

    private float currentAlfa;

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps disabled instances out of
        // the hideBars call list.
        BallMover.hideBars += StartFade;
    }

    private void Start()
    {
        currentAlfa = gameObject.GetComponentInParent<SpriteRenderer>().color.a;
    }

    // Update is called once per frame
    void Update()
    {
        if (selectDirection)
        {
            // dir swings between 0 and 1 at arrowSpeed and sets the arrow angle as a fraction of
            // maxAngle.
            dir = Mathf.PingPong(Time.time * arrowSpeed, 1f);
            arrow.rotation = Quaternion.Euler(new Vector3(0,0,dir*maxAngle));
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (selectDirection)
        {
            selectDirection = false;
            SelectPow.selectPower = true;
            // y is dir capped at maxYDirection, and x is 1 - dir raised to at least minXDirection.
            // With the defaults, dir 0.9 gives y 0.8 and x 0.2, and dir 0.3 gives y 0.3 and x 0.7.
            if(dir>maxYDirection)
            {
                normalizedY = maxYDirection;
            }
            else
            {
                normalizedY = dir;
            }
            normalizedX = 1 - dir;
            if(normalizedX < minXDirection)
            {
                normalizedX = minXDirection;
            }          
            ball.SetDirValues(normalizedX, normalizedY);
            // Starts a GameController coroutine by name.
            GameController.gameController.StartCoroutine("HideReminder");
        }
    }

    void StartFade()
    {
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        // Lowers alpha by 0.05 each frame, so an opaque sprite fades in about 20 frames.
        while(currentAlfa>0)
        {
            currentAlfa -= 0.05f;
            gameObject.GetComponentInParent<SpriteRenderer>().color = new Color(256, 256, 256,currentAlfa);
            yield return new WaitForEndOfFrame();
        }
    }

    void OnDisable()
    {
        BallMover.hideBars -= StartFade;
    }

}
