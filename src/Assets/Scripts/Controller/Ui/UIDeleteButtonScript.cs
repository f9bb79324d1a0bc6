/*
 * Holds the type image and type label of one delete popup button.
 */
using TMPro;
using UnityEngine;

public class UIDeleteButtonScript : MonoBehaviour
{
    public GameObject TypeImage;
    public TextMeshProUGUI TypeLabel;
}
