/*
 * Drives a UI icon that shows one build type's connection state. Each setter for Active, Counter,
 * BuildType and Visible stores its value and then redraws through UpdateIcon. The redraw hides the
 * object when it is not visible. Otherwise it picks the enabled or disabled sprite for the build
 * type from the shared prefab controller and writes the counter into a text element under
 * CounterImage.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MapObjectConnectionItem : MonoBehaviour
{
    private bool active;
    public bool Active {
        get {
            return active;
        }
        set {
            active = value;
            UpdateIcon();
        }
    }

    private int counter;
    public int Counter {
        get {
            return counter;
        }
        set {
            counter = value;
            UpdateIcon();
        }
    }

    public Image CounterImage;

    private Image icon;

    BuildType buildType;
    public BuildType BuildType {
        get {
            return buildType;
        }
        set {
            buildType = value; 
            UpdateIcon();
        }
    }

    private bool visible;
    public bool Visible {
        get {
            return visible;
        }
        set {
            visible = value;
            UpdateIcon();
        }
    }

    /// <summary>
    /// Looks up the Image again on every call instead of relying on an earlier cached value. When
    /// the icon is hidden it returns early, so the sprite and counter text stay stale until Visible
    /// is set to true again.
    /// </summary>
    private void UpdateIcon()
    {
        icon = GetComponent<Image>();
        icon.gameObject.SetActive(Visible);

        if (!Visible)
            return;

        // A build type with no case here keeps whatever sprite it had before, but the counter text
        // below is still refreshed.
        switch (BuildType)
        {
            case BuildType.City:
                icon.sprite = Active ? PrefabController.Instance.CitySprite : PrefabController.Instance.City_Disabled_Sprite;
                break;
            case BuildType.Trade:
                icon.sprite = Active ? PrefabController.Instance.TradeSprite : PrefabController.Instance.Trade_Disabled_Sprite;
                break;
            case BuildType.Industry:
                icon.sprite = Active ? PrefabController.Instance.IndustrySprite : PrefabController.Instance.Industry_Disabled_Sprite;
                break;
            case BuildType.Storage:
                icon.sprite = Active ? PrefabController.Instance.StorageSprite : PrefabController.Instance.Storage_Disabled_Sprite;
                break;
            case BuildType.Landmark:
                icon.sprite = Active ? PrefabController.Instance.LandmarkSprite : PrefabController.Instance.Landmark_Disabled_Sprite;
                break;
            case BuildType.Port:
                icon.sprite = Active ? PrefabController.Instance.PortSprite : PrefabController.Instance.Port_Disabled_Sprite;
                break;
        }

        // GetComponentInChildren searches CounterImage itself and then its children, and takes the
        // first TextMeshPro text it finds.
        CounterImage.GetComponentInChildren<TextMeshProUGUI>().SetText(Counter.ToString());
    }
}
