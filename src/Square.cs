/*
 * Each OnCurrentDrag call moves this element's RectTransform to the current mouse position.
 */
using UnityEngine;

public class Square : MonoBehaviour, IcustomDrag
{


    RectTransform rectTransform;


    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }


    public void OnCurrentDrag()
    {
        rectTransform.position = Input.mousePosition;
    }
}
