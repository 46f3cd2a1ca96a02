// Stand-in for UnityEngine.EventSystems (Unity UI): UIBehaviour and EventSystem, with the stand-in's own SimulateClick for the host.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return this != null && gameObject.activeInHierarchy && enabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        // The frame during which the pointer counts as over UI (the one after a simulated click).
        static int pointerOverFrame = -1;

        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        void OnEnable()
        {
            systems.Add(this);
        }

        void OnDisable()
        {
            systems.Remove(this);
        }

        public bool IsPointerOverGameObject(int pointerId = -1)
        {
            return Simulation.frame == pointerOverFrame;
        }

        // The stand-in's own click, as a pointer press and release on the button: only an active, enabled
        // and interactable button takes it. The pointer then counts as over UI during the next Step().
        public static bool SimulateClick(Button button)
        {
            if (!button.IsActive() || !button.interactable)
                return false;
            pointerOverFrame = Simulation.frame + 1;
            button.onClick.Invoke();
            return true;
        }
    }
}
