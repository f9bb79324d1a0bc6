/*
 * Controls one notification row. On enable it slides in from x 400 to 0 with a bounce. Setup
 * colours the border, sets the icon, and wires a left click to the given action; for icon types
 * other than Warning it also wires a right click that dismisses the row. Each frame Update adds
 * elapsed time and asks NotificationManager to remove the row once it passes
 * DefaultVisibleDurationInSeconds. The manager sets NotificationType before calling Setup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A CanvasGroup is guaranteed because NotificationManager fades this object's CanvasGroup when
/// removing it.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class NotificationItem : MonoBehaviour
{
    /// <summary>
    /// Seconds since the row appeared. It only grows and is compared every frame.
    /// </summary>
    private float progress = 0;
    public NotificationType NotificationType;

    private CanvasGroup CanvasGroup;

    #region Gameobjects

    [Header("Game Objects")]
    public Doozy.Engine.UI.UIButton Button;
    public Image BorderLeft;
    public Image IconSprite;
    public GameObject Panel;
    public TextMeshProUGUI TextLabel;

    #endregion Gameobjects

    #region Privat Methods

    private void OnEnable()
    {
        // The position is set before the tween so the first frame already starts off to the right.
        gameObject.transform.localPosition = new Vector3(400f, 0, 0);
        LeanTween.moveLocalX(gameObject, 0, 1f).setFrom(400f).setEase(PrefabController.Instance.BounceIn);
    }

    /// <summary>
    /// An unmapped icon type falls back to the Info colour.
    /// </summary>
    private Color32 GetColorByNotificationIconType(NotificationIconType notificationType)
    {
        switch (notificationType)
        {
            case NotificationIconType.Advice: return GameColors.UINotification_Advice;
            case NotificationIconType.Info: return GameColors.UINotification_Info;
            case NotificationIconType.Tutorial: return GameColors.UINotification_Tutorial;
            case NotificationIconType.Warning: return GameColors.UINotification_Warning;
            default: return GameColors.UINotification_Info;
        }
    }

    /// <summary>
    /// An unmapped icon type falls back to the Info icon.
    /// </summary>
    private Sprite GetSpriteByNotificationIconType(NotificationIconType notificationIconType)
    {
        switch (notificationIconType)
        {
            case NotificationIconType.Advice: return PrefabController.Instance.NotificationIcon_Advice;
            case NotificationIconType.Info: return PrefabController.Instance.NotificationIcon_Information;
            case NotificationIconType.Tutorial: return PrefabController.Instance.NotificationIcon_Tutorial;
            case NotificationIconType.Warning: return PrefabController.Instance.NotificationIcon_Warning;
            default: return PrefabController.Instance.NotificationIcon_Information;
        }
    }

    /// <summary>
    /// Static, so it can be used without a row. Only CityRequestedResourcesLimitReached maps to the
    /// warning colour; every other type gets Info.
    /// </summary>
    public static string GetHexColorByNotificationType(NotificationType notificationType)
    {
        switch (notificationType)
        {
            case NotificationType.CityRequestedResourcesLimitReached:
                return Helper.Color32ToHex(GameColors.UINotification_Warning);
            default:
                return Helper.Color32ToHex(GameColors.UINotification_Info);
        }
    }

    #endregion Privat Methods

    #region Publick Methods

    public void Setup(string text, NotificationType notificationType, NotificationIconType notificationIconType, System.Action<GameObject> action)
    {
        BorderLeft.color = GetColorByNotificationIconType(notificationIconType);
        IconSprite.sprite = GetSpriteByNotificationIconType(notificationIconType);
        Button.OnClick.OnTrigger.Action = action;

        // Warning rows get no right-click dismissal from this method.
        if (notificationIconType != NotificationIconType.Warning)
        {
            Button.OnRightClick.Enabled = true;
            Button.OnRightClick.OnTrigger.Action = (go) =>
            {
                NotificationManager.Instance.RemoveNotification(this);
            };
        }

        TextLabel.SetText(text);
    }

    #endregion Publick Methods

    #region Update Methods

    void Start()
    {
        CanvasGroup = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        // Limit-reached rows never time out here.
        if (NotificationType == NotificationType.CityRequestedResourcesLimitReached)
            return;

        progress += Time.deltaTime;

        // Once past the limit this condition stays true, so removal is requested every frame until
        // the fade finishes and destroys the object.
        if (progress > NotificationManager.Instance.DefaultVisibleDurationInSeconds)
        {
            NotificationManager.Instance.RemoveNotification(this);
        }
    }

    #endregion Update Methods
}
