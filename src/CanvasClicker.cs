/*
 * Turns taps anywhere on the canvas into the two aiming steps: the first tap goes to SelectDir,
 * and the second goes to SelectPow. After the second tap this object deactivates itself, so later
 * taps go nowhere.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CanvasClicker : MonoBehaviour, IPointerDownHandler
{
    public SelectDir _selectDir; 
    public SelectPow _selectPow;
    private bool pow;

    public void OnPointerDown(PointerEventData data)
    {
        if(!pow)
        {
            pow = true;

            _selectDir.OnPointerDown(data);
        }
        else
        {
            _selectPow.OnPointerDown(data);
            gameObject.SetActive(false);
        }
    }
}
