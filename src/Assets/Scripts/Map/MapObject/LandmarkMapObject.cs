/*
 * Handles a landmark building that connects only to a city of at least level 2. While connected,
 * it turns off that city's resource requests, and disconnecting turns them back on. Connecting
 * without a city throws. It also supplies a localized name per landmark type, keeps its popup in
 * sync, and spawns a configured number of villagers when activated.
 */
using System;
using System.Collections;
using UnityEngine;

public class LandmarkMapObject : StockMapObject, IConnectableMapObject
{
    public LandmarkType LandmarkType;

    public override IEnumerator OnConnect()
    {
        // The base connection finishes first, so the city lookup below can find the new link.
        yield return StartCoroutine(base.OnConnect());
        if (PopupController.Instance.LandmarkMapObjectPopupScript.IsVisible(this))
        {
            PopupController.Instance.LandmarkMapObjectPopupScript.UpdatePopup();
        }

        CityMapObject cityMapObject = WorldController.Instance.GetConnectionToMapObject<CityMapObject>(this, BuildType.City);
        if (cityMapObject == null)
        {
            // A successful connect must leave a city connection, since CanConnect admits only
            // cities.
            throw new Exception("Landmark has not been connected with a city - this should not happen!");
        }
        cityMapObject.RequestingResources = false;
    }

    public override IEnumerator OnDisconnect()
    {
        // On disconnect, the city is looked up and its resource requests restored before
        // base.OnDisconnect runs.
        CityMapObject cityMapObject = WorldController.Instance.GetConnectionToMapObject<CityMapObject>(this, BuildType.City);
        if (cityMapObject == null)
        {
            throw new Exception("Landmark has not been connected with a city - this should not happen!");
        }
        cityMapObject.RequestingResources = true;
        yield return StartCoroutine(base.OnDisconnect());
        if (PopupController.Instance.LandmarkMapObjectPopupScript.IsVisible(this))
        {
            PopupController.Instance.LandmarkMapObjectPopupScript.UpdatePopup();
        }
    }

    /// <summary>
    /// Maps each known landmark type to its localization key and throws for any other type.
    /// </summary>
    public string GetLandmarkName()
    {
        switch (LandmarkType)
        {
            case LandmarkType.Colosseum: return LocalizationManager.Instance.GetLocalizedValue("World_Europe_Level_17_Landmark");
            case LandmarkType.BrandenburgGate: return LocalizationManager.Instance.GetLocalizedValue("World_Europe_Level_19_Landmark");
            case LandmarkType.EiffelTower: return LocalizationManager.Instance.GetLocalizedValue("World_Europe_Level_21_Landmark");
            case LandmarkType.AqueductOfSegovia: return LocalizationManager.Instance.GetLocalizedValue("World_Europe_Level_23_Landmark");
            default: throw new Exception(string.Format("LandmarkType \"{0}\" could not be found!", LandmarkType));
        }
    }

    /// <summary>
    /// Allows a connection only while one is being drawn. This landmark must be one end and a city
    /// of at least level 2 the other. Because of the preceding BuildType.City check, the cast to
    /// CityMapObject only happens for cities.
    /// </summary>
    public override bool CanConnect()
    {
        return base.CanConnect() &&
            WorldController.Instance.ActiveConnection != null
            &&
            (WorldController.Instance.ActiveConnection.MapObject_Origin == this && WorldController.Instance.ActiveConnection.MapObject_Destination.BuildType == BuildType.City && Helper.IsAtLeastLevel2City(((CityMapObject)WorldController.Instance.ActiveConnection.MapObject_Destination).CityType)
            ||
            WorldController.Instance.ActiveConnection.MapObject_Destination == this && WorldController.Instance.ActiveConnection.MapObject_Origin.BuildType == BuildType.City && Helper.IsAtLeastLevel2City(((CityMapObject)WorldController.Instance.ActiveConnection.MapObject_Origin).CityType));
    }

    public override void SelectMapObject()
    {
        base.SelectMapObject();
        PopupController.Instance.LandmarkMapObjectPopupScript.MapObjectRef = this;
        PopupController.Instance.LandmarkMapObjectPopupScript.ShowPopup();
    }

    public override void DeselectMapObject()
    {
        base.DeselectMapObject();
        PopupController.Instance.LandmarkMapObjectPopupScript.HidePopup();
    }

    /// <summary>
    /// Spawns GameplayConfig.LandmarkVillager villagers at the landmark. Each one is parented to
    /// the landmark and given a reference back to it.
    /// </summary>
    public void ActivateLandmark()
    {
        for (int i = 0; i < GameplayConfig.LandmarkVillager; i++)
        {
            PeopleVillagerScript villager = 
                Instantiate(
                    PrefabController.Instance.People_Villager_Prefab,
                    transform.position, 
                    Quaternion.identity, 
                    transform).GetComponent<PeopleVillagerScript>();
            villager.MapObjectRef = this;
        }
    }


    public override void Start()
    {
        base.Start();
        MaxStock = GameplayConfig.StockCapacity_Landmark;
        MaxStockResourceAmount = GameplayConfig.InitialMaxStockResources;
        TransportMode = TransportMode.Manual;
        // Exactly one connection type is registered, for cities, built with a count of 1.
        MaxConnections = GameplayConfig.MaxConnections_Landmark;
        ConnectionTypes.Add(
            new MapObjectConnectionType(
                BuildType.City, 1
            )
        );
    }
}
