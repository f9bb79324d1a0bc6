/*
 * Shows the resource sprite for a tile type and keeps it at its hex tile's screen position.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResourceSprite : MonoBehaviour
{
    private TileType tileType;

    public HexTile HexTileRef;

    // Game objects
    [Header("Game Objects")]
    public Image Image;

    public TileType TileType
    {
        get
        {
            return this.tileType;
        }

        set
        {
            // Setting TileType swaps the image sprite at once through Helper.GetResourceSprite.
            this.tileType = value;
            this.SetTileTypeSprite();
        }
    }

    private void SetTileTypeSprite()
    {
        this.Image.sprite = Helper.GetResourceSprite(this.TileType);
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        // With no tile assigned, the sprite keeps its last position. LateUpdate runs after the
        // frame's Update calls, so the projection uses the camera position from that frame.
        if (this.HexTileRef == null)
        {
            return;
        }

        this.transform.position = Camera.main.WorldToScreenPoint(this.HexTileRef.transform.position);
    }
}
