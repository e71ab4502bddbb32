/*
 * Turns the UI object it is on into a hoverable tooltip: on waking it adds a TooltipProvider,
 * makes sure the grandparent can receive pointer raycasts, and adds an empty, centred TimerText
 * child. UpdateCardTooltips then copies the title, body and colour into the provider. It reads the
 * public fields at call time, so later changes need another call.
 */
using RoR2;
using RoR2.Orbs;
using RoR2.UI;
using UnityEngine;
using UnityEngine.UI;
using R2API;
using EntityStates.Headstompers;
using EntityStates;
using TMPro;

namespace HouseMod.Modules.Components
{
    class TooltipComponent : MonoBehaviour
    {
        public void Awake()
        {
            // woke keeps the raycaster, provider and text from being built twice.
            if (!woke)
            {
                woke = true;
                // Needs both a parent and a grandparent; the raycaster goes on the grandparent so
                // pointer hovers reach this object.
                GraphicRaycaster r = transform.parent.parent.GetComponent<GraphicRaycaster>();
                if(r == null)
                {
                    transform.parent.parent.gameObject.AddComponent <GraphicRaycaster>();
                }
                gameObject.AddComponent<TooltipProvider>();
                GameObject t = new GameObject("TimerText");
                RectTransform rT = t.AddComponent<RectTransform>();
                HGTextMeshProUGUI text = t.AddComponent<HGTextMeshProUGUI>();
                t.transform.SetParent(gameObject.transform);
                text.enableWordWrapping = false;
                text.alignment = TextAlignmentOptions.Center;
                text.fontSize = 5;
                text.faceColor = Color.white;
                text.text = "";
                rT.localPosition = Vector3.zero;
                // Min and max anchors both at (1, 0) pin the text to the parent's bottom-right
                // corner.
                rT.anchorMin = new Vector2(1, 0);
                rT.anchorMax = new Vector2(1, 0);
                rT.localScale = Vector3.one;
                rT.sizeDelta = Vector3.one;
                rT.anchoredPosition = Vector3.one;
            }
        }

        public void UpdateCardTooltips()
        {
            TooltipProvider component = GetComponent<TooltipProvider>();
            // tooltipName and tooltipDescription are looked up as language tokens; Awake must have
            // run first, because it adds the TooltipProvider read here.
            component.overrideTitleText = Language.GetString(tooltipName);
            component.overrideBodyText = Language.GetString(tooltipDescription);
            component.titleColor = tooltipColor;
        }
        
        public string tooltipName = "Test Name";
        public string tooltipDescription = "Test Description";

        public Color tooltipColor = Color.white;

        private bool woke = false;
    }
}
