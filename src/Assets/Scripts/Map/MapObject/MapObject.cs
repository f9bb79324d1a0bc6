/*
 * Base behaviour for buildings placed on hex tiles. PlaceBuilding assigns an id, links the tile
 * and building both ways, clears destroyable landscape and registers the building with the world
 * controller. It also plays the placement effects and, for connectable objects, creates a
 * connections popup. RemoveBuilding marks the object destroyed, starts a removal particle effect,
 * drops the popup and child people, and unlinks the tile. Update later destroys the game object
 * once that effect has finished. Selection runs through the world controller's SelectedMapObject
 * together with each building's IsSelected flag, and per-type connection limits come from
 * ConnectionTypes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class MapObject : MonoBehaviour
{
    [HideInInspector]
    public int Id;

    [HideInInspector]
    public ParticleSystem RemoveBuildingParticleSystem;

    public ParticleSystem PlaceBuildingParticleSystem;

    [ReadOnly]
    public HexTile HexTileRef;

    public HexTileDirection BuildingDirection;

    /// <summary>
    /// Checks only the first Renderer found under Model, including Model itself.
    /// </summary>
    public bool IsVisibleOnMap
    {
        get
        {
            return Model.GetComponentInChildren<Renderer>().isVisible;
        }
    }

    [HideInInspector]
    public int MaxConnections;

    [ReadOnly]
    public bool IsSelected = false;

    public bool Destroyed { get; private set; } = false;


    [Header("MapObject - Resources settings")]
    [SerializeField]
    private BuildType buildType;
    public BuildType BuildType
    {
        get { return buildType; }
        set { buildType = value; }
    }

    public ParticleSystem[] ParticleSystems;

    [Header("MapObject - UI")]
    public MapObjectConnectionsPopupScript ConnectionsPopup;
    public GameObject IconPlaceholder;

    [Header("GameObjects")]
    public GameObject Model;
    public GameObject PopupPlaceholder;
    public GameObject WaypointCollider;


    [Header("MapObject - Gameplay")]
    public List<MapObjectConnectionType> ConnectionTypes;

    public virtual void OnMapObjectMouseOver()
    {

    }

    public virtual void OnMapObjectMouseLeave()
    {
    }

    public static void FocusMapObject(GameObject gameObject)
    {
        CameraControl.Instance.JumpToPosition(gameObject.transform.position);
    }

    /// <summary>
    /// When automaticallyPlaced is true, deselecting the current selection and playing the
    /// placement sound are skipped; every other step still runs.
    /// </summary>
    public virtual void PlaceBuilding(HexTile hexTile, bool automaticallyPlaced = false)
    {
        Id = WorldController.Instance.CreateNewId();
        HexTileRef = hexTile;
        // The tile must be linked before the registration below, which adds the building back
        // through hexTile.MapObject.
        HexTileRef.MapObject = this;

        // Collects only the landscape children flagged IsDestroyable; the others stay on the tile
        // beneath the building.
        var landscapeGameObjects = hexTile.LandscapeGameObject.GetComponentsInChildren<LandscapeMapObject>().Where(m => m.IsDestroyable).Select(t => t.transform).ToList();
        for (int i = 0; i < landscapeGameObjects.Count(); i++)
        {
            Destroy(landscapeGameObjects[i].gameObject);
        }

        WorldController.Instance.Buildings.Add(hexTile.MapObject);

        if (!automaticallyPlaced)
        {
            WorldController.Instance.SelectedMapObject?.DeselectMapObject();
        }

        // The placement effect is parented to this object, and Update destroys it once it is no
        // longer alive.
        PlaceBuildingParticleSystem = Instantiate(PrefabController.Instance.PlaceBuildingParticleSystem, transform.position, Quaternion.identity, transform);
        PlaceBuildingParticleSystem.Play();

        // Only IConnectableMapObject implementations get a popup here. RemoveBuilding,
        // ShowConnectionPopup and HideConnectionPopup use ConnectionsPopup directly, so they
        // expect it to have been created.
        if (this is IConnectableMapObject)
        {
            ConnectionsPopup = Instantiate(PopupController.Instance.UIMapObjectConnectionPopup, Vector3.zero, Quaternion.identity, UIController.Instance.MapObjectConnectionsPanel.transform).GetComponent<MapObjectConnectionsPopupScript>();
            ConnectionsPopup.Init(this as IConnectableMapObject);
        }

        if (!automaticallyPlaced)
        {
            SoundController.Instance.PlaySound(SoundController.Instance.PlaceMapObject);
        }

        foreach (var particle in ParticleSystems)
        {
            particle.Play();
        }
    }

    /// <summary>
    /// Finds the first connection type that has a key group containing buildType, then reads the
    /// count for the first matching group. Example: with an entry {City, Trade} mapped to 2, City
    /// returns 2. With {Port} mapped to null, Port returns MaxConnections. A type found in no entry
    /// returns 0.
    /// </summary>
    public int GetConnectionTypeCount(BuildType buildType)
    {
        var foundTypes = ConnectionTypes.FirstOrDefault(ct => ct.BuildTypes.Any(b => b.Key.Any(k => k == buildType)))?.BuildTypes;
        if (foundTypes == null)
            return 0;

        // A matching pair is certain here, because the same predicate already chose this
        // dictionary.
        var maxConnections = foundTypes.FirstOrDefault(b => b.Key.Any(k => k == buildType)).Value;

        if (maxConnections != null)
            return maxConnections.Value;
        else
            return MaxConnections;
    }

    /// <summary>
    /// Duration in seconds of each tween in HideConnectionPopup.
    /// </summary>
    private float popupCloseAnimationSpeed = 0.1f;

    /// <summary>
    /// The removal effect is placed and parented through HexTileRef.MapObject, so it has to be
    /// created before the tile link is cleared at the end of this method.
    /// </summary>
    public virtual void RemoveBuilding()
    {
        Destroyed = true;
        BuildingDirection = HexTileDirection.None;

        RemoveBuildingParticleSystem = Instantiate(PrefabController.Instance.RemoveBuildingParticleSystem, HexTileRef.MapObject.transform.position, Quaternion.identity, HexTileRef.MapObject.transform);
        RemoveBuildingParticleSystem.Play();
        SoundController.Instance.PlaySound(SoundController.Instance.RemoveMapObject);

        foreach (var particle in ParticleSystems)
        {
            particle.Stop();
        }

        Destroy(ConnectionsPopup.gameObject);
        ConnectionsPopup = null;

        foreach (var people in transform.GetComponentsInChildren<IPeople>())
            Destroy(people.gameObject);

        // Objects with an Animator switch to the shared MovingDownAnimator controller; objects
        // without one only wait for the particle effect.
        if (GetComponent<Animator>() != null)
            GetComponent<Animator>().runtimeAnimatorController = PrefabController.Instance.MovingDownAnimator;

        HexTileRef.MapObject = null;
    }

    /// <summary>
    /// Deselects the first building found with IsSelected and clears that building's tile flag
    /// before making this object the selection.
    /// </summary>
    public virtual void SelectMapObject()
    {
        var markedBuilding = WorldController.Instance.Buildings.FirstOrDefault(b => b.IsSelected);
        var markedHexTile = markedBuilding?.HexTileRef;

        markedBuilding?.DeselectMapObject();
        if (markedHexTile != null)
            markedHexTile.IsSelected = false;

        WorldController.Instance.SelectedMapObject = this;

        // The cast throws InvalidCastException for an object that is not an IConnectableMapObject.
        // Every connection line returned for this object is hidden.
        WorldController.Instance.GetConnections((IConnectableMapObject)this).ForEach(delegate (LineConnection m)
        {
            m.SetVisible(false);
        });

        IsSelected = true;
    }

    /// <summary>
    /// Clears the UI component and the world selection even when this object is not the one
    /// currently selected.
    /// </summary>
    public virtual void DeselectMapObject()
    {
        UIController.Instance.SelectedComponent = null;
        WorldController.Instance.SelectedMapObject = null;
        IsSelected = false;
    }

    /// <summary>
    /// The delay is WaitTime_Connection times the integer game speed, in scaled time. For example,
    /// 2 at a speed value of 3 waits 6 seconds.
    /// </summary>
    public virtual IEnumerator OnConnect()
    {
        yield return new WaitForSeconds(GameplayConfig.WaitTime_Connection * (int)WorldController.Instance.GameSpeed);

        if (GlobalDataController.Instance.Settings.TutorialStillUnlocked(TutorialType.Transport))
            GlobalDataController.Instance.ShowTutorial(TutorialType.Transport);
    }

    public virtual IEnumerator OnDisconnect()
    {
        yield return new WaitForSeconds(GameplayConfig.WaitTime_Connection * (int)WorldController.Instance.GameSpeed);
    }

    /// <summary>
    /// Turning the popup off and back on around UpdateConnections makes Unity run its disable and
    /// enable callbacks again.
    /// </summary>
    public void ShowConnectionPopup()
    {
        ConnectionsPopup.gameObject.SetActive(false);
        ConnectionsPopup.UpdateConnections();
        ConnectionsPopup.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts three tweens of popupCloseAnimationSpeed seconds at the same time: fade out, slide 20
    /// units down, and flatten vertically. Only completion of the scale tween clears IsAnimating
    /// and deactivates the popup. The popup needs a CanvasGroup.
    /// </summary>
    public void HideConnectionPopup()
    {
        ConnectionsPopup.IsAnimating = true;
        LeanTween.alphaCanvas(ConnectionsPopup.gameObject.GetComponent<CanvasGroup>(), 0f, popupCloseAnimationSpeed);
        LeanTween.move(ConnectionsPopup.gameObject, ConnectionsPopup.gameObject.transform.position + new Vector3(0, -20, 0), popupCloseAnimationSpeed);
        LeanTween.scaleY(ConnectionsPopup.gameObject, 0f, popupCloseAnimationSpeed)
            .setEase(LeanTweenType.easeOutSine)
            .setOnComplete(() => {
                ConnectionsPopup.IsAnimating = false;
                ConnectionsPopup.gameObject.SetActive(false);
            });
    }


    /// <summary>
    /// Replaces ConnectionTypes with an empty list, which discards inspector entries and anything a
    /// subclass added before calling base.Start.
    /// </summary>
    public virtual void Start()
    {
        ConnectionTypes = new List<MapObjectConnectionType>();
    }

    public virtual void Update()
    {
        // Null entries are skipped; every other system simulates at the integer game speed.
        foreach (var ps in ParticleSystems)
        {
            if (ps == null)
                continue;
            var main = ps.main;
            main.simulationSpeed = (int)WorldController.Instance.GameSpeed;
        }

        // Once the placement effect has finished, its object is destroyed and the reference
        // cleared, so this block runs only once.
        if (PlaceBuildingParticleSystem != null && !PlaceBuildingParticleSystem.IsAlive())
        {
            Destroy(PlaceBuildingParticleSystem.gameObject);
            PlaceBuildingParticleSystem = null;
        }


        // When the removal effect finishes, the whole building object is destroyed.
        if (RemoveBuildingParticleSystem != null && !RemoveBuildingParticleSystem.IsAlive())
        {
            Destroy(gameObject);
            RemoveBuildingParticleSystem = null;
        }


    }
}
