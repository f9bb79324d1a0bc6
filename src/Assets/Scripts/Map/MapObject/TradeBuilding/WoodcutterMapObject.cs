/*
 * Runs a woodcutter between HouseDoorSpot and a tree on the tile's forest. Start creates the
 * worker inactive and targets the tree that GetRandomTree returns, which is the highest-ranked
 * remaining tree rather than a random one. On reaching the tree, CutDownTree plays a 5 game-second
 * cutting animation, fires a fall trigger, waits 2 more game-seconds, gives all four growth-stage
 * meshes the same random spin and turns the tree into a stump. On returning home, the worker gets
 * a new tree only while the building is connected. Placing the building hides overlapping forest
 * trees, and removing it restores them. Disconnecting stops any cutting and sends the worker to
 * the door.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

// Woodcuttter map object class.
public class WoodcutterMapObject : TradeMapObject
{
    // Cut down tree yield waiting time.
    private float cutDownTreeYieldWaitingTime;

    // Cut down coroutine.
    private Coroutine cutDownCoroutine;

    [HideInInspector]
    public TreeScript CurrentTree;

    private PeopleWoodcutterScript woodcutterScript;

    public GameObject HouseDoorSpot;

    public override IEnumerator OnConnect()
    {

        yield return StartCoroutine(base.OnConnect());

        // An existing tree only delays this by one frame; a tree is still chosen again afterwards.
        if (CurrentTree != null)
            yield return null;

        CurrentTree = GetRandomTree();
        // If no tree qualifies, the previous target in slot 1 is kept.
        woodcutterScript.Waypoints[1] = CurrentTree?.gameObject ?? woodcutterScript.Waypoints[1];
        woodcutterScript.gameObject.SetActive(true);
    }

    public override IEnumerator OnDisconnect()
    {
        // When the woodcutter does not exist yet, this skips the whole disconnect, including the
        // base OnDisconnect.
        if (woodcutterScript != null)
        {
            woodcutterScript.Reset(HouseDoorSpot.transform.position);
            woodcutterScript.gameObject.SetActive(false);
            // Clears the cutting pose in case the coroutine stopped on the next line was still
            // running.
            CurrentTree?.CurrentTreeAnimator?.SetBool("CuttingTree", false);
            if (cutDownCoroutine != null)
                StopCoroutine(cutDownCoroutine);
            yield return StartCoroutine(base.OnDisconnect());
        }
    }

    private void WaypointReached()
    {
        // Index 0 is the house door; any other index means the worker has arrived at the tree
        // slot.
        if (woodcutterScript.WaypointIndex == 0)
        {
            // returned to start point house.
            // after delay; go to tree

            if (woodcutterScript.ConnectedMapObjectNeeded && WorldController.Instance.HasConnection(this))
            {
                CurrentTree = GetRandomTree();
                woodcutterScript.Waypoints[1] = CurrentTree?.gameObject ?? woodcutterScript.Waypoints[1];
            }
            else
            {
                CurrentTree = null;
                woodcutterScript.Waypoints[1] = null;
            }
        }
        else if (CurrentTree != null)
        { //start cutting tree.
            cutDownCoroutine = StartCoroutine(CutDownTree());
        }
    }

    /// <summary>
    /// Waits in game time, like the stone miner, so at integer speed 2 the 5 and 2 second phases
    /// take half as long.
    /// </summary>
    private IEnumerator CutDownTree()
    {
        CurrentTree.CurrentTreeAnimator.SetBool("CuttingTree", true);

        cutDownTreeYieldWaitingTime = 5f;

        while (cutDownTreeYieldWaitingTime > 0f)
        {

            cutDownTreeYieldWaitingTime -= Time.deltaTime * (int)WorldController.Instance.GameSpeed;
            yield return null;
        }

        CurrentTree.CurrentTreeAnimator.SetBool("CuttingTree", false);
        CurrentTree.CurrentTreeAnimator.SetTrigger("MakeTreeFall");

        cutDownTreeYieldWaitingTime = 2f;

        while (cutDownTreeYieldWaitingTime > 0f)
        {

            cutDownTreeYieldWaitingTime -= Time.deltaTime * (int)WorldController.Instance.GameSpeed;
            yield return null;
        }

        // The int overload gives a whole angle from 0 to 359.
        int rotation = Random.Range(0, 360);

        // Every stage gets the same angle, so later growth stages keep the stump's orientation.
        CurrentTree.Tree_Stump.GetComponentInChildren<MeshRenderer>().transform.rotation = Quaternion.Euler(-90f, 0f, rotation);
        CurrentTree.Tree_Small.GetComponentInChildren<MeshRenderer>().transform.rotation = Quaternion.Euler(-90f, 0f, rotation);
        CurrentTree.Tree_Medium.GetComponentInChildren<MeshRenderer>().transform.rotation = Quaternion.Euler(-90f, 0f, rotation);
        CurrentTree.Tree_Large.GetComponentInChildren<MeshRenderer>().transform.rotation = Quaternion.Euler(-90f, 0f, rotation);

        // Stumps are excluded by GetRandomTree, so this tree will not be chosen again while it
        // stays a stump.
        CurrentTree.TreeType = TreeType.Stump;
    }

    public override void PlaceBuilding(HexTile hexTile, bool automaticallyPlaced = true)
    {
        base.PlaceBuilding(hexTile, automaticallyPlaced);
        ForestLandscapeScript fsl = HexTileRef.LandscapeGameObject.GetComponentInChildren<ForestLandscapeScript>();
        if (fsl != null)
            fsl.SetOverlappingTrees(this, false);
    }

    public override void RemoveBuilding()
    {
        base.RemoveBuilding();
        ForestLandscapeScript fsl = HexTileRef.LandscapeGameObject.GetComponentInChildren<ForestLandscapeScript>();
        if (fsl != null)
            fsl.SetOverlappingTrees(this, true);
    }

    /// <summary>
    /// Skips None and Stump trees and orders by the TreeType enum value, so the tree with the
    /// largest value wins; ties keep list order, and the result is null if no tree qualifies.
    /// </summary>
    public TreeScript GetRandomTree()
    {
        return HexTileRef.LandscapeGameObject.GetComponentInChildren<ForestLandscapeScript>().Trees
            .Where(t => t.TreeType != TreeType.None && t.TreeType != TreeType.Stump)
            .OrderByDescending(t => t.TreeType)
            .FirstOrDefault();
    }


    public override void Start()
    {
        base.Start();

        // Spawn the woodcutter.
        woodcutterScript = Instantiate(PrefabController.Instance.People_Woodcutter_Prefab, transform.position, Quaternion.identity, transform).GetComponent<PeopleWoodcutterScript>();
        woodcutterScript.FreeMovement = false;
        woodcutterScript.ConnectedMapObjectNeeded = true;
        // WaypointReached drives the door-to-tree cycle from here on.
        woodcutterScript._onWaypointReached += WaypointReached;
        woodcutterScript.WaitForNextMovementAtEnd = GameplayConfig.ForestMapObject_WoodcutterDelay;
        CurrentTree = GetRandomTree();
        woodcutterScript.Waypoints = new GameObject[] { HouseDoorSpot, CurrentTree.gameObject };
        woodcutterScript.MapObjectRef = this;
        woodcutterScript.gameObject.SetActive(false);
    }

}
