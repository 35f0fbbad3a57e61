// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity UI package), not the real engine:
// the base of the UI components, declaring the messages as protected virtual methods so
// subclasses (e.g. the game's TutorialScrollRect) can override them and call base.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>True while the component is enabled on an active object.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
