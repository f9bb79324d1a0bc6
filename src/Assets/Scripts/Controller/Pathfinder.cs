using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Pathfinder
{
    /// <summary>
    /// Shortest path of road tiles from start to end (both included), or null when there is none.
    /// Tiles between them must be free of map objects.
    /// </summary>
    public static List<GrassHexTile> FindPath(GrassHexTile start, GrassHexTile end)
    {
        if (start == null || end == null || !start.IsRoadTile || !end.IsRoadTile)
            return null;

        foreach (var tile in WorldController.Instance.HexTiles.OfType<GrassHexTile>())
        {
            tile.Parent = null;
            tile.InOpenList = false;
            tile.InClosedList = false;
        }

        var openList = new List<GrassHexTile> { start };
        start.InOpenList = true;
        start.DistanceTraveled = 0;
        start.DistanceToGoal = Vector3.Distance(start.transform.position, end.transform.position);

        while (openList.Any())
        {
            var current = openList.OrderBy(t => t.DistanceTraveled + t.DistanceToGoal).First();
            if (current == end)
                break;

            openList.Remove(current);
            current.InOpenList = false;
            current.InClosedList = true;

            foreach (var neighbor in current.NeighborHexTiles.OfType<GrassHexTile>())
            {
                if (neighbor.InClosedList || !neighbor.IsRoadTile || (neighbor != end && neighbor.MapObject != null)
                    || (current.TileType == TileType.Water && (current.Parent == null || !IsBridge(current, current.Parent, neighbor))))
                    continue;

                var distance = current.DistanceTraveled + Vector3.Distance(current.transform.position, neighbor.transform.position);
                if (neighbor.InOpenList && distance >= neighbor.DistanceTraveled)
                    continue;

                neighbor.Parent = current;
                neighbor.DistanceTraveled = distance;
                neighbor.DistanceToGoal = Vector3.Distance(neighbor.transform.position, end.transform.position);
                if (!neighbor.InOpenList)
                {
                    neighbor.InOpenList = true;
                    openList.Add(neighbor);
                }
            }
        }

        if (start != end && end.Parent == null)
            return null;

        var path = new List<GrassHexTile>();
        for (var tile = end; tile != null; tile = tile.Parent)
            path.Insert(0, tile);
        return path;
    }

    /// <summary>
    /// A road crosses water on a bridge (Helper.GetBridgeByRoadType): from the west side of the tile to the east side,
    /// at least one end straight west or east.
    /// </summary>
    private static bool IsBridge(HexTile water, HexTile from, HexTile to)
    {
        var fromSide = from.transform.position.x - water.transform.position.x;
        var toSide = to.transform.position.x - water.transform.position.x;
        return fromSide * toSide < 0 && (from.MapData.R == water.MapData.R || to.MapData.R == water.MapData.R);
    }
}
