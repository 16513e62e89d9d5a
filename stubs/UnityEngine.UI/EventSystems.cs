// Stand-in for UnityEngine.EventSystems: UIBehaviour and the EventSystem (pointer-over-UI comes from the host's Input).
namespace UnityEngine.EventSystems {
    public abstract class UIBehaviour : MonoBehaviour {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour {
        public static EventSystem current { get; set; }
        public int pixelDragThreshold = 10;

        protected override void OnEnable() { current = this; }
        protected override void OnDisable() { if (current == this) current = null; }

        /// <summary>
        /// Gives the host Input flag here, not the hover state Unity's input module keeps from its
        /// raycasts.
        /// </summary>
        public bool IsPointerOverGameObject() { return Input.overUI; }
    }

    public class PointerEventData {
        public PointerEventData(EventSystem eventSystem) { }
    }
}
