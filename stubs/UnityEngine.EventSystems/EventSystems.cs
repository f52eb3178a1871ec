// Stand-in for Unity's event system (UnityEngine.EventSystems): plain behaviours and the pointer
// handler interfaces. The host calls the handlers itself; no raycast is done.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// eventSystem is dropped here; Unity's BaseEventData keeps it and reads currentInputModule
        /// and selectedObject through it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public InputButton button { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }

    /// <summary>
    /// Empty here; Unity's EventSystem runs the current input module every frame and tracks the
    /// selected object.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        public virtual void ActivateModule()
        {
        }

        public virtual void DeactivateModule()
        {
        }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
    }

    public class StandaloneInputModule : PointerInputModule
    {
    }
}
