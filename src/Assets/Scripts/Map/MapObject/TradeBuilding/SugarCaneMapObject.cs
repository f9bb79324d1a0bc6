/*
 * Adds a sugar cane farmer to a trade building. Start creates the farmer as an inactive child at
 * the building's position and points it at this building. Connecting runs the base logic, then
 * shows the farmer. Disconnecting resets the farmer to the building and hides it before running
 * the base logic.
 */
using System.Collections;
using UnityEngine;

// Sugar cane map object class.
public class SugarCaneMapObject : TradeMapObject
{
    // Farmer script.
    private PeopleScript farmerScript;

    public override IEnumerator OnConnect()
    {
        yield return StartCoroutine(base.OnConnect());
        // Has no null check, so it relies on Start having already created the farmer.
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

        // Spawn the farmer.
        farmerScript = Instantiate(PrefabController.Instance.People_SugarCaneFarmer_Prefab, transform.position, Quaternion.identity, transform).GetComponent<PeopleScript>();
        farmerScript.ConnectedMapObjectNeeded = true;
        farmerScript.MapObjectRef = this;
        farmerScript.gameObject.SetActive(false);
    }

}
