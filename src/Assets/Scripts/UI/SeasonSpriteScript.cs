/*
 * Marks a season sprite with an optional warning and shows the shared season tooltip while the
 * pointer is over a warned sprite, keeping the tooltip at this sprite's placeholder.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SeasonSpriteScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private bool hasWarning;
    /// <summary>
    /// Setting the flag also shows or hides WarningIcon, so assign it through the property rather
    /// than the field.
    /// </summary>
    public bool HasWarning
    {
        get
        {
            return hasWarning;
        }

        set
        {
            hasWarning = value;
            WarningIcon.SetActive(hasWarning);
        }
    }
    public Season Season;

    [Header("Game Objects")]
    public GameObject WarningIcon;
    public GameObject ToolTipPlaceholder;
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!HasWarning || UIController.Instance == null)
        {
            return;
        }

        UIController.Instance.UISeasonToolTip?.SetActive(true);
    }

    /// <summary>
    /// Leaving the sprite hides the tooltip even when there is no warning.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (UIController.Instance == null)
        {
            return;
        }

        UIController.Instance.UISeasonToolTip?.SetActive(false);
    }

    private void LateUpdate()
    {

        if (!HasWarning || UIController.Instance == null)
        {
            return;
        }

        // Keeps the shared tooltip on this sprite's placeholder every frame while it is shown.
        if (UIController.Instance.UISeasonToolTip.activeInHierarchy) {            
            UIController.Instance.UISeasonToolTip.transform.position = ToolTipPlaceholder.transform.position;
        }
    }
  
}
