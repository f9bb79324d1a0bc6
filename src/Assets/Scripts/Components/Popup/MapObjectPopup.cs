/*
 * Base class for popups that float over a map object in screen space. ShowPopup resets the popup
 * and reactivates it, and the subclass's UpdatePopup then fills in its content. HidePopup fades
 * and shrinks the popup and deactivates it when the tween ends. Each LateUpdate places the popup
 * at the screen projection of the object's PopupPlaceholder. IsAnimating is set by HidePopup and
 * read by LateUpdate, so positioning stops while the close tween runs. HidePopup also drives a
 * counter that triggers a one-time transport help notification.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public abstract class MapObjectPopup : MonoBehaviour
{
    /// <summary>
    /// Duration, in seconds, of both close tweens in HidePopup.
    /// </summary>
    private float popupCloseAnimationSpeed = 0.1f;

    /// <summary>
    /// Reused buffer that SetPopupScale fills and returns; nothing here assigns it to the
    /// transform.
    /// </summary>
    private Vector3 localScale;

    public StockMapObject MapObjectRef;

    public CanvasGroup CanvasGroup;

    public UITabControl TabControlComponent;

    /// <summary>
    /// True from the start of HidePopup until its scale tween completes. LateUpdate returns early
    /// while it is set, and ShowPopup clears it.
    /// </summary>
    [HideInInspector]
    public bool IsAnimating;

    /// <summary>
    /// When true, LateUpdate clamps the popup inside the screen and safe areas. When false, it sits
    /// exactly on the projected placeholder point.
    /// </summary>
    public bool PopupMoveable = true;

    #region Init

    public abstract void UpdatePopup();

    #region open close

    /// <summary>
    /// Runs on every activation, so the SetActive(false)/SetActive(true) pair in ShowPopup replays
    /// these tweens. The bounce scale starts from the 0.8 that ShowPopup sets.
    /// </summary>
    void OnEnable()
    {
        LeanTween.alpha(gameObject, 1.0f, 0.5f);
        LeanTween.scale(gameObject, Vector3.one, 0.2f).setEase(PrefabController.Instance.BounceIn);
    }

    /// <summary>
    /// Returns false for a null argument. Otherwise it is true only when the popup is active and
    /// bound to that exact map object.
    /// </summary>
    public bool IsVisible(StockMapObject mapObject = null)
    {
        return gameObject.activeInHierarchy && mapObject != null && MapObjectRef == mapObject;
    }

    /// <summary>
    /// Passes the current zoom to Helper.Remap with the zoom range running from MaxZoomDistance to
    /// MinZoomDistance and the output range from 1 to 0.5, then adds 1.
    /// </summary>
    float GetZoomScale()
    {
        // linear scale
        return 1 + Helper.Remap(CameraControl.Instance.CurrentZoom, CameraControl.Instance.MaxZoomDistance, CameraControl.Instance.MinZoomDistance, 1f, 0.5f);
    }

    /// <summary>
    /// Copies the zoom scale into all three axes of the localScale buffer and returns it. The
    /// caller must apply the result itself.
    /// </summary>
    public Vector3 SetPopupScale()
    {
        var scale = GetZoomScale();
        localScale.x = scale;
        localScale.y = scale;
        localScale.z = scale;

        return localScale;
    }
    #endregion open close

    #endregion init

    #region show hide

    /// <summary>
    /// Deactivating first makes the later SetActive(true) fire OnEnable again. Cancelling tweens
    /// stops a running hide tween's OnComplete from deactivating the popup just shown. Alpha 0 and
    /// scale 0.8 are the start values for the OnEnable tweens, and UpdatePopup runs after
    /// activation so the subclass fills the visible popup.
    /// </summary>
    public void ShowPopup()
    {
        gameObject.SetActive(false);
        IsAnimating = false;
        LeanTween.cancel(gameObject);
        gameObject.GetComponent<CanvasGroup>().alpha = 0;
        transform.localScale = Vector3.one * 0.8f;
        gameObject.SetActive(true);
        UpdatePopup();
    }

    public void HidePopup()
    {
        IsAnimating = true;
        LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 0.0f, popupCloseAnimationSpeed);
        // When the tween completes, the AnyPopupVisible check runs after this popup is
        // deactivated. SelectedComponent is therefore cleared only if no other popup is still
        // open.
        LeanTween.scale(gameObject, Vector3.one * 0.8f, popupCloseAnimationSpeed).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
        {
            IsAnimating = false;
            gameObject.SetActive(false);
            if (!PopupController.Instance.AnyPopupVisible())
            {
                UIController.Instance.SelectedComponent = null;
            }
        });
        // show the transport help reminder once the failed transport counter reaches its maximum
        if (GlobalDataController.Instance.Settings.FailedTransportReminderActive)
        {
            // The counter rises on every hide of an object whose TransportResources type is not
            // None, whether or not anything was transported.
            if (MapObjectRef.TransportResources.ResourceType != ResourceType.None)
            {
                WorldController.Instance.FailedTransportCounter++;
            }
            if (WorldController.Instance.FailedTransportCounter >= GameplayConfig.FailedTransportCounterMax)
            {
                // The "{color}" placeholder in the notification text is replaced with the hex
                // color for this notification type. Clicking the notification opens the transport
                // tutorial.
                var message = NotificationManager.Instance.GetNotificationTextByType(NotificationType.TransportHelpReminder).Replace("{color}", NotificationItem.GetHexColorByNotificationType(NotificationType.TransportHelpReminder));
                NotificationManager.Instance.AddNotification(NotificationType.TransportHelpReminder, message, (go) => { WorldController.Instance.ShowHelp(TutorialType.Transport); });
                // Clearing and saving the flag stops the outer check from passing again, so the
                // reminder fires at most once until the setting is re-enabled.
                GlobalDataController.Instance.Settings.FailedTransportReminderActive = false;
                GlobalDataController.Instance.SaveSettings();
            }
        }
    }
    #endregion show hide

    #region Update functions

    /// <summary>
    /// Caches the CanvasGroup that LateUpdate writes to every frame; RequireComponent guarantees it
    /// exists.
    /// </summary>
    public virtual void Start()
    {
        CanvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Runs after every Update of the frame. It does nothing until a map object with a placeholder
    /// is bound, and it also does nothing during the close animation.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (MapObjectRef == null || MapObjectRef.PopupPlaceholder == null || IsAnimating)
        {
            return;
        }

        // hide popup when map object is not visible and the popup is not fully on screen
        CanvasGroup.alpha = MapObjectRef.IsVisibleOnMap || ((RectTransform)transform).IsFullyVisibleFrom(Camera.main) ? 1 : 0;

        var pos = Camera.main.WorldToScreenPoint(MapObjectRef.PopupPlaceholder.transform.position);
        var rect = ((RectTransform)transform).rect;
        // Rect sizes are in canvas units, so they are multiplied by scaleFactor to match the pixel
        // coordinates from WorldToScreenPoint.
        var rectHalfWidth = (rect.width / 2f) * UIController.Instance.Canvas.scaleFactor;
        var rectHalfHeight = (rect.height / 2f) * UIController.Instance.Canvas.scaleFactor;

        // Both margins come from the bottom information area's height plus 20 units, converted to
        // pixels.
        var topSafeArea = ((UIController.Instance.UIInformationBottomAreaContainer.transform as RectTransform).rect.height + 20) * UIController.Instance.Canvas.scaleFactor;
        var bottomSafeArea = ((UIController.Instance.UIInformationBottomAreaContainer.transform as RectTransform).rect.height + 20) * UIController.Instance.Canvas.scaleFactor;

        if (PopupMoveable)
        {
            // Each axis is clamped so the popup's centre keeps half its size inside the screen.
            // Example: a 1920-wide screen, half width 200 and projected x 1850 give min(1850,
            // 1720) = 1720, then max(200, 1720) = 1720.
            transform.position = new Vector3(
            Mathf.Max(rectHalfWidth, Mathf.Min(pos.x, Screen.width - rectHalfWidth)),
            Mathf.Max(rectHalfHeight + topSafeArea, Mathf.Min(pos.y, Screen.height - rectHalfHeight - bottomSafeArea)),
            0);
        }
        else
        {
            // Uses the raw projected point, whose z is the depth in front of the camera, with no
            // clamping.
            transform.position = pos;
        }
    }

    #endregion update functions
}
