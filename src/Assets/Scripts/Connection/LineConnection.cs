/*
 * Builds and shows a road connection between two connectable map objects on the hex grid. While
 * the player drags, SetSelectionTile grows or trims an ordered path of adjacent tiles, draws it on
 * a LineRenderer and ORs direction flags into each tile's SelectionRoadType.
 * SetCurrentSelectionToRoadTypes then commits those flags as road types keyed by this connection's
 * Id, rebuilding bridges on water, and copies the path into Tiles. SetInactive and ClearTiles
 * later move or strip those per-Id roads, while SetVisible and SetColor style the line from the
 * build types of both ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

[System.Serializable]
public class LineConnection : MonoBehaviour
{
    /// <summary>
    /// Multiplied by Distance and added to the game speed to give the line shader's scroll speed.
    /// </summary>
    private const float LineSpeed = 0.4f;

    /// <summary>
    /// Ordered preview path; the first tile holds a connectable map object and each later tile is a
    /// neighbor of the one before it.
    /// </summary>
    private List<GrassHexTile> currentConnectionSelection;
    /// <summary>
    /// Copy of the path as it was before the last SetCurrentSelectionTiles call.
    /// </summary>
    private List<GrassHexTile> previousConnectionSelection;

    public int Id { get; set; }
    public ConnectionState ConnectionState { get; set; }
    public List<GrassHexTile> Tiles { get; set; }
    public IConnectableMapObject MapObject_Origin { get; set; }
    public IConnectableMapObject MapObject_Destination { get; set; }
    public LineRenderer Line { get; set; }
    public int Distance { get; set; }

    /// <summary>
    /// Creates the lists up front so the selection and tile loops never meet a null list.
    /// </summary>
    public LineConnection()
    {
        Tiles = new List<GrassHexTile>();
        currentConnectionSelection = new List<GrassHexTile>();
        previousConnectionSelection = new List<GrassHexTile>();
    }

    private void Awake()
    {
        // Takes the smallest positive Id not already used by a connection registered in
        // WorldController.
        Id = GetNextFreeId();
    }

    /// <summary>
    /// Linear scan from 1 upward; with Ids 1, 2 and 4 in use it returns 3. It returns int.MaxValue
    /// only if every lower value is taken.
    /// </summary>
    private int GetNextFreeId()
    {
        for (int i = 1; i < int.MaxValue; i++)
        {
            if (!WorldController.Instance.Connections.Any(c => c.Id == i)) return i;
        }

        return int.MaxValue;
    }

    /// <summary>
    /// Marks one step on both tiles: the earlier tile gets the direction toward the new one and the
    /// new tile gets the opposite, so a step east sets E on the first and W on the second. Using |=
    /// lets a middle tile carry both its entry and exit flags.
    /// </summary>
    private void SetSelectionRoadTiles(GrassHexTile previousHexTile, GrassHexTile hexTile)
    {
        RoadType direction = GetRoadDirection(previousHexTile, hexTile);

        previousHexTile.SelectionRoadType |= direction;
        hexTile.SelectionRoadType |= GetOppositeRoadType(direction);
    }

    /// <summary>
    /// Works on offset rows where odd rows sit half a tile to the right (as in MapData.GetPosition)
    /// and larger R lies further south, so a diagonal step changes Q only when leaving an odd row
    /// to the SE or NE, or an even row to the SW or NW. From (3,2) to (3,3) gives SE; from (3,3) to
    /// (4,4) also gives SE. The tests only compare order, so the two tiles are expected to be
    /// neighbors; two equal tiles give None.
    /// </summary>
    private RoadType GetRoadDirection(HexTile previousHexTile, HexTile hexTile)
    {
        if ((previousHexTile.MapData.R % 2 == 0 && previousHexTile.MapData.Q == hexTile.MapData.Q && previousHexTile.MapData.R < hexTile.MapData.R) ||
            (previousHexTile.MapData.R % 2 != 0 && previousHexTile.MapData.Q < hexTile.MapData.Q && previousHexTile.MapData.R < hexTile.MapData.R)
            ) return RoadType.SE;
        if ((previousHexTile.MapData.R % 2 == 0 && previousHexTile.MapData.Q > hexTile.MapData.Q && previousHexTile.MapData.R < hexTile.MapData.R) ||
            (previousHexTile.MapData.R % 2 != 0 && previousHexTile.MapData.Q == hexTile.MapData.Q && previousHexTile.MapData.R < hexTile.MapData.R)
            ) return RoadType.SW;
        if (previousHexTile.MapData.Q > hexTile.MapData.Q && previousHexTile.MapData.R == hexTile.MapData.R) return RoadType.W;
        if ((previousHexTile.MapData.R % 2 == 0 && previousHexTile.MapData.Q > hexTile.MapData.Q && previousHexTile.MapData.R > hexTile.MapData.R) ||
            (previousHexTile.MapData.R % 2 != 0 && previousHexTile.MapData.Q == hexTile.MapData.Q && previousHexTile.MapData.R > hexTile.MapData.R)
            ) return RoadType.NW;
        if ((previousHexTile.MapData.R % 2 == 0 && previousHexTile.MapData.Q == hexTile.MapData.Q && previousHexTile.MapData.R > hexTile.MapData.R) ||
            (previousHexTile.MapData.R % 2 != 0 && previousHexTile.MapData.Q < hexTile.MapData.Q && previousHexTile.MapData.R > hexTile.MapData.R)
            ) return RoadType.NE;
        if (previousHexTile.MapData.Q < hexTile.MapData.Q && previousHexTile.MapData.R == hexTile.MapData.R) return RoadType.E;

        return RoadType.None;
    }

    /// <summary>
    /// Mirrors a single direction; None, or any value outside the six cases such as combined flags,
    /// gives None.
    /// </summary>
    private RoadType GetOppositeRoadType(RoadType roadType)
    {
        switch (roadType)
        {
            case RoadType.NW: return RoadType.SE;
            case RoadType.NE: return RoadType.SW;
            case RoadType.E: return RoadType.W;
            case RoadType.SE: return RoadType.NW;
            case RoadType.SW: return RoadType.NE;
            case RoadType.W: return RoadType.E;
        }

        return RoadType.None;
    }

    /// <summary>
    /// True only when the path has at least two tiles and ends on the given tile; a null tile gives
    /// false.
    /// </summary>
    public bool IsValid(HexTile currentHexTile)
    {
        return currentHexTile != null &&
            currentConnectionSelection.Count() > 1 &&
            currentConnectionSelection.Last() == currentHexTile;
    }

    /// <summary>
    /// Strips this connection's road and deleted-road entries from every committed tile and
    /// refreshes its bridges; the Tiles list itself is kept.
    /// </summary>
    public void ClearTiles()
    {
        foreach (GrassHexTile hexTile in Tiles)
        {
            hexTile.RemoveRoadType(Id);
            hexTile.RemoveDeletedRoadType(Id);
            hexTile.UpdateBridges();
        }
    }

    /// <summary>
    /// Resets the preview flags only; the path list is left as it is.
    /// </summary>
    public void ClearCurrentConnectionSelection()
    {
        foreach (GrassHexTile hexTile in currentConnectionSelection)
        {
            hexTile.SelectionRoadType = RoadType.None;
        }
    }

    /// <summary>
    /// Rebuilds the path from scratch by feeding each tile through SetSelectionTile, so the same
    /// rules apply: a start tile without a connectable map object is skipped, and tiles not
    /// adjacent to the path end are dropped.
    /// </summary>
    public void SetCurrentSelectionTiles(List<GrassHexTile> hexTiles)
    {
        previousConnectionSelection.Clear();
        // The copy is taken before currentConnectionSelection is cleared, so it still holds the
        // old tiles whose flags are reset below.
        previousConnectionSelection = new List<GrassHexTile>(currentConnectionSelection);

        currentConnectionSelection.Clear();

        foreach (GrassHexTile hexTile in previousConnectionSelection)
        {
            hexTile.SelectionRoadType = RoadType.None;
        }

        foreach (GrassHexTile hexTile in hexTiles)
        {
            SetSelectionTile(hexTile);
        }
    }

    /// <summary>
    /// Handles one hovered tile: starts the path, trims it back, or extends it by one neighbor.
    /// </summary>
    public void SetSelectionTile(GrassHexTile hexTile)
    {
        // The renderer comes from the world's active connection, not necessarily from this object;
        // a missing one throws.
        Line = WorldController.Instance.ActiveConnection.GetComponent<LineRenderer>();
        if (Line == null) throw new Exception("LineRenderer not found for connection!");

        if (currentConnectionSelection.Count == 0)
        {
            // A path may only start on a tile whose map object is connectable; any other tile is
            // ignored.
            if (hexTile.MapObject == null || !(hexTile.MapObject is IConnectableMapObject)) return;

            Line.positionCount = 1;
            // Lifted by this object's own height so the line sits above the tiles.
            Line.SetPosition(0, hexTile.transform.position + new Vector3(0, transform.position.y, 0));
            currentConnectionSelection.Add(hexTile);

            return;
        }

        // Backtracking: hovering a tile already in the path, other than its end, removes it and
        // everything after it. With path A, B, C, D and B hovered, index is 1, leaving only A and
        // one line point; hovering A empties the path so the next tile starts a new one.
        int index = currentConnectionSelection.IndexOf(hexTile);
        if (index >= 0 && index != currentConnectionSelection.Count - 1)
        {
            foreach (GrassHexTile removedHexTile in currentConnectionSelection.Skip(index))
            {
                removedHexTile.SelectionRoadType = RoadType.None;
            }

            currentConnectionSelection.RemoveRange(
                index,
                currentConnectionSelection.Count - (index)
            );
            Line.positionCount = index;

            if (index > 0)
            {
                // The remaining end tile loses only the flag that pointed at the removed tile,
                // keeping the one toward its own predecessor.
                currentConnectionSelection[index - 1].SelectionRoadType &= ~GetRoadDirection(currentConnectionSelection[index - 1], hexTile);
            }

            return;
        }

        // Tiles not adjacent to the current end are ignored, so the path can't jump.
        if (!currentConnectionSelection.LastOrDefault().NeighborHexTiles.Contains(hexTile)) return;

        // Adds the line point at the next index before the tile joins the list, so line points and
        // tiles stay in step.
        Line.positionCount = currentConnectionSelection.Count + 1;
        Line.SetPosition(currentConnectionSelection.Count, hexTile.transform.position + new Vector3(0, transform.position.y, 0));

        if (currentConnectionSelection.Count > 0)
        {
            SetSelectionRoadTiles(
                previousHexTile: currentConnectionSelection[currentConnectionSelection.Count - 1],
                hexTile: hexTile
            );
        }

        currentConnectionSelection.Add(hexTile);
    }

    /// <summary>
    /// Commits the preview: each path tile gets its SelectionRoadType as this connection's road
    /// type, the preview flag is cleared, and the path becomes Tiles.
    /// </summary>
    public void SetCurrentSelectionToRoadTypes()
    {
        foreach (GrassHexTile hexTile in currentConnectionSelection)
        {
            // Read before AddRoadType so a water tile's bridge is replaced only when its combined
            // road shape actually changes.
            var oldRoadType = hexTile.GetCurrentRoadType();
            hexTile.AddRoadType(Id, hexTile.SelectionRoadType);
            hexTile.SelectionRoadType = RoadType.None;

            if (hexTile.TileType == TileType.Water && oldRoadType != hexTile.GetCurrentRoadType())
            {
                // Any existing bridge is destroyed before the one matching the new shape is
                // spawned together with a placement particle effect.
                var bridgeLandscapeScript = hexTile.LandscapeGameObject.GetComponentInChildren<BridgeLandscapeScript>();
                if (bridgeLandscapeScript != null)
                {
                    Destroy(bridgeLandscapeScript.gameObject);
                }

                var bridge = Helper.GetBridgeByRoadType(hexTile.GetCurrentRoadType());
                Instantiate(bridge, hexTile.LandscapeGameObject.transform.position, Quaternion.identity, hexTile.LandscapeGameObject.transform);

                var particles = Instantiate(PrefabController.Instance.PlaceBuildingParticleSystem, hexTile.LandscapeGameObject.transform.position, Quaternion.identity, hexTile.LandscapeGameObject.transform);
                particles.Play();
            }
        }

        // A copy, so later edits to the preview path leave Tiles unchanged.
        Tiles = new List<GrassHexTile>(currentConnectionSelection);
    }

    public virtual void SetToConnectionLayer()
    {
        gameObject.layer = LayerMask.NameToLayer("Connection");
    }

    /// <summary>
    /// Shows or hides the line; when showing for a given end object it also sets the shader scroll
    /// direction. Needs Line and both end objects to be set.
    /// </summary>
    public void SetVisible(bool visible, IConnectableMapObject mapObject = null)
    {
        Line.gameObject.SetActive(visible);

        if (visible && mapObject != null)
        {
            // Rules run in order and later matches overwrite earlier ones. City to City passes the
            // first block and then the second, so it ends inverted whenever mapObject is not the
            // origin. City to Trade and Industry to Trade are always inverted, Trade to Industry
            // never.
            bool inverted = false;
            if (MapObject_Origin.BuildType == BuildType.City || MapObject_Origin.BuildType == BuildType.Storage || MapObject_Origin.BuildType == BuildType.Port)
            {
                if (MapObject_Destination.BuildType == BuildType.City || MapObject_Destination.BuildType == BuildType.Storage || MapObject_Destination.BuildType == BuildType.Port)
                {
                    inverted = MapObject_Origin == mapObject;
                }
            }
            if (MapObject_Origin.BuildType == BuildType.City || MapObject_Origin.BuildType == BuildType.Industry)
            {
                if (MapObject_Destination.BuildType == BuildType.City || MapObject_Destination.BuildType == BuildType.Industry)
                {
                    inverted = MapObject_Origin != mapObject;
                }
            }
            if (MapObject_Origin.BuildType == BuildType.City && MapObject_Destination.BuildType == BuildType.Trade)
            {
                inverted = true;
            }
            if (MapObject_Origin.BuildType == BuildType.Trade && MapObject_Destination.BuildType == BuildType.Industry)
            {
                inverted = false;
            }
            if (MapObject_Origin.BuildType == BuildType.Industry && MapObject_Destination.BuildType == BuildType.Trade)
            {
                inverted = true;
            }

            // The magnitude is the game speed's integer value plus 0.4 per unit of Distance; at
            // speed 1 and Distance 5 that is 3, positive when inverted and negative otherwise.
            Line.material.SetFloat("_Speed", inverted ? (int)WorldController.Instance.GameSpeed + (LineSpeed * Distance) : -((int)WorldController.Instance.GameSpeed + (LineSpeed * Distance)));
        }
    }

    /// <summary>
    /// Later checks overwrite earlier ones, so the priority is Port, then Industry, then City with
    /// Storage, then Trade, then City with City; any other pair leaves the color unchanged.
    /// </summary>
    public void SetColor()
    {
        if ((MapObject_Origin.BuildType == BuildType.City && MapObject_Destination.BuildType == BuildType.City) ||
            (MapObject_Destination.BuildType == BuildType.City && MapObject_Origin.BuildType == BuildType.City))
        {
            Line.material.color = GameColors.Line_City;
        }
        if (MapObject_Origin.BuildType == BuildType.Trade || MapObject_Destination.BuildType == BuildType.Trade)
        {
            Line.material.color = GameColors.Line_Trade;
        }
        if ((MapObject_Origin.BuildType == BuildType.City && MapObject_Destination.BuildType == BuildType.Storage) ||
            (MapObject_Origin.BuildType == BuildType.Storage && MapObject_Destination.BuildType == BuildType.City))
        {
            Line.material.color = GameColors.Line_Storage;
        }
        if (MapObject_Origin.BuildType == BuildType.Industry || MapObject_Destination.BuildType == BuildType.Industry)
        {
            Line.material.color = GameColors.Line_Industry;
        }
        if (MapObject_Origin.BuildType == BuildType.Port || MapObject_Destination.BuildType == BuildType.Port)
        {
            Line.material.color = GameColors.Line_Port;
        }
    }

    /// <summary>
    /// Filters the world's open transports by this connection's Id into a new list.
    /// </summary>
    public List<ResourceModelScript> GetOpenTransports()
    {
        return WorldController.Instance.OpenTransports.Items.Where(ot => ot.ConnectionId == Id).ToList();
    }

    /// <summary>
    /// Deactivates the connection by moving each tile's road for this Id into its deleted set; the
    /// type is read before removal, and ClearTiles can later drop both.
    /// </summary>
    public void SetInactive()
    {
        ConnectionState = ConnectionState.Inactive;
        foreach (GrassHexTile hexTile in Tiles)
        {
            RoadType roadType = hexTile.GetRoadType(Id);
            hexTile.AddDeletedRoadType(Id, roadType);
            hexTile.RemoveRoadType(Id);
        }
    }
}
