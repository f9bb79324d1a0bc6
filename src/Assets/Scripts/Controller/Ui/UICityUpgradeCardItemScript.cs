/*
 * Holds one text item on a city upgrade card, with references to its city and upgrade level.
 */
using TMPro;
using UnityEngine;

public class UICityUpgradeCardItemScript : MonoBehaviour
{
    [HideInInspector]
    public CityMapObject CityMapObjectRef;



    public CityUpgradeLevel CityUpgrade;

    [Header("Game Objects")]
    public TextMeshProUGUI ItemText;

    public void SetText(string text)
    {
        this.ItemText.SetText(text);
    }
}
