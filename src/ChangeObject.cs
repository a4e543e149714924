/*
 * Swaps which of two objects is shown: each method moves the object being shown onto the hidden
 * one's position, then toggles the two.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class ChangeObject : MonoBehaviour
{
    [SerializeField] GameObject obj;
    [SerializeField] GameObject obj1;
    public void ChangeObjetct()
    {
        obj1.transform.position= obj.transform.position;
        obj.SetActive(false);
        obj1.SetActive(true);
    }
    

    public void ChangeObjetct1()
    {
        obj.transform.position = obj1.transform.position;
        obj1.SetActive(false);
        obj.SetActive(true);

    }


}
