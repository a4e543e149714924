// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (not Unity): the current event system and its selection.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        public static EventSystem current { get; set; }
        static EventSystem() { Player.Resetting += () => { enabledSystems.Clear(); current = null; }; }

        GameObject selected;
        bool selecting;

        public GameObject currentSelectedGameObject => selected != null ? selected : null;

        public void SetSelectedGameObject(GameObject selected)
        {
            // Unity also logs an error for such a call; this stub returns silently.
            if (selecting) return; // Unity ignores re-entrant selection changes
            if (this.selected == selected) return;
            selecting = true;
            try
            {
                var data = new BaseEventData(this);
                var old = this.selected;
                if (old != null)
                    foreach (var c in old.GetComponents<Component>()) if (c is IDeselectHandler h) h.OnDeselect(data);
                this.selected = selected;
                if (selected != null)
                    foreach (var c in selected.GetComponents<Component>()) if (c is ISelectHandler h) h.OnSelect(data);
            }
            finally { selecting = false; }
        }

        void OnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
            current = this;
        }

        void OnDisable()
        {
            enabledSystems.Remove(this);
            enabledSystems.RemoveAll(e => e == null);
            if (current == this) current = enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null;
        }
    }
}
