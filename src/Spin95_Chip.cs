/*
 * A clickable chip that swaps between normal and selected visuals and passes itself to a callback
 * given by Init when clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Spin95_Chip : MonoBehaviour
{
    public double chipValue;
    [SerializeField] GameObject normal, selected;

    Action<Spin95_Chip> onClick;

    /// <summary>
    /// Adds a Button if none exists; calling Init again adds another listener, so one click would
    /// invoke the callback twice.
    /// </summary>
    public void Init(Action<Spin95_Chip> onClick)
    {
        this.onClick = onClick;
        var btn = GetComponent<Button>();
        if (btn == null)
        {
            btn = gameObject.AddComponent<Button>();
        }
        btn.onClick.AddListener(OnClickChip);
    }

    public void SelectChip()
    {
        normal.SetActive(false);
        selected.SetActive(true);
    }

    public void DeselectChip()
    {
        normal.SetActive(true);
        selected.SetActive(false);
    }

    public void OnClickChip()
    {
        onClick?.Invoke(this);
    }

    public bool IsSelected()
    {
        // Selection is read from the selected object's own active flag, not stored separately.
        return selected.activeSelf;
    }
}
