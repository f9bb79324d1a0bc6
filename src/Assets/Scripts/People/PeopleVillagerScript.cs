/*
 * Walking villager that, after base startup, picks independent random head, shirt and pants colors
 * from their palettes, then schedules its next progress time.
 */
using UnityEngine;


public class PeopleVillagerScript : WalkAnimationScript, IPeople
{
    public MeshRenderer Head;
    public MeshRenderer Torso;
    public MeshRenderer Feet;

    GameObject IPeople.gameObject => gameObject;

    public override void Start()
    {
        base.Start();

        // The int overload of Random.Range excludes the upper bound, so each index stays inside
        // its array.
        Head.material.color = GameColors.People_Villager_Heads[Random.Range(0, GameColors.People_Villager_Heads.Length)];
        Torso.material.color = GameColors.People_Villager_Shirts[Random.Range(0, GameColors.People_Villager_Shirts.Length)];
        Feet.material.color = GameColors.People_Villager_Pants[Random.Range(0, GameColors.People_Villager_Pants.Length)];
        SetNextProgressTime();
    }
}
