// Stand-in for UnityEngine.EventSystems (Unity UI): UIBehaviour and EventSystem, with the stand-in's own SimulateClick for the host.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return this != null && gameObject.activeInHierarchy && enabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        // The frame during which the pointer counts as over UI (the one after a simulated click).
        static int pointerOverFrame = -1;

        public static EventSystem current
        {
            get { return systems.Count > 0 ? systems[0] : null; }
            set { systems.Remove(value); if (value != null) systems.Insert(0, value); }
        }

        protected virtual void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        protected virtual void OnDisable() { systems.Remove(this); }

        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
        public bool IsPointerOverGameObject(int pointerId) { return Simulation.FrameCount == pointerOverFrame; }

        // The stand-in's own click, as a pointer press and release on the button: only an active, enabled
        // and interactable button takes it. The pointer then counts as over UI during the next Step().
        public static bool SimulateClick(Button button)
        {
            if (button == null || !button.IsActive() || !button.IsInteractable()) return false;
            pointerOverFrame = Simulation.FrameCount + 1;
            button.onClick.Invoke();
            return true;
        }
    }
}
