// Stand-in for Unity's UnityEngine.EventSystems event data and pointer handler interfaces (not Unity).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The event system is stored but not exposed, unlike in Unity's BaseEventData.
    /// </summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentInputModuleSystem = eventSystem; }
        readonly EventSystem currentInputModuleSystem;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    /// <summary>
    /// Unity's IDragHandler declares OnDrag; this one is empty.
    /// </summary>
    public interface IDragHandler : IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
}
