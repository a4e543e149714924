// Stand-in for Unity's UnityEngine.EventSystems.EventTrigger (not Unity): runs its entries' callbacks for matching pointer events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        /// <summary>
        /// Only the first six of Unity's trigger types exist here, with Unity's numbers; Drop,
        /// Scroll, Select, Deselect, BeginDrag, EndDrag, Submit, Cancel and the rest are absent.
        /// </summary>
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5
    }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler,
        IPointerUpHandler, IPointerClickHandler, IDragHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; }
            set { m_Delegates = value; }
        }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            var list = triggers;
            for (int i = 0; i < list.Count; i++)
                if (list[i].eventID == id && list[i].callback != null) list[i].callback.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
    }
}
