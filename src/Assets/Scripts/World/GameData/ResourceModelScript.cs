/*
 * Moves one resource model tile by tile along TransportTiles from its origin map object to its
 * destination, then hands the item over and destroys itself. ActivateTransport orders the tiles
 * and marks the transport Active. Update then waits out a preparation time, notifies the origin
 * that the item left, and interpolates position and facing along each tile-to-tile segment.
 * FinalizeTransport removes the transport from WorldController's open list and, when no other open
 * transport shares its ConnectionId, removes the inactive connection.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class ResourceModelScript : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private float turningSpeed = 5f;

    public ResourcePinScript ResourceToolTip;

    public int ConnectionId;

    public GameObject Model;

    public StockResourceItem StockResourceItem;

    public List<HexTile> TransportTiles;

    public IConnectableMapObject MapObject_Origin;

    public IConnectableMapObject MapObject_Destination;

    public TransportState TransportState;

    /// <summary>
    /// Index of the tile where the current segment starts; the segment ends at transportIndex + 1.
    /// </summary>
    private int transportIndex;

    /// <summary>
    /// Distance travelled along the current segment in world units; reset at each tile.
    /// </summary>
    private float progress;

    private float distance;

    private Vector3 origin;

    private Vector3 destination;

    private float preperationProgress;

    private Vector3 driveDirection;

    private Vector3 previousDriveDirection;

    private float directionProgress;

    [ReadOnly]
    public float TransportSpeed;

    #endregion Variables

    #region Functions

    private void FinalizeTransport()
    {
        WorldController.Instance.OpenTransports.Items.Remove(this);

        LineConnection lineConnection = WorldController.Instance.GetConnection(MapObject_Origin, MapObject_Destination, ConnectionState.Inactive);

        // Runs after the removal above, so the Any check only sees other transports on the same
        // connection.
        if (lineConnection != null && !WorldController.Instance.OpenTransports.Items.Any(ot => ot.ConnectionId == ConnectionId))
            WorldController.Instance.RemoveConnection(lineConnection, GetDestinationMapObject());

        Destroy(ResourceToolTip.gameObject);
        Destroy(gameObject);
    } //FinalizeTransport

    public void ActivateTransport()
    {
        // At least two tiles are needed to form a segment; with fewer, the method returns without
        // activating anything.
        if (!TransportTiles.Any() || TransportTiles.Count < 2)
            return;

        gameObject.SetActive(true);
        ResourceToolTip.gameObject.SetActive(true);

        HexTile lastHexTile = TransportTiles[TransportTiles.Count - 1];

        // If the tile list ends at the origin, it is reversed so index 0 is the origin's tile.
        // Example: tiles [D, x, O], where O holds the origin, become [O, x, D].
        if (lastHexTile.MapObject is IConnectableMapObject && (IConnectableMapObject)lastHexTile.MapObject == MapObject_Origin)
        {
            TransportTiles.Reverse();
        }

        TransportState = TransportState.Active;
    } //ActivateTransport

    /// <summary>
    /// Returns MapObject_Destination unless the last tile holds the origin, in which case it
    /// returns the origin.
    /// </summary>
    public IConnectableMapObject GetDestinationMapObject()
    {
        if ((IConnectableMapObject)TransportTiles[TransportTiles.Count - 1].MapObject != MapObject_Origin)
            return MapObject_Destination;
        else
            return MapObject_Origin;
    } //GetDestinationMapObject

    #endregion Functions

    #region Unity Methods

    private void Start()
    {
        // The tooltip pin is created hidden and is shown by ActivateTransport.
        ResourceToolTip = Instantiate(PrefabController.Instance.UIResourcePin, Vector3.zero, Quaternion.identity, UIController.Instance.BuildingUIContainer.transform).GetComponent<ResourcePinScript>();
        ResourceToolTip.InitModel(this);
        ResourceToolTip.SetResourceIcon(Helper.GetResourceSprite(StockResourceItem.ResourceType));
        ResourceToolTip.gameObject.SetActive(false);
    } //Start

    private void Update()
    {
        // Pausing always halts the transport; a transport that is not yet Active also waits while
        // another open transport from the same origin is in preparation.
        if (WorldController.Instance.GameSpeed == GameSpeed.Pause ||
           (WorldController.Instance.OpenTransports.Items.Any(r => r.MapObject_Origin == MapObject_Origin &&
                                                                 r.TransportState == TransportState.InPreperation &&
                                                                 r != this)) && TransportState != TransportState.Active)
        {
            return;
        }

        // Preparation time accumulates, scaled by game speed, until the configured wait is
        // reached.
        if (preperationProgress < GameplayConfig.WaitTime_CityTransport)
        {
            TransportState = TransportState.InPreperation;
            preperationProgress += Time.deltaTime * (int)WorldController.Instance.GameSpeed;
            return;
        }
        else if (!Model.activeInHierarchy)
            Model.SetActive(true); // nicht kommen wenn spiel pausiert wurde

        // Matches only this transport while it is InPreperation, so the switch to Active and the
        // ResourceSent call happen once.
        ResourceModelScript originResourceModel = WorldController.Instance.OpenTransports.Items.FirstOrDefault(r => r == this && r.TransportState == TransportState.InPreperation);

        if (originResourceModel != null)
        {
            originResourceModel.TransportState = TransportState.Active;

            // The origin is notified only for items not tied to a requested resource.
            if (originResourceModel.StockResourceItem.RequestedResourceItemRef == null)
                originResourceModel.MapObject_Origin.ResourceSent(originResourceModel);
        }

        // Progress is in world units: frame time multiplied by game speed, TransportSpeed and the
        // seasonal factor.
        progress += Time.deltaTime * (int)WorldController.Instance.GameSpeed * TransportSpeed * WorldController.Instance.SeasonTransportSpeed;

        origin = TransportTiles[transportIndex].transform.position;
        destination = TransportTiles[transportIndex + 1].transform.position;

        distance = Vector3.Distance(origin, destination);

        driveDirection = (destination - origin);

        // Facing eases toward a new segment direction at turningSpeed per unscaled second; once
        // the blend passes 1, it resets and the new direction is stored.
        if (previousDriveDirection != driveDirection)
        {
            directionProgress += Time.deltaTime * turningSpeed;

            var transportDirection = Vector3.Lerp(previousDriveDirection, driveDirection, directionProgress);
            transform.rotation = Quaternion.LookRotation(transportDirection, Vector3.up);

            if (directionProgress > 1)
            {
                directionProgress = 0;
                previousDriveDirection = driveDirection;
            }
        }

        // Lerp clamps the fraction at 1, so the model stays at the segment end until the index
        // advances.
        transform.position = Vector3.Lerp(origin, destination, progress / distance);

        if (progress >= distance) // case: über destination hinaus gekommen
        {
            if (MapObject_Destination == null) // wurde im nebel erstellt
            {
                FinalizeTransport();
                return;
            }

            transportIndex++;

            if (MapObject_Origin != null)
                MapObject_Origin.Figure_TransportedDistance++;

            if (transportIndex + 1 == TransportTiles.Count) // case: letztes tile erreicht -> resource zuliefern
            {
                MapObject_Destination.ResourceDelivered(StockResourceItem);
                FinalizeTransport();
            }

            // Overshoot beyond the tile is not carried into the next segment.
            progress = 0f;
        }
    } //Update

    #endregion Unity Methods
} //ResourceModelScript
