/*
 * Spawns AnimalAmount cow animals at the farm's position when it starts, each parented to the
 * farm, with its walk script pointing back to this building.
 */
using UnityEngine;
using static UnityEngine.GraphicsBuffer;
using static UnityEngine.UI.GridLayoutGroup;

public class CowFarmMapObject : TradeMapObject
{
    public int AnimalAmount = 1;

    public override void Start()
    {
        base.Start();

        for (int i = 0; i < AnimalAmount; i++)
        {
            var animal = Instantiate(PrefabController.Instance.Animal_Cow, transform.position, Quaternion.identity, transform).GetComponent<WalkAnimationScript>();
            animal.MapObjectRef = this;
        }
    }
}
