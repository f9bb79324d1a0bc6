/*
 * True shows ActiveItem and hides InactiveItem; false does the reverse.
 */
using UnityEngine;

public class UITutorialPageItem : MonoBehaviour
{
    public GameObject ActiveItem;
    public GameObject InactiveItem;

    public void SetState(bool state)
    {
        ActiveItem.SetActive(state);
        InactiveItem.SetActive(!state);
    }
}
