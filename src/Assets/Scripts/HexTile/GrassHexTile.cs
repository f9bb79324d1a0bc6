/*
 * Keeps the road state of one grass hex tile and paints it onto fourteen material slots of the
 * tile's mesh: a body, six single-direction segments, six segments between two neighbouring
 * directions, and a centre. Roads live in two lists, placed and deleted. Their RoadType flags are
 * OR-ed into cached unions, which UpdateRoadTypes recomputes whenever SetTileColor runs. Adding or
 * removing roads also refreshes coast pieces and bridges next to water. Seasonal colour blends
 * from StartGrassColor to EndGrassColor in UpdateTileMaterial. PreInitWithMapData must run before
 * any road call, and AssignTileMaterialsByMeshRenderer before any material call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GrassHexTile : HexTile
{
    /// <summary>
    /// Direction flags of the current selection, stored behind SelectionRoadType. UpdateRoadTypes
    /// ORs them into both the placed and the deleted set, so a selected direction is always drawn
    /// in the placed road colour.
    /// </summary>
    [ReadOnly] private RoadType currentRoadType;

    /// <summary>
    /// Cached OR of every entry in Roads. It is refreshed only in UpdateRoadTypes, so
    /// GetCurrentRoadType, UpdateBridges, the coast check and UpdateTileMaterial all read the value
    /// from the last SetTileColor call, not the list itself.
    /// </summary>
    private RoadType roadType;
    /// <summary>
    /// Cached OR of every entry in DeletedRoads, refreshed together with roadType in
    /// UpdateRoadTypes.
    /// </summary>
    private RoadType deletedRoadType;
    /// <summary>
    /// Placed roads, one entry per AddRoadType call. The list is created in PreInitWithMapData and
    /// is null before it.
    /// </summary>
    private List<Road> Roads;
    /// <summary>
    /// Roads drawn in the inactive road colour instead of the road colour. They are kept apart from
    /// Roads, so HasRoad and the coast check ignore them.
    /// </summary>
    private List<Road> DeletedRoads;

    /// <summary>
    /// Material of the tile body. It and every segment material below are filled from the mesh
    /// renderer by AssignTileMaterialsByMeshRenderer.
    /// </summary>
    private Material HexTileMaterial;
    private Material RoadNWMaterial;
    private Material RoadNEMaterial;
    private Material RoadEMaterial;
    private Material RoadSEMaterial;
    private Material RoadSWMaterial;
    private Material RoadWMaterial;
    /// <summary>
    /// Segment materials named with two directions cover the area between those neighbouring
    /// directions. They turn to road when either of the two directions carries a road.
    /// </summary>
    private Material RoadW_NWMaterial;
    private Material RoadNW_NEMaterial;
    private Material RoadNE_EMaterial;
    private Material RoadW_SWMaterial;
    private Material RoadSW_SEMaterial;
    private Material RoadSE_EMaterial;
    /// <summary>
    /// Centre of the hexagon, drawn as road whenever any direction carries a placed road, a deleted
    /// road or a selection.
    /// </summary>
    private Material RoadCenterMaterial;

    /// <summary>
    /// Endpoints of the season blend in UpdateTileMaterial: StartGrassColor at value 0 and
    /// EndGrassColor at value 1. InitTileMaterial sets both from the season colours; ResetSeason
    /// moves the start to the colour currently shown.
    /// </summary>
    [Header("Grass - Colors")]
    [ReadOnly] public Color32 StartGrassColor;
    [ReadOnly] public Color32 EndGrassColor;

    /// <summary>
    /// Nothing in this class reads or writes these fields, so any search that uses them must set
    /// and clear them itself.
    /// </summary>
    [Header("Pathfinding")]
    [ReadOnly] public float DistanceTraveled;
    [ReadOnly] public float DistanceToGoal;
    [HideInInspector] public GrassHexTile Parent;
    [HideInInspector] public bool InOpenList;
    [HideInInspector] public bool InClosedList;

    /// <summary>
    /// True when at least one placed road entry exists; deleted roads do not count. Fails before
    /// PreInitWithMapData has created the list.
    /// </summary>
    public bool HasRoad => Roads.Any();
    /// <summary>
    /// Every tile type except Mountain can take a road.
    /// </summary>
    public bool IsRoadTile => TileType != TileType.Mountain;
    /// <summary>
    /// Setting the selection calls UpdateTileColor at once, so the preview changes without a
    /// separate refresh call.
    /// </summary>
    public RoadType SelectionRoadType
    {
        get { return currentRoadType; }
        set {
            currentRoadType = value;
            UpdateTileColor();
        }
    }

    /// <summary>
    /// Recomputes both road unions and paints all thirteen road segment materials for the given
    /// grass colour. Each segment gets _IsGrassTile set to 0 when a placed road, deleted road or
    /// selection touches it, and to 1 otherwise. Its base colour is picked in priority order:
    /// placed or selected road, then deleted road, then the grass colour. The second and third
    /// grass colours always come from the grass colour, even on road segments.
    /// </summary>
    private void UpdateRoadTypes(Color32 color)
    {
        // The unions are recomputed first because every test below reads them, and the rest of the
        // class reads the cached fields refreshed here.
        roadType = CalculateRoadType();
        deletedRoadType = CalculateDeletedRoadType();

        // The selection is merged into both sets. Because the colour tests check activeType first,
        // a selected direction always gets GameColors.RoadColor, even when it holds only a deleted
        // road.
        RoadType activeType = roadType | SelectionRoadType;
        RoadType inactiveType = deletedRoadType | SelectionRoadType;

        // Single-direction segments are flagged non-grass when their direction bit is in either
        // set. Example: placed roads NW and E, with nothing deleted or selected, give 0 for NW and
        // E and 1 for NE, SE, SW and W.
        RoadNWMaterial.SetInt("_IsGrassTile", (RoadType.TowardsNorthWest == (activeType & RoadType.TowardsNorthWest) || RoadType.TowardsNorthWest == (inactiveType & RoadType.TowardsNorthWest)) ? 0 : 1);
        RoadNEMaterial.SetInt("_IsGrassTile", (RoadType.TowardsNorthEast == (activeType & RoadType.TowardsNorthEast) || RoadType.TowardsNorthEast == (inactiveType & RoadType.TowardsNorthEast)) ? 0 : 1);
        RoadEMaterial.SetInt("_IsGrassTile",  (RoadType.TowardsEast      == (activeType & RoadType.TowardsEast)      || RoadType.TowardsEast      == (inactiveType & RoadType.TowardsEast)) ? 0 : 1);
        RoadSEMaterial.SetInt("_IsGrassTile", (RoadType.TowardsSouthEast == (activeType & RoadType.TowardsSouthEast) || RoadType.TowardsSouthEast == (inactiveType & RoadType.TowardsSouthEast)) ? 0 : 1);
        RoadSWMaterial.SetInt("_IsGrassTile", (RoadType.TowardsSouthWest == (activeType & RoadType.TowardsSouthWest) || RoadType.TowardsSouthWest == (inactiveType & RoadType.TowardsSouthWest)) ? 0 : 1);
        RoadWMaterial.SetInt("_IsGrassTile",  (RoadType.TowardsWest      == (activeType & RoadType.TowardsWest)      || RoadType.TowardsWest      == (inactiveType & RoadType.TowardsWest)) ? 0 : 1);

        // Pair segments are non-grass when either of their two directions is set. With placed
        // roads NW and E as above, NE_E, SE_E, W_NW and NW_NE get 0, while SW_SE and W_SW stay at
        // 1.
        RoadNE_EMaterial.SetInt("_IsGrassTile", (RoadType.TowardsNorthEast == (activeType & RoadType.TowardsNorthEast) || RoadType.TowardsEast == (activeType & RoadType.TowardsEast) ||
                                                RoadType.TowardsNorthEast == (inactiveType & RoadType.TowardsNorthEast) || RoadType.TowardsEast == (inactiveType & RoadType.TowardsEast)) ? 0 : 1);
        RoadSE_EMaterial.SetInt("_IsGrassTile", (RoadType.TowardsSouthEast == (activeType & RoadType.TowardsSouthEast) || RoadType.TowardsEast == (activeType & RoadType.TowardsEast) ||
                                                RoadType.TowardsSouthEast == (inactiveType & RoadType.TowardsSouthEast) || RoadType.TowardsEast == (inactiveType & RoadType.TowardsEast)) ? 0 : 1);
        RoadSW_SEMaterial.SetInt("_IsGrassTile", (RoadType.TowardsSouthWest == (activeType & RoadType.TowardsSouthWest) || RoadType.TowardsSouthEast == (activeType & RoadType.TowardsSouthEast) ||
                                                RoadType.TowardsSouthWest == (inactiveType & RoadType.TowardsSouthWest) || RoadType.TowardsSouthEast == (inactiveType & RoadType.TowardsSouthEast)) ? 0 : 1);
        RoadW_SWMaterial.SetInt("_IsGrassTile", (RoadType.TowardsWest == (activeType & RoadType.TowardsWest) || RoadType.TowardsSouthWest == (activeType & RoadType.TowardsSouthWest) ||
                                                RoadType.TowardsWest == (inactiveType & RoadType.TowardsWest) || RoadType.TowardsSouthWest == (inactiveType & RoadType.TowardsSouthWest)) ? 0 : 1);
        RoadW_NWMaterial.SetInt("_IsGrassTile", (RoadType.TowardsWest == (activeType & RoadType.TowardsWest) || RoadType.TowardsNorthWest == (activeType & RoadType.TowardsNorthWest) ||
                                                RoadType.TowardsWest == (inactiveType & RoadType.TowardsWest) || RoadType.TowardsNorthWest == (inactiveType & RoadType.TowardsNorthWest)) ? 0 : 1);
        RoadNW_NEMaterial.SetInt("_IsGrassTile", (RoadType.TowardsNorthWest == (activeType & RoadType.TowardsNorthWest) || RoadType.TowardsNorthEast == (activeType & RoadType.TowardsNorthEast) ||
                                                RoadType.TowardsNorthWest == (inactiveType & RoadType.TowardsNorthWest) || RoadType.TowardsNorthEast == (inactiveType & RoadType.TowardsNorthEast)) ? 0 : 1);

        // The centre stays grass (1) only when there are no placed roads, no deleted roads and no
        // selection at all. A single flag anywhere turns it to 0.
        RoadCenterMaterial.SetInt("_IsGrassTile", (int)(roadType | SelectionRoadType) == 0 && (int)(deletedRoadType | SelectionRoadType) == 0 ? 1 : 0);

        // The lighter and darker tones are built once from the passed colour and reused for every
        // segment, road or not.
        Color32 lightColor = LighterGrassColor(color);
        Color32 darkColor = DarkerGrassColor(color);

        // Each direction takes RoadColor if placed or selected, otherwise RoadInactive if only
        // deleted, otherwise the plain grass colour.
        Color32 roadNWColor = RoadType.TowardsNorthWest == (activeType & RoadType.TowardsNorthWest) ? GameColors.RoadColor : RoadType.TowardsNorthWest == (inactiveType & RoadType.TowardsNorthWest) ? GameColors.RoadInactive : color;
        Color32 roadNEColor = RoadType.TowardsNorthEast == (activeType & RoadType.TowardsNorthEast) ? GameColors.RoadColor : RoadType.TowardsNorthEast == (inactiveType & RoadType.TowardsNorthEast) ? GameColors.RoadInactive : color;
        Color32 roadEColor = RoadType.TowardsEast       == (activeType & RoadType.TowardsEast)      ? GameColors.RoadColor : RoadType.TowardsEast      == (inactiveType & RoadType.TowardsEast)      ? GameColors.RoadInactive : color;
        Color32 roadSEColor = RoadType.TowardsSouthEast == (activeType & RoadType.TowardsSouthEast) ? GameColors.RoadColor : RoadType.TowardsSouthEast == (inactiveType & RoadType.TowardsSouthEast) ? GameColors.RoadInactive : color;
        Color32 roadSWColor = RoadType.TowardsSouthWest == (activeType & RoadType.TowardsSouthWest) ? GameColors.RoadColor : RoadType.TowardsSouthWest == (inactiveType & RoadType.TowardsSouthWest) ? GameColors.RoadInactive : color;
        Color32 roadWColor = RoadType.TowardsWest       == (activeType & RoadType.TowardsWest)      ? GameColors.RoadColor : RoadType.TowardsWest      == (inactiveType & RoadType.TowardsWest)      ? GameColors.RoadInactive : color;

        // A pair segment takes RoadColor if either direction is active. Only when neither is
        // active does a deleted direction give RoadInactive. Example: NE placed and E deleted
        // gives RoadColor for NE_E.
        Color32 roadNE_EastColor = RoadType.TowardsNorthEast == (activeType & RoadType.TowardsNorthEast) || RoadType.TowardsEast == (activeType & RoadType.TowardsEast) ? GameColors.RoadColor : RoadType.TowardsNorthEast == (inactiveType & RoadType.TowardsNorthEast) || RoadType.TowardsEast == (inactiveType & RoadType.TowardsEast) ? GameColors.RoadInactive : color;
        Color32 roadSE_EastColor = RoadType.TowardsSouthEast == (activeType & RoadType.TowardsSouthEast) || RoadType.TowardsEast == (activeType & RoadType.TowardsEast) ? GameColors.RoadColor : RoadType.TowardsSouthEast == (inactiveType & RoadType.TowardsSouthEast) || RoadType.TowardsEast == (inactiveType & RoadType.TowardsEast) ? GameColors.RoadInactive : color;
        Color32 roadSW_SEColor = RoadType.TowardsSouthWest == (activeType & RoadType.TowardsSouthWest) || RoadType.TowardsSouthEast == (activeType & RoadType.TowardsSouthEast) ? GameColors.RoadColor : RoadType.TowardsSouthWest == (inactiveType & RoadType.TowardsSouthWest) || RoadType.TowardsSouthEast == (inactiveType & RoadType.TowardsSouthEast) ? GameColors.RoadInactive : color;
        Color32 roadW_SWColor = RoadType.TowardsWest == (activeType & RoadType.TowardsWest) || RoadType.TowardsSouthWest == (activeType & RoadType.TowardsSouthWest) ? GameColors.RoadColor : RoadType.TowardsWest == (inactiveType & RoadType.TowardsWest) || RoadType.TowardsSouthWest == (inactiveType & RoadType.TowardsSouthWest) ? GameColors.RoadInactive : color;
        Color32 roadW_NWColor = RoadType.TowardsWest == (activeType & RoadType.TowardsWest) || RoadType.TowardsNorthWest == (activeType & RoadType.TowardsNorthWest) ? GameColors.RoadColor : RoadType.TowardsWest == (inactiveType & RoadType.TowardsWest) || RoadType.TowardsNorthWest == (inactiveType & RoadType.TowardsNorthWest) ? GameColors.RoadInactive : color;
        Color32 roadNW_NEColor = RoadType.TowardsNorthWest == (activeType & RoadType.TowardsNorthWest) || RoadType.TowardsNorthEast == (activeType & RoadType.TowardsNorthEast) ? GameColors.RoadColor : RoadType.TowardsNorthWest == (inactiveType & RoadType.TowardsNorthWest) || RoadType.TowardsNorthEast == (inactiveType & RoadType.TowardsNorthEast) ? GameColors.RoadInactive : color;

        // The centre uses the same priority, but tested on the whole unions rather than on a
        // single bit.
        Color32 roadCenterColor = (roadType | SelectionRoadType) != 0 ? GameColors.RoadColor : (deletedRoadType | SelectionRoadType) != 0 ? GameColors.RoadInactive : color;


        // _BaseColor and _FirstGrassColor both take the segment colour, while the second and third
        // slots keep the lighter and darker grass tones. The same four assignments repeat for
        // every segment below.
        RoadNWMaterial.SetColor("_BaseColor", roadNWColor);
        RoadNWMaterial.SetColor("_FirstGrassColor", roadNWColor);
        RoadNWMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadNWMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadNEMaterial.SetColor("_BaseColor", roadNEColor);
        RoadNEMaterial.SetColor("_FirstGrassColor", roadNEColor);
        RoadNEMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadNEMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadEMaterial.SetColor("_BaseColor", roadEColor);
        RoadEMaterial.SetColor("_FirstGrassColor", roadEColor);
        RoadEMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadEMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadSEMaterial.SetColor("_BaseColor", roadSEColor);
        RoadSEMaterial.SetColor("_FirstGrassColor", roadSEColor);
        RoadSEMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadSEMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadSWMaterial.SetColor("_BaseColor", roadSWColor);
        RoadSWMaterial.SetColor("_FirstGrassColor", roadSWColor);
        RoadSWMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadSWMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadWMaterial.SetColor("_BaseColor", roadWColor);
        RoadWMaterial.SetColor("_FirstGrassColor", roadWColor);
        RoadWMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadWMaterial.SetColor("_ThirdGrassColor", darkColor);



        RoadNE_EMaterial.SetColor("_BaseColor", roadNE_EastColor);
        RoadNE_EMaterial.SetColor("_FirstGrassColor", roadNE_EastColor);
        RoadNE_EMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadNE_EMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadSE_EMaterial.SetColor("_BaseColor", roadSE_EastColor);
        RoadSE_EMaterial.SetColor("_FirstGrassColor", roadSE_EastColor);
        RoadSE_EMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadSE_EMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadSW_SEMaterial.SetColor("_BaseColor", roadSW_SEColor);
        RoadSW_SEMaterial.SetColor("_FirstGrassColor", roadSW_SEColor);
        RoadSW_SEMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadSW_SEMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadW_SWMaterial.SetColor("_BaseColor", roadW_SWColor);
        RoadW_SWMaterial.SetColor("_FirstGrassColor", roadW_SWColor);
        RoadW_SWMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadW_SWMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadW_NWMaterial.SetColor("_BaseColor", roadW_NWColor);
        RoadW_NWMaterial.SetColor("_FirstGrassColor", roadW_NWColor);
        RoadW_NWMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadW_NWMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadNW_NEMaterial.SetColor("_BaseColor", roadNW_NEColor);
        RoadNW_NEMaterial.SetColor("_FirstGrassColor", roadNW_NEColor);
        RoadNW_NEMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadNW_NEMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadCenterMaterial.SetColor("_BaseColor", roadCenterColor);
        RoadCenterMaterial.SetColor("_FirstGrassColor", roadCenterColor);
        RoadCenterMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadCenterMaterial.SetColor("_ThirdGrassColor", darkColor);
    }

    #region Road Functions
    /// <summary>
    /// Returns the live list, not a copy. Changes made through it skip the colour and coast refresh
    /// that AddRoadType and RemoveRoadType perform.
    /// </summary>
    public List<Road> GetRoads()
    {
        return Roads;
    }

    /// <summary>
    /// Returns the cached union, current only as of the last UpdateRoadTypes call.
    /// </summary>
    public RoadType GetCurrentRoadType()
    {
        return roadType;
    }

    public RoadType GetCurrentDeletedRoadType()
    {
        return deletedRoadType;
    }

    /// <summary>
    /// Looks up the first placed road with this connection id, whatever tile id it stores, and
    /// returns RoadType.None when there is none.
    /// </summary>
    public RoadType GetRoadType(int connectionId)
    {
        Road road = Roads.FirstOrDefault(r => r.ConnectionId == connectionId);
        if (road == null)
            return RoadType.None;
        return road.RoadType;
    }

    /// <summary>
    /// Appends a road without checking for an existing entry with the same connection id. A
    /// duplicate adds no new bits to the union, but RemoveRoadType drops only one matching entry,
    /// so the direction stays until every copy is removed.
    /// </summary>
    public void AddRoadType(int connectionId, RoadType roadType)
    {
        Roads.Add(new Road(Id, connectionId, roadType));
        // The coast update reads the cached roadType field, which changes only in UpdateRoadTypes.
        // It sees the new road only if this UpdateTileColor call has led to that recomputation.
        UpdateTileColor();
        UpdateWaterCoastsForBridges();
    }

    /// <summary>
    /// Records a deleted road so it is drawn in the inactive colour. Unlike AddRoadType, it does
    /// not refresh the coast pieces.
    /// </summary>
    public void AddDeletedRoadType(int connectionId, RoadType roadType)
    {
        DeletedRoads.Add(new Road(Id, connectionId, roadType));
        UpdateTileColor();
    }

    /// <summary>
    /// Shows or hides a coast piece for each direction returned by GetWaterDirectionTiles. The
    /// piece is shown when a building on this tile faces that way. It is also shown when no placed
    /// road goes that way, this tile is not water, and the neighbour there is missing or water.
    /// Otherwise it is hidden.
    /// </summary>
    private void UpdateWaterCoastsForBridges()
    {
        var waterDirections = GetWaterDirectionTiles();
        if (!waterDirections.Any())
            return;

        foreach (var waterDirectionTile in waterDirections)
        {
            // Maps the water direction to the road flag that would cross it. That flag selects the
            // coast piece and is tested against the placed roads.
            var roadNeededForWater = Helper.GetRoadTypeByWaterDirection(waterDirectionTile);
            var neighbourTile = GetNeighborByDirection(waterDirectionTile);
            // The coast piece is looked up by road flag here, whereas UpdateBridges looks it up by
            // water direction.
            var containingGameobject = GetCoastTileForRoad(roadNeededForWater);
            // A building facing this water direction keeps its coast piece visible regardless of
            // roads.
            var corner = MapObject != null && MapObject.BuildingDirection == waterDirectionTile;
            // Only placed roads count here; deleted roads and the selection do not affect it.
            // Example: a placed road toward water on a grass tile makes this false, so the piece
            // is hidden unless a building faces that way.
            var hideBridgesAtFineHarbor = !roadType.HasFlag(roadNeededForWater) && TileType != TileType.Water && (neighbourTile == null || neighbourTile.TileType == TileType.Water);
            var showWater = corner || hideBridgesAtFineHarbor;
            containingGameobject.SetActive(showWater);
        }
    }

    /// <summary>
    /// Removes the first placed road with this connection id that also belongs to this tile. If
    /// none matches, nothing is refreshed.
    /// </summary>
    public void RemoveRoadType(int connectionId)
    {
        Road road = Roads.FirstOrDefault(r => r.ConnectionId == connectionId && r.HexTileId == Id);
        if (road == null)
            return;
        Roads.Remove(road);
        UpdateTileColor();
        UpdateWaterCoastsForBridges();
    }

    /// <summary>
    /// Runs the same lookup on the deleted list. Unlike AddDeletedRoadType, this removal also
    /// refreshes the coast pieces.
    /// </summary>
    public void RemoveDeletedRoadType(int connectionId)
    {
        Road road = DeletedRoads.FirstOrDefault(r => r.ConnectionId == connectionId && r.HexTileId == Id);
        if (road == null)
            return;
        DeletedRoads.Remove(road);
        UpdateTileColor();
        UpdateWaterCoastsForBridges();
    }

    /// <summary>
    /// ORs the flags of every placed road; an empty list gives RoadType.None. Example: entries with
    /// TowardsWest and TowardsEast yield TowardsWest | TowardsEast, and a second TowardsWest entry
    /// changes nothing.
    /// </summary>
    private RoadType CalculateRoadType()
    {
        RoadType calculatedType = RoadType.None;
        foreach (var road in Roads)
        {
            calculatedType = calculatedType | road.RoadType;
        }
        return calculatedType;
    }

    /// <summary>
    /// Same fold, applied to DeletedRoads.
    /// </summary>
    private RoadType CalculateDeletedRoadType()
    {
        RoadType calculatedType = RoadType.None;
        foreach (var road in DeletedRoads)
        {
            calculatedType = calculatedType | road.RoadType;
        }
        return calculatedType;
    }
    #endregion

    /// <summary>
    /// Rebuilds an existing bridge only: without a BridgeLandscapeScript under LandscapeGameObject,
    /// the method does nothing. Otherwise it destroys the old bridge. If placed or deleted roads
    /// remain, it spawns a new bridge matching their combined flags, plus a placement particle
    /// effect.
    /// </summary>
    public void UpdateBridges()
    {
        BridgeLandscapeScript bridgeScript = LandscapeGameObject.GetComponentInChildren<BridgeLandscapeScript>();

        if (bridgeScript == null)
            return;

        // The old bridge is destroyed before the early return below, so a tile that has lost all
        // its roads ends up with no bridge.
        Destroy(bridgeScript.gameObject);

        // This local shadows the roadType field and also includes deleted roads, so a deleted
        // crossing still shapes the new bridge.
        var roadType = GetCurrentRoadType() | GetCurrentDeletedRoadType();

        if (GetCurrentRoadType() == RoadType.None && GetCurrentDeletedRoadType() == RoadType.None)
            return;

        // Selects the water directions crossed by any of those roads; their coast pieces are
        // hidden before the bridge is placed.
        var bridgeWaterDirectionTiles = GetWaterDirectionTiles().Where(waterDirectionTile => roadType.HasFlag(Helper.GetRoadTypeByWaterDirection(waterDirectionTile)));

        foreach (var bridgeWaterDirectionTile in bridgeWaterDirectionTiles)
        {
            GetCoastTile(bridgeWaterDirectionTile).SetActive(false);
        }
        // The bridge prefab is chosen by the combined flags and parented to LandscapeGameObject at
        // its position.
        Instantiate(Helper.GetBridgeByRoadType(roadType), LandscapeGameObject.transform.position, Quaternion.identity, LandscapeGameObject.transform);
        // The placement particle system is created under the same parent and started immediately.
        Instantiate(PrefabController.Instance.PlaceBuildingParticleSystem, LandscapeGameObject.transform.position, Quaternion.identity, LandscapeGameObject.transform).Play();
    }

    /// <summary>
    /// Moves each channel 2.5% of the way toward white, truncated to a byte. Example with full
    /// alpha: (100, 150, 50) becomes (103, 152, 55).
    /// </summary>
    public static Color32 LighterGrassColor(Color32 grassColor)
    {
        return Color32.Lerp(grassColor, Color.white, 0.025f);
    }

    /// <summary>
    /// Moves each channel 2.5% of the way toward black. Example with full alpha: (100, 150, 50)
    /// becomes (97, 146, 48).
    /// </summary>
    public static Color32 DarkerGrassColor(Color32 grassColor)
    {
        return Color32.Lerp(grassColor, Color.black, 0.025f);
    }

    /// <summary>
    /// Binds fourteen material slots from the renderer by index; this class never uses slot 0. The
    /// indices follow the mesh's submesh order, not the field order, so changing the mesh means
    /// changing these numbers. This must run before InitTileMaterial or any colour update, which
    /// otherwise hit null materials. Renderer.materials gives this renderer its own material
    /// instances, so colour changes affect only this tile.
    /// </summary>
    public override void AssignTileMaterialsByMeshRenderer()
    {
        HexTileMaterial         = HexTileMeshRenderer.materials[1];
        RoadSEMaterial          = HexTileMeshRenderer.materials[2];
        RoadSWMaterial          = HexTileMeshRenderer.materials[3];
        RoadWMaterial           = HexTileMeshRenderer.materials[4];
        RoadNWMaterial          = HexTileMeshRenderer.materials[5];
        RoadNEMaterial          = HexTileMeshRenderer.materials[6];
        RoadEMaterial           = HexTileMeshRenderer.materials[7];
        RoadSE_EMaterial        = HexTileMeshRenderer.materials[8];
        RoadSW_SEMaterial       = HexTileMeshRenderer.materials[9];
        RoadW_SWMaterial        = HexTileMeshRenderer.materials[10];
        RoadW_NWMaterial        = HexTileMeshRenderer.materials[11];
        RoadNW_NEMaterial       = HexTileMeshRenderer.materials[12];
        RoadNE_EMaterial        = HexTileMeshRenderer.materials[13];
        RoadCenterMaterial      = HexTileMeshRenderer.materials[14];
    }

    /// <summary>
    /// Takes the start colour from the current season and the blend target from the next season. It
    /// then paints every material as plain grass, without any road colouring.
    /// </summary>
    public override void InitTileMaterial()
    {
        Color32 defaultSeasonColor = WorldController.Instance.GetSeasonColor(TileType, WorldController.Instance.CurrentSeason);
        Color32 nextSeasonColor = WorldController.Instance.GetSeasonColor(TileType, WorldController.Instance.GetNextSeason());
        // DefaultColor and SelectedColor start out equal, and neither is tinted by
        // GetDisabledColor.
        DefaultColor = defaultSeasonColor;
        SelectedColor = defaultSeasonColor;
        // Multiplying by GetDisabledColor applies the disabled tint to both blend endpoints before
        // any blending happens.
        StartGrassColor = (Color)defaultSeasonColor * GetDisabledColor();
        EndGrassColor = (Color)nextSeasonColor * GetDisabledColor();

        var lightColor = LighterGrassColor(StartGrassColor);
        var darkColor = DarkerGrassColor(StartGrassColor);

        HexTileMaterial.SetColor("_BaseColor", StartGrassColor);
        HexTileMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        HexTileMaterial.SetColor("_SecondGrassColor", lightColor);
        HexTileMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadSEMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadSEMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadSEMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadSEMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadSWMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadSWMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadSWMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadSWMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadWMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadWMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadWMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadWMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadNWMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadNWMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadNWMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadNWMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadNEMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadNEMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadNEMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadNEMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadEMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadEMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadEMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadEMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadSE_EMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadSE_EMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadSE_EMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadSE_EMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadSW_SEMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadSW_SEMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadSW_SEMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadSW_SEMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadW_SWMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadW_SWMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadW_SWMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadW_SWMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadW_NWMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadW_NWMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadW_NWMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadW_NWMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadNW_NEMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadNW_NEMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadNW_NEMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadNW_NEMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadNE_EMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadNE_EMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadNE_EMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadNE_EMaterial.SetColor("_ThirdGrassColor", darkColor);

        RoadCenterMaterial.SetColor("_BaseColor", StartGrassColor);
        RoadCenterMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        RoadCenterMaterial.SetColor("_SecondGrassColor", lightColor);
        RoadCenterMaterial.SetColor("_ThirdGrassColor", darkColor);

        // One random angle between 0 and 360 is written to every material, so all segments of this
        // tile share one rotation. Each tile draws its own angle.
        float textureRotation = UnityEngine.Random.Range(0f, 360f);

        HexTileMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadSEMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadSWMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadWMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadNWMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadNEMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadEMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadSE_EMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadSW_SEMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadW_SWMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadW_NWMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadNW_NEMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadNE_EMaterial.SetFloat("_TextureRotation", textureRotation);
        RoadCenterMaterial.SetFloat("_TextureRotation", textureRotation);
    }

    /// <summary>
    /// Blends the grass from StartGrassColor (value 0) to EndGrassColor (value 1) and repaints
    /// every material. Road segments here depend only on placed roads, so deleted roads and the
    /// selection are not shown. A road segment takes RoadColor in all four slots, unlike
    /// UpdateRoadTypes, which keeps grass tones in the second and third. _IsGrassTile is left
    /// unchanged.
    /// </summary>
    public override void UpdateTileMaterial(float value)
    {
        // Example: value 0.5 gives the midpoint of the two endpoints, which is then tinted by
        // GetDisabledColor.
        DefaultColor = Color.Lerp(StartGrassColor, EndGrassColor, value) * GetDisabledColor();
        // Outside a season transition, the hover colour is refreshed from the season table. During
        // a transition, SelectedColor keeps its previous value.
        if (!WorldController.Instance.SeasonTransition)
            SelectedColor = GetSeasonColor(SeasonColorType.DefaultHovered);

        // In winter the second and third grass colours equal the base colour, which removes the
        // lighter and darker variation.
        var grassSecond = WorldController.Instance.CurrentSeason == Season.Winter ? DefaultColor : LighterGrassColor(DefaultColor);
        var grassThird = WorldController.Instance.CurrentSeason == Season.Winter ? DefaultColor : DarkerGrassColor(DefaultColor);
        var selectedSecond = WorldController.Instance.CurrentSeason == Season.Winter ? SelectedColor : LighterGrassColor(SelectedColor);
        var selectedThird = WorldController.Instance.CurrentSeason == Season.Winter ? SelectedColor : DarkerGrassColor(SelectedColor);

        // IsSelected chooses the selected colours over the blended default for the body and for
        // every non-road segment.
        HexTileMaterial.SetColor("_BaseColor", IsSelected ? SelectedColor : DefaultColor);
        HexTileMaterial.SetColor("_FirstGrassColor", IsSelected ? SelectedColor : DefaultColor);
        HexTileMaterial.SetColor("_SecondGrassColor", IsSelected ? selectedSecond : grassSecond);
        HexTileMaterial.SetColor("_ThirdGrassColor", IsSelected ? selectedThird : grassThird);


        // A direction counts as road only if its bit is in the cached placed-road union.
        var isNW_Road = roadType != RoadType.None && RoadType.TowardsNorthWest == (roadType & RoadType.TowardsNorthWest);
        RoadNWMaterial.SetColor("_BaseColor", isNW_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadNWMaterial.SetColor("_FirstGrassColor", isNW_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadNWMaterial.SetColor("_SecondGrassColor", isNW_Road ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadNWMaterial.SetColor("_ThirdGrassColor", isNW_Road ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));

        var isNE_Road = roadType != RoadType.None && RoadType.TowardsNorthEast == (roadType & RoadType.TowardsNorthEast);
        RoadNEMaterial.SetColor("_BaseColor", isNE_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadNEMaterial.SetColor("_FirstGrassColor", isNE_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadNEMaterial.SetColor("_SecondGrassColor", isNE_Road ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadNEMaterial.SetColor("_ThirdGrassColor", isNE_Road ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));

        var isE_Road = roadType != RoadType.None && RoadType.TowardsEast == (roadType & RoadType.TowardsEast);
        RoadEMaterial.SetColor("_BaseColor", isE_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadEMaterial.SetColor("_FirstGrassColor", isE_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadEMaterial.SetColor("_SecondGrassColor", isE_Road ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadEMaterial.SetColor("_ThirdGrassColor", isE_Road ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));

        var isSE_Road = roadType != RoadType.None && RoadType.TowardsSouthEast == (roadType & RoadType.TowardsSouthEast);
        RoadSEMaterial.SetColor("_BaseColor", isSE_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadSEMaterial.SetColor("_FirstGrassColor", isSE_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadSEMaterial.SetColor("_SecondGrassColor", isSE_Road ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadSEMaterial.SetColor("_ThirdGrassColor", isSE_Road ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));

        var isSW_Road = roadType != RoadType.None && RoadType.TowardsSouthWest == (roadType & RoadType.TowardsSouthWest);
        RoadSWMaterial.SetColor("_BaseColor", isSW_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadSWMaterial.SetColor("_FirstGrassColor", isSW_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadSWMaterial.SetColor("_SecondGrassColor", isSW_Road ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadSWMaterial.SetColor("_ThirdGrassColor", isSW_Road ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));

        var isW_Road = roadType != RoadType.None && RoadType.TowardsWest == (roadType & RoadType.TowardsWest);
        RoadWMaterial.SetColor("_BaseColor", isW_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadWMaterial.SetColor("_FirstGrassColor", isW_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadWMaterial.SetColor("_SecondGrassColor", isW_Road ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadWMaterial.SetColor("_ThirdGrassColor", isW_Road ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));


        // A pair segment turns to road when either of its two directions has a road, using the
        // same pairing as UpdateRoadTypes.
        var isNW_NE_Road = roadType != RoadType.None 
            && (RoadType.TowardsNorthWest == (roadType & RoadType.TowardsNorthWest) 
            || RoadType.TowardsNorthEast == (roadType & RoadType.TowardsNorthEast));
        RoadNW_NEMaterial.SetColor("_BaseColor", isNW_NE_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadNW_NEMaterial.SetColor("_FirstGrassColor", isNW_NE_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadNW_NEMaterial.SetColor("_SecondGrassColor", isNW_NE_Road ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadNW_NEMaterial.SetColor("_ThirdGrassColor", isNW_NE_Road ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));

        var isW_NW_Road = roadType != RoadType.None 
            && (RoadType.TowardsWest == (roadType & RoadType.TowardsWest) 
            || RoadType.TowardsNorthWest == (roadType & RoadType.TowardsNorthWest));
        RoadW_NWMaterial.SetColor("_BaseColor", isW_NW_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadW_NWMaterial.SetColor("_FirstGrassColor", isW_NW_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadW_NWMaterial.SetColor("_SecondGrassColor", isW_NW_Road ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadW_NWMaterial.SetColor("_ThirdGrassColor", isW_NW_Road ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));

        var isNE_E_Road = roadType != RoadType.None 
            && (RoadType.TowardsNorthEast == (roadType & RoadType.TowardsNorthEast) 
            || RoadType.TowardsEast == (roadType & RoadType.TowardsEast));
        RoadNE_EMaterial.SetColor("_BaseColor", isNE_E_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadNE_EMaterial.SetColor("_FirstGrassColor", isNE_E_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadNE_EMaterial.SetColor("_SecondGrassColor", isNE_E_Road ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadNE_EMaterial.SetColor("_ThirdGrassColor", isNE_E_Road ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));

        var isSE_E_Road = roadType != RoadType.None 
            && (RoadType.TowardsSouthEast == (roadType & RoadType.TowardsSouthEast) 
            || RoadType.TowardsEast == (roadType & RoadType.TowardsEast));
        RoadSE_EMaterial.SetColor("_BaseColor", isSE_E_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadSE_EMaterial.SetColor("_FirstGrassColor", isSE_E_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadSE_EMaterial.SetColor("_SecondGrassColor", isSE_E_Road ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadSE_EMaterial.SetColor("_ThirdGrassColor", isSE_E_Road ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));

        var isSE_SW_Road = roadType != RoadType.None 
            && (RoadType.TowardsSouthWest == (roadType & RoadType.TowardsSouthWest) 
            || RoadType.TowardsSouthEast == (roadType & RoadType.TowardsSouthEast));
        RoadSW_SEMaterial.SetColor("_BaseColor", isSE_SW_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadSW_SEMaterial.SetColor("_FirstGrassColor", isSE_SW_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadSW_SEMaterial.SetColor("_SecondGrassColor", isSE_SW_Road ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadSW_SEMaterial.SetColor("_ThirdGrassColor", isSE_SW_Road ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));

        var isSW_W_Road = roadType != RoadType.None
            && (RoadType.TowardsWest == (roadType & RoadType.TowardsWest)
            || RoadType.TowardsSouthWest == (roadType & RoadType.TowardsSouthWest));
        RoadW_SWMaterial.SetColor("_BaseColor", isSW_W_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadW_SWMaterial.SetColor("_FirstGrassColor", isSW_W_Road ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadW_SWMaterial.SetColor("_SecondGrassColor", isSW_W_Road ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadW_SWMaterial.SetColor("_ThirdGrassColor", isSW_W_Road ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));



        // The centre is road whenever any placed road exists.
        var isCenterRoad = roadType != RoadType.None;
        RoadCenterMaterial.SetColor("_BaseColor", isCenterRoad ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadCenterMaterial.SetColor("_FirstGrassColor", isCenterRoad ? GameColors.RoadColor : (IsSelected ? SelectedColor : DefaultColor));
        RoadCenterMaterial.SetColor("_SecondGrassColor", isCenterRoad ? GameColors.RoadColor : (IsSelected ? selectedSecond : grassSecond));
        RoadCenterMaterial.SetColor("_ThirdGrassColor", isCenterRoad ? GameColors.RoadColor : (IsSelected ? selectedThird : grassThird));
    }

    /// <summary>
    /// Starts a new blend from the colour the tile shows now (DefaultColor) to the current season
    /// colour. The next UpdateTileMaterial run therefore goes from the present look at 0 to the
    /// season colour at 1. Here the end point is not multiplied by GetDisabledColor.
    /// </summary>
    public override void ResetSeason()
    {
        Color32 defaultSeasonColor = WorldController.Instance.GetSeasonColor(TileType, WorldController.Instance.CurrentSeason);
        StartGrassColor = DefaultColor;
        EndGrassColor = defaultSeasonColor;
    }
    /// <summary>
    /// Paints the body with the given colour, then repaints every road segment through
    /// UpdateRoadTypes. SelectedColor is set to the same colour first, so both branches of each
    /// IsSelected test below give the same value.
    /// </summary>
    public override void SetTileColor(Color32 color)
    {
        base.SetTileColor(color);
        SelectedColor = color;

        Color32 lighterColor = IsSelected ? LighterGrassColor(SelectedColor) : LighterGrassColor(color);
        var grassThird = IsSelected ? DarkerGrassColor(SelectedColor) : DarkerGrassColor(color);

        HexTileMaterial.SetColor("_BaseColor", IsSelected ? SelectedColor : color);
        HexTileMaterial.SetColor("_FirstGrassColor", IsSelected ? SelectedColor : color);
        HexTileMaterial.SetColor("_SecondGrassColor", lighterColor);
        HexTileMaterial.SetColor("_ThirdGrassColor", grassThird);

        // This is the only place in the class that refreshes roadType and deletedRoadType, so
        // every road colour change depends on SetTileColor being called.
        UpdateRoadTypes(color);
    }

    /// <summary>
    /// Creates empty road lists after the base setup. HasRoad or any road call made before this
    /// fails on a null list, and calling it again discards all roads.
    /// </summary>
    public override void PreInitWithMapData(int id, MapData mapData)
    {
        base.PreInitWithMapData(id, mapData);

        Roads = new List<Road>();
        DeletedRoads = new List<Road>();
    }

    /// <summary>
    /// Marks grass tiles selectable after the base start-up has run.
    /// </summary>
    public override void Start()
    {
        base.Start();

        IsSelectable = true;
    }
}
