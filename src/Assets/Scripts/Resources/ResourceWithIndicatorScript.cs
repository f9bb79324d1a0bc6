/*
 * UI entry showing a resource icon plus a colored indicator for how that resource is connected:
 * red when not connected, green when directly connected, yellow when indirectly connected.
 * SetResource fills the entry, and inactive entries are drawn at alpha 127 instead of 255.
 * SetConnectedHexTile highlights the stock tile holding the resource, or restores its default
 * color when deselected.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

public class ResourceWithIndicatorScript : MonoBehaviour
{
    public bool Active = false;

    [ReadOnly]
    public ConnectedResourceType ConnectedResourceType;

    public int ResourceCount;
    public Image Resource;
    public Image Indicator;
    public TextMeshProUGUI CounterLabel;

    public void SetResource(ConnectedResourceType connectedResourceType, bool active = true)
    {
        ConnectedResourceType = connectedResourceType;
        Active = active;
        Resource.sprite = Helper.GetResourceSprite(ConnectedResourceType.ResourceType);
        // The icon itself stays white and only its alpha marks inactive entries.
        Resource.color = new Color32(255, 255, 255, (byte)(active ? 255 : 127));
        Indicator.color = GetColor(active);
    }

    public void SetConnectedHexTile(bool state, bool active = true)
    {
        // The cast expects the connected map object to be a StockMapObject; any other type throws.
        var selectedHexTile = ((StockMapObject)ConnectedResourceType.MapObject).HexTileRef;
        selectedHexTile.IsSelected = state;
        selectedHexTile.UpdateHexTileShaderByConnectionMode();
        // When selecting, the tile turns green for a direct connection and yellow for every other
        // state, including NotConnected; when deselecting, it gets back the tile's default color.
        Color32 color = state ? ConnectedResourceType.ResourceConnectionState == ResourceConnectionState.DirectlyConnected ? GetColor(ResourceConnectionState.DirectlyConnected, active) : GetColor(ResourceConnectionState.IndirectlyConnected, active) : selectedHexTile.DefaultColor;
        selectedHexTile.SetTileColor(color);
    }

    private Color32 GetColor(bool active) => GetColor(ConnectedResourceType.ResourceConnectionState, active);

    /// <summary>
    /// Copies the RGB of the matching font color and swaps in the alpha for the active flag.
    /// </summary>
    private Color32 GetColor(ResourceConnectionState resourceConnectionState, bool active)
    {
        switch (resourceConnectionState)
        {
            case ResourceConnectionState.NotConnected: return new Color32(GameColors.Font_Red.r, GameColors.Font_Red.g, GameColors.Font_Red.b, (byte)(active ? 255 : 127));
            case ResourceConnectionState.DirectlyConnected: return new Color32(GameColors.Font_Green.r, GameColors.Font_Green.g, GameColors.Font_Green.b, (byte)(active ? 255 : 127));
            case ResourceConnectionState.IndirectlyConnected: return new Color32(GameColors.Font_Yellow.r, GameColors.Font_Yellow.g, GameColors.Font_Yellow.b, (byte)(active ? 255 : 127));
        }

        // Any state not listed above falls back to red.
        return new Color32(GameColors.Font_Red.r, GameColors.Font_Red.g, GameColors.Font_Red.b, (byte)(active ? 255 : 127));
    }


}
