/*
 * Drives a city building on the hex map: it periodically asks the world for resources, claims
 * matching ones from its own stock, and grows or shrinks its population depending on how many
 * requests are still pending. Update advances three timers scaled by game speed: lifetime, the
 * request meter and population progress. AddResourceToRequestedResources, ResourceDelivered and
 * the ClaimResource coroutine move each request from pending to claimed. UpgradeCity swaps the
 * model and upgrade bonuses when a level is chosen. Hovering walks the connection graph to show
 * which trade and industry sources reach the city. Popups, notifications, achievements and music
 * are refreshed as side effects of these state changes.
 */
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stock-holding map object that can be connected and upgraded; most of its behaviour layers
/// request, population and upgrade logic on top of the stock and transport handling of its base
/// class.
/// </summary>
public class CityMapObject : StockMapObject, IConnectableMapObject, IUpgradeableMapObject
{
    /// <summary>
    /// Fractional population accumulator advanced in Update; People is set from it by rounding, so
    /// small per-frame changes add up before the integer count moves.
    /// </summary>
    private float peopleProgress = 0f;

    /// <summary>
    /// Request timer that grows by ResourceRequestValue per scaled second; reaching
    /// GameplayConfig.CityRequestTime triggers a new request, which resets it to zero.
    /// </summary>
    [SerializeField] private float requestResourceValue = 0f;
    [HeaderAttribute("CityMapObject - Properties")]
    [SerializeField] private CityType cityType;
    /// <summary>
    /// Notification raised when the request limit is reached; non-null means a critical episode is
    /// in progress, which stops a second notification until RemoveRequestedResourceFromPopup clears
    /// it.
    /// </summary>
    private NotificationItem criticalNotification;

    /// <summary>
    /// Both counter setters below store the old value before assigning the new one, so each
    /// increment also records what the count was just before.
    /// </summary>
    private int previousRequestedResourcesCount = 0;
    private int requestedResourcesCount = 0;
    public int RequestedResourcesCount 
    {
        get { return requestedResourcesCount; }
        set 
        {
            this.previousRequestedResourcesCount = this.requestedResourcesCount;
            this.requestedResourcesCount = value;
        }
    }

    private bool previousUpgradeable = false;
    private bool upgradeable = false;
    /// <summary>
    /// Changing this runs UpdateUpgradeable only when the value actually flips, so repeated
    /// assignments of the same value do not touch the upgrade icon.
    /// </summary>
    public bool Upgradeable 
    {
        get { return upgradeable; }
        set 
        {
            this.previousUpgradeable = this.upgradeable;
            this.upgradeable = value;

            if(this.previousUpgradeable != upgradeable)
            {
                UpdateUpgradeable();
            }
        }
    }    
    private int previousResourcesClaimedCount = 0;
    private int resourcesClaimedCount = 0;
    public int ResourcesClaimedCount 
    {
        get { return resourcesClaimedCount; }
        set 
        {
            this.previousResourcesClaimedCount = this.resourcesClaimedCount;
            this.resourcesClaimedCount = value;
        }
    }
    /// <summary>
    /// Assigning a type refreshes the city popup if it is showing this city; the people range and
    /// flag material are derived from this value.
    /// </summary>
    public CityType CityType 
    {
        get { return cityType;  }
        set 
        { 
            cityType = value;

            // Update the popup
            if (PopupController.Instance.CityMapObjectPopupScript.IsVisible(this))
            {
                PopupController.Instance.CityMapObjectPopupScript.UpdatePopup();
            }
        }
    }

    /// <summary>
    /// True once the pending request list has reached the configured maximum, the same limit at
    /// which Update raises the critical notification.
    /// </summary>
    public bool IsInCritalState 
    {
        get
        {
            return RequestedResources.Count >= GameplayConfig.CityMaxRequestedResources;
        }
    }

    /// <summary>
    /// Set when People equals the maximum for the current type; it zeroes the growth rate in Update
    /// and is a required condition for Upgradeable.
    /// </summary>
    private bool peopleLimitReached = false;
    private int prevPeople = 0;
    [SerializeField] private int people = 0;
    /// <summary>
    /// Values outside the min/max range of the current city type are silently ignored, so callers
    /// must clamp first as Update does.
    /// </summary>
    public int People
    {
        get { return people; }
        set 
        {
            // Both bounds throw for a city type outside the listed levels, so assigning People on
            // such a city raises an exception.
            var minPeopleForType = GetMinPeopleForCityType();
            var maxPeopleForType = GetMaxPeopleForCityType();

            if(value < minPeopleForType || value > maxPeopleForType)
            {
                return;
            }

            // Everything after the assignment runs only when the value changed, which keeps
            // particle effects, achievements and UI refreshes from firing every frame.
            this.prevPeople = this.people;
            this.people = value;

            if(prevPeople != people)
            {
                this.peopleLimitReached = people == maxPeopleForType;
                // A city becomes upgradeable only when the level configuration has an available
                // upgrade for the next resource level, the city is not a fully grown level-3 city,
                // and the population sits exactly at its type's maximum.
                this.Upgradeable = WorldController.Instance.CurrentCampaignLevel.LevelConfiguration.CityUpgrades.Where(u => u.ResourceLevel == Helper.GetNextUpgradeLevel(Helper.GetResourceLevelForCityType(this.CityType)) && u.UpgradeAvailable).Any() && CityUpgradeLimitReached() == false && peopleLimitReached == true;

                // Particles play only on growth landing on a multiple of the step; for example
                // with a step of 50, reaching 100 from 99 plays them but dropping to 100 from 101
                // does not.
                if (prevPeople < people && people % GameplayConfig.CityPeopleParticleEffect_Step == 0)
                {
                    this.NewPeopleParticles.ToList().ForEach(p => p.Play());
                }

                // The achievement is unlocked only for the four level-3 types and only at their
                // population maximum.
                if (this.CityType == CityType.Level3_WorkerCity_Trade || this.CityType == CityType.Level3_WorkerCity_Industry || this.CityType == CityType.Level3_ScienceCity_Commerce || this.CityType == CityType.Level3_ScienceCity_Storage)
                {
                    if(peopleLimitReached == true)
                    {
                        SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.FIRST_CITY_WITH_1K_PEOPLE);                        
                    }
                }

                // Update the popup
                if (PopupController.Instance.CityMapObjectPopupScript.IsVisible(this))
                {
                    PopupController.Instance.CityMapObjectPopupScript.UpdatePopup();
                }

                // The general UI is refreshed on every population change, not only when the popup
                // is open.
                UIController.Instance.UpdateUI();
            }
        }
    }

    /// <summary>
    /// Bonus values recomputed from CityUpgrades by UpdateUpgradeValues; Start sets most of them to
    /// their GameplayConfig defaults.
    /// </summary>
    [HeaderAttribute("Upgrade figures")]
    [ReadOnly] public float ResourceRequestValue;
    [ReadOnly] public float ProductionSpeedTradeValue;
    [ReadOnly] public float ProductionSpeedIndustryValue;
    [ReadOnly] public float KnowledgeValue;
    [ReadOnly] public float GrowthValue;
    [ReadOnly] public float TransportSpeedValue;
    [ReadOnly] public float TransportSpeedStorageValue;
    [ReadOnly] public float TransportSpeedCommerceValue;

    /// <summary>
    /// Particle systems played at each population step reached while growing.
    /// </summary>
    public ParticleSystem[] NewPeopleParticles;
    
    /// <summary>
    /// Upgrades currently applied to this city; created in Start and changed only through
    /// AddUpgradeItem and RemoveUpgradeItem, which recompute the bonus values.
    /// </summary>
    public List<CityUpgradeItem> CityUpgrades;

    public float LifeTime = 0.0f;

    /// <summary>
    /// When false, Update stops filling the request timer and the requested-resources popup stays
    /// hidden.
    /// </summary>
    public bool RequestingResources = true;
    /// <summary>
    /// Population change is frozen until the first resource is delivered, because Update only
    /// advances peopleProgress while this is true.
    /// </summary>
    public bool PeopleActive = false;

    /// <summary>
    /// Requests not yet satisfied; its size drives the critical state, the growth threshold in
    /// Update and the popup warning.
    /// </summary>
    public List<RequestedResourceItem> RequestedResources;

    [HeaderAttribute("CityMapObject - GameObjects")]
    [ReadOnly] public CityMapObjectRequestedResourcesPopup RequestedResourcesPopup;
    /// <summary>
    /// Created in Start; OnMapObjectMouseOver fills it with reachable resource sources and
    /// OnMapObjectMouseLeave hides it again.
    /// </summary>
    public ConnectedResourceTypesPopup ConnectedResourceTypesPopup;

    /// <summary>
    /// Gathers every trade resource and industry reachable through the connection graph, then shows
    /// them in the popup.
    /// </summary>
    public override void OnMapObjectMouseOver()
    {
        base.OnMapObjectMouseOver();

        List<ConnectedResourceType> resourceList = new List<ConnectedResourceType>();
        // The city itself is marked visited so paths that loop back through other buildings do not
        // walk its connections again.
        HashSet<IConnectableMapObject> visitedMapObjects = new HashSet<IConnectableMapObject> { this };
        foreach(var c in Connections)
        {
            // A connection may list this city as either end, so the other end is taken as the
            // neighbour; neighbours found here are marked as directly connected.
            IConnectableMapObject nextMapObject = c.MapObject_Origin == this ? c.MapObject_Destination : c.MapObject_Origin;
            UpdateConnectedResources(resourceList, visitedMapObjects, this, nextMapObject, true);
        }

        // The list is built first, but the popup is only filled and shown when the world has any
        // global resources.
        if(WorldController.Instance.GlobalResources.Any() == false)
        {
            return;
        }

        this.ConnectedResourceTypesPopup.UpdateResources(resourceList);
        this.ConnectedResourceTypesPopup.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the hex-tile highlight on every resource entry before hiding the popup, so no tile
    /// stays marked after the mouse leaves.
    /// </summary>
    public override void OnMapObjectMouseLeave()
    {
        base.OnMapObjectMouseLeave();

        if (this.ConnectedResourceTypesPopup == null)
        {
            return;
        }

        var resourcesWithIndicatorScripts = this.ConnectedResourceTypesPopup.GetComponentsInChildren<ResourceWithIndicatorScript>();
        foreach(var r in resourcesWithIndicatorScripts)
        {
            r.SetConnectedHexTile(false);
        }

        this.ConnectedResourceTypesPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Recursive step of the graph walk: trade and industry buildings end a branch and are
    /// recorded, while any other building is expanded once, guarded by visitedMapObjects, into its
    /// connections except the one leading back to originMapObject.
    /// </summary>
    private void UpdateConnectedResources(List<ConnectedResourceType> resourceList, HashSet<IConnectableMapObject> visitedMapObjects, IConnectableMapObject originMapObject, IConnectableMapObject destinationMapObject, bool topLevelResource)
    {
        if(destinationMapObject.BuildType == BuildType.Trade)
        {
            UpdateTradeResourceType(resourceList, destinationMapObject, topLevelResource);
        }
        else if(destinationMapObject.BuildType == BuildType.Industry)
        {
            UpdateIndustry(resourceList, destinationMapObject);
        }
        else if (visitedMapObjects.Add(destinationMapObject))
        {
            // Any connection touching the building just came from is skipped, so the walk does not
            // immediately step back along the edge it arrived by.
            var otherConnections = destinationMapObject.Connections.Where(c => c.MapObject_Origin != originMapObject && c.MapObject_Destination != originMapObject);
            foreach (var connection in otherConnections)
            {
                // Trade neighbours are recorded here as indirect; everything else, industry
                // included, recurses, where industry is recorded by UpdateIndustry.
                IConnectableMapObject nextMapObject = connection.MapObject_Origin == destinationMapObject ? connection.MapObject_Destination : connection.MapObject_Origin;

                switch (nextMapObject.BuildType)
                {
                    case BuildType.Trade:
                        UpdateTradeResourceType(resourceList, nextMapObject, false);
                        break;
                    default:
                        UpdateConnectedResources(resourceList, visitedMapObjects, destinationMapObject, nextMapObject, false);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Industry is listed at most once in total, with ResourceType.None, no matter how many
    /// industry buildings are reachable.
    /// </summary>
    private static void UpdateIndustry(List<ConnectedResourceType> resourceList, IConnectableMapObject destinationMapObject)
    {
        var existingResourceItem = resourceList.FirstOrDefault(r => r.MapObject.BuildType == BuildType.Industry);
        if (existingResourceItem != null)
        {
            return;
        }

        var newIndustryResourceType = new ConnectedResourceType(ResourceType.None, ResourceConnectionState.IndirectlyConnected, destinationMapObject);
        resourceList.Add(newIndustryResourceType);
    }

    /// <summary>
    /// Deduplicates by resource type; a later direct link upgrades an entry first found indirectly,
    /// switching its state and map object, but a direct entry is never downgraded.
    /// </summary>
    private static void UpdateTradeResourceType(List<ConnectedResourceType> resourceList, IConnectableMapObject destinationMapObject, bool topLevelResource)
    {
        var newTradeResourceType = new ConnectedResourceType(((TradeMapObject)destinationMapObject).ResourceType, topLevelResource ? ResourceConnectionState.DirectlyConnected : ResourceConnectionState.IndirectlyConnected, destinationMapObject);
        var existingResourceItem = resourceList.FirstOrDefault(r => r.ResourceType == newTradeResourceType.ResourceType);
        if (existingResourceItem == null)
        {
            resourceList.Add(newTradeResourceType);
        }
        else if (existingResourceItem.ResourceConnectionState == ResourceConnectionState.IndirectlyConnected && newTradeResourceType.ResourceConnectionState == ResourceConnectionState.DirectlyConnected)
        {
            existingResourceItem.ResourceConnectionState = ResourceConnectionState.DirectlyConnected;
            existingResourceItem.MapObject = destinationMapObject;
        }
    }

    /// <summary>
    /// Picks a random name from the level's list up to ten times until one is not used by any
    /// existing city; if all ten picks collide, the last pick is returned even though it is taken.
    /// </summary>
    private string GenerateCityName(IEnumerable<string> usedCityNames)
    {
        var newCityName = string.Empty;

        // Generate new city name
        for (var i = 0; i < 10; i++)
        {
            newCityName = WorldController.Instance.CurrentCampaignLevel.LevelConfiguration.CityNames[UnityEngine.Random.Range(0, WorldController.Instance.CurrentCampaignLevel.LevelConfiguration.CityNames.Count())];
            if (usedCityNames.Any(usn => usn == newCityName))
            {
                continue;
            }
            else
            {
                break;
            }
        }

        return newCityName;
    }

    /// <summary>
    /// False for every level-3 type and for the capital, the types that have no further upgrade
    /// step.
    /// </summary>
    private bool IsCityUpgradable()
    {
        return this.CityType != CityType.Level3_WorkerCity_Trade && this.CityType != CityType.Level3_WorkerCity_Industry && this.CityType != CityType.Level3_ScienceCity_Storage && this.CityType != CityType.Level3_ScienceCity_Commerce && this.CityType != CityType.Capital;
    }

    /// <summary>
    /// Keeps a per-city upgrade icon in the building UI container in step with Upgradeable, finding
    /// an existing icon by its back-reference before creating a new one.
    /// </summary>
    public void UpdateUpgradeable()
    {
        var uiUpgradeCityIcons = UIController.Instance.BuildingUIContainer.GetComponentsInChildren<UIUpgradeCityIconScript>();
        var uiUpgradeCityIcon = uiUpgradeCityIcons.FirstOrDefault(us => us.CityMapObjectRef == this);

        if(Upgradeable == true)
        {
            if (uiUpgradeCityIcon != null)
            {
                // The icon is shown only while no build type is selected, so it stays out of the
                // way during placement.
                uiUpgradeCityIcon.gameObject.SetActive(UIController.Instance.SelectedBuildType == BuildType.None);
            }
            else
            {                
                // Instantiate Upgrade Icon
                var upgradeIconGameObject = Instantiate(PrefabController.Instance.UICityUpgradeIcon, Vector3.zero, Quaternion.identity, UIController.Instance.BuildingUIContainer.transform);
                var upgradeIconScript = upgradeIconGameObject.GetComponent<UIUpgradeCityIconScript>();
                // The back-reference is what the lookup above matches on, so without it each call
                // would create another icon.
                upgradeIconScript.CityMapObjectRef = this;

                // Position Icon
                upgradeIconScript.gameObject.transform.position = Camera.main.WorldToScreenPoint(IconPlaceholder.transform.position);
                
                upgradeIconScript.gameObject.SetActive(UIController.Instance.SelectedBuildType == BuildType.None);
            }

            // The upgrade tutorial is shown the first time any city becomes upgradeable, as long
            // as it is still unlocked in the settings.
            if (GlobalDataController.Instance.Settings.TutorialStillUnlocked(TutorialType.CityUpgrades))
            {
                GlobalDataController.Instance.ShowTutorial(TutorialType.CityUpgrades);
            }
        }
        else
        {
            // When the city stops being upgradeable the icon is only deactivated, so it can be
            // reused later.
            if (uiUpgradeCityIcon != null)
            {
                uiUpgradeCityIcon.gameObject.SetActive(false);
            }                
        }
    }

    /// <summary>
    /// Removes only the first open transport that carries this stock item.
    /// </summary>
    private void RemoveResourceFromOpenTransports(StockResourceItem resourceItem)
    {
        var openTransport = WorldController.Instance.OpenTransports.Items.FirstOrDefault(ot => ot.StockResourceItem == resourceItem);
        if (openTransport != null)
        {
            WorldController.Instance.OpenTransports.Items.Remove(openTransport);
        }
    }

    /// <summary>
    /// Called when the city lands on a tile: names it uniquely among existing cities, creates its
    /// hidden request popup and matches its look to the connection-view state.
    /// </summary>
    public override void PlaceBuilding(HexTile hexTile, bool automaticallyPlaced = true)
    {
        base.PlaceBuilding(hexTile, automaticallyPlaced);

        // The city being placed may already be in the building list, in which case its own current
        // name counts as used.
        Name = GenerateCityName(WorldController.Instance.Buildings.OfType<CityMapObject>().Select(c => c.Name));

        // Init Requested Resources Popup
        RequestedResourcesPopup = Instantiate(PrefabController.Instance.UICityMapObjectRequestedResourcesPopup, Vector2.zero, Quaternion.identity, UIController.Instance.BuildingUIPopupContainer.transform).GetComponent<CityMapObjectRequestedResourcesPopup>();
        RequestedResourcesPopup.MapObjectRef = this;
        RequestedResourcesPopup.gameObject.SetActive(false);

        // While connection mode is shown, a city placed on an unselected tile is drawn gray like
        // the other non-selected tiles.
        var isGrayState = (UIController.Instance.ShowConnectionMode == true && hexTile.IsSelected == false);
        var renderers = GetComponentsInChildren<MeshRenderer>();
        foreach (var r in renderers)
        {
            hexTile.SetGrayState(r, isGrayState);
        }
    }

    /// <summary>
    /// Only the four level-3 types have a flag material; any other type yields null.
    /// </summary>
    private Material GetFlagMaterial()
    {
        switch (this.CityType)
        {
            case CityType.Level3_WorkerCity_Trade:
                return PrefabController.Instance.City_Level3_Workers_Trade_FlagMaterial;
            case CityType.Level3_WorkerCity_Industry:
                return PrefabController.Instance.City_Level3_Workers_Industry_FlagMaterial;
            case CityType.Level3_ScienceCity_Storage:
                return PrefabController.Instance.City_Level3_Science_Storage_FlagMaterial;
            case CityType.Level3_ScienceCity_Commerce:
                return PrefabController.Instance.City_Level3_Science_Commerce_FlagMaterial;
            default:
                return null;
        }
    }

    /// <summary>
    /// Adds an upgrade, recomputes all bonus values, and refreshes the popup if it shows this city.
    /// </summary>
    public void AddUpgradeItem(CityUpgradeLevel cityUpgradeLevel, UpgradeType upgradeType)
    {
        this.CityUpgrades.Add(new CityUpgradeItem(cityUpgradeLevel, upgradeType));
        UpdateUpgradeValues();

        // Update the popup
        if (PopupController.Instance.CityMapObjectPopupScript.IsVisible(this))
        {
            PopupController.Instance.CityMapObjectPopupScript.UpdatePopup();
        }
    }

    /// <summary>
    /// Removes every matching upgrade entry, so duplicates of the same level and type disappear
    /// together.
    /// </summary>
    public void RemoveUpgradeItem(CityUpgradeLevel cityUpgradeLevel, UpgradeType upgradeType)
    {
        this.CityUpgrades.RemoveAll(i => i.UpgradeLevel == cityUpgradeLevel && i.UpgradeType == upgradeType);
        UpdateUpgradeValues();

        // Update the popup
        if (PopupController.Instance.CityMapObjectPopupScript.IsVisible(this))
        {
            PopupController.Instance.CityMapObjectPopupScript.UpdatePopup();
        }
    }

    /// <summary>
    /// Walks all upgrades in order and assigns each group's value from its default; if a group
    /// holds several upgrades, the last one in the list wins.
    /// </summary>
    public void UpdateUpgradeValues()
    {
        foreach (var u in this.CityUpgrades)
        {
            switch (u.UpgradeGroup)
            {
                // Request upgrades subtract from the default, since ResourceRequestValue is the
                // rate at which the request timer fills, so a smaller value means slower requests.
                case UpgradeGroup.ResourceRequest:
                    switch (u.UpgradeType)
                    {
                        case UpgradeType.ResourceRequest5:
                            this.ResourceRequestValue = GameplayConfig.Default_ResourceRequest - GameplayConfig.Upgrade_ResourceRequest5;
                            break;
                        case UpgradeType.ResourceRequest10:
                            this.ResourceRequestValue = GameplayConfig.Default_ResourceRequest - GameplayConfig.Upgrade_ResourceRequest10;
                            break;
                        case UpgradeType.ResourceRequest20:
                            this.ResourceRequestValue = GameplayConfig.Default_ResourceRequest - GameplayConfig.Upgrade_ResourceRequest20;
                            break;
                        case UpgradeType.ResourceRequest25:
                            this.ResourceRequestValue = GameplayConfig.Default_ResourceRequest - GameplayConfig.Upgrade_ResourceRequest25;
                            break;
                        default:
                            // An unknown type inside the request group throws, while unknown types
                            // in the other groups are skipped and leave their value unchanged.
                            throw new Exception(string.Format("UpgradeType \"{0}\" is not part of UpgradeGroup \"{1}\"!", u.UpgradeType, u.UpgradeGroup));
                    }

                    break;
                case UpgradeGroup.ProductionTrade:
                    switch (u.UpgradeType)
                    {
                        case UpgradeType.TradeProductionSpeed10:
                            this.ProductionSpeedTradeValue = GameplayConfig.Default_ProductionSpeed + GameplayConfig.Upgrade_ProductionSpeed10;
                            break;
                        case UpgradeType.TradeProductionSpeed20:
                            this.ProductionSpeedTradeValue = GameplayConfig.Default_ProductionSpeed + GameplayConfig.Upgrade_ProductionSpeed20;
                            break;
                    }

                    break;
                case UpgradeGroup.ProductionIndustry:
                    switch (u.UpgradeType)
                    {
                        case UpgradeType.IndustryProductionSpeed15:
                            this.ProductionSpeedIndustryValue = GameplayConfig.Default_ProductionSpeed + GameplayConfig.Upgrade_ProductionSpeed15;
                            break;
                    }

                    break;
                case UpgradeGroup.Knowledge:
                    switch (u.UpgradeType)
                    {
                        case UpgradeType.Knowledge10:
                            this.KnowledgeValue = GameplayConfig.Default_Knowledge + GameplayConfig.Upgrade_Knowledge10;
                            break;
                        case UpgradeType.Knowledge20:
                            this.KnowledgeValue = GameplayConfig.Default_Knowledge + GameplayConfig.Upgrade_Knowledge20;
                            break;
                        case UpgradeType.Knowledge25:
                            this.KnowledgeValue = GameplayConfig.Default_Knowledge + GameplayConfig.Upgrade_Knowledge25;
                            break;
                    }

                    break;
                case UpgradeGroup.Growth:
                    switch (u.UpgradeType)
                    {
                        case UpgradeType.Growth10:
                            this.GrowthValue = GameplayConfig.Default_Growth + GameplayConfig.Upgrade_Growth10;
                            break;
                        case UpgradeType.Growth15:
                            this.GrowthValue = GameplayConfig.Default_Growth + GameplayConfig.Upgrade_Growth15;
                            break;
                        case UpgradeType.Growth20:
                            this.GrowthValue = GameplayConfig.Default_Growth + GameplayConfig.Upgrade_Growth20;
                            break;
                    }

                    break;
                case UpgradeGroup.Transport:
                    switch (u.UpgradeType)
                    {
                        case UpgradeType.TransportSpeed20:
                            this.TransportSpeedValue = GameplayConfig.Default_TransportSpeed + GameplayConfig.Upgrade_TransportSpeed20;
                            break;
                        case UpgradeType.TransportSpeed25:
                            this.TransportSpeedValue = GameplayConfig.Default_TransportSpeed + GameplayConfig.Upgrade_TransportSpeed25;
                            break;
                    }

                    break;
                default:
                    // Any upgrade group outside the listed ones throws, stopping the recomputation
                    // part way.
                    throw new Exception(string.Format("UpgradeGroup \"{0}\" could not be found!", u.UpgradeGroup));
            }
        }
    }

    /// <summary>
    /// Each level starts at the maximum of the level it grew from, so population never drops below
    /// what was needed to reach the level; level 1 starts at zero.
    /// </summary>
    public int GetMinPeopleForCityType()
    {
        switch (this.CityType)
        {
            case CityType.Level1:
                return 0;
            case CityType.Level2_WorkerCity:
            case CityType.Level2_ScienceCity:
                return GameplayConfig.CityMaxPeople_Level1;
            case CityType.Level3_WorkerCity_Trade:
            case CityType.Level3_WorkerCity_Industry:
                return GameplayConfig.CityMaxPeople_Level2_Workers;
            case CityType.Level3_ScienceCity_Storage:
            case CityType.Level3_ScienceCity_Commerce:
                return GameplayConfig.CityMaxPeople_Level2_Science;
            default:
                // The capital and any other unlisted type throw here.
                throw new Exception("Error in function \"GetMaxPeopleForCityType\". CityType could not be found!");
        }
    }

    /// <summary>
    /// Maximum population for each type; it is both the clamp used in Update and the value that
    /// sets peopleLimitReached.
    /// </summary>
    public int GetMaxPeopleForCityType()
    {
        switch (this.CityType)
        {
            case CityType.Level1:
                return GameplayConfig.CityMaxPeople_Level1;
            case CityType.Level2_WorkerCity:
                return GameplayConfig.CityMaxPeople_Level2_Workers;            
            case CityType.Level2_ScienceCity:
                return GameplayConfig.CityMaxPeople_Level2_Science;
            case CityType.Level3_WorkerCity_Trade:
                return GameplayConfig.CityMaxPeople_Level3_WorkerCity_Trade;
            case CityType.Level3_WorkerCity_Industry:
                return GameplayConfig.CityMaxPeople_Level3_WorkerCity_Industry;            
            case CityType.Level3_ScienceCity_Storage:
                return GameplayConfig.CityMaxPeople_Level3_ScienceCity_Storage;
            case CityType.Level3_ScienceCity_Commerce:
                return GameplayConfig.CityMaxPeople_Level3_ScienceCity_Commerce;
            default:
                throw new Exception("Error in function \"GetMaxPeopleForCityType\". CityType could not be found!");
        }
    }    

    /// <summary>
    /// True once population is at least the maximum for the current type; unlisted types throw.
    /// </summary>
    public bool PeopleReachedForLevel()
    {
        switch (this.CityType)
        {
            case CityType.Level1:
                return People >= GameplayConfig.CityMaxPeople_Level1;
            case CityType.Level2_WorkerCity:
                return People >= GameplayConfig.CityMaxPeople_Level2_Workers;
            case CityType.Level2_ScienceCity:
                return People >= GameplayConfig.CityMaxPeople_Level2_Science;
            case CityType.Level3_WorkerCity_Trade:
                return People >= GameplayConfig.CityMaxPeople_Level3_WorkerCity_Trade;
            case CityType.Level3_WorkerCity_Industry:
                return People >= GameplayConfig.CityMaxPeople_Level3_WorkerCity_Industry;
            case CityType.Level3_ScienceCity_Storage:
                return People >= GameplayConfig.CityMaxPeople_Level3_ScienceCity_Storage;
            case CityType.Level3_ScienceCity_Commerce:
                return People >= GameplayConfig.CityMaxPeople_Level3_ScienceCity_Commerce;
            default:
                throw new Exception("Error in function \"PeopleReachedForLevel\". CityType could not be found!");
        }
    }

    /// <summary>
    /// Only the four level-3 types can report the limit; levels 1 and 2 always return false because
    /// they can still be upgraded.
    /// </summary>
    public bool CityUpgradeLimitReached()
    {
        switch (this.CityType)
        {
            case CityType.Level3_WorkerCity_Trade:
                return People >= GameplayConfig.CityMaxPeople_Level3_WorkerCity_Trade;
            case CityType.Level3_WorkerCity_Industry:
                return People >= GameplayConfig.CityMaxPeople_Level3_WorkerCity_Industry;
            case CityType.Level3_ScienceCity_Storage:
                return People >= GameplayConfig.CityMaxPeople_Level3_ScienceCity_Storage;
            case CityType.Level3_ScienceCity_Commerce:
                return People >= GameplayConfig.CityMaxPeople_Level3_ScienceCity_Commerce;
            default:
                return false;
        }
    }

    /// <summary>
    /// Worker cities use their first transport-group upgrade, if they have one, to derive the speed
    /// directly from the config; all other cities, and upgrades of other transport types, fall back
    /// to TransportSpeedValue.
    /// </summary>
    public override float GetTransportSpeed(IConnectableMapObject connectedMapObject)
    {
        var optionalUpgrade = default(CityUpgradeItem);

        if (Helper.IsWorkerCity(this.CityType))
        {
            optionalUpgrade = this.CityUpgrades.FirstOrDefault(u => u.UpgradeGroup == UpgradeGroup.Transport);
        }

        if (optionalUpgrade == null)
        {
            return this.TransportSpeedValue;
        }
        else
        {
            switch (optionalUpgrade.UpgradeType)
            {
                case UpgradeType.TransportSpeed20:
                    return GameplayConfig.Default_TransportSpeed + GameplayConfig.Upgrade_TransportSpeed20;
                case UpgradeType.TransportSpeed25:
                    return GameplayConfig.Default_TransportSpeed + GameplayConfig.Upgrade_TransportSpeed25;
                default:
                    return this.TransportSpeedValue;
            }
        }
    }

    /// <summary>
    /// Registers the city with its popup, recolours tiles for the new selection, and opens the
    /// popup on its first tab.
    /// </summary>
    public override void SelectMapObject()
    {
        base.SelectMapObject();

        // set selected map object in popup
        PopupController.Instance.CityMapObjectPopupScript.SetMapObject(this);

        // Update TileDisplay
        WorldController.Instance.UpdateAllTileColors();

        // show popup
        PopupController.Instance.CityMapObjectPopupScript.ShowPopup();
        // Choosing the first tab on every selection makes the popup always open on the same view.
        PopupController.Instance.CityMapObjectPopupScript.TabControl.Items[0].Button.ChooseItem();
    }

    /// <summary>
    /// Undoes selection state: hides the popup, returns pending transport resources to stock, and
    /// drops unsaved popup edits.
    /// </summary>
    public override void DeselectMapObject()
    {
        base.DeselectMapObject();

        // Update TileDisplay
        WorldController.Instance.UpdateAllTileColors();

        // Hide popup
        PopupController.Instance.CityMapObjectPopupScript.HidePopup();

        // return transport resources to the stock
        foreach (var resourceItem in TransportResources.Items)
        {
            // Each resource staged for transport goes back into the stock by type before the
            // transport list is cleared.
            ResourcesInStock.AddResource(resourceItem.ResourceType);
        }
        
        TransportResources.Reset();

        // Any popup edit still open is discarded and edit mode is left.
        if (GlobalDataController.Instance.UIEditMode)
        {
            PopupController.Instance.CityMapObjectPopupScript.DiscardChanges();
            GlobalDataController.Instance.UIEditMode = false;
        }
    }

    /// <summary>
    /// Applies a chosen city type: replaces the model, swaps the level-specific upgrades, triggers
    /// achievements and sounds, refreshes connected producers and villagers, and resumes the game.
    /// </summary>
    public void UpgradeCity(CityType cityType)
    {
        // Clearing Upgradeable first hides the upgrade icon through its setter, and resetting the
        // limit flag lets the population grow again under the new maximum.
        Upgradeable = false;
        peopleLimitReached = false;
        // Assigning through the property also refreshes the popup for the new type.
        this.CityType = cityType;        

        // Destroy old model
        foreach(Transform m in Model.transform)
        {
            // All children of the model are destroyed, so a type without a case below is left
            // without a model.
            Destroy(m.gameObject);
        }

        GameObject cityGameObject = null;
        switch (this.CityType)
        {
            case CityType.Level2_WorkerCity:
                cityGameObject = Instantiate(PrefabController.Instance.City_Level2_Workers_Prefab, HexTileRef.transform.position, Quaternion.identity, Model.transform);
                // Each level adds its own bonuses; level-3 cases remove some level-2 items first
                // so the new values replace them in UpdateUpgradeValues.
                this.AddUpgradeItem(CityUpgradeLevel.WorkerCity, UpgradeType.ResourceRequest5);
                this.AddUpgradeItem(CityUpgradeLevel.WorkerCity, UpgradeType.TradeProductionSpeed10);

                SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.FIRST_WORKER_CITY_LEVEL2); 
                SoundController.Instance.PlaySound(SoundController.Instance.WorkerCityUpgrade, playLooped: false);
                break;
            case CityType.Level3_WorkerCity_Trade:
                cityGameObject = Instantiate(PrefabController.Instance.City_Level3_Workers_Prefab, HexTileRef.transform.position, Quaternion.identity, Model.transform);

                // Update the production speed according to the new city level
                this.RemoveUpgradeItem(CityUpgradeLevel.WorkerCity, UpgradeType.ResourceRequest5);
                this.RemoveUpgradeItem(CityUpgradeLevel.WorkerCity, UpgradeType.TradeProductionSpeed10);
                this.AddUpgradeItem(CityUpgradeLevel.TradeCity, UpgradeType.ResourceRequest20);
                this.AddUpgradeItem(CityUpgradeLevel.TradeCity, UpgradeType.TradeProductionSpeed20);
                this.AddUpgradeItem(CityUpgradeLevel.TradeCity, UpgradeType.TransportSpeed20);

                SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.FIRST_TRADE_CITY_LEVEL3);

                // Reaching level 3 through either worker branch activates every landmark on the
                // map.
                foreach (var l in WorldController.Instance.Buildings.OfType<LandmarkMapObject>()) { l.ActivateLandmark(); }

                SoundController.Instance.PlaySound(SoundController.Instance.WorkerCityUpgrade, playLooped: false);
                break;
            case CityType.Level3_WorkerCity_Industry:
                cityGameObject = Instantiate(PrefabController.Instance.City_Level3_Workers_Prefab, HexTileRef.transform.position, Quaternion.identity, Model.transform);

                // Update the production speed according to the new city level
                this.RemoveUpgradeItem(CityUpgradeLevel.WorkerCity, UpgradeType.ResourceRequest5);
                this.AddUpgradeItem(CityUpgradeLevel.IndustryCity, UpgradeType.ResourceRequest20);
                this.AddUpgradeItem(CityUpgradeLevel.IndustryCity, UpgradeType.IndustryProductionSpeed15);
                this.AddUpgradeItem(CityUpgradeLevel.IndustryCity, UpgradeType.TransportSpeed25);

                SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.FIRST_INDUSTRY_CITY_LEVEL3);

                foreach (var l in WorldController.Instance.Buildings.OfType<LandmarkMapObject>()) { l.ActivateLandmark(); }

                SoundController.Instance.PlaySound(SoundController.Instance.WorkerCityUpgrade, playLooped: false);
                break;
            case CityType.Level2_ScienceCity:
                cityGameObject = Instantiate(PrefabController.Instance.City_Level2_Science_Prefab, HexTileRef.transform.position, Quaternion.identity, Model.transform);

                // Update the production speed according to the new city level
                this.AddUpgradeItem(CityUpgradeLevel.ScienceCity, UpgradeType.ResourceRequest10);
                this.AddUpgradeItem(CityUpgradeLevel.ScienceCity, UpgradeType.Growth10);
                this.AddUpgradeItem(CityUpgradeLevel.ScienceCity, UpgradeType.Knowledge10);

                SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.FIRST_SCIENCE_CITY_LEVEL2);
                SoundController.Instance.PlaySound(SoundController.Instance.ScienceCityUpgrade, playLooped: false);
                break;
            case CityType.Level3_ScienceCity_Storage:
                cityGameObject = Instantiate(PrefabController.Instance.City_Level3_Science_Prefab, HexTileRef.transform.position, Quaternion.identity, Model.transform);

                // Update the production speed according to the new city level
                this.RemoveUpgradeItem(CityUpgradeLevel.ScienceCity, UpgradeType.ResourceRequest10);
                this.RemoveUpgradeItem(CityUpgradeLevel.ScienceCity, UpgradeType.Growth10);
                this.RemoveUpgradeItem(CityUpgradeLevel.ScienceCity, UpgradeType.Knowledge10);

                this.AddUpgradeItem(CityUpgradeLevel.StorageCity, UpgradeType.ResourceRequest25);
                this.AddUpgradeItem(CityUpgradeLevel.StorageCity, UpgradeType.Growth15);
                this.AddUpgradeItem(CityUpgradeLevel.StorageCity, UpgradeType.Knowledge25);

                SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.FIRST_STORAGE_CITY_LEVEL3);
                SoundController.Instance.PlaySound(SoundController.Instance.ScienceCityUpgrade, playLooped: false);
                break;
            case CityType.Level3_ScienceCity_Commerce:
                cityGameObject = Instantiate(PrefabController.Instance.City_Level3_Science_Prefab, HexTileRef.transform.position, Quaternion.identity, Model.transform);

                // Update the production speed according to the new city level
                this.RemoveUpgradeItem(CityUpgradeLevel.ScienceCity, UpgradeType.ResourceRequest10);
                this.RemoveUpgradeItem(CityUpgradeLevel.ScienceCity, UpgradeType.Growth10);

                this.AddUpgradeItem(CityUpgradeLevel.CommerceCity, UpgradeType.ResourceRequest25);
                this.AddUpgradeItem(CityUpgradeLevel.CommerceCity, UpgradeType.Growth20);
                this.AddUpgradeItem(CityUpgradeLevel.CommerceCity, UpgradeType.Knowledge20);

                SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.FIRST_COMMERCE_CITY_LEVEL3);
                SoundController.Instance.PlaySound(SoundController.Instance.ScienceCityUpgrade, playLooped: false);
                break;
            default:
                break;
        }

        // Types without a case, such as level 1 or the capital, stop here and skip the connection
        // refresh, villager spawn and unpause below.
        if (cityGameObject == null)
        {
            return;
        }

        // Update the landmark popup if it is currently open
        if (PopupController.Instance.LandmarkMapObjectPopupScript.IsVisible(null))
        {
            // The landmark popup is refreshed in case its content depends on city levels.
            PopupController.Instance.LandmarkMapObjectPopupScript.UpdatePopup();
        }

        // Update the connections
        var tradeConnections = WorldController.Instance.GetConnections<TradeMapObject>(this, BuildType.Trade);
        foreach (var tradeMapObject in tradeConnections)
        {
            tradeMapObject.UpdateUpgradeValues();
        }

        var industryConnections = WorldController.Instance.GetConnections<IndustryMapObject>(this, BuildType.Industry);
        foreach (var industryMapObject in industryConnections)
        {
            industryMapObject.UpdateUpgradeValues();
        }

        // Update the particleSystems
        var particleSystems = Model.GetComponentsInChildren<ParticleSystem>();
        // Every particle system under the model is restarted so the new model's effects run at
        // once.
        ParticleSystems = new ParticleSystem[particleSystems.Length];
        foreach (var particleSystem in particleSystems)
        {
            particleSystem.Play();
        }

        // Flag meshes are found by the "Flags" layer, and all of them get the level-3 material for
        // the new type.
        var allFlagRends = GetComponentsInChildren<SkinnedMeshRenderer>().Where(m => m.gameObject.layer == LayerMask.NameToLayer("Flags"));
        foreach (var r in allFlagRends)
        {
            r.material = GetFlagMaterial();
        }

        // Adds the villagers of the new level on top of those already spawned.
        this.SpawnVillager(cityType);

        // Unpause World
        WorldController.Instance.SetGameSpeed(InputController.Instance.IsInPauseMode ? GameSpeed.Pause : GameSpeed.Speedx1, false);

        // Input that was blocked while the upgrade cards were shown is released and the cards are
        // hidden; the game returns to normal speed unless pause mode is on.
        GlobalDataController.Instance.BlockCameraInteractions = false;
        GlobalDataController.Instance.BlockKeyInteractions = false;
        UIController.Instance.UpgradeCardContainer.SetActive(false);
    }

    /// <summary>
    /// Spawns villagers for the given level, each linked back to this city; the number spawned is
    /// end minus start.
    /// </summary>
    public void SpawnVillager(CityType cityType)
    {
        var start = 0;
        var end = 0;

        // For example with 3 villagers for level 1 and 2 for level 2, a level-2 city runs from 3
        // to 5 and spawns 2; a type without a case leaves both at zero and spawns none.
        switch (cityType)
        {
            case CityType.Level1:
                end = GameplayConfig.CityVillager_Level1;
                break;
            case CityType.Level2_WorkerCity:
            case CityType.Level2_ScienceCity:
                start = GameplayConfig.CityVillager_Level1;
                end = GameplayConfig.CityVillager_Level1 + GameplayConfig.CityVillager_Level2;
                break;
            case CityType.Level3_WorkerCity_Trade:
            case CityType.Level3_WorkerCity_Industry:
            case CityType.Level3_ScienceCity_Storage:
            case CityType.Level3_ScienceCity_Commerce:
                start = GameplayConfig.CityVillager_Level2;
                end = GameplayConfig.CityVillager_Level2 + GameplayConfig.CityVillager_Level3;
                break;
        }

        for (int i = start; i < end; i++)
        {
            var peopleModelGO = Instantiate(PrefabController.Instance.People_Villager_Prefab, transform.position, Quaternion.identity, transform);

            var peopleModelScript = peopleModelGO.GetComponent<PeopleVillagerScript>();
            peopleModelScript.MapObjectRef = this;
        }        
    }

    /// <summary>
    /// The popup is shown only while the city is requesting and at least one request is pending.
    /// </summary>
    public void UpdateInstantPopupVisibility()
    {
        // Show the instant menu only if any resource is requested
        this.RequestedResourcesPopup.gameObject.SetActive(this.RequestingResources == true && this.RequestedResources.Count() > 0);
    }

    /// <summary>
    /// Called when the request timer is full: asks the world for a resource, then either takes it
    /// from stock at once or adds it to the pending list with a popup icon.
    /// </summary>
    public void AddResourceToRequestedResources()
    {
        // Reset progress
        requestResourceValue = 0f;

        // Try to add resource
        var newResourceType = WorldController.Instance.RequestNewResource(this);

        // If no resource is available or the maximum of simultaneously requested resources is reached, then return
        if (newResourceType == ResourceType.None || this.RequestedResources.Count() >= GameplayConfig.CityMaxRequestedResources)
        {
            // Nothing is added when the world has no resource to offer or the pending list is
            // already at its maximum, and the requested counter does not move.
            return;
        }

        // Increase RequestedResources meter
        RequestedResourcesCount++;

        var requestedResource = new RequestedResourceItem(newResourceType);

        // If the stock already holds the resource, the request is fulfilled at once: the claim
        // counter and knowledge go up and the item leaves stock without ever showing in the popup.
        var stockResourceItem = this.GetStockResourceItem(requestedResource);
        if (stockResourceItem != null)
        {
            ResourcesClaimedCount++;
            this.Knowledge = this.Knowledge + KnowledgeValue;
            this.RemoveResourceFromStock(stockResourceItem);
        }
        else
        {
            // Otherwise the request becomes pending and gets an icon that points back to the city
            // and to the request object, which RemoveRequestedResourceFromPopup later matches on.
            this.RequestedResources.Add(requestedResource);

            // Instantiate a new resource icon
            var uiRequestedResourceScript = Instantiate(PrefabController.Instance.UIRequestedResourcePrefab, Vector3.zero, Quaternion.identity, this.RequestedResourcesPopup.RequestedResourcesContainer.transform).GetComponent<UIRequestedResource>();

            // Set variables
            uiRequestedResourceScript.CityMapObjectRef = this;
            uiRequestedResourceScript.RequestedResourceRef = requestedResource;

            // set resource icon
            uiRequestedResourceScript.SetResourceIcon(Helper.GetResourceSprite(newResourceType));

            UpdateInstantPopupVisibility();
        }
    }

    /// <summary>
    /// Runs when a resource arrives: starts population change, refreshes the popup, clears stale
    /// request links in stock, then tries to satisfy one matching pending request.
    /// </summary>
    public override void ResourceDelivered(StockResourceItem resourceData)
    {
        base.ResourceDelivered(resourceData);

        // The first delivery turns on population change in Update and it stays on from then on.
        PeopleActive = true;

        // Update the popup
        if (PopupController.Instance.CityMapObjectPopupScript.IsVisible(this))
        {
            PopupController.Instance.CityMapObjectPopupScript.UpdatePopup();
        }
                
        // Links to requests that no longer exist are cleared first, so stock items freed that way
        // can serve the lookup below.
        this.ResetNonRequestedResources();

        // Only the first pending request of the delivered type with no stock item bound is
        // handled, one request per delivery.
        var requestedResource = RequestedResources.FirstOrDefault(rr => rr.ResourceType == resourceData.ResourceType && rr.StockResourceItemRef == null);
        if (requestedResource != null)
        {
            this.CheckClaimResource(requestedResource);
        }
    }

    /// <summary>
    /// Both overrides add only a popup refresh after the base removal.
    /// </summary>
    public override void RemoveResourceFromStock(StockResourceItem resourceItem)
    {
        base.RemoveResourceFromStock(resourceItem);
        
        // Update the popup
        if (PopupController.Instance.CityMapObjectPopupScript.IsVisible(this))
        {
            PopupController.Instance.CityMapObjectPopupScript.UpdatePopup();
        }
    }

    public override void RemoveResourceFromTransportStock(StockResourceItem resourceItem)
    {
        base.RemoveResourceFromTransportStock(resourceItem);

        // Update the popup
        if (PopupController.Instance.CityMapObjectPopupScript.IsVisible(this))
        {
            PopupController.Instance.CityMapObjectPopupScript.UpdatePopup();
        }
    }

    /// <summary>
    /// Removes a fulfilled request and its icon, then ends the critical state once few enough
    /// requests remain.
    /// </summary>
    private void RemoveRequestedResourceFromPopup(StockResourceItem resourceItem)
    {
        // The request is found by the stock item bound to it, and the icon below by the request
        // stored on that stock item; both links must point to the same request for it to be
        // removed.
        var requestedResource = RequestedResources.FirstOrDefault(rr => rr.StockResourceItemRef == resourceItem);
        if (requestedResource != null && requestedResource.ResourceType == ResourceType.None)
        {
            return;
        }

        foreach (Transform requestedResourceTransform in this.RequestedResourcesPopup.RequestedResourcesContainer.transform)
        {
            var uiRequestedResourceScript = requestedResourceTransform.GetComponent<UIRequestedResource>();

            // Only the first matching icon is removed, along with the request from the list.
            if (uiRequestedResourceScript.RequestedResourceRef == resourceItem.RequestedResourceItemRef)
            {
                // Remove requested resource
                RequestedResources.Remove(requestedResource);

                // Remove selected resource from the popup
                uiRequestedResourceScript.RemoveRequestedResourceFromPopup();
                break;
            }
        }

        // The critical state ends at a lower count than the one that starts it, so it does not
        // switch on and off with each single request.
        if (RequestedResources.Count() <= GameplayConfig.CityRequestedResources_EndCriticalSituation)
        {
            this.RequestedResourcesPopup.HideWarning();
            if (this.criticalNotification != null)
            {
                NotificationManager.Instance.RemoveNotification(this.criticalNotification);
                this.criticalNotification = null;
            }

            // Critical music is left only when no city still shows its warning; the track index
            // moves on and the next track cross-fades in.
            if (WorldController.Instance.Buildings.OfType<CityMapObject>().All(c => c.RequestedResourcesPopup.IsWarningShown() == false) && SoundController.Instance != null && SoundController.Instance.IsPlayingMusic(SoundController.Instance.CriticalSituation))
            {
                SoundController.Instance.CurrentTrackIndex++;
                SoundController.Instance?.PlayMusicWithCrossFade();
            }
        }
    }

    /// <summary>
    /// Coroutine that delays a claim, then counts it, adds knowledge and removes the item from open
    /// transports, stock and the pending requests.
    /// </summary>
    public IEnumerator ClaimResource(StockResourceItem resourceData)
    {
        // The wait is divided by the integer game speed, so for example a speed value of 2 halves
        // the delay.
        yield return new WaitForSeconds(GameplayConfig.WaitTime_CityClaimResource / (int)WorldController.Instance.GameSpeed);
        this.ResourcesClaimedCount++;
        this.Knowledge = this.Knowledge + KnowledgeValue;
        
        // The transport is removed again after the wait, in case a new transport for the item was
        // opened meanwhile.
        this.RemoveResourceFromOpenTransports(resourceData);

        this.RemoveResourceFromStock(resourceData);
        this.RemoveRequestedResourceFromPopup(resourceData);
    }

    /// <summary>
    /// Tries every pending request that has no stock item bound; the list is copied first so the
    /// loop is not affected if the list changes during the calls.
    /// </summary>
    public void CheckClaimResources()
    {
        foreach (var requestedResource in RequestedResources.Where(r => r.StockResourceItemRef == null).ToList())
        {
            this.CheckClaimResource(requestedResource);
        }
    }

    /// <summary>
    /// Looks up a stock item for the request and, if one exists, cancels its open transport and
    /// starts the delayed claim.
    /// </summary>
    public void CheckClaimResource(RequestedResourceItem requestedResource)
    {
        var stockResource = this.GetStockResourceItem(requestedResource);
        if (stockResource == null)
        {
            return;
        }

        // The open transport is dropped now so the item is not sent elsewhere while the claim
        // waits.
        var openTransport = WorldController.Instance.OpenTransports.Items.FirstOrDefault(ot => ot.StockResourceItem == stockResource);
        if (openTransport != null)
        {
            WorldController.Instance.OpenTransports.Items.Remove(openTransport);
        }

        StartCoroutine(this.ClaimResource(stockResource));
    }

    /// <summary>
    /// Clears the request link on any stock item whose request is no longer in RequestedResources,
    /// so those items count as free again.
    /// </summary>
    private void ResetNonRequestedResources()
    {
        var dirtyRequestedResourceItemRefs = this.ResourcesInStock.Resources.SelectMany(i => i.Items).Where(rr => rr.RequestedResourceItemRef != null && RequestedResources.Any(r => r == rr.RequestedResourceItemRef) == false);
        foreach (var drr in dirtyRequestedResourceItemRefs)
        {
            drr.RequestedResourceItemRef = null;
        }
    }

    /// <summary>
    /// Initializes a new city as level 1 with default stock limits, manual transport, default bonus
    /// values and its allowed connection types.
    /// </summary>
    public override void Start()
    {
        base.Start();

        // Both lists are created here, so they are empty until Start has run.
        RequestedResources = new List<RequestedResourceItem>();
        CityUpgrades = new List<CityUpgradeItem>();

        // Init Connected Resource Popup
        ConnectedResourceTypesPopup = Instantiate(PrefabController.Instance.UIConnectedResourcesPrefab, Vector3.zero, Quaternion.identity, UIController.Instance.BuildingUIPopupContainer.transform).GetComponent<ConnectedResourceTypesPopup>();
        ConnectedResourceTypesPopup.gameObject.SetActive(false);
        ConnectedResourceTypesPopup.MapObjectRef = this;

        // Set through the property, so the popup is refreshed if it already shows this city.
        CityType = CityType.Level1;

        MaxStock = GameplayConfig.StockCapacity_City;
        MaxStockResourceAmount = GameplayConfig.InitialMaxStockResources;
        
        // Cities use manual transport.
        TransportMode = TransportMode.Manual;

        // Defaults used until upgrades change them through UpdateUpgradeValues.
        ResourceRequestValue = GameplayConfig.Default_ResourceRequest;
        ProductionSpeedTradeValue = GameplayConfig.Default_ProductionSpeed;
        ProductionSpeedIndustryValue = GameplayConfig.Default_ProductionSpeed;
        KnowledgeValue = GameplayConfig.Default_Knowledge;
        TransportSpeedValue = GameplayConfig.Default_TransportSpeed;
        TransportSpeedStorageValue = GameplayConfig.Default_TransportSpeed;
        TransportSpeedCommerceValue = GameplayConfig.Default_TransportSpeed;

        // Trade and industry each get their own connection type, while storage, other cities,
        // landmarks and ports share one connection type built with the value 1.
        MaxConnections = GameplayConfig.MaxConnections_City;
        ConnectionTypes.Add(new MapObjectConnectionType(BuildType.Trade));
        ConnectionTypes.Add(new MapObjectConnectionType(BuildType.Industry));
        ConnectionTypes.Add(new MapObjectConnectionType(new List<BuildType> { BuildType.Storage, BuildType.City, BuildType.Landmark, BuildType.Port }, 1));
    }

    /// <summary>
    /// Per-frame driver: advances lifetime, the request timer and population while the city is
    /// placed and the game is not paused, then raises a request when the timer is full.
    /// </summary>
    public override void Update()
    {
        base.Update();

        // An unplaced city or a paused game does nothing, so none of the timers advance.
        if (this.HexTileRef == null || WorldController.Instance.GameSpeed == GameSpeed.Pause)
        {
            return;
        }

        LifeTime += Time.deltaTime * (int)WorldController.Instance.GameSpeed;

        // Show mode stops new requests without stopping the other timers.
        if (this.RequestingResources == true && WorldController.Instance.ShowMode == false)
        {
            requestResourceValue += Time.deltaTime * (int)WorldController.Instance.GameSpeed * ResourceRequestValue;
        }

        if (this.PeopleActive == true)
        {
            // Threshold is the spare request slots minus 2; for example with a maximum of 6 and 1
            // pending it is 3 and the city grows, with 4 pending it is 0 and nothing changes, and
            // with 5 pending it is -1 and the decrease factor applies.
            var requestedResourceThreshold = GameplayConfig.CityMaxRequestedResources - RequestedResources.Count - 2;
            // Growth is scaled by the threshold and becomes zero once the population limit is
            // reached; when the threshold is negative, the decrease factor is multiplied by it
            // instead, so the rate grows with the number of pending requests.
            peopleProgress += Time.deltaTime * (int)WorldController.Instance.GameSpeed * ((requestedResourceThreshold >= 0 ? (this.peopleLimitReached == false ? GameplayConfig.CityPeopleIncreaseFactorStep : 0f) :
                                                                                           GameplayConfig.CityPeopleDecreaseFactorStep) * requestedResourceThreshold);
            // Clamping to the type's range keeps the rounded value acceptable to the People
            // setter, which ignores anything outside it.
            peopleProgress = Mathf.Clamp(peopleProgress, GetMinPeopleForCityType(), GetMaxPeopleForCityType());
            People = Mathf.Max(0, Mathf.RoundToInt(peopleProgress));
        }

        // Reaching the request interval adds one request, and the critical check follows in the
        // same frame.
        if (this.requestResourceValue >= GameplayConfig.CityRequestTime)
        {
            this.AddResourceToRequestedResources();

            // The critical notification, warning, tutorial and music start only once per episode,
            // while criticalNotification is still null.
            if (RequestedResources.Count() >= GameplayConfig.CityMaxRequestedResources && this.criticalNotification == null)
            {
                string notificationTemplate = NotificationManager.Instance.GetNotificationTextByType(NotificationType.CityRequestedResourcesLimitReached);
                // The notification text is built from a template by filling in the colour and the
                // city name.
                string notificationText = notificationTemplate.Replace("{color}", NotificationItem.GetHexColorByNotificationType(NotificationType.CityRequestedResourcesLimitReached)).Replace("{cityName}", this.Name);

                // Clicking the notification focuses the camera on this city.
                this.criticalNotification = NotificationManager.Instance.AddNotification(NotificationType.CityRequestedResourcesLimitReached, notificationText, delegate (GameObject go)
                {
                    MapObject.FocusMapObject(this.gameObject);
                });

                this.RequestedResourcesPopup.ShowWarning();

                if (GlobalDataController.Instance.Settings.TutorialStillUnlocked(TutorialType.CriticalSituation))
                {
                    GlobalDataController.Instance.ShowTutorial(TutorialType.CriticalSituation);
                }

                // Records for the world that a critical situation has happened.
                WorldController.Instance.CriticalSituationOccured = true;

                // Critical music cross-fades in only if it is not already playing, so several
                // cities in crisis do not restart it.
                if (SoundController.Instance != null && SoundController.Instance.IsPlayingMusic(SoundController.Instance.CriticalSituation) == false)
                {
                    SoundController.Instance.PlayMusicWithCrossFade(SoundController.Instance.CriticalSituation);
                }
            }
        }
    }
}
