// Stand-in for UnityEngine.UI.Selectable: whether a control takes input (its own flag and the CanvasGroups above it).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        // As in Unity: false when the control is off or a CanvasGroup above it (up to one ignoring its parents) is.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
                return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var ignoreParents = false;
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled)
                        continue;
                    if (!group.interactable)
                        return false;
                    ignoreParents |= group.ignoreParentGroups;
                }
                if (ignoreParents)
                    break;
            }
            return true;
        }

        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
    }
}
