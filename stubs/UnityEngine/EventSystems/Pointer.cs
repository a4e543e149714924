// Host helper standing in for Unity's input module + ExecuteEvents (not Unity): delivers a mouse click to a UI object.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class Pointer
    {
        // Like ExecuteEvents.ExecuteHierarchy: the nearest object (go or a parent) with an enabled handler gets the event;
        // every such handler on that object runs. Returns the object that handled it, or null.
        static GameObject Send<T>(GameObject go, Action<T> call) where T : class
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var handlers = new List<T>();
                foreach (var c in t.gameObject.GetComponents<Component>())
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) handlers.Add(h);
                if (handlers.Count == 0) continue;
                foreach (var h in handlers) call(h);
                return t.gameObject;
            }
            return null;
        }

        static PointerEventData Data(GameObject go, PointerEventData.InputButton button)
        {
            return new PointerEventData(EventSystem.current) { button = button };
        }

        // Pointer down, up and click on go (left, right or middle button), as a real mouse click would deliver them.
        // On press the event system selects the nearest Selectable (or clears the selection). Buttons, toggles and
        // input fields react to the left-button click through their own handlers. True if anything handled an event.
        public static bool Click(GameObject go, PointerEventData.InputButton button)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var data = Data(go, button);
            if (EventSystem.current != null)
            {
                // As Unity's input module: the press selects the nearest ISelectHandler (a Selectable) or clears the selection.
                GameObject sel = null;
                for (var t = go.transform; t != null && sel == null; t = t.parent)
                    foreach (var c in t.gameObject.GetComponents<Component>())
                        if (c is ISelectHandler && (!(c is Behaviour b) || b.isActiveAndEnabled)) { sel = t.gameObject; break; }
                EventSystem.current.SetSelectedGameObject(sel);
            }
            bool any = Send<IPointerDownHandler>(go, h => h.OnPointerDown(data)) != null;
            if (!go.activeInHierarchy) return any;
            any |= Send<IPointerUpHandler>(go, h => h.OnPointerUp(data)) != null;
            if (!go.activeInHierarchy) return any;
            any |= Send<IPointerClickHandler>(go, h => h.OnPointerClick(data)) != null;
            return any;
        }

        // Pointer enter (true) or exit (false) on go, as hovering does.
        public static bool Hover(GameObject go, bool enter)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var data = Data(go, PointerEventData.InputButton.Left);
            return enter ? Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(data)) != null
                         : Send<IPointerExitHandler>(go, h => h.OnPointerExit(data)) != null;
        }

    }
}
