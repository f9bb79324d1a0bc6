/*
 * Runs a fisherman hut on a shore tile. Placing it turns it toward a random water side and hides
 * that side's coast piece, and removing it shows the coast piece on every water side again. Start
 * spawns one fisherman who walks between the hut spot and the rod spot, and keeps him hidden until
 * the building connects. Disconnecting resets him to the hut and hides him again. Two waypoint
 * callbacks hide the fishing rod while he walks and show it only at the rod spot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static PeopleScript;
using static UnityEngine.GraphicsBuffer;
using static UnityEngine.UI.GridLayoutGroup;

public class FishermanHutMapObject : TradeMapObject
{
    PeopleScript fishermanScript;

    public GameObject FishingRod;
    public GameObject FishingHutSpot;
    public GameObject FishingRodSpot;

    public override IEnumerator OnConnect()
    {
        yield return StartCoroutine(base.OnConnect());
        fishermanScript.gameObject.SetActive(true);
    }

    public override IEnumerator OnDisconnect()
    {
        fishermanScript?.Reset(transform.position);
        fishermanScript?.gameObject.SetActive(false);
        yield return StartCoroutine(base.OnDisconnect());
    }

    private void waypointStarted()
    {
        FishingRod.SetActive(false);
    }

    private void waypointReached()
    {
        // The rod is shown only when WaypointIndex is 1 and NextWaypoint is the rod spot, and any
        // other arrival leaves it hidden.
        FishingRod.SetActive(fishermanScript.WaypointIndex == 1 && fishermanScript.NextWaypoint == FishingRodSpot);
    }

    public override void PlaceBuilding(HexTile hexTile, bool automaticallyPlaced = true)
    {
        base.PlaceBuilding(hexTile, automaticallyPlaced);

        var waterDirections = hexTile.GetWaterDirectionTiles();
        // Random.Range with int bounds excludes the upper bound, so any water side can be picked.
        // The tile is expected to have at least one water side.
        HexTileDirection direction = waterDirections[UnityEngine.Random.Range(0, waterDirections.Count())];
        transform.rotation = hexTile.GetRotationForHexTileDirection(direction);

        BuildingDirection = direction;

        var coast = hexTile.GetCoastTile(direction);

        if (coast != null)
        {
            coast.SetActive(false);
        }
    }

    public override void RemoveBuilding()
    {
        base.RemoveBuilding();

        var waterDirections = HexTileRef.GetWaterDirectionTiles();

        foreach (HexTileDirection hexTileDirection in waterDirections)
        {
            var coast = HexTileRef.GetCoastTile(hexTileDirection);

            if (coast != null)
            {
                coast.SetActive(true);
            }
        }
    }

    public override void Start()
    {
        base.Start();

        // The fisherman is parented to the hut, so he moves and is destroyed with it. Both events
        // are wired before SetNextProgressTime schedules his first move.
        fishermanScript = Instantiate(PrefabController.Instance.People_Fisherman_Prefab, FishingHutSpot.transform.position, Quaternion.identity, transform).GetComponent<PeopleScript>();
        fishermanScript._onWaypointStarted += waypointStarted;
        fishermanScript._onWaypointReached += waypointReached;
        fishermanScript.MapObjectRef = this;
        fishermanScript.Waypoints = new GameObject[] { FishingHutSpot, FishingRodSpot };
        fishermanScript.MinProgress = GameplayConfig.People_Fisherman_NextProgressMin;
        fishermanScript.MaxProgress = GameplayConfig.People_Fisherman_NextProgressMax;
        fishermanScript.SetNextProgressTime();

        // He stays inactive until OnConnect enables him.
        fishermanScript.gameObject.SetActive(false);

        WorldController.Instance.TilesNavMesh.BuildNavMesh();
    }

}
