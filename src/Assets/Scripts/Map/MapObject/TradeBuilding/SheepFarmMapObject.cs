/*
 * Spawns sheep at Start as children at the building's position, and links each sheep's walk
 * animation back to this building.
 */
using UnityEngine;

// Sheep farm map object class.
public class SheepFarmMapObject : TradeMapObject
{
    /// <summary>
    /// Number of sheep Start creates; zero or a negative value creates none.
    /// </summary>
    public int AnimalAmount = 1;

    public override void Start()
    {
        base.Start();

        for (int i = 0; i < AnimalAmount; i++)
        {
            GameObject animal = Instantiate(PrefabController.Instance.Animal_Sheep, transform.position, Quaternion.identity, transform);
            WalkAnimationScript walkAnimation = animal.GetComponent<WalkAnimationScript>();
            walkAnimation.MapObjectRef = this;
        }
    }

}
