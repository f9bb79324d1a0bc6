using UnityEngine;
using UnityEngine.UI;

public class VersionHistoryPopup : MonoBehaviour
{
    private ScrollRect scrollRect;

    public void ClosePopupGame()
    {
        // 1 is the top, so reopening the popup starts at the top. This relies on Start having set
        // scrollRect.
        scrollRect.verticalNormalizedPosition = 1f;
        gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        scrollRect = GetComponentInChildren<ScrollRect>();
    }

}
