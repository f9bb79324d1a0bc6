using UnityEngine;

/// <summary>
/// Holds the scene references for a single hex tile model. It has no behavior of its own.
/// </summary>
public class HexTileModelScript : MonoBehaviour
{
    /// <summary>
    /// Reference to the HexTile script.
    /// </summary>
    public HexTile HexTileReference;

    /// <summary>
    /// Reference to the HexTile MeshRenderer.
    /// </summary>
    public MeshRenderer HexTileMesh;

    /// <summary>
    /// Reference to all coast objects of this HexTile.
    /// </summary>
    public GameObject[] CoastObjects;

    /// <summary>
    /// Reference to parent/mother GameObject.
    /// </summary>
    public GameObject LandscapeGameObject;
}
