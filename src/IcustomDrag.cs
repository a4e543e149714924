/*
 * Interface with one method, OnCurrentDrag, for objects reacting to drags.
 */
using UnityEngine;

public interface IcustomDrag
{
    void OnCurrentDrag();
}
