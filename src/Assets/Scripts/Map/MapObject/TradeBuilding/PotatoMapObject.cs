/*
 * Adds a potato farmer worker to a trade building. Start creates the farmer as an inactive child
 * at the building's position and points it at this building. Connecting runs the base logic, then
 * shows the farmer and enables the building's AudioSource. Disconnecting resets the farmer to the
 * building, hides it and mutes the audio before running the base logic.
 */
using System.Collections;
using UnityEngine;

// Potato map object class.
public class PotatoMapObject : TradeMapObject
{
    private PeopleScript farmerScript;

    public override IEnumerator OnConnect()
    {
        yield return StartCoroutine(base.OnConnect());
        // Has no null check, so it relies on Start having already created the farmer.
        farmerScript.gameObject.SetActive(true);
        GetComponent<AudioSource>().enabled = true;
    }

    public override IEnumerator OnDisconnect()
    {
        // The ?. calls skip the reset and hide if Start has not yet created the farmer.
        farmerScript?.Reset(transform.position);
        farmerScript?.gameObject.SetActive(false);
        GetComponent<AudioSource>().enabled = false;
        yield return StartCoroutine(base.OnDisconnect());

    }

    public override void Start()
    {
        base.Start();

        // Spawm the farmer.
        farmerScript = Instantiate(PrefabController.Instance.People_PotatoFarmer_Prefab, transform.position, Quaternion.identity, transform).GetComponent<PeopleScript>();
        farmerScript.ConnectedMapObjectNeeded = true;
        farmerScript.MapObjectRef = this;
        farmerScript.gameObject.SetActive(false);
    }

}
