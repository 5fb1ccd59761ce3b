/*
 * Each press of S saves a numbered screenshot. The counter starts again each run, so the same file
 * names are reused.
 */
using UnityEngine;

public class ScreenShotMaker : MonoBehaviour
{
    private int i;

    void Update()
    {
        if (Input.GetKeyDown("s"))
        {
            i++;
            Application.CaptureScreenshot("Screenshot" + i + ".png");
            Debug.Log("ScreenShotDone");
        }
    }
}
