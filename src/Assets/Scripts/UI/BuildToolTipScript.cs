/*
 * Each time the tooltip is enabled, it fades its CanvasGroup to full opacity over 0.4 seconds and
 * moves up 5 units over 0.1 seconds.
 */
using UnityEngine;
using TMPro;

public class BuildToolTipScript : MonoBehaviour
{
    public TextMeshProUGUI BuildingLabel;
    public TextMeshProUGUI BuildingDescriptionLabel;
 
    public GameObject BuildingDescriptionNoteContainer;
    public TextMeshProUGUI BuildingDescriptionNoteLabel;

    private void OnEnable()
    {
        LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 1f, 0.4f);
        LeanTween.move(gameObject, gameObject.transform.position + new Vector3(0, 5f, 0), 0.1f);
    }
}
