using UnityEngine;
using UnityEngine.EventSystems;

namespace PsychoticBathtub.Gameplay
{
    /// <summary>
    /// Takes the pointer's enter, exit and click events for its object; a click runs the button
    /// actions on the object.
    /// </summary>
    public class Button : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public event System.Action Clicked;

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Clicked?.Invoke();
        }
    }
}
