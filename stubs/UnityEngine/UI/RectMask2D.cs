// Stand-in for Unity's UnityEngine.UI.RectMask2D (not Unity): marks a rectangular clipping area (nothing is drawn here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class RectMask2D : UIBehaviour
    {
    }
}
