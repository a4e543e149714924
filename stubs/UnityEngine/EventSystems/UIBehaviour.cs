// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (not Unity): base of every UI component.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}
