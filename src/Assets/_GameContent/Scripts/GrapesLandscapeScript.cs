using UnityEngine;

public class GrapesLandscapeScript : LandscapeMapObject
{
    public ParticleSystem WaterSprinklerGameObject;
    AudioSource WaterSprinkler;

    public override void Start()
    {
        base.Start();
        WaterSprinkler = GetComponent<AudioSource>();
    }

    public override void OnIndexChanged()
    {
        base.OnIndexChanged();
        if (ActiveObjectIndex == 2)
        {
            WaterSprinklerGameObject.Play();
            WaterSprinkler.Play();
        }
        else
        {
            WaterSprinklerGameObject.Stop();
            WaterSprinkler.Stop();
        }
        
    }
}
