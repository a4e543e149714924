/*
 * Holds the root GameObject that derived panels activate and deactivate.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    public GameObject rootObject;

}
