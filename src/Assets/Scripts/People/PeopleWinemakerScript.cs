/*
 * Villager that shows its grapes object only while its linked GrapesMapObject is more than 75%
 * through producing.
 */
using UnityEngine;


public class PeopleWinemakerScript : PeopleScript
{
    public GameObject Grapes;

    public override void Update()
    {
        base.Update();

        if (MapObjectRef == null || !(MapObjectRef is GrapesMapObject)) return;
        Grapes.SetActive(((GrapesMapObject)MapObjectRef).GetProducingProgress() > 0.75f);
    }
}
