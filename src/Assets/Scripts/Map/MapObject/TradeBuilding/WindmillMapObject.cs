/*
 * Adds a farmer to a trade building the same way as the other single-worker buildings, and
 * animates the windmill. Each frame the building counts as producing if it is connected and the
 * current season is one of its resource's seasons. While producing, the rotation speed rises
 * toward 1 by one unit per game-second; otherwise it falls toward 0 at the same rate. The windmill
 * sound plays only while producing.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

// Windmill map object class.
public class WindmillMapObject : TradeMapObject
{
    // Farmer script.
    private PeopleScript farmerScript;

    // Windmill roation direction; 1 = speed up, -1 = slow down.
    private int windmillRotationDirection;

    // Windmill rotation speed.
    private float windmillRotationSpeed;

    // Windmill sound.
    private AudioSource WindmillSound;

    // Windmill animator.
    public Animator WindmillRotationAnimation;

    public override IEnumerator OnConnect()
    {
        yield return StartCoroutine(base.OnConnect());
        farmerScript.gameObject.SetActive(true);
    }


    public override IEnumerator OnDisconnect()
    {
        // The ?. calls skip the reset and hide if Start has not yet created the farmer.
        farmerScript?.Reset(transform.position);
        farmerScript?.gameObject.SetActive(false);
        yield return StartCoroutine(base.OnDisconnect());
    }

    public override void Start()
    {
        base.Start();
        WindmillSound = GetComponent<AudioSource>();

        // Spawn the farmer.
        farmerScript = Instantiate(PrefabController.Instance.People_Farmer_Prefab, transform.position, Quaternion.identity, transform).GetComponent<PeopleScript>();
        farmerScript.ConnectedMapObjectNeeded = true;
        farmerScript.MapObjectRef = this;
        farmerScript.gameObject.SetActive(false);
    }

    public override void Update()
    {
        base.Update();

        // Checks only the connection and the season, not the pause or stock state used by the base
        // production check.
        bool isProducing = IsConnected && Helper.GetResourceSeasons(ResourceType).Any(s => s == WorldController.Instance.CurrentSeason);
        windmillRotationDirection = isProducing ? 1 : -1;
        // Clamped to 0–1; e.g. 0.5 plus a 0.02 s frame at integer speed 1 gives 0.52, so going
        // from stopped to full speed takes one game-second.
        windmillRotationSpeed = Mathf.Min(1f, Mathf.Max(windmillRotationSpeed + Time.deltaTime * (int)WorldController.Instance.GameSpeed * windmillRotationDirection, 0f));
        // Scaling by game speed makes the animator freeze at integer speed 0 and spin faster at
        // higher speeds.
        WindmillRotationAnimation.speed = windmillRotationSpeed * (int)WorldController.Instance.GameSpeed;

        if (isProducing && !WindmillSound.isPlaying)
            WindmillSound.Play();
        if (!isProducing && WindmillSound.isPlaying)
            WindmillSound.Stop();
    }

}
