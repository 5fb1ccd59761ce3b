/*
 * When anything leaves this trigger, reports the shot's result, unless a result was already
 * reported.
 */
using UnityEngine;

public class Bound : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D other)
    {
        if (GameController.canRestart)
        {
            GameController.canRestart = false;
            GameController.Result();

        }
    }
}
