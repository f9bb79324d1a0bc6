/*
 * Controls one tree that grows through stump, small, medium and large stages. Each frame the
 * stored lifetime grows by frame time times the integer game speed, and crossing a configured
 * threshold switches TreeType. Each TreeType assignment shows only that stage's model, picks its
 * animator and, except for None, resets the lifetime to that stage's threshold. AddTree spawns all
 * four stage models from one of two prefab variants with a shared random rotation. After each
 * switch, the tile's landscape renderers are grayed or restored depending on connection mode and
 * tile selection.
 */
using System.Linq;
using UnityEngine;

public class TreeScript : MonoBehaviour
{
    /// <summary>
    /// Accumulated growth time in scaled seconds, which Update compares against the GameplayConfig
    /// thresholds.
    /// </summary>
    [SerializeField, ReadOnly]
    private float treeLifeTime;


    [SerializeField]
    private TreeType treeType;
    public TreeType TreeType
    {
        get
        {
            return treeType;
        }
        set
        {
            treeType = value;
            UpdateTreeType();
        }
    }

    [ReadOnly]
    public Animator CurrentTreeAnimator;

    [Header("Tree models")]
    public GameObject Tree_Stump;
    public GameObject Tree_Small;
    public GameObject Tree_Medium;
    public GameObject Tree_Large;

    [Header("Sounds")]
    public AudioSource WoodCuttingSound;
    public AudioSource WoodFallingSound;

    /// <summary>
    /// Inspector edits to treeType refresh the visible model in the editor as well.
    /// </summary>
    private void OnValidate()
    {
        UpdateTreeType();
    }

    private void UpdateTreeType()
    {
        // Does nothing until all four models exist, for example before AddTree has run.
        if (Tree_Stump == null || Tree_Small == null || Tree_Medium == null || Tree_Large == null)
            return;

        switch (TreeType)
        {
            // None hides every model and leaves the lifetime unchanged, and Update then skips the
            // tree entirely.
            case TreeType.None:
                Tree_Stump.SetActive(false);
                Tree_Small.SetActive(false);
                Tree_Medium.SetActive(false);
                Tree_Large.SetActive(false);

                CurrentTreeAnimator = null;
                break;
            case TreeType.Stump:
                Tree_Stump.SetActive(true);
                Tree_Small.SetActive(false);
                Tree_Medium.SetActive(false);
                Tree_Large.SetActive(false);

                CurrentTreeAnimator = null;
                // Each stage resets the lifetime to its threshold, so a caller that wants a
                // different start must call SetTreeLifeTime afterwards.
                treeLifeTime = GameplayConfig.ForestMapObject_TreeStump;
                break;
            case TreeType.Small:
                Tree_Stump.SetActive(false);
                Tree_Small.SetActive(true);
                Tree_Medium.SetActive(false);
                Tree_Large.SetActive(false);

                CurrentTreeAnimator = Tree_Small.GetComponent<Animator>();
                CurrentTreeAnimator.speed = (int)WorldController.Instance.GameSpeed;
                treeLifeTime = GameplayConfig.ForestMapObject_TreeSmall;
                break;
            case TreeType.Medium:
                Tree_Stump.SetActive(false);
                Tree_Small.SetActive(false);
                Tree_Medium.SetActive(true);
                Tree_Large.SetActive(false);

                CurrentTreeAnimator = Tree_Medium.GetComponent<Animator>();
                CurrentTreeAnimator.speed = (int)WorldController.Instance.GameSpeed;
                treeLifeTime = GameplayConfig.ForestMapObject_TreeMedium;
                break;
            case TreeType.Large:
                Tree_Stump.SetActive(false);
                Tree_Small.SetActive(false);
                Tree_Medium.SetActive(false);
                Tree_Large.SetActive(true);

                CurrentTreeAnimator = Tree_Large.GetComponent<Animator>();
                CurrentTreeAnimator.speed = (int)WorldController.Instance.GameSpeed;
                treeLifeTime = GameplayConfig.ForestMapObject_TreeLarge;
                break;
        }

        // The graying step needs a parent HexTile that has a landscape object; without one, the
        // method ends after switching the model.
        var hexTileScript = GetComponentInParent<HexTile>();
        if (hexTileScript?.LandscapeGameObject == null)
            return;

        // In connection mode, renderers on unselected tiles are grayed; otherwise they are
        // restored.
        bool renderDisabled = UIController.Instance.ShowConnectionMode && !hexTileScript.IsSelected;

        var components = hexTileScript.LandscapeGameObject.GetComponentsInChildren<LandscapeMapObject>();

        if (!components.Any())
            return;

        // Applies to every mesh renderer of every landscape object on the tile, not only to this
        // tree.
        foreach (var meshrenderer in components.SelectMany(l => l.GetComponentsInChildren<MeshRenderer>()))
            hexTileScript.SetGrayState(meshrenderer, renderDisabled);
    }

    public void SetTreeLifeTime(float lifetime)
    {
        treeLifeTime = lifetime;
    }

    public void AddTree()
    {
        // Random.Range(0, 2) returns 0 or 1, which picks one of two prefab families. The Y
        // rotation is a whole number of degrees from 0 to 89, shared by all four models.
        int treeVariant = Random.Range(0, 2);

        Quaternion randRot = Quaternion.Euler(0, Random.Range(0, 90), 0);
        var treeStump = treeVariant == 0 ? PrefabController.Instance.Tree1_Stump : PrefabController.Instance.Tree2_Stump;
        var treeSmall = treeVariant == 0 ? PrefabController.Instance.Tree1_Small : PrefabController.Instance.Tree2_Small;
        var treeMedium = treeVariant == 0 ? PrefabController.Instance.Tree1_Medium : PrefabController.Instance.Tree2_Medium;
        var treeLarge = treeVariant == 0 ? PrefabController.Instance.Tree1_Large : PrefabController.Instance.Tree2_Large;

        // The stump gets no TreeSoundHandler link; the handlers of the three other stages point
        // back to this tree.
        Tree_Stump = Instantiate(treeStump, transform.position, randRot, transform);
        Tree_Small = Instantiate(treeSmall, transform.position, randRot, transform);
        Tree_Small.GetComponent<TreeSoundHandler>().TreeScript = this;
        Tree_Medium = Instantiate(treeMedium, transform.position, randRot, transform);
        Tree_Medium.GetComponent<TreeSoundHandler>().TreeScript = this;
        Tree_Large = Instantiate(treeLarge, transform.position, randRot, transform);
        Tree_Large.GetComponent<TreeSoundHandler>().TreeScript = this;

        // Applies the current TreeType to the new models. For any type except None, this also
        // resets the lifetime to that stage's threshold.
        UpdateTreeType();
    }

    private void Update()
    {
        if (TreeType == TreeType.None)
            return;

        if (CurrentTreeAnimator != null)
            CurrentTreeAnimator.speed = (int)WorldController.Instance.GameSpeed;

        // Example: at a game speed value of 2 and a 0.016 s frame, the lifetime grows by 0.032.
        treeLifeTime += (Time.deltaTime * (int)WorldController.Instance.GameSpeed);

        // The checks run from stump to large, and each one switches only when the tree is not
        // already at that stage, so the setter runs once per crossing. Below the stump threshold
        // nothing changes. Past the large threshold the tree stays large while the lifetime keeps
        // growing.
        if (TreeType != TreeType.Stump && treeLifeTime >= GameplayConfig.ForestMapObject_TreeStump && treeLifeTime <= GameplayConfig.ForestMapObject_TreeSmall)
            TreeType = TreeType.Stump;

        if (TreeType != TreeType.Small && treeLifeTime >= GameplayConfig.ForestMapObject_TreeSmall && treeLifeTime <= GameplayConfig.ForestMapObject_TreeMedium)
            TreeType = TreeType.Small;

        if (TreeType != TreeType.Medium && treeLifeTime >= GameplayConfig.ForestMapObject_TreeMedium && treeLifeTime <= GameplayConfig.ForestMapObject_TreeLarge)
            TreeType = TreeType.Medium;

        if (TreeType != TreeType.Large && treeLifeTime >= GameplayConfig.ForestMapObject_TreeLarge)
            TreeType = TreeType.Large;
    }
}
