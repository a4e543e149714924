using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

// Keeps this input field focused whenever it is enabled.
[RequireComponent(typeof(TMP_InputField))]
public class BarcodeInputFocus : MonoBehaviour
{
    TMP_InputField input;
    Coroutine focusRoutine;

    void Awake()
    {
        input = GetComponent<TMP_InputField>();
    }

    void OnEnable()
    {
        Focus();
    }

    void OnDisable()
    {
        focusRoutine = null;
    }

    public void Focus()
    {
        if (!isActiveAndEnabled) { return; }
        if (focusRoutine != null) { StopCoroutine(focusRoutine); }
        focusRoutine = StartCoroutine(FocusNextFrame());
    }

    IEnumerator FocusNextFrame()
    {
        // Wait one frame so the object is fully active before selecting it.
        yield return null;

        if (input == null) { input = GetComponent<TMP_InputField>(); }
        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
        input.ActivateInputField();
        input.MoveTextEnd(false);
        focusRoutine = null;
    }
}
