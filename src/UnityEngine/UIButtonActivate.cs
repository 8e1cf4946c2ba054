/*
 * Sets a target object's active state when this element is clicked; the other pointer callbacks do
 * nothing.
 */
using UnityEngine.EventSystems;
namespace UnityEngine
{
    [AddComponentMenu("SUGUI/Interaction/Button Activate")]
    public class UIButtonActivate : MonoBehaviour, SUGUIEventSystemsInterface
    {
        public GameObject target;
        /// <summary>
        /// True shows the target on click and false hides it. Repeated clicks apply the same state
        /// rather than toggling.
        /// </summary>
        public bool state = true;
        public void OnPointerClick (PointerEventData eventData)
        {
            // With no target assigned, a click is ignored.
            if (target != null)
            {
                target.SetActive(state);
            }
        }

        public void OnPointerEnter (PointerEventData eventData)
        {
        }

        public void OnPointerExit (PointerEventData eventData)
        {
        }

		public void OnPointerDown (PointerEventData eventData)
		{
		}

		public void OnPointerUp (PointerEventData eventData)
		{
		}
    }
}
