/*
 * Shows how many more connections of each building type one connectable map object can take. Init
 * binds the object, creates one connection item per build type under IconContainer and leaves the
 * popup inactive. UpdateConnections counts the object's current connections per type and sets each
 * item's visibility, active state, counter and color, plus the overall used/max label. While
 * enabled, LateUpdate follows the object's placeholder on screen unless IsAnimating is set.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class MapObjectConnectionsPopupScript : MonoBehaviour
{
    private CanvasGroup CanvasGroup;

    #region Game objects
    public IConnectableMapObject MapObjectRef;

    [ReadOnly] public MapObjectConnectionItem CityGameObject;
    public MapObjectConnectionItem LandmarkGameObject;
    public MapObjectConnectionItem TradeGameObject;
    public MapObjectConnectionItem IndustryGameObject;
    public MapObjectConnectionItem StorageGameObject;
    public MapObjectConnectionItem PortGameObject;

    [Header("Game objects")]
    public GameObject IconContainer;
    public TextMeshProUGUI AvailableConnectionsLabel;
    #endregion

    /// <summary>
    /// When set, LateUpdate leaves position and alpha alone so the popup can be moved by other
    /// code.
    /// </summary>
    [HideInInspector]
    public bool IsAnimating = false;

    #region Update
    private void OnEnable()
    {
        // Each enable restarts the pop-in: running tweens are cancelled, and scale starts at zero
        // and grows to one over 0.2 seconds while alpha goes to 1.
        IsAnimating = false;

        LeanTween.cancel(this.gameObject);

        transform.localScale = Vector3.zero;
        LeanTween.alpha(this.gameObject, 1F, 0.2F);
        LeanTween.scale(this.gameObject, Vector3.one, 0.2F).setEase(LeanTweenType.easeInBounce);
    }

    public void Init(IConnectableMapObject mapObject)
    {
        MapObjectRef = mapObject;
        // Starting inactive means OnEnable's pop-in plays when the popup is first shown.
        gameObject.SetActive(false);


        // Items are created in this order under IconContainer, which fixes their sibling order.
        CityGameObject = Instantiate(PrefabController.Instance.UIMapObjectConnectionItem, Vector3.zero, Quaternion.identity, IconContainer.transform).GetComponent<MapObjectConnectionItem>();
        CityGameObject.BuildType = BuildType.City;

        LandmarkGameObject = Instantiate(PrefabController.Instance.UIMapObjectConnectionItem, Vector3.zero, Quaternion.identity, IconContainer.transform).GetComponent<MapObjectConnectionItem>();
        LandmarkGameObject.BuildType = BuildType.Landmark;

        TradeGameObject = Instantiate(PrefabController.Instance.UIMapObjectConnectionItem, Vector3.zero, Quaternion.identity, IconContainer.transform).GetComponent<MapObjectConnectionItem>();
        TradeGameObject.BuildType = BuildType.Trade;

        IndustryGameObject = Instantiate(PrefabController.Instance.UIMapObjectConnectionItem, Vector3.zero, Quaternion.identity, IconContainer.transform).GetComponent<MapObjectConnectionItem>();
        IndustryGameObject.BuildType = BuildType.Industry;

        StorageGameObject = Instantiate(PrefabController.Instance.UIMapObjectConnectionItem, Vector3.zero, Quaternion.identity, IconContainer.transform).GetComponent<MapObjectConnectionItem>();
        StorageGameObject.BuildType = BuildType.Storage;

        PortGameObject = Instantiate(PrefabController.Instance.UIMapObjectConnectionItem, Vector3.zero, Quaternion.identity, IconContainer.transform).GetComponent<MapObjectConnectionItem>();
        PortGameObject.BuildType = BuildType.Port;
    }

    /// <summary>
    /// Counts connections in the connection-type group that lists buildType. A connection counts
    /// when one end has a build type from that group and the other end has this object's build
    /// type. Only the first group listing buildType is used, and 0 is returned when none lists it.
    /// Build types in one group share the count: with Industry and Storage grouped, 1 industry and
    /// 2 storage connections give 3 for both.
    /// </summary>
    private int GetConnectionsCount(List<LineConnection> connections, BuildType buildType)
    {
        int connectionCount = 0;

        foreach (MapObjectConnectionType connectionType in ((MapObject)MapObjectRef).ConnectionTypes)
        {
            // BuildTypes entries have collection keys, flattened here into one sequence of the
            // group's build types.
            var connectionBuildTypes = connectionType.BuildTypes.SelectMany(bt => bt.Key);
            if (connectionBuildTypes.Any(bt => bt == buildType) == false)
            {
                continue;
            }

            foreach (BuildType singleBuildType in connectionBuildTypes)
            {
                connectionCount += connections.Count(m => m.MapObject_Origin.BuildType == singleBuildType && m.MapObject_Destination.BuildType == ((MapObject)MapObjectRef).BuildType ||
                m.MapObject_Destination.BuildType == singleBuildType && m.MapObject_Origin.BuildType == ((MapObject)MapObjectRef).BuildType);
            }

            return connectionCount;
        }

        return connectionCount;
    }

    /// <summary>
    /// Each item is limited twice, by its per-type limit from GetConnectionTypeCount and by the
    /// object's overall MaxConnections.
    /// </summary>
    public void UpdateConnections()
    {
        List<LineConnection> connections = WorldController.Instance.GetConnections(MapObjectRef);

        int connectionCount = connections.Count();
        int maxConnectionCount = ((MapObject)MapObjectRef).MaxConnections;

        // City is always shown. Trade, Industry, Storage and Port follow whether their build
        // buttons are active, and Landmark appears once any city is level 2 or higher.
        CityGameObject.Visible = true;
        TradeGameObject.Visible = UIController.Instance.TradeButton.gameObject.activeInHierarchy;
        LandmarkGameObject.Visible = WorldController.Instance.Buildings.OfType<CityMapObject>().Any(c => c.CityType.IsAtLeastLevel2City());
        IndustryGameObject.Visible = UIController.Instance.IndustryButton.gameObject.activeInHierarchy;
        StorageGameObject.Visible = UIController.Instance.StorageButton.gameObject.activeInHierarchy;
        PortGameObject.Visible = UIController.Instance.PortButton.gameObject.activeInHierarchy;

        int cityConnectionCount = GetConnectionsCount(connections, BuildType.City);
        int landmarkConnectionCount = GetConnectionsCount(connections, BuildType.Landmark);
        int tradeConnectionCount = GetConnectionsCount(connections, BuildType.Trade);
        int industryConnectionCount = GetConnectionsCount(connections, BuildType.Industry);
        int storageConnectionCount = GetConnectionsCount(connections, BuildType.Storage);
        int portConnectionCount = GetConnectionsCount(connections, BuildType.Port);

        // An item is active only while both its type limit and the overall limit have room. Its
        // counter is the smaller remaining room, floored at 0. Example: a city limit of 3 with 1
        // city connection, and MaxConnections 4 with 3 in total, gives min(2, 1) = 1, shown in
        // green.
        CityGameObject.Active = cityConnectionCount < ((MapObject)MapObjectRef).GetConnectionTypeCount(BuildType.City) && connectionCount < maxConnectionCount;
        CityGameObject.Counter = Mathf.Max(0, Mathf.Min(((MapObject)MapObjectRef).GetConnectionTypeCount(BuildType.City) - cityConnectionCount, ((MapObject)MapObjectRef).MaxConnections - connectionCount));
        CityGameObject.CounterImage.color = CityGameObject.Counter > 0 ? GameColors.Font_Green : GameColors.Font_Red;

        LandmarkGameObject.Active = landmarkConnectionCount < ((MapObject)MapObjectRef).GetConnectionTypeCount(BuildType.Landmark) && connectionCount < maxConnectionCount;
        LandmarkGameObject.Counter = Mathf.Max(0, Mathf.Min(((MapObject)MapObjectRef).GetConnectionTypeCount(BuildType.Landmark) - landmarkConnectionCount, ((MapObject)MapObjectRef).MaxConnections - connectionCount));
        LandmarkGameObject.CounterImage.color = LandmarkGameObject.Counter > 0 ? GameColors.Font_Green : GameColors.Font_Red;

        TradeGameObject.Active = tradeConnectionCount < ((MapObject)MapObjectRef).GetConnectionTypeCount(BuildType.Trade) && connectionCount < maxConnectionCount;
        TradeGameObject.Counter = Mathf.Max(0, Mathf.Min(((MapObject)MapObjectRef).GetConnectionTypeCount(BuildType.Trade) - tradeConnectionCount, ((MapObject)MapObjectRef).MaxConnections - connectionCount));
        TradeGameObject.CounterImage.color = TradeGameObject.Counter > 0 ? GameColors.Font_Green : GameColors.Font_Red;

        IndustryGameObject.Active = industryConnectionCount < ((MapObject)MapObjectRef).GetConnectionTypeCount(BuildType.Industry) && connectionCount < maxConnectionCount;
        IndustryGameObject.Counter = Mathf.Max(0, Mathf.Min(((MapObject)MapObjectRef).GetConnectionTypeCount(BuildType.Industry) - industryConnectionCount, ((MapObject)MapObjectRef).MaxConnections - connectionCount));
        IndustryGameObject.CounterImage.color = IndustryGameObject.Counter > 0 ? GameColors.Font_Green : GameColors.Font_Red;

        StorageGameObject.Active = storageConnectionCount < ((MapObject)MapObjectRef).GetConnectionTypeCount(BuildType.Storage) && connectionCount < maxConnectionCount;
        StorageGameObject.Counter = Mathf.Max(0, Mathf.Min(((MapObject)MapObjectRef).GetConnectionTypeCount(BuildType.Storage) - storageConnectionCount, ((MapObject)MapObjectRef).MaxConnections - connectionCount));
        StorageGameObject.CounterImage.color = StorageGameObject.Counter > 0 ? GameColors.Font_Green : GameColors.Font_Red;

        PortGameObject.Active = portConnectionCount < ((MapObject)MapObjectRef).GetConnectionTypeCount(BuildType.Port) && connectionCount < maxConnectionCount;
        PortGameObject.Counter = Mathf.Max(0, Mathf.Min(((MapObject)MapObjectRef).GetConnectionTypeCount(BuildType.Port) - portConnectionCount, ((MapObject)MapObjectRef).MaxConnections - connectionCount));
        PortGameObject.CounterImage.color = PortGameObject.Counter > 0 ? GameColors.Font_Green : GameColors.Font_Red;

        // The label takes the invalid color once the total reaches MaxConnections.
        AvailableConnectionsLabel.SetText(string.Format("{0} / {1}", connectionCount, maxConnectionCount));
        AvailableConnectionsLabel.color = connectionCount < maxConnectionCount ? GameColors.UIConnectionCount_Valid : GameColors.UIConnectionCount_Invalid;
    }

    // Start is called before the first frame update
    void Start()
    {
        CanvasGroup = GetComponent<CanvasGroup>();
    }

    private void LateUpdate()
    {
        // Skips positioning before Init binds an object and while IsAnimating is set.
        if (MapObjectRef == null || IsAnimating)
        {
            return;
        }

        // Placed at the placeholder's screen point without clamping. It is made transparent when
        // its rect is not fully visible from the main camera, rather than being pushed back on
        // screen.
        transform.position = Camera.main.WorldToScreenPoint(((MapObject)MapObjectRef).PopupPlaceholder.transform.position);
        CanvasGroup.alpha = ((RectTransform)transform).IsFullyVisibleFrom(Camera.main) ? 1 : 0;
    }
    #endregion
}
