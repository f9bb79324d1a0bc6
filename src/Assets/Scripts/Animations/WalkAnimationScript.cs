/*
 * Drives a NavMesh agent and its animator, either wandering to random points inside a map object's
 * waypoint colliders or walking back and forth along a waypoint list. Update scales animator and
 * agent speed by the world's game speed, accumulates scaled time, and starts a new move once the
 * wait has passed and no move is in progress. WalkAround and WalkOnWaypoints set the destination,
 * raise the IsWalking flag and mark moveInProgress. Update clears them when the agent arrives or a
 * path stays pending too long, then fires the reached callback. Start captures the agent's base
 * speed, which Update multiplies.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class WalkAnimationScript : MonoBehaviour
{
    /// <summary>
    /// True from when a destination is set until Update sees arrival or a stalled path; while true
    /// no new move starts.
    /// </summary>
    private bool moveInProgress;
    private float moveProgress;
    public float Speed = 1;
    /// <summary>
    /// +1 walks forward through Waypoints, -1 backward; it flips at either end so the route goes
    /// back and forth.
    /// </summary>
    private int waypointDirection = 1;
    private float navAgentDefaultSpeed;
    /// <summary>
    /// Random wait between MinProgress and MaxProgress before the next free move; it stays zero
    /// until SetNextProgressTime or Reset runs, so the first free move starts on the first Update.
    /// </summary>
    private float nextProgressTime;

    [SerializeField][ReadOnly]
    private float waitForNextMovementProgress;

    [Header("Game objects")]
    public Animator Animator;

    public IConnectableMapObject MapObjectRef;
    public NavMeshAgent NavAgent;

    [Header("General")]
    public bool FreeMovement = true;

    [Header("Free movement")]
    public float MinProgress = 2f;

    public float MaxProgress = 3f;

    public float WaitForNextMovementAtStart = 2f;
    public float WaitForNextMovementAtEnd = 4f;

    [Header("Waypoint movement")]
    public bool ConnectedMapObjectNeeded;
    public GameObject[] Waypoints;
    [ReadOnly]public GameObject CurrentWaypoint;
    [ReadOnly]public GameObject NextWaypoint;
    [ReadOnly]public int WaypointIndex;

    public delegate void OnWaypointReached();
    public OnWaypointReached _onWaypointReached;

    public delegate void OnWaypointStarted();
    public OnWaypointStarted _onWaypointStarted;
    
    /// <summary>
    /// Get a random point in bounds
    /// </summary>
    private Vector3 RandomPointInBounds(Collider collider)
    {
        // X and z take the collider's local position plus a random offset within its bounds size,
        // e.g. bounds width 4 gives an x offset from -2 to 2; y adds the map object's world
        // height, so MapObjectRef must be a MapObject.
        return new Vector3(
            collider.transform.localPosition.x + (Random.value - 0.5f) * collider.bounds.size.x,
            collider.transform.localPosition.y + ((MapObject)MapObjectRef).transform.position.y,
            collider.transform.localPosition.z + (Random.value - 0.5f) * collider.bounds.size.z
        );
    }

    public void SetNextProgressTime()
    {
        nextProgressTime = Random.Range(MinProgress, MaxProgress);
    }

    public void WalkAround()
    {
        if (MapObjectRef == null) return;

        MapObject mapObject = (MapObject)MapObjectRef;

        // The final destination is this offset plus the random point, so sphere and unit-sphere
        // points are relative to the waypoint collider or the map object position.
        Vector3 waypointBoundsOffset = mapObject.WaypointCollider != null ? mapObject.WaypointCollider.transform.position : mapObject.transform.position;

        SphereCollider[] sc = mapObject.WaypointCollider != null ? mapObject.WaypointCollider.GetComponentsInChildren<SphereCollider>() : null;
        BoxCollider[] bc = mapObject.WaypointCollider != null ? mapObject.WaypointCollider.GetComponentsInChildren<BoxCollider>() : null;

        Vector3 randomPointInBounds = new Vector3();

        if (mapObject.WaypointCollider != null && (sc != null || bc != null))
        {
            var colliderList = new System.Collections.Generic.List<Collider>();
            colliderList.AddRange(sc);
            colliderList.AddRange(bc);

            // With no colliders found, randomPointInBounds stays zero and the agent targets the
            // offset itself.
            if (colliderList.Any())
            {
                var randomCollider = colliderList[Random.Range(0, colliderList.Count())];

                if (randomCollider.GetType() == typeof(BoxCollider))
                {
                    randomPointInBounds = RandomPointInBounds(randomCollider);
                }
                if (randomCollider.GetType() == typeof(SphereCollider))
                {
                    // The sphere point is scaled by radius only, not by the collider's center or
                    // transform scale.
                    randomPointInBounds = Random.insideUnitSphere * ((SphereCollider)randomCollider).radius;
                }
            }
        }
        else
        {
            randomPointInBounds = Random.insideUnitSphere;
        }

        NavAgent.SetDestination(waypointBoundsOffset + randomPointInBounds);
        Animator.SetBool("IsWalking", true);
        moveInProgress = true;
    }
    
    public void WalkOnWaypoints()
    {
        // At least two waypoints are needed so a neighbour exists at either end; the method
        // returns without moving when any waypoint is missing or a required connection is absent.
        if (Waypoints.Length < 2 || Waypoints.Any(w => w == null)
            || (ConnectedMapObjectNeeded && !WorldController.Instance.HasConnection(MapObjectRef))) return;

        CurrentWaypoint = Waypoints[WaypointIndex];
        // With three waypoints and index 2 going forward, direction flips to -1 and index becomes
        // 1, so indices run 0,1,2,1,0,1 and so on.
        if (waypointDirection == 1)
        {
            //next
            if(WaypointIndex + 1 < Waypoints.Length)
            {
                //if next exists - go to next
                NextWaypoint = Waypoints[WaypointIndex + 1];
                WaypointIndex = WaypointIndex + 1;
            }
            else
            {
                //if when at the end - go to last
                waypointDirection = -1;
                NextWaypoint = Waypoints[WaypointIndex - 1];
                WaypointIndex = WaypointIndex - 1;
            }
        }
        else
        {
            //prev
            if (WaypointIndex - 1 >= 0)
            {
                //if prev exists - go to prev
                NextWaypoint = Waypoints[WaypointIndex - 1];
                WaypointIndex = WaypointIndex - 1;
            }
            else
            {
                //if at the end - go to first
                waypointDirection = 1;
                NextWaypoint = Waypoints[WaypointIndex + 1];
                WaypointIndex = WaypointIndex + 1;
            }
        }

        // Fires before the check below, so listeners hear of a start even when no destination is
        // set.
        if (_onWaypointStarted != null)
        {
            _onWaypointStarted();
        }

        // Returning here leaves moveInProgress false, so Update tries again after the next wait.
        if (NextWaypoint == null || CurrentWaypoint == NextWaypoint) return;

        NavAgent.SetDestination(NextWaypoint.transform.position);
        
        Animator.SetBool("IsWalking", true);
        moveInProgress = true;
    }

    public void Reset(Vector3 resetPosition)
    {
        // Speed 0 freezes the animation until the next Update rewrites it from Speed and game
        // speed.
        Animator.speed = 0;
        Animator.SetBool("IsWalking", false);
        moveInProgress = false;
        transform.position = resetPosition;
        SetNextProgressTime();
    }

    public virtual void Start()
    {
        Animator = GetComponentInChildren<Animator>();
        if (NavAgent != null)
            navAgentDefaultSpeed = NavAgent.speed;
    }

    public virtual void Update()
    {
        if(NavAgent == null)
        {
            return;
        }

        //recalculate animation and nav speed per game speed multiplier
        Animator.speed = Speed * (int)WorldController.Instance.GameSpeed;
        NavAgent.speed = navAgentDefaultSpeed * (int)WorldController.Instance.GameSpeed;

        //recalculate move progress per game speed multiplier
        moveProgress += Time.deltaTime * (int)WorldController.Instance.GameSpeed;

        //free movement - agent moves randomly in area
        if (FreeMovement && !moveInProgress)
        {
            if(moveProgress > nextProgressTime || moveProgress > MaxProgress)
            {
                WalkAround();
            }
        }

        //waypoint movement
        if (!FreeMovement && !moveInProgress)
        {
            //wait to prevent no movement calculation
            waitForNextMovementProgress += Time.deltaTime * (int)WorldController.Instance.GameSpeed;

            // Waits WaitForNextMovementAtStart before leaving any waypoint index but the last, and
            // WaitForNextMovementAtEnd at the last index.
            if ((WaypointIndex < Waypoints.Length - 1 && waitForNextMovementProgress > WaitForNextMovementAtStart)
                || (WaypointIndex == Waypoints.Length - 1 && waitForNextMovementProgress > WaitForNextMovementAtEnd))
            {
                WalkOnWaypoints();
                waitForNextMovementProgress = 0;
            }
        }

        // Arrival requires a finished, complete path within stopping distance, the walking flag
        // still set, and no path or zero velocity; the IsWalking check stops this from firing
        // every frame after arrival.
        if (!NavAgent.pathPending && NavAgent.path.status == NavMeshPathStatus.PathComplete && NavAgent.remainingDistance <= NavAgent.stoppingDistance && Animator.GetBool("IsWalking") && (!NavAgent.hasPath || NavAgent.velocity.sqrMagnitude == 0f))
        {
            moveInProgress = false;
            moveProgress = 0;
            Animator.SetBool("IsWalking", false);
            if (_onWaypointReached != null)
            {
                _onWaypointReached();
            }

            if (FreeMovement)
            {
                SetNextProgressTime();
            }
        }

        // A path still computing after more than 10 scaled seconds is abandoned and handled like
        // an arrival, so the agent can start a new move.
        if (NavAgent.pathPending && moveProgress > 10 )
        {
            moveInProgress = false;
            moveProgress = 0;
            Animator.SetBool("IsWalking", false);
            if (_onWaypointReached != null)
            {
                _onWaypointReached();
            }
            if (FreeMovement)
            {
                SetNextProgressTime();
            }
        }
    }
}
