/*
 * Shows one globally requested resource type, with an icon that SetResourceIcon replaces and a
 * possibility label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIGlobalRequestedResource : MonoBehaviour
{
    // General
    [ReadOnly]
    public ResourceType ResourceType;

    // Images
    public Image ResourceIcon;

    // Game Objects
    [Header("Game Objects")]
    public TextMeshProUGUI PossibilityLabel;

    public void SetResourceIcon(Sprite sprite)
    {
        this.ResourceIcon.sprite = sprite;
    }
}
