/*
 * Represents one cell of a hexagon map in offset rows, where odd rows sit half a tile toward E, so
 * diagonal neighbors depend on the parity of R. Setup runs in two steps. PreInitWithMapData copies
 * MapData, lets the subclass set up its materials, places any special city and spawns landscape
 * props. Init later adds a coast prefab using the filled NeighborHexTiles list. Setting IsSelected
 * or ValidSelection recomputes the color from WorldController and UIController state and passes it
 * to the overridable SetTileColor, while Update feeds season transition progress to the subclass
 * material hook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public abstract class HexTile : MonoBehaviour
{
    /// <summary>
    /// Backing fields for IsSelected and ValidSelection; in this class they are written only
    /// through those setters, so every change repaints the tile.
    /// </summary>
    private bool isSelected;
    private bool validSelection;
    /// <summary>
    /// Created on the first SetGrayState call and then reused for every renderer, so there is no
    /// allocation per call.
    /// </summary>
    private MaterialPropertyBlock materialPropertyBlock;

    [Header("GameObject references")]
    public TextMeshPro CoordinateLabel;
    public MeshRenderer HexTileMeshRenderer;

    /// <summary>
    /// Reference to parent/mother GameObject.
    /// </summary>
    public GameObject LandscapeGameObject;

    /// <summary>
    /// Set by CreateTileTypeObject for tiles that Helper.IsTradeTile accepts, and left unset by it
    /// for all other tiles.
    /// </summary>
    [HideInInspector]
    public UIResourceSprite ResourceSprite;

    /// <summary>
    /// Set to true by PreInitWithMapData for TileType.Disabled; UpdateTileColor then does nothing,
    /// and GetDisabledColor returns 0.5 instead of 1 to dim colors.
    /// </summary>
    [Header("Tile properties")]
    [ReadOnly]
    public bool IsDisabled;

    [ReadOnly]
    public MapData MapData;

    /// <summary>
    /// Copied from MapData; any value other than CountryCity.None makes PreInitWithMapData place
    /// that country's special city on this tile.
    /// </summary>
    [HideInInspector]
    public CountryCity CountryCity;

    /// <summary>
    /// Color that UpdateTileColor falls back to when no highlight applies; WaterfallHexTile sets it
    /// from season colors and animates it.
    /// </summary>
    [Header("Default HexTile - Colors")]
    public Color32 DefaultColor;

    public Color32 SelectedColor;
    [ReadOnly] public int Id;
    [ReadOnly] public bool IsSelectable;
    /// <summary>
    /// Copied from MapData in PreInitWithMapData; it decides the landscape prefab, build
    /// availability and coast rules.
    /// </summary>
    [ReadOnly] public TileType TileType;

    /// <summary>
    /// Reference to own/at tile placed building/city object.
    /// </summary>
    public MapObject MapObject;

    /// <summary>
    /// A count other than 6 is what Init, IsAvailable for ports and the coast and water direction
    /// helpers treat as an incomplete ring of neighbors.
    /// </summary>
    [ReadOnly]
    public List<HexTile> NeighborHexTiles;

    /// <summary>
    /// Static offset values for certain HexTile adjustments.
    /// </summary>
    public static float xHexTileOffset = 3.46f;
    /// <summary>
    /// Static and not readonly, so any assignment changes the value for every tile at once.
    /// </summary>
    public static float yHexTileOffset = 3f;

    /// <summary>
    /// Returns objects which are able to removed/destroyed.
    /// </summary>
    public bool HasRemovableMapObject
    {
        // False when there is no MapObject; true only for Trade, Industry, Storage and Port
        // buildings, so a City object, for example, is not removable.
        get
        {
            if (MapObject == null)
            {
                return false;
            }

            return MapObject.BuildType == BuildType.Trade || MapObject.BuildType == BuildType.Industry ||
                   MapObject.BuildType == BuildType.Storage || MapObject.BuildType == BuildType.Port;
        }
    }

    /// <summary>
    /// Returns the offsets of the six neighbor directions of the Hexagon grid.
    /// </summary>
    public static List<Vector2> HexTileDirections => new List<Vector2>
    {
        new Vector2(-1, -1),
        new Vector2(0, -1),
        new Vector2(-1, 0),
        new Vector2(1, 0),
        new Vector2(-1, 1),
        new Vector2(0, 1)
    };

    /// <summary>
    /// Every assignment calls UpdateTileColor, even one with the same value, so reassigning forces
    /// a repaint.
    /// </summary>
    public bool IsSelected
    {
        get => isSelected;
        set
        {
            isSelected = value;

            UpdateTileColor();
        }
    }

    /// <summary>
    /// Returns state if this HexTile is type of grass.
    /// </summary>
    public bool IsGrassTile => TileType == TileType.Grass;

    /// <summary>
    /// Returns state if mouse hovering over this HexTile is a valid selection.
    /// </summary>
    public bool ValidSelection
    {
        get => validSelection;
        // UpdateTileColor reads this only while a build option is chosen and the tile is selected,
        // to choose between the available-hovered and invalid colors.
        set
        {
            validSelection = value;

            UpdateTileColor();
        }
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Runs every frame but does work only while WorldController reports a season transition; the
    /// subclass blends its colors by the value passed.
    /// </summary>
    public void Update()
    {
        if (WorldController.Instance != null && WorldController.Instance.SeasonTransition)
        {
            UpdateTileMaterial(WorldController.Instance.GetSeasonTransitionValue());
        }
    }

    /// <summary>
    /// Returns the HexTileDirection between two HexTiles.
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="destination"></param>
    /// <returns></returns>
    private HexTileDirection GetHexTileDirection(HexTile origin, HexTile destination)
    {
        // Compares offset coordinates. On even rows the upper and lower diagonals are at Q-1 and
        // Q, and on odd rows at Q and Q+1. From (3,2), (2,1) is NW and (3,1) is NE; from (3,3),
        // (3,2) is NW and (4,2) is NE. For a negative odd R, R % 2 is -1, which still counts as
        // odd.
        if (((origin.MapData.R % 2 == 0 && origin.MapData.Q - 1 == destination.MapData.Q &&
                  origin.MapData.R - 1 == destination.MapData.R) ||
                 (origin.MapData.R % 2 != 0 && origin.MapData.Q == destination.MapData.Q &&
                  origin.MapData.R - 1 == destination.MapData.R)))
            return HexTileDirection.NW;
        if (((origin.MapData.R % 2 == 0 && origin.MapData.Q == destination.MapData.Q &&
                  origin.MapData.R - 1 == destination.MapData.R) ||
                 (origin.MapData.R % 2 != 0 && origin.MapData.Q + 1 == destination.MapData.Q &&
                  origin.MapData.R - 1 == destination.MapData.R)))
            return HexTileDirection.NE;
        // Neighbors in the same row differ only by one in Q, whatever the row parity.
        if (origin.MapData.Q - 1 == destination.MapData.Q && origin.MapData.R == destination.MapData.R)
            return HexTileDirection.W;
        if (origin.MapData.Q + 1 == destination.MapData.Q && origin.MapData.R == destination.MapData.R)
            return HexTileDirection.E;
        if (((origin.MapData.R % 2 == 0 && origin.MapData.Q - 1 == destination.MapData.Q &&
                  origin.MapData.R + 1 == destination.MapData.R) ||
                 (origin.MapData.R % 2 != 0 && origin.MapData.Q == destination.MapData.Q &&
                  origin.MapData.R + 1 == destination.MapData.R)))
            return HexTileDirection.SW;
        if ((origin.MapData.R % 2 == 0 && origin.MapData.Q == destination.MapData.Q &&
             origin.MapData.R + 1 == destination.MapData.R) ||
            (origin.MapData.R % 2 != 0 && origin.MapData.Q + 1 == destination.MapData.Q &&
             origin.MapData.R + 1 == destination.MapData.R))
            return HexTileDirection.SE;
        // Returned for the tile itself or for any tile not at one of the six adjacent positions.
        return HexTileDirection.None;
    }

    /// <summary>
    /// Sets custom color state property to a MeshRenderer based on the given color state.
    /// </summary>
    /// <param name="renderer"></param>
    /// <param name="isGrayState"></param>
    public void SetGrayState(MeshRenderer renderer, bool isGrayState)
    {
        // Allocated lazily and shared by every call on this tile.
        if (materialPropertyBlock == null)
        {
            materialPropertyBlock = new MaterialPropertyBlock();
        }

        // Reading the renderer's current block first keeps the other properties it already
        // overrides, so only _IsGray changes.
        renderer.GetPropertyBlock(materialPropertyBlock);
        materialPropertyBlock.SetInt("_IsGray", isGrayState ? 1 : 0);
        renderer.SetPropertyBlock(materialPropertyBlock);
    }

    /// <summary>
    /// Updates the specific HexTile shader property to display colors and properties in context of connection mode.
    /// </summary>
    public void UpdateHexTileShaderByConnectionMode()
    {
        // Everything except the selected tile turns gray while connection mode is shown; once the
        // mode is off, the flag is cleared on every renderer touched here.
        var hasActiveConnectionBuildType = UIController.Instance.ShowConnectionMode && !IsSelected;

        // Renderer.materials returns this renderer's own material instances, so the change affects
        // only this tile's mesh and not the shared asset.
        foreach (var material in HexTileMeshRenderer.materials)
        {
            material.SetInt("_IsGray", hasActiveConnectionBuildType ? 1 : 0);
        }

        if (MapObject != null)
        {
            // Building renderers use a property block instead; inactive children are skipped here,
            // unlike the landscape renderers below.
            var components = MapObject.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer component in components)
            {
                SetGrayState(component, hasActiveConnectionBuildType);
            }
        }

        // Without a landscape container there are no props to gray, so only the tile and building
        // changes above apply.
        if (LandscapeGameObject == null)
        {
            return;
        }

        var landscapeMapObjects = LandscapeGameObject.GetComponentsInChildren<LandscapeMapObject>();
        if (landscapeMapObjects.Any())
        {
            // The true argument includes inactive children, so hidden props already carry the
            // current gray state when they are shown later.
            var components = landscapeMapObjects.SelectMany(l => l.GetComponentsInChildren<MeshRenderer>(true));
            foreach (MeshRenderer component in components)
            {
                SetGrayState(component, hasActiveConnectionBuildType);
            }
        }
    }

    /// <summary>
    /// Returns a inverted HexTileDirection based on the given direction.
    /// </summary>
    /// <param name="hexTileDirection"></param>
    /// <returns></returns>
    public HexTileDirection GetInvertedHexTileDirection(HexTileDirection hexTileDirection)
    {
        // Maps each direction to the opposite side, for example NW to SE, so the edge of a
        // neighbor that faces this tile can be found.
        switch (hexTileDirection)
        {
            case HexTileDirection.NW:
                return HexTileDirection.SE;
            case HexTileDirection.NE:
                return HexTileDirection.SW;
            case HexTileDirection.E:
                return HexTileDirection.W;
            case HexTileDirection.SE:
                return HexTileDirection.NW;
            case HexTileDirection.SW:
                return HexTileDirection.NE;
            case HexTileDirection.W:
                return HexTileDirection.E;
        }

        // Only None, or an enum value not listed above, reaches this point; a warning is logged
        // and None is returned instead of an exception.
        Debug.LogWarning("HexTileDirection.None could not be inverted!");
        return HexTileDirection.None;
    }

    /// <summary>
    /// Returns a neighbor HexTile based on the specific HexTileDirection of the Hexagon grid.
    /// </summary>
    /// <param name="singleDirection"></param>
    /// <returns></returns>
    public HexTile GetNeighborByDirection(HexTileDirection singleDirection)
    {
        // int.MinValue marks an unset coordinate; for None no case assigns q or r, so the lookup
        // below matches only a tile stored at those coordinates.
        var q = int.MinValue;
        var r = int.MinValue;

        // Uses the same even and odd row offsets as GetHexTileDirection, so the two are inverses
        // for adjacent tiles. NE of (3,3) is (4,2), and NE of (3,2) is (3,1).
        switch (singleDirection)
        {
            case HexTileDirection.NW:
                // Coastal north-west hex tile
                q = (MapData.R % 2 == 0) ? MapData.Q - 1 : MapData.Q;
                r = MapData.R - 1;
                break;
            case HexTileDirection.NE:
                // Coastal north-east hex tile
                q = (MapData.R % 2 == 0) ? MapData.Q : MapData.Q + 1;
                r = MapData.R - 1;
                break;
            case HexTileDirection.W:
                // Coastal west hex tile
                q = MapData.Q - 1;
                r = MapData.R;
                break;
            case HexTileDirection.E:
                // Coastal east hex tile
                q = MapData.Q + 1;
                r = MapData.R;
                break;
            case HexTileDirection.SW:
                // Coastal south-west hex tile
                q = (MapData.R % 2 == 0) ? MapData.Q - 1 : MapData.Q;
                r = MapData.R + 1;
                break;
            case HexTileDirection.SE:
                // Coastal south-east hex tile
                q = (MapData.R % 2 == 0) ? MapData.Q : MapData.Q + 1;
                r = MapData.R + 1;
                break;
        }

        // A linear scan over every tile in the world; it returns null when no tile has the
        // computed coordinates, for example W of a tile at Q 0 when no tile has Q -1.
        return WorldController.Instance.HexTiles.FirstOrDefault(ht => ht.MapData.Q == q && ht.MapData.R == r);
    }

    /// <summary>
    /// Returns the Quaternion rotation for the given HexTileDirection.
    /// </summary>
    /// <param name="hexTileDirection"></param>
    /// <returns></returns>
    public Quaternion GetRotationForHexTileDirection(HexTileDirection hexTileDirection)
    {
        // Rotates around Y in 60 degree steps: W 60, NW 120, NE 180, E 240, SE 300. SW, and None
        // as well, fall to the default and get 0 degrees, which closes the cycle for SW.
        switch (hexTileDirection)
        {
            case HexTileDirection.W:
                return Quaternion.Euler(0, 60, 0);
            case HexTileDirection.NW:
                return Quaternion.Euler(0, 120, 0);
            case HexTileDirection.NE:
                return Quaternion.Euler(0, 180, 0);
            case HexTileDirection.E:
                return Quaternion.Euler(0, 240, 0);
            case HexTileDirection.SE:
                return Quaternion.Euler(0, 300, 0);
            default:
                return Quaternion.identity;
        }
    }

    /// <summary>
    /// Returns a list of HexTileDirection where to spawn coast.
    /// </summary>
    /// <returns></returns>
    public List<HexTileDirection> GetCoastHexTileDirections()
    {
        // Starts with all six sides and removes those that need no coast piece.
        var directions = new List<HexTileDirection>()
        {
            HexTileDirection.NW, HexTileDirection.NE, HexTileDirection.W, HexTileDirection.E, HexTileDirection.SW,
            HexTileDirection.SE
        };

        foreach (var neighbor in NeighborHexTiles)
        {
            // A neighbor whose coordinates are not adjacent gives None, so the lookup that follows
            // searches at int.MinValue coordinates.
            var direction = GetHexTileDirection(this, neighbor);
            var neighborHexTile = GetNeighborByDirection(direction);
            // A side loses its coast only when the tile there has all six neighbors and neither
            // tile is a beach. A beach tile therefore keeps all six sides, and a side facing an
            // edge tile keeps its coast; a grass tile whose E neighbor has six neighbors loses E.
            if (neighborHexTile != null && neighborHexTile.NeighborHexTiles.Count == 6 &&
                TileType != TileType.Beach && neighborHexTile.TileType != TileType.Beach)
            {
                directions.Remove(direction);
            }
        }

        return directions;
    }

    /// <summary>
    /// Returns a HexTileDirection list on where to spawn water models/meshes.
    /// </summary>
    /// <returns></returns>
    public List<HexTileDirection> GetWaterDirectionTiles()
    {
        // The result lists the sides that face water or have no neighbor at all.
        var directions = new List<HexTileDirection>()
        {
            HexTileDirection.NW, HexTileDirection.NE, HexTileDirection.W, HexTileDirection.E, HexTileDirection.SW,
            HexTileDirection.SE
        };

        // A tile with a full ring of land neighbors needs no water meshes, so it returns an empty
        // list early.
        if (NeighborHexTiles.Count == 6)
        {
            var hasWaterTile = NeighborHexTiles.Any(t => t.TileType == TileType.Water);
            if (!hasWaterTile)
            {
                return new List<HexTileDirection>();
            }
        }

        // Each non-water neighbor removes its side. An edge tile with four neighbors, one of them
        // water, loses three sides and keeps the water side plus the two empty ones.
        var neighborHexTiles = NeighborHexTiles.Where(t => t.TileType != TileType.Water);
        foreach (var neighbor in neighborHexTiles)
        {
            var direction = GetHexTileDirection(this, neighbor);
            directions.Remove(direction);
        }

        return directions;
    }

    /// <summary>
    /// Returns a HexTileDirection list on where to spawn BeachHexTile meshes.
    /// </summary>
    /// <returns></returns>
    public List<HexTileDirection> GetBeachDirectionTiles()
    {
        var directions = new List<HexTileDirection>();

        foreach (var neighbor in NeighborHexTiles)
        {
            // Compares the exact runtime type, so a subclass of BeachHexTile, or a tile of another
            // class with TileType.Beach, is not counted.
            if (neighbor.GetType() != typeof(BeachHexTile)) continue;
            var direction = GetHexTileDirection(this, neighbor);
            directions.Add(direction);
        }

        return directions;
    }

    /// <summary>
    /// Returns a coast tile GameObject reference by the given HexTileDirection.
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    public GameObject GetCoastTile(HexTileDirection direction)
    {
        // Searches this object and its children for the first CoastScript, and returns null while
        // none exists.
        var coastScript = GetComponentInChildren<CoastScript>();
        if (coastScript == null)
        {
            return null;
        }

        // Coast pieces are matched by a GameObject name built from the enum name, such as
        // "Coast.NW"; a renamed or missing child gives null.
        return coastScript.CoastObjects.Where(co => co.name == "Coast." + direction.ToString()).FirstOrDefault();
    }

    public GameObject GetCoastTileForRoad(RoadType roadType)
    {
        var coastScript = GetComponentInChildren<CoastScript>();
        if (coastScript == null)
        {
            return null;
        }

        // The same name lookup, keyed by the RoadType enum name instead of a direction, so a
        // result is found only when a child name matches a RoadType value.
        return coastScript.CoastObjects.Where(co => co.name == "Coast." + roadType.ToString())
            .FirstOrDefault();
    }

    /// <summary>
    /// Returns a coast tile based for a inverted hex tile direction.
    /// </summary>
    /// <param name="hexTileDirection"></param>
    /// <returns></returns>
    public GameObject GetCoastTileByInvertedDirection(HexTileDirection hexTileDirection)
    {
        // Reaches the piece on the side opposite the given direction; None logs a warning and then
        // looks up "Coast.None".
        var invertedDirection = GetInvertedHexTileDirection(hexTileDirection);

        return GetCoastTile(invertedDirection);
    }

    /// <summary>
    /// Creates placeholder objects for the landscape/tileType of this HexTile.
    /// </summary>
    private void CreateTileTypeObject()
    {
        // Trade tiles get an inactive resource sprite in the shared UI container, linked back to
        // this tile and its type.
        if (Helper.IsTradeTile(this))
        {
            ResourceSprite = Instantiate(PrefabController.Instance.UIResourceSprite, Vector3.zero,
                Quaternion.identity, UIController.Instance.HexTileUIContainer.transform).GetComponent<UIResourceSprite>();
            ResourceSprite.gameObject.SetActive(false);

            ResourceSprite.TileType = TileType;
            ResourceSprite.HexTileRef = this;
        }

        // Each resource type spawns its landscape prefab at the tile position under
        // LandscapeGameObject, so that field has to be assigned for those types.
        switch (TileType)
        {
            case TileType.Sunflowers:
                Instantiate(PrefabController.Instance.HexTile_Sunflowers, transform.position,
                    Quaternion.identity, LandscapeGameObject.transform);
                break;
            case TileType.Mountain:
                Instantiate(PrefabController.Instance.HexTile_Mountain, transform.position,
                    Quaternion.identity, LandscapeGameObject.transform);
                break;
            case TileType.MountainWithWaterfall:
                Instantiate(
                    PrefabController.Instance.HexTile_MountainWithWaterfall,
                    transform.position, Quaternion.identity, LandscapeGameObject.transform);
                break;
            case TileType.Stone:
                // Stone, Copper and Wood get a random yaw; Random.Range with int arguments
                // excludes the upper bound, so angles run from 0 to 359 in whole degrees.
                Instantiate(PrefabController.Instance.HexTile_Stone,
                    transform.position, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0),
                    LandscapeGameObject.transform);
                break;
            case TileType.Copper:
                Instantiate(PrefabController.Instance.HexTile_Copper,
                    transform.position, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0),
                    LandscapeGameObject.transform);
                break;
            case TileType.Sugar:
                Instantiate(PrefabController.Instance.HexTile_Sugar,
                    transform.position, Quaternion.identity, LandscapeGameObject.transform);
                break;
            case TileType.Cow:
                Instantiate(PrefabController.Instance.HexTile_Cow,
                    transform.position, Quaternion.identity, LandscapeGameObject.transform);
                break;
            case TileType.Wheat:
                Instantiate(PrefabController.Instance.HexTile_Wheat,
                    transform.position, Quaternion.identity, LandscapeGameObject.transform);
                break;
            case TileType.Wood:
                Instantiate(PrefabController.Instance.HexTile_Forest,
                    transform.position, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0),
                    LandscapeGameObject.transform);
                break;
            case TileType.Grapes:
                Instantiate(PrefabController.Instance.HexTile_Grapes,
                    transform.position, Quaternion.identity, LandscapeGameObject.transform);
                break;
            case TileType.Potatos:
                Instantiate(PrefabController.Instance.HexTile_Potatos,
                    transform.position, Quaternion.identity, LandscapeGameObject.transform);
                break;
            case TileType.Sheep:
                Instantiate(
                    PrefabController.Instance.HexTile_Sheep,
                    transform.position, Quaternion.identity, LandscapeGameObject.transform);
                break;
            case TileType.Iron:
                Instantiate(
                    PrefabController.Instance.HexTile_Iron,
                    transform.position, Quaternion.identity, LandscapeGameObject.transform);
                break;
            case TileType.Gold:
                Instantiate(
                    PrefabController.Instance.HexTile_Gold,
                    transform.position, Quaternion.identity, LandscapeGameObject.transform);
                break;
            // These types have no landscape prefab; any TileType not handled in this switch
            // throws, so a new enum value needs its own case.
            case TileType.Disabled:
            case TileType.Grass:
            case TileType.Beach:
            case TileType.Water:
            case TileType.Marble:
            case TileType.Fish:
            case TileType.Desert:
                break;
            default:
                throw new Exception($"Object for TileType \"{TileType}\" could not be found");
        }
    }

    protected static Color32 GetSeasonColor(SeasonColorType colorType)
    {
        // Picks a GameColors entry from the world's current season and the requested variant; an
        // unlisted season or variant throws instead of falling back to a default.
        switch (WorldController.Instance.CurrentSeason)
        {
            case Season.Spring:
                switch (colorType)
                {
                    case SeasonColorType.Default:
                        return GameColors.HexTile_Spring_DefaultColor;
                    case SeasonColorType.DefaultHovered:
                        return GameColors.HexTile_Spring_DefaultColorHovered;
                    case SeasonColorType.SelectionAvailable:
                        return GameColors.HexTile_Spring_SelectionAvailable;
                    case SeasonColorType.SelectionAvailableHovered:
                        return GameColors.HexTile_Spring_SelectionAvailableHovered;
                    case SeasonColorType.SelectedMapObject:
                        return GameColors.HexTile_Spring_SelectedMapObject;
                    case SeasonColorType.SelectedMapObjectHovered:
                        return GameColors.HexTile_Spring_SelectedMapObjectHovered;
                    case SeasonColorType.SelectionInvalid:
                        return GameColors.HexTile_Spring_SelectionInvalid;
                    default:
                        throw new Exception("SeasonColorType does not exist!");
                }
            case Season.Summer:
                switch (colorType)
                {
                    case SeasonColorType.Default:
                        return GameColors.HexTile_Summer_DefaultColor;
                    case SeasonColorType.DefaultHovered:
                        return GameColors.HexTile_Summer_DefaultColorHovered;
                    case SeasonColorType.SelectionAvailable:
                        return GameColors.HexTile_Summer_SelectionAvailable;
                    case SeasonColorType.SelectionAvailableHovered:
                        return GameColors.HexTile_Summer_SelectionAvailableHovered;
                    case SeasonColorType.SelectedMapObject:
                        return GameColors.HexTile_Summer_SelectedMapObject;
                    case SeasonColorType.SelectedMapObjectHovered:
                        return GameColors.HexTile_Summer_SelectedMapObjectHovered;
                    case SeasonColorType.SelectionInvalid:
                        return GameColors.HexTile_Summer_SelectionInvalid;
                    default:
                        throw new Exception("SeasonColorType does not exist!");
                }
            case Season.Autumn:
                switch (colorType)
                {
                    case SeasonColorType.Default:
                        return GameColors.HexTile_Autumn_DefaultColor;
                    case SeasonColorType.DefaultHovered:
                        return GameColors.HexTile_Autumn_DefaultColorHovered;
                    case SeasonColorType.SelectionAvailable:
                        return GameColors.HexTile_Autumn_SelectionAvailable;
                    case SeasonColorType.SelectionAvailableHovered:
                        return GameColors.HexTile_Autumn_SelectionAvailableHovered;
                    case SeasonColorType.SelectedMapObject:
                        return GameColors.HexTile_Autumn_SelectedMapObject;
                    case SeasonColorType.SelectedMapObjectHovered:
                        return GameColors.HexTile_Autumn_SelectedMapObjectHovered;
                    case SeasonColorType.SelectionInvalid:
                        return GameColors.HexTile_Autumn_SelectionInvalid;
                    default:
                        throw new Exception("SeasonColorType does not exist!");
                }
            case Season.Winter:
                switch (colorType)
                {
                    case SeasonColorType.Default:
                        return GameColors.HexTile_Winter_DefaultColor;
                    case SeasonColorType.DefaultHovered:
                        return GameColors.HexTile_Winter_DefaultColorHovered;
                    case SeasonColorType.SelectionAvailable:
                        return GameColors.HexTile_Winter_SelectionAvailable;
                    case SeasonColorType.SelectionAvailableHovered:
                        return GameColors.HexTile_Winter_SelectionAvailableHovered;
                    case SeasonColorType.SelectedMapObject:
                        return GameColors.HexTile_Winter_SelectedMapObject;
                    case SeasonColorType.SelectedMapObjectHovered:
                        return GameColors.HexTile_Winter_SelectedMapObjectHovered;
                    case SeasonColorType.SelectionInvalid:
                        return GameColors.HexTile_Winter_SelectionInvalid;
                    default:
                        throw new Exception("SeasonColorType does not exist!");
                }
            default:
                throw new Exception("Season does not exist!");
        }
    }

    private void LiftUpMesh()
    {
        // Half of the calls return without change; Random.Range with float bounds can return
        // either bound, so exactly 0.5 still lifts the mesh.
        var randomFloat = UnityEngine.Random.Range(0.0f, 1.0f);
        if (randomFloat < 0.5f)
        {
            return;
        }

        // MeshFilter.mesh returns this object's own copy of the mesh, so the edits leave other
        // tiles that share the asset unchanged.
        var mesh = GetComponentInChildren<MeshFilter>().mesh;
        var collider = GetComponentInChildren<MeshCollider>();
        var vertices = mesh.vertices;

        mesh.MarkDynamic();
        for (var i = 0; i < vertices.Length - 1; i++)
        {
            // Vertices at or above the z threshold are moved to z = 1, and each one moved is
            // logged.
            if (vertices[i].z >= 0.241f)
            {
                vertices[i].z = 1f;
                Debug.Log($"HexTile: {name} | Vert: {i}");
            }
        }

        // The edits take effect only once the array is assigned back, because mesh.vertices
        // returns a copy.
        mesh.vertices = vertices;

        // The collider is pointed at the edited mesh, so physics queries follow the raised shape.
        collider.sharedMesh = mesh;
    }

    /// <summary>
    /// Updates the tile color of this HexTile.
    /// </summary>
    public void UpdateTileColor()
    {
        // Non-selectable and disabled tiles keep whatever color they already have. The branches
        // below apply in priority order: the connection mode highlight, the tile holding the
        // selected map object, plain hover with no build option, and then build placement
        // feedback.
        if (!IsSelectable || IsDisabled)
        {
            return;
        }

        // In connection mode only the selected tile is recolored here;
        // UpdateHexTileShaderByConnectionMode grays the others.
        if (UIController.Instance.ShowConnectionMode && IsSelected)
        {
            SetTileColor(GameColors.ConnectionMode);
            return;
        }

        // The highlight for the selected map object wins on its own tile; the hovered variant
        // needs a visible cursor, so the plain selected color shows while the cursor is hidden.
        if (WorldController.Instance.SelectedMapObject != null &&
            WorldController.Instance.SelectedMapObject.HexTileRef == this)
        {
            if (MapObject == WorldController.Instance.SelectedMapObject)
            {
                if (IsSelected && Cursor.visible)
                {
                    SetTileColor(GetSeasonColor(SeasonColorType.SelectedMapObjectHovered));
                }
                else
                {
                    SetTileColor(GetSeasonColor(SeasonColorType.SelectedMapObject));
                }
            }
            else
            {
                // HexTileRef points here, but this tile's MapObject is a different object, so no
                // highlight is shown.
                SetTileColor(DefaultColor);
            }
        }
        else if (UIController.Instance.SelectedBuildOption == null)
        {
            // With no build option chosen, hovering highlights the tile unless it is a beach or
            // the cursor is hidden.
            if (IsSelected && Cursor.visible && TileType != TileType.Beach)
            {
                SetTileColor(GetSeasonColor(SeasonColorType.DefaultHovered));
            }
            else
            {
                SetTileColor(DefaultColor);
            }
        }
        else
        {
            // With a build option chosen, unhovered tiles start from the default color. Empty
            // tiles that IsAvailable accepts for Trade, Industry, Storage or Port are then marked
            // available. City and Connection build types leave every tile at the default color.
            if (!IsSelected)
            {
                SetTileColor(DefaultColor);

                if (UIController.Instance.SelectedBuildType == BuildType.Trade ||
                    UIController.Instance.SelectedBuildType == BuildType.Industry)
                {
                    if (MapObject == null && IsAvailable(UIController.Instance.SelectedBuildType))
                    {
                        SetTileColor(GetSeasonColor(SeasonColorType.SelectionAvailable));
                    }

                    if ((MapObject == null && !IsAvailable(UIController.Instance.SelectedBuildType)) ||
                        MapObject != null)
                    {
                        SetTileColor(DefaultColor);
                    }
                }

                if (UIController.Instance.SelectedBuildType == BuildType.Storage ||
                    UIController.Instance.SelectedBuildType == BuildType.Port)
                {
                    if (MapObject == null)
                    {
                        if (IsAvailable(UIController.Instance.SelectedBuildType))
                        {
                            SetTileColor(GetSeasonColor(SeasonColorType.SelectionAvailable));
                        }
                        else
                        {
                            SetTileColor(DefaultColor);
                        }
                    }
                }
            }
            else
            {
                // The hovered tile's color depends only on ValidSelection, not on IsAvailable.
                if (ValidSelection)
                {
                    SetTileColor(GetSeasonColor(SeasonColorType.SelectionAvailableHovered));
                }
                else
                {
                    SetTileColor(GetSeasonColor(SeasonColorType.SelectionInvalid));
                }
            }
        }
    }

    /// <summary>
    /// Returns the color value based on the special tile state (disabled etc.).
    /// </summary>
    /// <returns></returns>
    public float GetDisabledColor() => IsDisabled ? .5f : 1f;


    /// <summary>
    /// Returns state if the HexTile is available for the given BuildType.
    /// </summary>
    /// <param name="buildType"></param>
    /// <returns></returns>
    public bool IsAvailable(BuildType buildType)
    {
        // Connection is allowed on any tile; City, Industry and Storage need grass; Trade accepts
        // every type except grass, including Water, Beach and Disabled. Port needs grass with a
        // neighbor count other than 6, so a grass tile with 4 neighbors allows Port while one with
        // a full ring does not.
        switch (buildType)
        {
            case BuildType.None:
                return false;
            case BuildType.Connection:
                return true;
            case BuildType.City:
            case BuildType.Industry:
            case BuildType.Storage:
                return IsGrassTile;
            case BuildType.Trade:
                return TileType != TileType.Grass;
            case BuildType.Port:
                return TileType == TileType.Grass && NeighborHexTiles.Count != 6;
            default:
                return false;
        }
    }

    /// <summary>
    /// Sets some properties a HexTile is only able to have in pre-initialization state (before entire World creation).
    /// </summary>
    /// <param name="id"></param>
    /// <param name="mapData"></param>
    public virtual void PreInitWithMapData(int id, MapData mapData)
    {
        Id = id;
        MapData = mapData;
        TileType = MapData.TileType;
        CountryCity = MapData.CountryCity;

        // Has to happen before InitTileMaterial below, because GetDisabledColor dims a disabled
        // tile's initial colors there.
        if (TileType == TileType.Disabled)
        {
            IsDisabled = true;
        }

        // Q 3 and R 5 give the name "HexTile 3/5", which matches the coordinate label set below.
        name = $"HexTile {MapData.Q}/{MapData.R}";

        // Tiles without a mesh renderer skip material setup entirely;
        // AssignTileMaterialsByMeshRenderer runs first because InitTileMaterial writes to the
        // materials it stores.
        if (HexTileMeshRenderer != null)
        {
            AssignTileMaterialsByMeshRenderer();
            InitTileMaterial();
        }

        if (CountryCity != CountryCity.None)
        {
            WorldController.Instance.PlaceSpecialCity(this, WorldController.Instance.GetSpecialCity(CountryCity));
        }

        // CoordinateLabel is used without a null check, so a tile without it assigned throws here.
        CoordinateLabel.SetText($"{MapData.Q}/{MapData.R}");

        // Runs last, once TileType is known; it throws for an unhandled TileType.
        CreateTileTypeObject();
    }

    /// <summary>
    /// Initialization for objects which are only able to get created after entire World creation.
    /// </summary>
    public virtual void Init()
    {
        // Reads NeighborHexTiles, so that list has to be filled first; non-beach tiles with fewer
        // or more than six neighbors get the coast prefab as a child at the tile position.
        if (NeighborHexTiles.Count != 6 && TileType != TileType.Beach)
        {
            Instantiate(PrefabController.Instance.HexTileCoastsPrefab, transform.position,
                Quaternion.identity, transform);
        }
    }

    /// <summary>
    /// Does nothing in the base class, so UpdateTileColor changes what is drawn only for subclasses
    /// that override it.
    /// </summary>
    public virtual void SetTileColor(Color32 color)
    {
    }

    /// <summary>
    /// PreInitWithMapData calls the first two hooks when a mesh renderer exists; Update calls
    /// UpdateTileMaterial with the transition value during a season transition.
    /// </summary>
    public abstract void AssignTileMaterialsByMeshRenderer();
    public abstract void InitTileMaterial();
    public abstract void UpdateTileMaterial(float value);
    public abstract void ResetSeason();
}
