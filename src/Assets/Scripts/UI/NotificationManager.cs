/*
 * A singleton, registered in Start, that spawns notification rows into UIController's notification
 * container. The cap is MaxNotifications, checked against the container's child count. Each new
 * row is placed below the last child, gets an icon type derived from its notification type, plays
 * a matching sound and is tracked in a list. RemoveNotification fades a row out and destroys it.
 * Callers supply the text, which GetNotificationTextByType can look up. Instance stays null until
 * this Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
    /// <summary>
    /// This is compared with the container's child count, not with the list.
    /// </summary>
    public int MaxNotifications = 5;
    /// <summary>
    /// Read each frame by every NotificationItem to decide when it times out.
    /// </summary>
    public int DefaultVisibleDurationInSeconds = 10;
    /// <summary>
    /// Created in Start. An entry is removed only after its fade-out completes.
    /// </summary>
    private List<NotificationItem> Notifications;

    #region Singleton

    public static NotificationManager Instance;

    void Start()
    {
        Instance = this;
        Notifications = new List<NotificationItem>();
    }

    #endregion Singleton

    #region Privat Methods

    /// <summary>
    /// None and any unlisted type default to Info.
    /// </summary>
    private NotificationIconType GetNotificationIconByType(NotificationType notificationType)
    {
        switch (notificationType)
        {
            case NotificationType.None:
            case NotificationType.NewResource:
            case NotificationType.ResourceRecovered:
            case NotificationType.NewCity:
            case NotificationType.PortShipArrived:
            case NotificationType.SeasonEvent:
            case NotificationType.NoFutureMonthlySummary:
                return NotificationIconType.Info;
            case NotificationType.TransportHelpReminder:
            case NotificationType.ConnectionModeReminder:
                return NotificationIconType.Advice;
            case NotificationType.ResourceExhausted:
            case NotificationType.CityRequestedResourcesLimitReached:
                return NotificationIconType.Warning;
            default:
                return NotificationIconType.Info;
        }
    }

    /// <summary>
    /// Unmapped types, including None, return an empty string.
    /// </summary>
    public string GetNotificationTextByType(NotificationType notificationType)
    {
        switch (notificationType)
        {
            case NotificationType.NewCity:
                return LocalizationManager.Instance.GetLocalizedValue("Notification_NewCity");
            case NotificationType.NewResource:
                return LocalizationManager.Instance.GetLocalizedValue("Notification_NewResource");
            case NotificationType.ResourceExhausted:
                return LocalizationManager.Instance.GetLocalizedValue("Notification_ResourceExhausted");
            case NotificationType.ResourceRecovered:
                return LocalizationManager.Instance.GetLocalizedValue("Notification_ResourceRecovered");
            case NotificationType.CityRequestedResourcesLimitReached:
                return LocalizationManager.Instance.GetLocalizedValue("Notification_CityRequestedResourcesLimitReached");
            case NotificationType.PortShipArrived:
                return LocalizationManager.Instance.GetLocalizedValue("Notification_PortShipArrived");
            case NotificationType.SeasonEvent:
                return LocalizationManager.Instance.GetLocalizedValue("Notification_SeasonEvent");
            case NotificationType.NoFutureMonthlySummary:
                return LocalizationManager.Instance.GetLocalizedValue("Notification_NoFutureMonthlySummary");
            case NotificationType.TransportHelpReminder:
                return LocalizationManager.Instance.GetLocalizedValue("Notification_TransportReminder");
            case NotificationType.ConnectionModeReminder:
                return LocalizationManager.Instance.GetLocalizedValue("Notification_ConnectionModeReminder");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Debug path: the type is None, the icon is chosen by the caller, there is no click action and
    /// no sound. Placement follows the same rules as AddNotification.
    /// </summary>
    public void AddNotificationDebug(NotificationIconType notificationIconType, string text)
    {
        var notificationType = NotificationType.None;

        var childs = UIController.Instance.NotificationContainer.transform.childCount;

        // When the container is full the request is dropped silently. Rows still fading out count
        // toward the cap, because they are destroyed only after the fade.
        if (childs >= MaxNotifications)
            return;

        var newPosition = this.transform.position;

        // The first row sits at the manager's own position. Each later row goes below the last
        // child, at its local y minus its height. For example, a last child at local y -60 with
        // height 60 gives y -120, which is then converted to world space.
        if (childs > 0)
        {
            var lastChild = (RectTransform)UIController.Instance.NotificationContainer.transform.GetChild(childs - 1);
            newPosition = this.transform.TransformPoint(0, lastChild.transform.localPosition.y - lastChild.sizeDelta.y, 0);
        }

        var uiNotification = Instantiate(PrefabController.Instance.UINotificationItem, newPosition, Quaternion.identity, UIController.Instance.NotificationContainer.transform).GetComponentInChildren<NotificationItem>();
        uiNotification.NotificationType = notificationType;
        uiNotification.Panel.transform.localPosition = newPosition;

        uiNotification.Setup(text, notificationType, notificationIconType, null);
        Notifications.Add(uiNotification);
    }

    /// <summary>
    /// Returns null when the cap is reached, so callers must check the result before using it.
    /// </summary>
    public NotificationItem AddNotification(NotificationType notificationType, string text, System.Action<GameObject> action = null)
    {
        var childs = UIController.Instance.NotificationContainer.transform.childCount;

        if (childs >= MaxNotifications)
            return null;

        var newPosition = this.transform.position;

        if (childs > 0)
        {
            var lastChild = (RectTransform)UIController.Instance.NotificationContainer.transform.GetChild(childs - 1);
            newPosition = this.transform.TransformPoint(0, lastChild.transform.localPosition.y - lastChild.sizeDelta.y, 0);
        }

        var uiNotification = Instantiate(PrefabController.Instance.UINotificationItem, newPosition, Quaternion.identity, UIController.Instance.NotificationContainer.transform).GetComponentInChildren<NotificationItem>();
        // NotificationItem.Update reads this field to decide whether the row times out.
        uiNotification.NotificationType = notificationType;
        uiNotification.Panel.transform.localPosition = newPosition;

        var notificationIconType = GetNotificationIconByType(notificationType);

        uiNotification.Setup(text, notificationType, notificationIconType, action);

        PlayNotificationSound(uiNotification.NotificationType);

        Notifications.Add(uiNotification);

        return uiNotification;
    }

    /// <summary>
    /// Plays nothing when sound is off. ResourceExhausted, ResourceRecovered and None fall to the
    /// default branch and stay silent.
    /// </summary>
    private void PlayNotificationSound(NotificationType notificationType)
    {
        if (!SoundController.Instance.SoundEnabled)
            return;

        switch (notificationType)
        {
            case NotificationType.NewResource:
            case NotificationType.NewCity:
            case NotificationType.SeasonEvent:
            case NotificationType.NoFutureMonthlySummary:
                SoundController.Instance.PlaySound(SoundController.Instance.Notification_Information);
                break;
            case NotificationType.TransportHelpReminder:
            case NotificationType.ConnectionModeReminder:
                SoundController.Instance.PlaySound(SoundController.Instance.Notification_Advice);
                break;
            case NotificationType.CityRequestedResourcesLimitReached:
                SoundController.Instance.PlaySound(SoundController.Instance.Notification_Danger);
                break;
            case NotificationType.PortShipArrived:
                SoundController.Instance.PlaySound(SoundController.Instance.Notification_ShipHasArrived);
                break; 
            default:
                return;
        }
    }

    /// <summary>
    /// Fades the row out over 0.3 seconds, then drops it from the list and destroys it. Until then
    /// it still counts toward MaxNotifications.
    /// </summary>
    public void RemoveNotification(NotificationItem notification)
    {
        LeanTween.alphaCanvas(notification.gameObject.GetComponent<CanvasGroup>(), 0f, .3f).setOnComplete(() =>
        {
            Notifications.Remove(notification);
            Destroy(notification.gameObject);
        });
    }

    #endregion Privat Methods

    void Update()
    {
    }
}
