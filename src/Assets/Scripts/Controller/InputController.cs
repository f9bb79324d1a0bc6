/*
 * Each frame in mouse control mode, a ray is cast from the cursor against tile-layer colliders to
 * find the hovered GrassHexTile, and left, right and middle button presses, holds and releases are
 * passed to handlers. These handlers select map objects, build on the hovered tile, or drag a
 * path-found connection line between two connectable map objects. Every change of the hovered tile
 * goes through the hexTile property setter, which moves the old tile into prevHexTile and calls
 * HandleOnHexTileEvents to run the exit and hover handlers and publish
 * WorldController.HoveredMapObject. Key releases toggle display options, set game speed and build
 * modes, and Escape opens or closes the options popup. In switch control mode, Return shows or
 * hides a tile selection marker and the arrow keys step hexTile across neighbouring tiles by their
 * Q/R map coordinates.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputController : MonoBehaviour
{
    private bool CheatMode = false;
    /// <summary>
    /// Backing field for the hovered tile; assign through hexTile so that the hover and exit
    /// handlers run.
    /// </summary>
    private GrassHexTile _hexTile;
    /// <summary>
    /// Previously hovered tile, typed as the base HexTile; it is what OnHexTileMouseExit works on.
    /// </summary>
    private HexTile _prevHexTile;
    /// <summary>
    /// Tile under the cursor when the left button went down with no UI component selected.
    /// OnMouseLeftClicked only treats a release as a click when the release tile is this same tile.
    /// It is only overwritten by a later press over a tile.
    /// </summary>
    private GrassHexTile mouseDownLeftHexTile;
    private GrassHexTile mouseDownRightHexTile;

    /// <summary>
    /// Tile where a left press began on a connectable map object; it is the start point for
    /// Pathfinder.FindPath while dragging.
    /// </summary>
    private GrassHexTile pathfindingStartTile;
    /// <summary>
    /// Last road tile reached while dragging. If it still equals the start tile on release (both
    /// null included), the release is handled as a plain click, not as a connection.
    /// </summary>
    private GrassHexTile pathfindingEndTile;

    public static InputController Instance;

    /// <summary>
    /// Holds whether the game speed was already Pause at the moment Escape opened the options
    /// popup. It is captured before this class forces Pause.
    /// </summary>
    public bool IsInPauseMode = false;
    /// <summary>
    /// Bit mask built from the "Tile" layer in Start, so the mouse raycast only hits tile
    /// colliders.
    /// </summary>
    private int TileLayerMask;
    private CameraControl cameraControl;
    private RaycastHit hit;
    private Ray ray;

    /// <summary>
    /// Assigning here clears IsSelected on the tile being replaced, not on the new value. Example:
    /// when the hover moves from A to B, this goes from the older tile to A and deselects the older
    /// tile; A's own highlight is cleared afterwards by OnHexTileMouseExit.
    /// </summary>
    private HexTile prevHexTile
    {
        get => _prevHexTile;
        set
        {
            if (_prevHexTile != null)
            {
                _prevHexTile.IsSelected = false;
            }
            _prevHexTile = value;
        }
    }

    private GrassHexTile hexTile
    {
        get => _hexTile;
        set
        {
            // Assigning the same tile again does nothing, so the handlers fire only when the
            // hovered tile actually changes, not on every frame's raycast.
            if (_hexTile == value)
            {
                return;
            }
            // The old tile is moved into prevHexTile before the new one is stored, so
            // HandleOnHexTileEvents sees both the left and the entered tile. Assigning null also
            // counts as a change and runs the exit logic.
            prevHexTile = _hexTile;
            _hexTile = value;
            // Notify all linked objects
            HandleOnHexTileEvents();
        }
    }

    /// <summary>
    /// Acts only when the press lands on a tile holding an IConnectableMapObject. The start tile is
    /// recorded in every build mode, but a connection line is only created in Connection build
    /// mode. The line is placed 0.51 units above this controller, rotated 90 degrees about X, and
    /// parented under ConnectionsContainer, with the pressed object as its origin.
    /// </summary>
    private void OnMouseLeftDown()
    {
        if (hexTile == null || hexTile.MapObject == null || !(hexTile.MapObject is IConnectableMapObject))
        {
            return;
        }

        pathfindingStartTile = hexTile;

        if (UIController.Instance.SelectedBuildType != BuildType.Connection)
        {
            return;
        }

        WorldController.Instance.ActiveConnection = Instantiate(PrefabController.Instance.VisibleConnectionPrefab).GetComponent<LineConnection>();
        WorldController.Instance.ActiveConnection.transform.position = this.transform.position + new Vector3(0f, 0.51f, 0f);
        WorldController.Instance.ActiveConnection.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        WorldController.Instance.ActiveConnection.transform.parent = UIController.Instance.ConnectionsContainer.transform;
        WorldController.Instance.ActiveConnection.MapObject_Origin = (IConnectableMapObject)hexTile.MapObject;
        WorldController.Instance.ActiveConnection.SetSelectionTile(hexTile);
    }

    /// <summary>
    /// Runs on every left release, before OnMouseLeftClicked in the same frame. With no active
    /// connection, or a drag that never left the start tile, the release can reselect the object
    /// under the cursor when a build option other than Remove is chosen and the selected component
    /// does not block clicks. Otherwise it either commits the connection or removes it.
    /// </summary>
    private void OnMouseLeftUp()
    {
        if (WorldController.Instance.ActiveConnection == null || pathfindingStartTile == pathfindingEndTile)
        {
            if (UIController.Instance.SelectedBuildOption != null && UIController.Instance.SelectedBuildType != BuildType.Remove)
            {
                if (hexTile != null && hexTile.MapObject != null)
                {
                    if (UIController.Instance.SelectedComponent != null && UIController.Instance.SelectedComponent.PreventType.HasFlag(PreventType.Click))
                    {
                        return;
                    }
                    ResetOnLeftClick();
                    if (hexTile.MapObject != null)
                    {
                        hexTile.MapObject.SelectMapObject();
                    }
                }
            }
            // Both paths end by dropping the connection reference and the pathfinding tiles, so
            // the next press starts from a clean state.
            WorldController.Instance.ActiveConnection = null;
            pathfindingStartTile = null;
            pathfindingEndTile = null;
            return;
        }

        // IsValid checks the drag against the tile under the cursor on release; if it fails, the
        // whole line is torn down.
        if (!WorldController.Instance.ActiveConnection.IsValid(hexTile))
        {
            RemoveActiveConnection();
        }
        else
        {
            if (hexTile.MapObject != null && (hexTile.MapObject is IConnectableMapObject))
            {
                WorldController.Instance.ActiveConnection.MapObject_Destination = (IConnectableMapObject)hexTile.MapObject;
            }

            // A connection is added only when both ends are set and both report CanConnect. Both
            // ends are cast to StockMapObject, and a cast of any other type throws
            // InvalidCastException.
            if (WorldController.Instance.ActiveConnection.MapObject_Origin != null
                && WorldController.Instance.ActiveConnection.MapObject_Destination != null
                && ((StockMapObject)WorldController.Instance.ActiveConnection.MapObject_Origin).CanConnect()
                && ((StockMapObject)WorldController.Instance.ActiveConnection.MapObject_Destination).CanConnect())
            {
                WorldController.Instance.AddConnection();
            }
            else
            {
                if (hexTile.MapObject != null)
                {
                    // Rejection feedback: a fading label anchored at the target object's icon
                    // placeholder shows the localized invalid-connection text in red at size 30.
                    // The line is then removed and a rejection sound plays.
                    GameObject fadingLabel = Instantiate(PrefabController.Instance.UIFadingLabelPrefab, this.transform.position, Quaternion.identity, UIController.Instance.HexTileUIContainer.transform);
                    fadingLabel.GetComponent<FadingLabel>().OriginPosition = hexTile.MapObject.IconPlaceholder.transform.position;
                    fadingLabel.GetComponent<TextMeshProUGUI>().SetText(
                        Helper.GetSizedColoredText(LocalizationManager.Instance.GetLocalizedValue("GameScene_Transport_InvalidConnection"), GameColors.Font_Red, 30)
                    );
                }

                RemoveActiveConnection();
                SoundController.Instance.PlaySound(SoundController.Instance.NonAllowedConnection);
            }
        }
        WorldController.Instance.ActiveConnection = null;
        pathfindingStartTile = null;
        pathfindingEndTile = null;
    }

    /// <summary>
    /// Runs every frame while the left button is held. It only extends the drag while an active
    /// connection exists and the cursor is over a road tile.
    /// </summary>
    private void OnMouseLeftPressed()
    {
        if (WorldController.Instance.ActiveConnection == null || hexTile == null)
        {
            return;
        }

        // left button pressed
        if (!hexTile.IsRoadTile)
        {
            // Over a non-road tile nothing changes, so the last valid path and end tile are kept.
            return;
        }

        pathfindingEndTile = hexTile;

        // find a path
        List<GrassHexTile> path = Pathfinder.FindPath(pathfindingStartTile, pathfindingEndTile);
        // If no path is found, the previously shown selection stays as it is.
        if (path == null)
        {
            return;
        }

        WorldController.Instance.ActiveConnection.SetCurrentSelectionTiles(path);   
    }

    /// <summary>
    /// Called right after OnMouseLeftUp. A click only counts when the release tile equals the press
    /// tile and no UI component is selected. A click on empty space with no component selected
    /// clears the build mode and the building selection. In build mode it places a building;
    /// otherwise it selects the clicked object.
    /// </summary>
    private void OnMouseLeftClicked()
    {
        if (hexTile == null || mouseDownLeftHexTile != hexTile || UIController.Instance.SelectedComponent != null)
        {
            // A selected component containing a UIActionButtonScript swallows the click entirely.
            if (UIController.Instance.SelectedComponent != null && UIController.Instance.SelectedComponent.GetComponentInChildren<UIActionButtonScript>() != null)
            {
                return;
            }
            if (hexTile == null && UIController.Instance.SelectedComponent == null)
            {
                ResetOnLeftClick();
            }
            return;
        }

        if (UIController.Instance.SelectedBuildOption != null)
        {
            // The building type depends on both the chosen build type and the clicked tile's type;
            // BuildingType.None means the combination cannot be built.
            BuildingType buildingType = Helper.GetBuildingType(UIController.Instance.SelectedBuildType, hexTile.TileType);

            // ValidBuild is set by OnHexTileMouseOver for Trade, Industry, Storage and Port, so
            // this step relies on the hover logic having run for this tile.
            if (hexTile.MapObject == null && buildingType != BuildingType.None && hexTile.IsAvailable(UIController.Instance.SelectedBuildType) && UIController.Instance.ValidBuild)
            {
                WorldController.Instance.BuildMapObject(hexTile, buildingType);
            }
        }
        else
        {
            ResetOnLeftClick();
            if (hexTile.MapObject != null)
            {
                if (UIController.Instance.SelectedComponent == null || (UIController.Instance.SelectedComponent != null && !UIController.Instance.SelectedComponent.PreventType.HasFlag(PreventType.Click)))
                {
                    hexTile.MapObject.SelectMapObject();
                }
            }
        }
        // Clearing through the setter runs the exit logic now. The next Update raycast assigns the
        // same tile again, so the hover logic runs fresh after a click.
        hexTile = null;
    }

    private void OnMouseRightDown()
    {

    }

    private void OnMouseRightUp()
    {

    }

    private void OnMouseRightPressed()
    {

    }

    /// <summary>
    /// With no UI component selected, a right click leaves build mode and deselects the first
    /// selected building and its tile, the same steps as ResetOnLeftClick. After that, hexTile is
    /// cleared only when the cursor is over a connectable object that already has a connection.
    /// </summary>
    private void OnMouseRightClicked()
    {
        if (UIController.Instance.SelectedComponent == null)
        {
            if (UIController.Instance.SelectedBuildOption != null)
            {
                WorldController.Instance.ResetBuildMode();
            }
            
            // The selected building's tile is read before DeselectMapObject is called, and its
            // IsSelected flag is cleared afterwards.
            HexTile tmpHextile = WorldController.Instance.Buildings.FirstOrDefault(b => b.IsSelected)?.HexTileRef;
            WorldController.Instance.Buildings.FirstOrDefault(b => b.IsSelected)?.DeselectMapObject();
            if (tmpHextile != null)
                tmpHextile.IsSelected = false;
        }

        if (hexTile == null || hexTile.MapObject == null || !(hexTile.MapObject is IConnectableMapObject) || (hexTile.MapObject is IConnectableMapObject && !WorldController.Instance.HasConnection((IConnectableMapObject)hexTile.MapObject)))
        {
            return;
        }

        // Clearing the hovered tile runs the exit logic; the next raycast then reruns the hover
        // logic for the same tile.
        hexTile = null;
    }

    /// <summary>
    /// Middle-button drag shows the move cursor. OnHexTileMouseOver and OnHexTileMouseExit leave
    /// Move and Rotate cursors in place.
    /// </summary>
    private void OnMouseMiddleDown()
    {
        MouseController.Instance.SetCursor(CursorType.Move);
    }

    /// <summary>
    /// On release the cursor goes back to Pointer over a tile and to Default elsewhere.
    /// </summary>
    private void OnMouseMiddleUp()
    {
        if (hexTile == null)
        {
            MouseController.Instance.SetCursor(CursorType.Default);
            return;
        }

        MouseController.Instance.SetCursor(CursorType.Pointer);
    }

    /// <summary>
    /// Called by the hexTile setter after each change, in three steps: exit for the left tile,
    /// hover for the entered tile, then update HoveredMapObject.
    /// </summary>
    public void HandleOnHexTileEvents()
    {
        // OnHexTileMouseExit returns whenever any component is selected, so its work only takes
        // effect when none is.
        if (prevHexTile != null && (hexTile == null || prevHexTile != hexTile))
        {
            if (UIController.Instance.SelectedComponent == null || (UIController.Instance.SelectedComponent != null && UIController.Instance.SelectedComponent.PreventType.HasFlag(PreventType.Hover)))
            {
                OnHexTileMouseExit();
            }
        }

        // In C#, && binds tighter than ||, so the inner part reads as (component does not block
        // hover) or (a resource item is being dragged).
        if (UIController.Instance.SelectedComponent == null || (UIController.Instance.SelectedComponent != null && !UIController.Instance.SelectedComponent.PreventType.HasFlag(PreventType.Hover) || WorldController.Instance.DraggingResourceItem != null))
        {
            // Hover runs only when a tile was entered from nothing or from a different tile, and
            // not while camera interactions are blocked, for example while the options popup is
            // open.
            if (((prevHexTile == null && hexTile != null) || (prevHexTile != null && hexTile != null && (prevHexTile != hexTile))) && !GlobalDataController.Instance.BlockCameraInteractions)
            {
                OnHexTileMouseOver();
            }
        }

        // HoveredMapObject is cleared while camera interactions are blocked, even if the cursor is
        // still over an object.
        if (hexTile?.MapObject != null && !GlobalDataController.Instance.BlockCameraInteractions)
        {
            WorldController.Instance.HoveredMapObject = hexTile.MapObject;
        }
        else
        {
            WorldController.Instance.HoveredMapObject = null;
        }
    }

    /// <summary>
    /// Highlights the hovered tile and marks it valid or invalid for the current build type. It
    /// also reveals the object's connections and sets the pointer cursor. The hexTile setter
    /// reaches it through HandleOnHexTileEvents, and UpdateActiveHexTile calls it directly to
    /// reapply the hover.
    /// </summary>
    private void OnHexTileMouseOver()
    {
        if (UIController.Instance.SelectedComponent != null && UIController.Instance.SelectedComponent.PreventType.HasFlag(PreventType.Hover))
        {
            return;
        }

        hexTile.IsSelected = true;
        hexTile.UpdateHexTileShaderByConnectionMode();

        if (UIController.Instance.ShowConnectionMode && hexTile.MapObject != null)
        {
            hexTile.MapObject.OnMapObjectMouseOver();
        }

        if (UIController.Instance.SelectedBuildType != BuildType.None)
        {
            switch (UIController.Instance.SelectedBuildType)
            {
                case BuildType.Remove:
                    // In Remove mode, only tiles with a road or a removable object are valid.
                    hexTile.ValidSelection = hexTile.HasRoad || hexTile.HasRemovableMapObject;
                    break;
                case BuildType.Connection:
                    hexTile.MapObject?.ShowConnectionPopup();
                    // In Connection mode every tile counts as valid here; the real check happens
                    // in IsValid when the button is released.
                    hexTile.ValidSelection = true;
                    break;
                case BuildType.City:
                    hexTile.ValidSelection = false;
                    break;
                case BuildType.Trade:
                case BuildType.Industry:
                case BuildType.Storage:
                case BuildType.Port:
                    // Only for these four types is ValidBuild written as well, which gates
                    // building in OnMouseLeftClicked.
                    if (hexTile.MapObject == null && hexTile.IsAvailable(UIController.Instance.SelectedBuildType))
                    {
                        UIController.Instance.ValidBuild = true;
                        hexTile.ValidSelection = true;
                    }
                    else
                    {
                        UIController.Instance.ValidBuild = false;
                        hexTile.ValidSelection = false;
                    }
                    break;
                default:
                    break;
            }
        }

        if (hexTile.MapObject != null && (hexTile.MapObject is IConnectableMapObject))
        {
            // Only connections in the Visible state are shown, and each is given the hovered
            // object.
            WorldController.Instance.GetConnections((IConnectableMapObject)hexTile.MapObject).Where(c => c.ConnectionState == ConnectionState.Visible).ToList().ForEach(m => m.SetVisible(true, (IConnectableMapObject)hexTile.MapObject));
        }

        if (MouseController.Instance.CursorType != CursorType.Move && MouseController.Instance.CursorType != CursorType.Rotate)
        {
            MouseController.Instance.SetCursor(CursorType.Pointer);
        }
    }

    /// <summary>
    /// Undoes the hover on prevHexTile, which the setter has just filled with the tile being left.
    /// It removes the highlight, ends the connection-view hover, hides the connections popup, and
    /// hides every connection of the object.
    /// </summary>
    private void OnHexTileMouseExit()
    {
        if (UIController.Instance.SelectedComponent != null || prevHexTile == null)
        {
            return;
        }

        prevHexTile.IsSelected = false;
        prevHexTile.UpdateHexTileShaderByConnectionMode();

        if (UIController.Instance.ShowConnectionMode && prevHexTile.MapObject != null)
        {
            prevHexTile.MapObject.OnMapObjectMouseLeave();
        }

        if (prevHexTile != null)
        {
            // remove bigger sized building selection
            WorldController.Instance.HexTiles.Where(t => Helper.IsTradeTile(t) && prevHexTile.TileType == t.TileType).ToList().ForEach(t => t.IsSelected = false);

            // Popups are only hidden when the object still exists and its popup is active in the
            // hierarchy.
            if (prevHexTile.MapObject != null && (prevHexTile.MapObject is IConnectableMapObject))
            {
                // While the left button is held, the popup of the active connection's origin stays
                // open. Dragging out of the start tile therefore keeps it visible, while popups of
                // other tiles passed over are hidden.
                if (Input.GetMouseButton(0))
                {
                    if (WorldController.Instance.ActiveConnection?.MapObject_Origin != (IConnectableMapObject)prevHexTile.MapObject)
                    {
                        if (!prevHexTile.MapObject.Destroyed && prevHexTile.MapObject.ConnectionsPopup.gameObject.activeInHierarchy)
                        {
                            prevHexTile.MapObject.HideConnectionPopup();
                        }
                    }
                }
                else
                {
                    if (!prevHexTile.MapObject.Destroyed && prevHexTile.MapObject.ConnectionsPopup.gameObject.activeInHierarchy)
                    {
                        prevHexTile.MapObject.HideConnectionPopup();
                    }
                }
                // Unlike the hover step, this hides every connection of the object, whatever its
                // state.
                WorldController.Instance.GetConnections((IConnectableMapObject)prevHexTile.MapObject).ForEach(m => m.SetVisible(false));
            }
        }

        if (MouseController.Instance.CursorType != CursorType.Move && MouseController.Instance.CursorType != CursorType.Rotate)
        {
            MouseController.Instance.SetCursor(CursorType.Default);
        }
    }

    /// <summary>
    /// Tears down the line in ActiveConnection, which must not be null. It clears its selected
    /// tiles and hides popups on any end not destroyed, then removes it from the world, destroys
    /// its GameObject and clears the reference. The ends are read before the object is destroyed.
    /// </summary>
    private void RemoveActiveConnection()
    {
        WorldController.Instance.ActiveConnection.ClearCurrentConnectionSelection();

        MapObject origin = (MapObject)WorldController.Instance.ActiveConnection.MapObject_Origin;
        MapObject dest = (MapObject)WorldController.Instance.ActiveConnection.MapObject_Destination;

        if (origin != null && !origin.Destroyed)
        {
            ((MapObject)WorldController.Instance.ActiveConnection.MapObject_Origin).HideConnectionPopup();
        }
        if (dest != null && !dest.Destroyed)
        {
            ((MapObject)WorldController.Instance.ActiveConnection.MapObject_Destination)?.HideConnectionPopup();
        }
        WorldController.Instance.RemoveConnection(WorldController.Instance.ActiveConnection);
        Destroy(WorldController.Instance.ActiveConnection.gameObject);
        WorldController.Instance.ActiveConnection = null;
    }

    /// <summary>
    /// Public reset used by clicks: it leaves build mode if a build option is chosen, then
    /// deselects the first selected building and clears its tile's IsSelected flag.
    /// </summary>
    public void ResetOnLeftClick()
    {
        if (UIController.Instance.SelectedBuildOption != null)
        {
            WorldController.Instance.ResetBuildMode();
        }

        HexTile tmpHextile = WorldController.Instance.Buildings.FirstOrDefault(b => b.IsSelected)?.HexTileRef;
        WorldController.Instance.Buildings.FirstOrDefault(b => b.IsSelected)?.DeselectMapObject();
        if (tmpHextile != null)
            tmpHextile.IsSelected = false;
    }

    /// <summary>
    /// prevHexTile is cleared first. Clearing hexTile afterwards goes through the setter, which
    /// moves the current tile into prevHexTile and runs the exit logic. Example: hovering A, the
    /// call ends with hexTile null and prevHexTile equal to A.
    /// </summary>
    public void ResetHexTiles()
    {
        this.prevHexTile = null;
        this.hexTile = null;
    }

    /// <summary>
    /// Reruns the hover logic for the tile already under the cursor, which the setter alone would
    /// skip because the tile did not change.
    /// </summary>
    public void UpdateActiveHexTile()
    {
        if (hexTile == null)
        {
            return;
        }
        OnHexTileMouseOver();
    }

    /// <summary>
    /// Compares references, so it is true only for the exact hovered tile object, and true for null
    /// when nothing is hovered.
    /// </summary>
    public bool IsHexTileSelected(HexTile hexTileRef)
    {
        return this.hexTile == hexTileRef;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Instance is set in Start, not Awake, so other scripts that read it during their own
        // Start may find it null, depending on script order.
        Instance = this;
        TileLayerMask = LayerMask.GetMask("Tile");
        cameraControl = Camera.main.GetComponent<CameraControl>();

        
    }

    // Update is called once per frame
    void Update()
    {
        // Mouse handling runs only in Mouse control mode; Switch mode is handled at the end of the
        // method.
        if (UIController.Instance.ControlMode == ControlMode.Mouse)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, TileLayerMask))
            {
                // GetComponentInParent also searches the parents of the hit collider. A hit with
                // no GrassHexTile yields null and clears the hover the same way as a miss.
                hexTile = hit.collider.gameObject.GetComponentInParent<GrassHexTile>();
                if (hexTile != null)
                {
                    // The delete button is shown only in delete mode over a tile with a road or a
                    // removable object. Its tile reference is updated even while it is hidden.
                    UIController.Instance.UIDeleteButtonContainer.gameObject.SetActive(WorldController.Instance.DeleteMode &&
                        (hexTile.HasRoad || hexTile.HasRemovableMapObject));
                    UIController.Instance.UIDeleteButtonContainer.HexTileRef = hexTile;
                    if (UIController.Instance.UIDeleteButtonContainer.gameObject.activeInHierarchy)
                    {
                        UIController.Instance.UIDeleteButtonContainer.UpdateVisibility(hexTile);
                    }
                }
            }
            else
            {
                hexTile = null;
            }

            if (Input.GetMouseButtonDown(0))
            {
                // A left press is ignored while a UI component is selected. The press tile is
                // recorded after OnMouseLeftDown, and only when the cursor is over a tile.
                if (UIController.Instance.SelectedComponent == null)
                {
                    OnMouseLeftDown();
                    if (hexTile != null)
                    {
                        mouseDownLeftHexTile = hexTile;
                    }
                }
            }

            if (Input.GetMouseButtonDown(1))
            {
                // The right-button and middle-button press and hold handlers are skipped only when
                // the selected component blocks hover.
                if (UIController.Instance.SelectedComponent == null || (UIController.Instance.SelectedComponent != null && !UIController.Instance.SelectedComponent.PreventType.HasFlag(PreventType.Hover)))
                {
                    OnMouseRightDown();
                    if (hexTile != null)
                    {
                        mouseDownRightHexTile = hexTile;
                    }
                }
            }

            if (Input.GetMouseButtonDown(2))
            {
                if (UIController.Instance.SelectedComponent == null || (UIController.Instance.SelectedComponent != null && !UIController.Instance.SelectedComponent.PreventType.HasFlag(PreventType.Hover)))
                {
                    OnMouseMiddleDown();
                }
            }

            if (Input.GetMouseButton(0))
            {
                if (UIController.Instance.SelectedComponent == null || (UIController.Instance.SelectedComponent != null && !UIController.Instance.SelectedComponent.PreventType.HasFlag(PreventType.Hover)))
                {
                    OnMouseLeftPressed();
                }
            }

            if (Input.GetMouseButton(1))
            {
                if (UIController.Instance.SelectedComponent == null || (UIController.Instance.SelectedComponent != null && !UIController.Instance.SelectedComponent.PreventType.HasFlag(PreventType.Hover)))
                {
                    OnMouseRightPressed();
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                // Left release is not gated by the selected component. The two handlers run in
                // this order in one frame, so the click handler sees the connection state already
                // cleared and the hovered tile still set.
                OnMouseLeftUp();
                OnMouseLeftClicked();
            }

            if (Input.GetMouseButtonUp(1))
            {
                OnMouseRightUp();
                OnMouseRightClicked();
            }

            if (Input.GetMouseButtonUp(2))
            {
                if (UIController.Instance.SelectedComponent == null || (UIController.Instance.SelectedComponent != null && !UIController.Instance.SelectedComponent.PreventType.HasFlag(PreventType.Hover)))
                {
                    OnMouseMiddleUp();
                }
            }

            if (Input.GetKeyUp(KeyCode.F8))
            {
                // F8 lifts both interaction blocks. It is checked before the building-items gate
                // below, so it works in any state.
                GlobalDataController.Instance.BlockCameraInteractions = false;
                GlobalDataController.Instance.BlockKeyInteractions = false;
            }

            // key pressed...
            if (WorldController.Instance.NewBuildingItemsMode == NewBuildingItemsMode.None)
            {
                // All key handling below is skipped unless NewBuildingItemsMode is None.
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    // In UI edit mode, Escape discards the city popup's changes and leaves edit
                    // mode instead of opening options.
                    if (GlobalDataController.Instance.UIEditMode)
                    {
                        PopupController.Instance?.CityMapObjectPopupScript?.DiscardChanges();
                        GlobalDataController.Instance.UIEditMode = false;
                    }
                    else
                    {
                        WorldController.Instance.ResetBuildMode();
                        if (PopupController.Instance.OptionsMenuPopup.activeInHierarchy)
                        {
                            // close options
                            PopupController.Instance.OptionsMenuPopup.GetComponent<OptionsPopupController>().OnBackToGameClick();
                        }
                        else
                        {
                            // pause game and open options popup
                            SoundController.Instance.PauseMusicWithFade();
                            // AudioMixer parameters are in decibels, and -80 is the mixer's lowest
                            // level, which mutes game sounds while the options popup is open.
                            SoundController.Instance.AudioMixer.SetFloat("GameSoundVolume", -80);
                            PopupController.Instance.OptionsMenuPopup.SetActive(true);
                            // The earlier speed is recorded before Pause is forced on the next
                            // line; in the other order this would always be true.
                            IsInPauseMode = WorldController.Instance.GameSpeed == GameSpeed.Pause;
                            WorldController.Instance.SetGameSpeed(GameSpeed.Pause, false);
                            GlobalDataController.Instance.BlockCameraInteractions = true;
                            GlobalDataController.Instance.BlockKeyInteractions = true;
                            UIController.Instance.HideUI();
                        }
                    }
                }

                // The other shortcuts are ignored in UI edit mode and while key interactions are
                // blocked, for example by the options popup opened above.
                if (!GlobalDataController.Instance.UIEditMode && !GlobalDataController.Instance.BlockKeyInteractions)
                {
                    if (Input.GetKeyUp(KeyCode.F12))
                    {
                        GlobalDataController.Instance.ToggleFPS();

                    }
                    if (Input.GetKeyUp(KeyCode.R))
                    {
                        WorldController.Instance.ShowResourceSprites = !WorldController.Instance.ShowResourceSprites;
                    }
                    if (Input.GetKeyUp(KeyCode.V))
                    {
                        // Toggling connection view also applies or removes the connection-view
                        // hover on the object under the cursor, so it matches the new mode at
                        // once.
                        UIController.Instance.ShowConnectionMode = !UIController.Instance.ShowConnectionMode;
                        if (UIController.Instance.ShowConnectionMode)
                        {
                            hexTile?.MapObject?.OnMapObjectMouseOver();
                        }
                        else
                        {
                            hexTile?.MapObject?.OnMapObjectMouseLeave();
                        }
                    }

                    // game speed controls
                    if (Input.GetKeyUp(KeyCode.P) || Input.GetKeyUp(KeyCode.Space))
                    {
                        // Toggles between Pause and Speedx1. From Speedx2 or Speedx4 it pauses,
                        // and resuming from there gives Speedx1.
                        WorldController.Instance.SetGameSpeed(WorldController.Instance.GameSpeed == GameSpeed.Pause ? GameSpeed.Speedx1 : GameSpeed.Pause, true);
                    }
                    if (Input.GetKeyUp(KeyCode.Alpha1) || Input.GetKeyUp(KeyCode.Keypad1))
                    {
                        // Number keys pick a build mode only when the matching toolbar button is
                        // active and its Counter is above 0. Remove (key 0) only needs its button
                        // active. The mode is passed by its enum name.
                        if (UIController.Instance.ConnectionButton.gameObject.activeInHierarchy && UIController.Instance.ConnectionButton.Counter > 0)
                        {
                            WorldController.Instance.SetBuildMode(BuildType.Connection.ToString());
                        }
                    }
                    if (Input.GetKeyUp(KeyCode.Alpha2) || Input.GetKeyUp(KeyCode.Keypad2))
                    {
                        if (UIController.Instance.TradeButton.gameObject.activeInHierarchy && UIController.Instance.TradeButton.Counter > 0)
                        {
                            WorldController.Instance.SetBuildMode(BuildType.Trade.ToString());
                        }
                    }
                    if (Input.GetKeyUp(KeyCode.Alpha3) || Input.GetKeyUp(KeyCode.Keypad3))
                    {
                        if (UIController.Instance.IndustryButton.gameObject.activeInHierarchy && UIController.Instance.IndustryButton.Counter > 0)
                        {
                            WorldController.Instance.SetBuildMode(BuildType.Industry.ToString());
                        }
                    }
                    if (Input.GetKeyUp(KeyCode.Alpha4) || Input.GetKeyUp(KeyCode.Keypad4))
                    {
                        if (UIController.Instance.StorageButton.gameObject.activeInHierarchy && UIController.Instance.StorageButton.Counter > 0)
                        {
                            WorldController.Instance.SetBuildMode(BuildType.Storage.ToString());
                        }
                    }
                    if (Input.GetKeyUp(KeyCode.Alpha5) || Input.GetKeyUp(KeyCode.Keypad5))
                    {
                        if (UIController.Instance.PortButton.gameObject.activeInHierarchy && UIController.Instance.PortButton.Counter > 0)
                        {
                            WorldController.Instance.SetBuildMode(BuildType.Port.ToString());
                        }
                    }
                    if (Input.GetKeyUp(KeyCode.Alpha0) || Input.GetKeyUp(KeyCode.Keypad0))
                    {
                        if (UIController.Instance.RemoveButton.gameObject.activeInHierarchy)
                        {
                            WorldController.Instance.SetBuildMode(BuildType.Remove.ToString());
                        }
                    }
                    // update speed games
                    if (Input.GetKeyUp(KeyCode.F1))
                    {
                        // F1 to F3 set the speeds x1, x2 and x4 directly.
                        WorldController.Instance.SetGameSpeed(GameSpeed.Speedx1);
                    }
                    if (Input.GetKeyUp(KeyCode.F2))
                    {
                        WorldController.Instance.SetGameSpeed(GameSpeed.Speedx2);
                    }
                    if (Input.GetKeyUp(KeyCode.F3))
                    {
                        WorldController.Instance.SetGameSpeed(GameSpeed.Speedx4);
                    }
                }
            }
        }

        if (UIController.Instance.ControlMode == ControlMode.Switch)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                // Return toggles the selection marker. Showing it jumps to the tile at Q=0, R=0,
                // and hiding it clears the hover.
                if (WorldController.Instance.HexTileSelection.activeInHierarchy)
                {
                    WorldController.Instance.HexTileSelection.SetActive(false);
                    hexTile = null;
                }
                else
                {
                    WorldController.Instance.HexTileSelection.SetActive(true);
                    hexTile = WorldController.Instance.HexTiles.OfType<GrassHexTile>().FirstOrDefault(ht => ht.MapData.Q == 0 && ht.MapData.R == 0);
                }
            }
            // Arrow keys act only while the marker is shown and a tile is selected. A step with no
            // tile at the target coordinates sets hexTile to null, and it then takes Return twice
            // (hide, show) to start again from Q=0, R=0.
            if (WorldController.Instance.HexTileSelection.activeInHierarchy && hexTile != null)
            {
                // Left and right change Q by 1 and keep R.
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    hexTile = WorldController.Instance.HexTiles.OfType<GrassHexTile>().FirstOrDefault(ht => 
                        ht.MapData.Q == hexTile.MapData.Q - 1 && 
                        ht.MapData.R == hexTile.MapData.R);
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    hexTile = WorldController.Instance.HexTiles.OfType<GrassHexTile>().FirstOrDefault(ht => 
                        ht.MapData.Q == hexTile.MapData.Q + 1 && 
                        ht.MapData.R == hexTile.MapData.R);
                }
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    // Up moves to R-1. With LinearControlling off, Q is kept. With it on, Q is
                    // kept from even rows and grows by 1 from odd rows: from (Q=3, R=1) to (4, 0),
                    // from (3, 2) to (3, 1). In C#, -1 % 2 is -1, so negative rows count as odd.
                    hexTile = WorldController.Instance.HexTiles.OfType<GrassHexTile>().FirstOrDefault(ht =>
                        ht.MapData.Q == ((!GlobalDataController.Instance.Settings.LinearControlling) ? hexTile.MapData.Q : (hexTile.MapData.R % 2 == 0) ? hexTile.MapData.Q : hexTile.MapData.Q + 1) && 
                        ht.MapData.R == hexTile.MapData.R - 1);
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    // Down moves to R+1. With LinearControlling on, Q drops by 1 from even rows
                    // and is kept from odd rows: from (3, 2) to (2, 3), from (3, 1) to (3, 2).
                    hexTile = WorldController.Instance.HexTiles.OfType<GrassHexTile>().FirstOrDefault(ht =>
                        ht.MapData.Q == ((!GlobalDataController.Instance.Settings.LinearControlling) ? hexTile.MapData.Q : (hexTile.MapData.R % 2 == 0) ? hexTile.MapData.Q - 1 : hexTile.MapData.Q) && 
                        ht.MapData.R == hexTile.MapData.R + 1);
                }
            }

        }
    }

}
