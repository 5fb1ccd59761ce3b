/*
 * Runs one shot of the ball. SetDirValues and SetPowerValues store the aim and trigger the strike
 * animation, and ApplyForce, which BallStarter.ex calls, launches the ball with an impulse. Until
 * launch, a coroutine keeps picking new wind targets. Update eases the wind toward the current
 * target and shares it with Wheel, CloudMover and the wing sprite. After launch, FixedUpdate
 * pushes the ball with the wind and checks whether it has stopped. The result is reported once per
 * shot, guarded by haveResult and the shared GameController.canRestart flag, which Bound also
 * clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallMover : MonoBehaviour {

    public delegate void HideBars();
    private float windForceAim;
    public float minWindForce = 1f, maxWindForce = 2f, minwindTime = 2f, maxwindTime = 5;
    public Transform wing;
    private float xDir, yDir, power;
    /// <summary>
    /// Static, so SelectDir and SelectPow can subscribe their fade routines without a reference to
    /// this ball.
    /// </summary>
    public static HideBars hideBars;

   

    private bool wind;
    private float windForce = 1f;
    public float windStep = 0.1f;
    private bool checkIfStop;
    public float velocityTreshold = 1f;
    public Animator anim;
    private bool haveResult, landed;

    private void Start()
    {
        windForce = Random.Range(minWindForce, maxWindForce);
        windForceAim = Random.Range(minWindForce, maxWindForce);
        StartCoroutine("ChangeWind");
    }    

    public void SetDirValues(float xDirect, float yDirect)
    {
        xDir = xDirect;
        yDir = yDirect;
    }

    public void SetPowerValues(float pow)
    {
        power = pow;

        // Invoking a delegate with no subscribers would throw, so it is called only when something
        // is attached.
        if(hideBars != null)
        { 
        hideBars();
        }
        anim.SetTrigger("Strike");
    }

    public void ApplyForce()
    {
        // The impulse is the direction scaled by power, e.g. xDir 0.6, yDir 0.4 and power 4 give
        // (2.4, 1.6).
        GetComponent<Rigidbody2D>().AddForce(new Vector2(xDir * power, yDir * power), ForceMode2D.Impulse);
        wind = true;
        checkIfStop = true;
    }

    private void Update()
    {
        // The wind changes by at most windStep per second, so going from 1 to 2 with windStep 0.1
        // takes 10 seconds.
        windForce = Mathf.MoveTowards(windForce, windForceAim, windStep * Time.deltaTime);
        Wheel.rotateValue = windForce;

        // Clouds drift at a sixth of the wind value.
        CloudMover.speed = windForce/6;
        
        // A zero or negative wind flips the wing horizontally.
        if(windForce > 0)
        {
            wing.localScale = new Vector3(1,1,1);
        }
        else
        {
            wing.localScale = new Vector3(-1,1,1);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // The stop check starts once the launched ball first touches something.
        if (wind)
        {
            landed = true;
        }

        if (other.gameObject.CompareTag("head") && GameController.canRestart)
        {
           GameData.gameData.Sniper();
        }

        // A body-part hit stops the wind. Unless the stop check or Bound has reported already, it
        // clears canRestart and reports, once per shot.
        if (other.gameObject.CompareTag("head") || other.gameObject.CompareTag("body") || other.gameObject.CompareTag("legs"))
        {
            wind = false;
            if (!haveResult && GameController.canRestart)
            {
                GameController.canRestart = false;
                haveResult = true;
                print("result is " + other.gameObject.tag);
                GameController.hitResult = other.gameObject.tag;
                GameController.Result();
            }
        }

        if (other.gameObject.CompareTag("target") || other.gameObject.CompareTag("Box"))
        {
            wind = false;
        }
    }

    /// <summary>
    /// Picks a new wind target after each random delay, but only while wind is false. The first
    /// check after launch ends the coroutine, and nothing here restarts it.
    /// </summary>
    IEnumerator ChangeWind()
    {
        yield return new WaitForSeconds(Random.Range(minwindTime, maxwindTime));
        while (!wind)
        {
            windForceAim = Random.Range(minWindForce, maxWindForce);
            yield return new WaitForSeconds(Random.Range(minwindTime, maxwindTime));
        }
    }

    void FixedUpdate()
    {
        if (wind)
        {
            // Adds a continuous rightward push every physics step while the ball is in flight.
            GetComponent<Rigidbody2D>().AddForce(Vector2.right * windForce);
        }

        if (checkIfStop && landed && !haveResult)
        {
            // Once the ball has landed, it counts as stopped when its horizontal speed drops below
            // velocityTreshold, so any leftward motion also counts. canRestart keeps Bound or a hit
            // from reporting twice.
            if (GetComponent<Rigidbody2D>().velocity.x < velocityTreshold && GameController.canRestart)
            {
                GameController.canRestart = false;
                checkIfStop = false;
                GameController.Result();
            }
        }
    }
}
