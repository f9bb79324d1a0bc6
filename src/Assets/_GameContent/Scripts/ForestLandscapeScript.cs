/*
 * Declares two landscape types: an empty bridge type and a forest that manages a set of trees. On
 * Start the forest reorders its trees and gives consecutive groups the small, medium and large
 * types. Each tree then spawns its models and starts at a random point inside its growth stage.
 * Woodcutters call SetOverlappingTrees either to clear the trees inside their box or to give every
 * cleared tree in the forest a random type again. The same call retargets the woodcutter if its
 * current tree was cleared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BridgeLandscapeScript : LandscapeMapObject
{
}

public class ForestLandscapeScript : LandscapeMapObject
{
    public List<TreeScript> Trees;

    public int SmallTreesAmount = 9;

    public int MediumTreesAmount = 7;

    public int LargeTreesAmount = 7;

    /// <summary>
    /// Example with 25 reordered trees and the defaults 9/7/7: trees 1–9 become small, 10–16 medium
    /// and 17–23 large. The last two keep their serialized type.
    /// </summary>
    private void InitTrees()
    {
        var trees = Helper.Randomize(Trees).ToList();
        foreach (var tree in trees.Take(SmallTreesAmount))
            tree.TreeType = TreeType.Small;
        foreach (var tree in trees.Skip(SmallTreesAmount).Take(MediumTreesAmount))
            tree.TreeType = TreeType.Medium;
        foreach (var tree in trees.Skip(SmallTreesAmount + MediumTreesAmount).Take(LargeTreesAmount))
            tree.TreeType = TreeType.Large;

        ResetAllTreeTypeValuesToRandom();
    }

    /// <summary>
    /// Draws one random lifetime per stage for the whole forest, and large trees start exactly at
    /// their threshold. AddTree must run before SetTreeLifeTime, because its type update resets the
    /// lifetime to the stage threshold.
    /// </summary>
    private void ResetAllTreeTypeValuesToRandom()
    {
        float stump = Random.Range(GameplayConfig.ForestMapObject_TreeStump, GameplayConfig.ForestMapObject_TreeSmall);
        float small = Random.Range(GameplayConfig.ForestMapObject_TreeSmall, GameplayConfig.ForestMapObject_TreeMedium);
        float medium = Random.Range(GameplayConfig.ForestMapObject_TreeMedium, GameplayConfig.ForestMapObject_TreeLarge);

        foreach (var tree in Trees)
        {
            tree.AddTree();
            if (tree.TreeType == TreeType.Stump)
                tree.SetTreeLifeTime(stump);

            if (tree.TreeType == TreeType.Small)
                tree.SetTreeLifeTime(small);

            if (tree.TreeType == TreeType.Medium)
                tree.SetTreeLifeTime(medium);

            if (tree.TreeType == TreeType.Large)
                tree.SetTreeLifeTime(GameplayConfig.ForestMapObject_TreeLarge);
        }
    }

    public void SetOverlappingTrees(WoodcutterMapObject woodcutterMapObject, bool activeState)
    {
        var collider = woodcutterMapObject.GetComponent<BoxCollider>();
        var layermask = 1 << LayerMask.NameToLayer("Trees");
        // The box uses the collider transform's position and half its local scale, with no
        // rotation, and the layer mask limits hits to the Trees layer.
        var trees = Physics.OverlapBox(collider.transform.position, collider.transform.localScale / 2, Quaternion.identity, layermask);

        if (activeState)
        {
            foreach (var gameObject in Trees.Where(t => t.TreeType == TreeType.None).Select(ot => ot.gameObject))
                gameObject.GetComponent<TreeScript>().TreeType = (TreeType)Random.Range(1, System.Enum.GetNames(typeof(TreeType)).Length + 1);
        }
        else
        {
            foreach (var gameObject in trees.Select(ot => ot.gameObject))
                gameObject.transform.parent.GetComponent<TreeScript>().TreeType = TreeType.None;
        }

        // If the woodcutter's current tree was cleared above, GetRandomTree picks a new one.
        if (woodcutterMapObject.CurrentTree != null && woodcutterMapObject.CurrentTree.TreeType == TreeType.None)
        {
            woodcutterMapObject.CurrentTree = woodcutterMapObject.GetRandomTree();
        }
    }

    public override void Start()
    {
        // The trees are set up before base.Start runs.
        InitTrees();
        base.Start();
    }
}
