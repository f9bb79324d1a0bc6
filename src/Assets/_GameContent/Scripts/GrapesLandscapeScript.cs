/*
 * Grape landscape that plays its sprinkler particles and AudioSource when the base class switches
 * to object index 2, and stops both for any other index.
 */
using UnityEngine;

public class GrapesLandscapeScript : LandscapeMapObject
{
    public ParticleSystem WaterSprinklerGameObject;
    AudioSource WaterSprinklerSound;

    public override void Start()
    {
        base.Start();
        WaterSprinklerSound = GetComponent<AudioSource>();
    }

    public override void OnIndexChanged()
    {
        base.OnIndexChanged();
        if (ActiveObjectIndex == 2)
        {
            WaterSprinklerGameObject.Play();
            WaterSprinklerSound.Play();
        }
        else
        {
            WaterSprinklerGameObject.Stop();
            WaterSprinklerSound.Stop();
        }
        
    }
}
