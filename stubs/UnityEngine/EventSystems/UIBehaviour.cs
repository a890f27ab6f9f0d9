// Stand-in for UnityEngine.EventSystems.UIBehaviour (engine stand-in; see README).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity, this has no parent, canvas or canvas-group change callbacks.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }

        protected virtual void OnEnable() { }

        protected virtual void Start() { }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy() { }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        protected virtual void OnRectTransformDimensionsChange() { }

        protected virtual void OnDidApplyAnimationProperties() { }

        public bool IsDestroyed()
        {
            return this == null;
        }
    }
}
