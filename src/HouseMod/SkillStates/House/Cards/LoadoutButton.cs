/*
 * Highlights a UI element under the pointer. Awake takes the Image on the first child and hides
 * it. Entering plays the menu hover sound and shows the frame in opaque white, and leaving makes
 * it transparent again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RoR2;

namespace HouseMod.SkillStates.House
{
    public class LoadoutButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IDragHandler
    {
        private Image frame;

        private void Awake()
        {
            // The object needs a first child with an Image, or the frame is missing for every
            // later colour change.
            frame = this.transform.GetChild(0).GetComponent<Image>();
            frame.color = Color.clear;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Util.PlaySound("Play_UI_menuHover", RoR2Application.instance.gameObject);
            frame.color = new Color(1, 1, 1, 1);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            frame.color = new Color(1, 1, 1, 0);
        }

        public void OnDrag(PointerEventData eventData)
        {
        }
    }
}
