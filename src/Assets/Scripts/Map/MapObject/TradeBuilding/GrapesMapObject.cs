/*
 * Adds a winemaker worker to a trade building. Start creates the worker as an inactive child at
 * the building's position and points it back at this building. Connecting runs the base connection
 * logic first and then shows the worker. Disconnecting moves the worker back to the building and
 * hides it before the base disconnection logic runs.
 */
using System.Collections;
using UnityEngine;

// Grapes map object class.
public class GrapesMapObject : TradeMapObject
{
    // People winemaker script.
    private PeopleWinemakerScript winemakerScript;

    public override IEnumerator OnConnect()
    {
        yield return StartCoroutine(base.OnConnect());
        // Has no null check, so it relies on Start having already created the winemaker.
        winemakerScript.gameObject.SetActive(true);
    }

    public override IEnumerator OnDisconnect()
    {

        // The ?. skips the reset and hide if Start has not yet created the winemaker.
        winemakerScript?.Reset(transform.position);
        winemakerScript?.gameObject.SetActive(false);
        yield return StartCoroutine(base.OnDisconnect());
    }

    public override void Start()
    {
        base.Start();

        // Spawm the winemaker.
        winemakerScript = Instantiate(PrefabController.Instance.People_Winemaker_Prefab, transform.position, Quaternion.identity, transform).GetComponent<PeopleWinemakerScript>();
        winemakerScript.ConnectedMapObjectNeeded = true;
        winemakerScript.MapObjectRef = this;
        winemakerScript.gameObject.SetActive(false);
    }

}
