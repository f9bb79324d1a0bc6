/*
 * Runs a stone miner on a two-waypoint loop between HouseDoorSpot and a stone spot on the tile's
 * StoneLandscapeScript. Start finds that landscape, creates the miner inactive at the door,
 * subscribes WaypointReached and sets both waypoints; connecting shows the miner. At the door,
 * WaypointReached picks a new random spot if the building is still connected, or clears the spot
 * otherwise. At the spot, it starts StartMiningStone, which plays particles and a sound once per
 * game-second while the miner stays there. Disconnecting sends the miner back to the door, hides
 * it and stops the mining coroutine.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

// Stone map object class.
public class StoneMapObject : TradeMapObject
{
    // Stone mining waiting time.
    private float stoneMiningWaitingTime;

    // Landscape stone.
    private StoneLandscapeScript stoneLandscape;

    // Stone miner.
    private PeopleScript stoneMinerScript;

    // Mining coroutine.
    private Coroutine miningCoroutine;

    // Spot outside the house.
    public GameObject HouseDoorSpot;

    public override IEnumerator OnConnect()
    {
        yield return StartCoroutine(base.OnConnect());

        // An existing spot only delays this by one frame; a new spot is still picked afterwards.
        if (stoneLandscape.CurrentSpot != null)
            yield return null;

        stoneLandscape.CurrentSpot = GetRandomStoneSpot();
        // Waypoints is the two-element array built in Start; index 1 is the mining target.
        stoneMinerScript.Waypoints[1] = stoneLandscape.CurrentSpot.gameObject;
        stoneMinerScript.gameObject.SetActive(true);
    }

    public override IEnumerator OnDisconnect()
    {

        stoneMinerScript?.Reset(HouseDoorSpot.transform.position);
        stoneMinerScript?.gameObject.SetActive(false);
        // Resets the countdown so a later mining loop starts from a full second.
        stoneMiningWaitingTime = 1f;
        if (miningCoroutine != null)
            StopCoroutine(miningCoroutine);
        yield return StartCoroutine(base.OnDisconnect());
    }

    private void WaypointReached()
    {
        // Index 0 is HouseDoorSpot and index 1 is the stone spot, matching the array built in
        // Start.
        if (stoneMinerScript.WaypointIndex == 0)
        {
            // returned to start point house.
            // after delay; go to stone mining spot
            stoneMinerScript.MinProgress = 2f;
            stoneMinerScript.MaxProgress = 3f;
            stoneMinerScript.SetNextProgressTime();

            // Walking out to a spot happens only while the building still has a connection;
            // otherwise the target is cleared.
            if (stoneMinerScript.ConnectedMapObjectNeeded && WorldController.Instance.HasConnection(this))
            {
                stoneLandscape.CurrentSpot = GetRandomStoneSpot();
                stoneMinerScript.Waypoints[1] = stoneLandscape.CurrentSpot.gameObject;
            }
            else
            {
                stoneLandscape.CurrentSpot = null;
                stoneMinerScript.Waypoints[1] = null;
            }
        }
        else
        {
            // reached stone mining spot;
            // Mine stone for a while;
            // After time, return to house.
            stoneMinerScript.MinProgress = 8f;
            stoneMinerScript.MaxProgress = 8f;
            stoneMinerScript.SetNextProgressTime();
            // The handle is kept so OnDisconnect can stop the loop.
            miningCoroutine = StartCoroutine(StartMiningStone());
        }
    }

    private IEnumerator StartMiningStone()
    {
        // The loop ends on its own once the miner's waypoint index is no longer 1, i.e. it has
        // left the spot.
        while (stoneMinerScript.WaypointIndex == 1)
        {
            stoneMiningWaitingTime = 1f;
            while (stoneMiningWaitingTime > 0f)
            {
                // Counts down in game time: at integer speed 2 one second lasts 0.5 real seconds;
                // at integer speed 0 the countdown stalls.
                stoneMiningWaitingTime -= Time.deltaTime * (int)WorldController.Instance.GameSpeed;
                yield return null;
            }
            stoneLandscape.PlayStoneParticles();
            stoneLandscape.PlayRandomMiningSound();
        }
    }

    public GameObject GetRandomStoneSpot()
    {
        if (!stoneLandscape.StoneSpots.Any())
            return null;

        // The int overload excludes the upper bound, so the index is always a valid list position.
        int randomStoneSpot = UnityEngine.Random.Range(0, stoneLandscape.StoneSpots.Count);
        return stoneLandscape.StoneSpots[randomStoneSpot];
    }

    public override void Start()
    {
        base.Start();
        // Depends on HexTileRef, which the base Start or PlaceBuilding must already have set.
        stoneLandscape = HexTileRef.LandscapeGameObject.GetComponentInChildren<StoneLandscapeScript>();

        // Spawn the stone miner.
        stoneMinerScript = Instantiate(PrefabController.Instance.People_StoneMiner_Prefab, transform.position, Quaternion.identity, transform).GetComponent<PeopleScript>();
        stoneMinerScript.FreeMovement = false;
        stoneMinerScript.ConnectedMapObjectNeeded = true;
        // WaypointReached drives the door-to-spot cycle from here on.
        stoneMinerScript._onWaypointReached += WaypointReached;
        stoneMinerScript.WaitForNextMovementAtEnd = GameplayConfig.StoneMapObject_StoneMinerDelay;
        stoneLandscape.CurrentSpot = GetRandomStoneSpot();
        stoneMinerScript.Waypoints = new GameObject[] { HouseDoorSpot, stoneLandscape.CurrentSpot.gameObject };
        // Starts the miner at the door rather than at the building's origin used for Instantiate.
        stoneMinerScript.transform.position = stoneMinerScript.Waypoints[0].transform.position;
        stoneMinerScript.MapObjectRef = this;
        stoneMinerScript.gameObject.SetActive(false);
    }

}
