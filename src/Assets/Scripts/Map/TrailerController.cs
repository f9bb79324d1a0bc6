/*
 * Helper methods that each take a single argument, for effects that are fired on demand.
 * PlayPlaceBuildingEffect spawns the placement particle prefab on a target and starts it. Each
 * road method paints one fixed material slot of a road mesh in the road color, from index 2 for
 * the SE segment up to 14 for the centre. StartParticleSystem plays a given particle system.
 */
using UnityEngine;

// Trailer controller class.
public class TrailerController : MonoBehaviour
{
    public void PlayPlaceBuildingEffect(GameObject gameObject)
    {
        // Instantiate returns the ParticleSystem component, so Play starts it at once; parenting
        // keeps the effect attached to the target.
        Instantiate(PrefabController.Instance.PlaceBuildingParticleSystem, gameObject.transform.position, Quaternion.identity, gameObject.transform).Play();
    }

    // Animation methodes for road building.
    public void BuildSERoad(MeshRenderer mr)
    {
        // Renderer.materials gives this renderer its own material instances, so only this mesh
        // changes color; the mesh must have at least 15 material slots for every road method here
        // to work.
        mr.materials[2].color = GameColors.RoadColor;
    }

    public void BuildSWRoad(MeshRenderer mr)
    {
        mr.materials[3].color = GameColors.RoadColor;
    }

    public void BuildWRoad(MeshRenderer mr)
    {
        mr.materials[4].color = GameColors.RoadColor;
    }

    public void BuildNWRoad(MeshRenderer mr)
    {
        mr.materials[5].color = GameColors.RoadColor;
    }

    public void BuildNERoad(MeshRenderer mr)
    {
        mr.materials[6].color = GameColors.RoadColor;
    }

    public void BuildERoad(MeshRenderer mr)
    {
        mr.materials[7].color = GameColors.RoadColor;
    }

    public void BuildSE_ERoad(MeshRenderer mr)
    {
        mr.materials[8].color = GameColors.RoadColor;
    }

    public void BuildSW_SERoad(MeshRenderer mr)
    {
        mr.materials[9].color = GameColors.RoadColor;
    }

    public void BuildW_SWRoad(MeshRenderer mr)
    {
        mr.materials[10].color = GameColors.RoadColor;
    }

    public void BuildW_NWRoad(MeshRenderer mr)
    {
        mr.materials[11].color = GameColors.RoadColor;
    }

    public void BuildNW_NERoad(MeshRenderer mr)
    {
        mr.materials[12].color = GameColors.RoadColor;
    }

    public void BuildNE_ERoad(MeshRenderer mr)
    {
        mr.materials[13].color = GameColors.RoadColor;
    }

    public void BuildCenterRoad(MeshRenderer mr)
    {
        mr.materials[14].color = GameColors.RoadColor;
    }

    public void StartParticleSystem(ParticleSystem particleSystem)
    {
        particleSystem.Play();
    }
}
