// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity UI package), not the real engine:
// the base of the UI components, declaring the messages as protected virtual methods so
// subclasses (e.g. the game's TutorialScrollRect) can override them and call base.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }
}
