/*
 * Walking woodcutter figure whose head gets a random villager head color at start, before its
 * first progress time is scheduled.
 */
using UnityEngine;


public class PeopleWoodcutterScript : WalkAnimationScript, IPeople
{
    public MeshRenderer Head;

    GameObject IPeople.gameObject => gameObject;

    public override void Start()
    {
        base.Start();
        Head.material.color = GameColors.People_Villager_Heads[Random.Range(0, GameColors.People_Villager_Heads.Length)];
        SetNextProgressTime();
    }
}
