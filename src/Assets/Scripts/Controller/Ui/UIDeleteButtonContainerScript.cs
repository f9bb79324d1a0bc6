/*
 * Fills and positions the delete popup over a grass hex tile, offering to remove the tile's
 * connections, its building, or both. UpdateVisibility picks which buttons and type images show
 * from the tile's road and building flags, then moves the popup to the tile's screen position and
 * activates it. It does not set HexTileRef, which both remove methods read. Each remove action
 * starts a Helper effect coroutine aimed at the matching action button.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIDeleteButtonContainerScript : MonoBehaviour
{
    public GrassHexTile HexTileRef;
    public UIDeleteButtonScript RemoveConnectionsButton;
    public UIDeleteButtonScript RemoveObjectButton;

    public void RemoveConnections()
    {
        int count = 0;

        // ToList copies the matching connections before the loop, so removing them does not alter
        // the sequence being enumerated. A connection matches when any road on the tile carries
        // its Id.
        foreach (var singleConnection in WorldController.Instance.Connections.Where(c => this.HexTileRef.GetRoads().Any(r => c.Id == r.ConnectionId)).ToList())
        {
            WorldController.Instance.RemoveConnection(singleConnection);
            // Only connections with no open transport entry are counted. For example, three
            // removed connections with one still in OpenTransports give a count of 2.
            if (!WorldController.Instance.OpenTransports.Items.Any(ot => ot.ConnectionId == singleConnection.Id))
            {
                count += 1;
            }
        }

        // Create a remove connection effect
        if (count > 0)
        {
            // The effect carries the counted total back to the connection button; with a count of
            // 0 no effect is created.
            StartCoroutine(Helper.CreateNewBuildingItemEffect(UIController.Instance.ConnectionButton, transform.position, count));
        }

        SoundController.Instance.PlaySound(SoundController.Instance.RemoveConnection);
    }

    public void RemoveObject()
    {
        // Remove connections
        ((IConnectableMapObject)HexTileRef.MapObject).RemoveBuildingConnections();

        // The effect reads the map object's BuildType while the building still exists, before
        // RemoveBuilding runs.
        StartCoroutine(Helper.CreateNewBuildingItemEffect(Helper.GetActionButton(HexTileRef.MapObject.BuildType), transform.position, 1));

        // Remove map object
        HexTileRef.MapObject.RemoveBuilding();
    }

    public void UpdateVisibility(GrassHexTile hexTile)
    {
        if (hexTile.HasRoad && hexTile.HasRemovableMapObject)
        {
            RemoveObjectButton.gameObject.SetActive(true);
            RemoveObjectButton.TypeImage.gameObject.SetActive(true);

            RemoveConnectionsButton.gameObject.SetActive(true);
            RemoveConnectionsButton.TypeImage.gameObject.SetActive(true);
            RemoveConnectionsButton.TypeLabel.SetText(Helper.GetBuildTypeName(BuildType.Connection));
            RemoveObjectButton.TypeLabel.SetText(LocalizationManager.Instance.GetLocalizedValue("GameScene_DeletePopup_Building"));
        }
        else
        {
            // When only one kind is removable, only that button is shown, without its type image.
            // When neither is, the buttons keep their previous states.
            if (hexTile.HasRoad)
            {
                RemoveConnectionsButton.gameObject.SetActive(true);
                RemoveConnectionsButton.TypeImage.gameObject.SetActive(false);

                RemoveObjectButton.gameObject.SetActive(false);
            }

            if (hexTile.HasRemovableMapObject)
            {
                RemoveObjectButton.gameObject.SetActive(true);

                RemoveConnectionsButton.gameObject.SetActive(false);
                RemoveObjectButton.TypeImage.gameObject.SetActive(false);
            }
        }

        // Vector3.up raises the anchor one world unit above the tile before it is projected to
        // screen space.
        transform.position = Camera.main.WorldToScreenPoint(hexTile.transform.position + Vector3.up);

        gameObject.SetActive(true);
    }
}
