/*
 * Holds the text element where the season tooltip shows its message.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class SeasonToolTipScript : MonoBehaviour
{
    public TextMeshProUGUI Message;      
}
