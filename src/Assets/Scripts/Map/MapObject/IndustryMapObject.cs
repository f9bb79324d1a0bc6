/*
 * Runs a production building that turns crafting resources into a product over time and feeds it
 * into its own stock. UpdateProducingResource picks a recipe from the crafting resources and the
 * building level, and Update advances progress each frame. At the end of each cycle Update adds
 * knowledge and output, counts the unit and picks the next recipe. Each counted unit can reach a
 * per-level limit that, with a matching upgrade in the level configuration, raises an on-screen
 * upgrade icon. UpgradeIndustry then swaps the model and refreshes the chimney particles.
 * Production only runs while a cached city or storage connection exists, and the popup is
 * refreshed after each stock or connection change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IndustryMapObject : StockMapObject, IUpgradeableMapObject
{
    private bool upgradeable;
    private bool previousUpgradeable;
    private int prevProducedResources;
    private int producedResources;
    /// <summary>
    /// Cached result of MaxProducedResourcesForResourceLevel, recomputed only when
    /// ProducedResources changes value.
    /// </summary>
    private bool producedResourcesLimitReached;

    /// <summary>
    /// Input resources. UpdateProducingResource reads them to choose a recipe, and Update claims
    /// them at the start of each production cycle.
    /// </summary>
    public StockResources CraftingResources;

    /// <summary>
    /// Taken from the connected city by UpdateUpgradeValues, or
    /// GameplayConfig.Default_ProductionSpeed when no city is connected.
    /// </summary>
    [ReadOnly] public float ProductionSpeed;
    public bool ProductionState;

    /// <summary>
    /// Update and UpdateProductionMode keep production idle while this is null. It is set on
    /// connect and cleared on disconnect once the connection is gone.
    /// </summary>
    private IConnectableMapObject ConnectedCityOrStorageRef;
    /// <summary>
    /// Accumulated production time for the current cycle. A cycle completes once this exceeds
    /// Helper.GetProductionTime of the producing resource.
    /// </summary>
    private float progress;
    /// <summary>
    /// Makes sure the crafting resources are claimed only once per cycle rather than on every
    /// frame.
    /// </summary>
    private bool progressStarted = false;
    public ResourceType ProducingResource;
    public ResourceLevel ResourceLevel;

    private AudioSource sound;

    public TradeMapObject TradeMapObjectRef;

    /// <summary>
    /// The setter only re-evaluates the limit and upgrade state when the value actually changes, so
    /// assigning the same count has no side effects.
    /// </summary>
    public int ProducedResources {
        get { return producedResources; }
        set {
            prevProducedResources = producedResources;
            producedResources = value;
            if (prevProducedResources == producedResources) {
                return;
            }
            producedResourcesLimitReached = MaxProducedResourcesForResourceLevel();
            // Upgradeable needs three things. The per-level production limit must be reached. The
            // level configuration must list an available upgrade for the next level. The building
            // must still be below Level3. Assigning it goes through the Upgradeable setter, which
            // updates the icon.
            Upgradeable = producedResourcesLimitReached
                            && WorldController.Instance.CurrentCampaignLevel.LevelConfiguration.IndustryUpgrades.Any(
                                   u => u.ResourceLevel == Helper.GetNextUpgradeLevel(ResourceLevel) && u.UpgradeAvailable
                               ) && ResourceLevel < ResourceLevel.Level3;
        }
    }

    /// <summary>
    /// UpdateUpgradeable runs only on a change of value, so repeated assignments don't create or
    /// toggle the icon again.
    /// </summary>
    public bool Upgradeable {
        get { return upgradeable; }
        set {
            previousUpgradeable = upgradeable;
            upgradeable = value;
            if (previousUpgradeable != upgradeable) {
                UpdateUpgradeable();
            }
        }
    }

    /// <summary>
    /// Runs after the base connection finishes, then refreshes the production speed from a
    /// connected city. It also caches the trade partner and the city or storage target that
    /// production depends on.
    /// </summary>
    public override IEnumerator OnConnect() {
        yield return StartCoroutine(base.OnConnect());
        UpdateUpgradeValues();
        TradeMapObjectRef = WorldController.Instance.GetConnectionToMapObject<TradeMapObject>(this, BuildType.Trade);
        ConnectedCityOrStorageRef = WorldController.Instance.GetConnectionToMapObject<StockMapObject>(this, BuildType.City | BuildType.Storage);
        if (PopupController.Instance.IndustryMapObjectPopupScript.IsVisible(this)) {
            PopupController.Instance.IndustryMapObjectPopupScript.UpdatePopup();
        }
    }

    public override IEnumerator OnDisconnect() {
        yield return StartCoroutine(base.OnDisconnect());
        UpdateUpgradeValues();
        if (PopupController.Instance.IndustryMapObjectPopupScript.IsVisible(this)) {
            PopupController.Instance.IndustryMapObjectPopupScript.UpdatePopup();
        }
        // The cached references are dropped only when WorldController no longer reports a
        // connection for them. An object that is still connected keeps its reference.
        if (ConnectedCityOrStorageRef != null && !WorldController.Instance.HasConnection(ConnectedCityOrStorageRef)) {
            ConnectedCityOrStorageRef = null;
        }

        if (TradeMapObjectRef != null && !WorldController.Instance.HasConnection(TradeMapObjectRef)) {
            TradeMapObjectRef = null;
        }
    }

    public override void SelectMapObject() {
        base.SelectMapObject();
        PopupController.Instance.IndustryMapObjectPopupScript.SetMapObject(this);
        PopupController.Instance.IndustryMapObjectPopupScript.ShowPopup();
    }

    /// <summary>
    /// Deselection hands back anything queued for manual transport. Each queued item is returned to
    /// the stock with one AddResource call, and the transport queue is then emptied.
    /// </summary>
    public override void DeselectMapObject() {
        base.DeselectMapObject();
        PopupController.Instance.IndustryMapObjectPopupScript.HidePopup();
        foreach (StockResourceItem transportItem in TransportResources.Items) {
            ResourcesInStock.AddResource(transportItem.ResourceType);
        }
        TransportResources.Reset();
    }

    /// <summary>
    /// Looks for the upgrade icon already tied to this building among the building UI container's
    /// children. It creates the icon on first need, or only hides an existing one.
    /// </summary>
    public void UpdateUpgradeable() {
        UIUpgradeIndustryIconScript iconForSelectedMapObject = UIController
                                                              .Instance
                                                              .BuildingUIContainer
                                                              .GetComponentsInChildren<UIUpgradeIndustryIconScript>()
                                                              .FirstOrDefault(us => us.IndustryMapObjectRef == this);
        if (Upgradeable) {
            if (iconForSelectedMapObject != null) {
                // The icon is shown only while no build type is selected, so it stays out of the
                // way during placement.
                iconForSelectedMapObject.gameObject.SetActive(
                    UIController.Instance.SelectedBuildType == BuildType.None
                 );
            } else {
                GameObject iconObject = Instantiate(
                    PrefabController.Instance.UIIndustryUpgradeIcon, Vector3.zero, Quaternion.identity, UIController.Instance.BuildingUIContainer.transform
                );
                UIUpgradeIndustryIconScript uiIcon = iconObject.GetComponent<UIUpgradeIndustryIconScript>();
                uiIcon.IndustryMapObjectRef = this;
                // Places the new icon at the screen position of the building's IconPlaceholder.
                uiIcon.gameObject.transform.position = Camera.main.WorldToScreenPoint(IconPlaceholder.transform.position);
                uiIcon.gameObject.SetActive(UIController.Instance.SelectedBuildType == BuildType.None);
            }

            // The upgrade tutorial is shown whenever an icon becomes upgradeable while that
            // tutorial is still unlocked in the settings.
            if (GlobalDataController.Instance.Settings.TutorialStillUnlocked(TutorialType.IndustryUpgrades)) {
                GlobalDataController.Instance.ShowTutorial(TutorialType.IndustryUpgrades);
            }
        } else if (iconForSelectedMapObject != null) {
            iconForSelectedMapObject.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Makes one RemoveResource call per resource group. It loops over a ToList snapshot, so the
    /// loop doesn't enumerate the collection that RemoveResource changes.
    /// </summary>
    private void ClaimCraftingResources() {
        foreach (StockResourceGroup resourceGroup in CraftingResources.Resources.ToList()) {
            CraftingResources.RemoveResource(resourceGroup.ResourceType);
        }
    }

    private void UpdateProductionMode() {
        // The && binds tighter than the ||s. Production stops with no city or storage, with no
        // recipe, or when every stock slot is filled and none already holds the product. In that
        // last case the output has nowhere to go.
        if (ConnectedCityOrStorageRef == null || ProducingResource == ResourceType.None
                                              || ResourcesInStock.Resources.Count == MaxStock &&
                                              !ResourcesInStock.Resources.Any(r => r.ResourceType == ProducingResource)) {
            // Progress survives a stop only while crafting resources remain; otherwise it restarts
            // from zero.
            if (!CraftingResources.Resources.Any()) {
                progress = 0;
            }
            SetProduction(false);
            return;
        }
        SetProduction(true);
    }

    /// <summary>
    /// Starts or stops the chimney particles and switches the looping sound between the production
    /// and idle clips.
    /// </summary>
    private void SetProduction(bool productionState) {
        ProductionState = productionState;
        foreach (ParticleSystem particleSystem in ParticleSystems) {
            if (productionState) {
                // Already playing particle systems are left alone, so repeated calls don't restart
                // their emission.
                if (!particleSystem.isPlaying) {
                    particleSystem.Play();
                }
            } else {
                particleSystem.Stop();
            }
        }

        // With sound disabled, only the particles are updated. The sound field is set in Start
        // before the first call reaches this point.
        if (!SoundController.Instance.SoundEnabled) {
            return;
        }
        sound.clip = ProductionState ? SoundController.Instance.IndustryInProduction : SoundController.Instance.IndustryIdle;
        sound.Play();
    }

    private IEnumerator UpdateChimneys() {
        // Destroy removes the old model children only after the current frame's update, so waiting
        // for the end of the frame ensures only the new model's particle systems are collected.
        yield return new WaitForEndOfFrame();
        ParticleSystem[] allParticleSystems = Model.GetComponentsInChildren<ParticleSystem>();
        ParticleSystems = new ParticleSystem[allParticleSystems.Length];
        for (int i = 0; i < allParticleSystems.Length; i++) {
            ParticleSystems[i] = allParticleSystems[i];
        }
        // Particles from a freshly instantiated model are started here if the building was
        // producing during the upgrade.
        if (ProductionState) {
            foreach (ParticleSystem particleSystem in ParticleSystems) {
                particleSystem.Play();
            }
        }
    }

    public override void RemoveBuilding() {
        base.RemoveBuilding();
        ConnectedImage = null;
    }

    /// <summary>
    /// Swaps the model for the given level. Clearing Upgradeable first hides the icon through its
    /// setter.
    /// </summary>
    public void UpgradeIndustry(ResourceLevel resourceLevel) {
        Upgradeable = false;
        ResourceLevel = resourceLevel;
        // Emptied so that SetProduction, if it runs before UpdateChimneys, doesn't touch particle
        // systems of the model being destroyed.
        ParticleSystems = new ParticleSystem[0];
        GameObject newModel = null;
        foreach (Transform modelChild in Model.transform) {
            Destroy(modelChild.gameObject);
        }
        // Only Level2 and Level3 have prefabs here. Any other level leaves newModel null, and the
        // method returns before the chimney refresh and upgrade sound.
        switch (ResourceLevel) {
            case ResourceLevel.Level2:
                newModel = Instantiate(
                    PrefabController.Instance.Industry_Level2_Prefab, HexTileRef.transform.position, Quaternion.identity, Model.transform
                );
                break;
            case ResourceLevel.Level3:
                newModel = Instantiate(
                    PrefabController.Instance.Industry_Level3_Prefab, HexTileRef.transform.position, Quaternion.identity, Model.transform
                );
                break;
        }
        if (newModel == null) {
            return;
        }

        StartCoroutine(UpdateChimneys());
        SoundController.Instance.PlaySound(SoundController.Instance.UIButtonUpgrade);
    }

    /// <summary>
    /// Returns the configured production limit for the current level and throws for any level other
    /// than Level1 to Level3.
    /// </summary>
    public int GetMaxProducedResourcesForResourceLevel() {
        switch (ResourceLevel) {
            case ResourceLevel.Level1:
                return GameplayConfig.IndustryMaxProducedResources_Level1;
            case ResourceLevel.Level2:
                return GameplayConfig.IndustryMaxProducedResources_Level2;
            case ResourceLevel.Level3:
                return GameplayConfig.IndustryMaxProducedResources_Level3;
            default: throw new Exception("Error in function \"GetMaxProducedResourcesForResourceLevel\". ResourceLevel could not be found!");
        }
    }

    /// <summary>
    /// True once ProducedResources is at or above the current level's limit. For example, with a
    /// limit of 10, the tenth unit makes it true. Like the getter above, it throws for other
    /// levels.
    /// </summary>
    public bool MaxProducedResourcesForResourceLevel() {
        switch (ResourceLevel) {
            case ResourceLevel.Level1:
                return ProducedResources >= GameplayConfig.IndustryMaxProducedResources_Level1;
            case ResourceLevel.Level2:
                return ProducedResources >= GameplayConfig.IndustryMaxProducedResources_Level2;
            case ResourceLevel.Level3:
                return ProducedResources >= GameplayConfig.IndustryMaxProducedResources_Level3;
            default: throw new Exception("Error in function \"MaxProducedResourcesForResourceLevel\". ResourceLevel could not be found!");
        }
    }

    /// <summary>
    /// Fraction of the current cycle, dividing progress by Helper.GetResourceSpeed of the product.
    /// For example, progress 3 against a value of 6 gives 0.5. It returns 0 when nothing is being
    /// produced.
    /// </summary>
    public float GetProducingProgress() {
        if (ProducingResource == ResourceType.None) {
            return 0f;
        }
        return progress / Helper.GetResourceSpeed(ProducingResource);
    }

    /// <summary>
    /// Recomputes the product from scratch. Checks run in a fixed order and each match overwrites
    /// the previous one, so the last matching rule wins. For example, at Level1 with Wood and
    /// Grapes, Planks is set first and then replaced by Wine. At Level2 with Wood, Stone and Cow,
    /// Furniture is replaced by Leather. With no match the product stays ResourceType.None.
    /// </summary>
    public void UpdateProducingResource() {
        ProducingResource = ResourceType.None;

        List<StockResourceGroup> resources = CraftingResources.Resources.ToList();

        //Level 1
        if (resources.Any(r => r.ResourceType == ResourceType.Wood) && ResourceLevel == ResourceLevel.Level1) {
            ProducingResource = ResourceType.Planks;
        }

        if (resources.Any(r => r.ResourceType == ResourceType.Wood)) {
            //Level 2
            if (resources.Any(r => r.ResourceType == ResourceType.Stone) && ResourceLevel == ResourceLevel.Level2) {
                ProducingResource = ResourceType.Furniture;
            }
        }
        //Level 1
        if (resources.Any(r => r.ResourceType == ResourceType.Grapes) && ResourceLevel == ResourceLevel.Level1) {
            ProducingResource = ResourceType.Wine;
        }

        if (resources.Any(r => r.ResourceType == ResourceType.Grapes)) {
            //Level 2
            if (resources.Any(r => r.ResourceType == ResourceType.Sugar) && ResourceLevel == ResourceLevel.Level2) {
                ProducingResource = ResourceType.Grapejuice;
            }
        }
        //Level 1
        if (resources.Any(r => r.ResourceType == ResourceType.Potatos) && ResourceLevel == ResourceLevel.Level1) {
            ProducingResource = ResourceType.Alcohol;
        }

        if (resources.Any(r => r.ResourceType == ResourceType.Potatos)) {
            //Level 2
            if (resources.Any(r => r.ResourceType == ResourceType.Grapes) && ResourceLevel == ResourceLevel.Level2) {
                ProducingResource = ResourceType.Booze;
            }
        }
        //Level 1
        if (resources.Any(r => r.ResourceType == ResourceType.Cow) && ResourceLevel == ResourceLevel.Level1) {
            ProducingResource = ResourceType.Milk;
        }

        if (resources.Any(r => r.ResourceType == ResourceType.Cow)) {
            //Level 2
            if (resources.Any(r => r.ResourceType == ResourceType.Wood) && ResourceLevel == ResourceLevel.Level2) {
                ProducingResource = ResourceType.Leather;
            }
        }
        //Level 1
        if (resources.Any(r => r.ResourceType == ResourceType.IronOre) && ResourceLevel == ResourceLevel.Level1) {
            ProducingResource = ResourceType.Steel;
        }

        if (resources.Any(r => r.ResourceType == ResourceType.IronOre)) {
            //Level 2
            if (resources.Any(r => r.ResourceType == ResourceType.Wood) && ResourceLevel == ResourceLevel.Level2) {
                ProducingResource = ResourceType.Tools;
            }
        }
        //Level 1
        if (resources.Any(r => r.ResourceType == ResourceType.Wheat) && ResourceLevel == ResourceLevel.Level1) {
            ProducingResource = ResourceType.Flour;
        }

        if (resources.Any(r => r.ResourceType == ResourceType.Wheat)) {
            //Level 2
            if (resources.Any(r => r.ResourceType == ResourceType.Milk) && ResourceLevel == ResourceLevel.Level2) {
                ProducingResource = ResourceType.Bread;
            }
        }
        //Level 1
        if (resources.Any(r => r.ResourceType == ResourceType.GoldOre) && ResourceLevel == ResourceLevel.Level1) {
            ProducingResource = ResourceType.GoldBar;
        }

        if (resources.Any(r => r.ResourceType == ResourceType.GoldOre)) {
            //Level 2
            if (resources.Any(r => r.ResourceType == ResourceType.IronOre) && ResourceLevel == ResourceLevel.Level2) {
                ProducingResource = ResourceType.Jewelry;
            }
        }
        //Level 1
        if (resources.Any(r => r.ResourceType == ResourceType.Sheep) && ResourceLevel == ResourceLevel.Level1) {
            ProducingResource = ResourceType.Wool;
        }

        if (resources.Any(r => r.ResourceType == ResourceType.Sheep)) {
            //Level 2
            if (resources.Any(r => r.ResourceType == ResourceType.Leather) && ResourceLevel == ResourceLevel.Level2) {
                ProducingResource = ResourceType.Clothes;
            }
        }
        //Level 1
        if (resources.Any(r => r.ResourceType == ResourceType.Fish) && ResourceLevel == ResourceLevel.Level1) {
            ProducingResource = ResourceType.CookingOil;
        }

        if (resources.Any(r => r.ResourceType == ResourceType.Fish)) {
            //Level 2
            if (resources.Any(r => r.ResourceType == ResourceType.Steel) && ResourceLevel == ResourceLevel.Level2) {
                ProducingResource = ResourceType.TinCan;
            }
        }
        // Applying the production mode right away keeps particles, sound and progress consistent
        // with the new recipe.
        UpdateProductionMode();
    }

    /// <summary>
    /// Reads the industry production speed of a connected city, or falls back to the default speed
    /// when there is none.
    /// </summary>
    public void UpdateUpgradeValues() {
        CityMapObject cityMapObject = WorldController.Instance.GetConnectionToMapObject<CityMapObject>(this, BuildType.City);
        ProductionSpeed = cityMapObject == null ? GameplayConfig.Default_ProductionSpeed :
            cityMapObject.ProductionSpeedIndustryValue;
    }

    /// <summary>
    /// Once the base check passes, the resource is checked against a connected city and a connected
    /// storage. It returns true regardless of those two checks.
    /// </summary>
    public override bool CheckTransport(ResourceType resourceType) {
        if (!base.CheckTransport(resourceType)) {
            return false;
        }
        CityMapObject cityReference = WorldController.Instance.GetConnectionToMapObject<CityMapObject>(this, BuildType.City);
        StorageMapObject storageReference = WorldController.Instance.GetConnectionToMapObject<StorageMapObject>(this, BuildType.Storage);
        if (cityReference != null) {
            CheckTransportToMapObject(resourceType, cityReference);
        }
        if (storageReference != null) {
            CheckTransportToMapObject(resourceType, storageReference);
        }
        return true;
    }

    /// <summary>
    /// Each of these stock overrides defers to the base class and refreshes the popup only if it
    /// currently shows this building.
    /// </summary>
    public override void ResourceDelivered(StockResourceItem resourceData) {
        base.ResourceDelivered(resourceData);
        if (PopupController.Instance.IndustryMapObjectPopupScript.IsVisible(this)) {
            PopupController.Instance.IndustryMapObjectPopupScript.UpdatePopup();
        }
    }

    public override void RemoveResourceFromStock(StockResourceItem resourceData) {
        base.RemoveResourceFromStock(resourceData);
        if (PopupController.Instance.IndustryMapObjectPopupScript.IsVisible(this)) {
            PopupController.Instance.IndustryMapObjectPopupScript.UpdatePopup();
        }
    }

    public override void RemoveResourceFromTransportStock(StockResourceItem resourceItem) {
        base.RemoveResourceFromTransportStock(resourceItem);
        if (PopupController.Instance.IndustryMapObjectPopupScript.IsVisible(this)) {
            PopupController.Instance.IndustryMapObjectPopupScript.UpdatePopup();
        }
    }

    /// <summary>
    /// Sets the initial state. The sound must be fetched before SetProduction(false), which plays
    /// the idle clip when sound is enabled.
    /// </summary>
    public override void Start() {
        base.Start();
        ResourceLevel = ResourceLevel.Level1;
        sound = GetComponent<AudioSource>();
        MaxStock = GameplayConfig.StockCapacity_Industry;
        MaxStockResourceAmount = GameplayConfig.InitialMaxStockResources;
        TransportMode = TransportMode.Manual;
        ProductionSpeed = GameplayConfig.Default_ProductionSpeed;
        SetProduction(false);

        CraftingResources = new StockResources(this);
        MaxConnections = GameplayConfig.MaxConnections_Industry;
        // Registers two connection type entries, each built with a count of 1. One lists Storage,
        // Industry and Trade, the other City, Storage and Industry.
        ConnectionTypes.Add(
            new MapObjectConnectionType(
                new List<BuildType> { BuildType.Storage, BuildType.Industry, BuildType.Trade }, 1
            )
        );
        ConnectionTypes.Add(
            new MapObjectConnectionType(
                new List<BuildType> { BuildType.City, BuildType.Storage, BuildType.Industry }, 1
            )
        );
    }

    /// <summary>
    /// Advances production only while the game isn't paused. It uses the same idle conditions as
    /// UpdateProductionMode.
    /// </summary>
    public override void Update() {
        base.Update();
        if (WorldController.Instance.GameSpeed == GameSpeed.Pause) {
            return;
        }
        if (ConnectedCityOrStorageRef == null || ProducingResource == ResourceType.None
                                              || ResourcesInStock.Resources.Count == MaxStock &&
                                              !ResourcesInStock.Resources.Any(r => r.ResourceType == ProducingResource)
        ) {
            if (!CraftingResources.Resources.Any()) {
                progress = 0;
            }
            return;
        }
        // The first active frame of a cycle claims the crafting resources and refreshes the popup
        // to show the reduced stock.
        if (!progressStarted) {
            progressStarted = true;
            ClaimCraftingResources();
            if (PopupController.Instance.IndustryMapObjectPopupScript.IsVisible(this)) {
                PopupController.Instance.IndustryMapObjectPopupScript.UpdatePopup();
            }
        }
        // Progress scales with frame time, the integer value of the game speed, and the building
        // plus season production speed. For example, 0.02 s at a speed value of 2 with speeds 1
        // and 0 adds 0.04 per frame.
        progress += Time.deltaTime * (int)WorldController.Instance.GameSpeed
                                   * (ProductionSpeed + WorldController.Instance.SeasonProductionSpeed);
        // The cycle completes only when progress strictly exceeds the production time. Knowledge
        // is then added based on the level of the produced resource, not the building's level.
        if (progress > Helper.GetProductionTime(ProducingResource)) {
            ResourceLevel resourceLevel = Helper.GetResourceLevel(ProducingResource);
            switch (resourceLevel) {
                case ResourceLevel.Level1: {
                    Knowledge += GameplayConfig.IndustryMapObject_Knowledge_Production_Level1;
                    break;
                }
                case ResourceLevel.Level2: {
                    Knowledge += GameplayConfig.IndustryMapObject_Knowledge_Production_Level2;
                    break;
                }
                case ResourceLevel.Level3: {
                    Knowledge += GameplayConfig.IndustryMapObject_Knowledge_Production_Level3;
                    break;
                }
            }
            AddResourceToStock(ProducingResource, true);
            // Incrementing goes through the ProducedResources setter, which may make the building
            // upgradeable.
            ProducedResources++;
            // Empty slots are removed before choosing the next recipe, so exhausted inputs no
            // longer match a rule.
            CraftingResources.RemoveEmptySlots();
            UpdateProducingResource();
            if (PopupController.Instance.IndustryMapObjectPopupScript.IsVisible(this)) {
                PopupController.Instance.IndustryMapObjectPopupScript.UpdatePopup();
            }
            // Resetting both fields makes the next frame start a new cycle and claim inputs again.
            progressStarted = false;
            progress = 0;
        }
    }
}
