/*
 * Grass landscape whose Randomize shows or hides each decorative model on its own, using a
 * separate probability for each category.
 */
using System.Collections.Generic;
using UnityEngine;
public class GrassLandscapeScript : LandscapeMapObject
{
    public List<GameObject> GrassModels;
    public List<GameObject> StemModels;
    public List<GameObject> StoneModels;
    public List<GameObject> TreeModels;

    [RangeAttribute(0, 1)]
    public float GrassVisibility = 0.6f;
    [RangeAttribute(0, 1)]
    public float StemVisibility = 0.15f;
    [RangeAttribute(0, 1)]
    public float StoneVisibility = 0.2f;
    [RangeAttribute(0, 1)]
    public float TreeVisibility = 0.75f;

    /// <summary>
    /// Each model draws a fresh value in [0, 1] and stays active only if that value is below its
    /// category's visibility. For example, GrassVisibility 0.6 keeps about 60% of the grass models,
    /// and a visibility of 0 hides all of them.
    /// </summary>
    public void Randomize()
    {
        foreach (var model in GrassModels)
        {
            float rng = Random.Range(0, 1f);
            model.SetActive(GrassVisibility > rng);
        }

        foreach (var model in StemModels)
        {
            float rng = Random.Range(0, 1f);
            model.SetActive(StemVisibility > rng);
        }

        foreach (var model in StoneModels)
        {
            float rng = Random.Range(0, 1f);
            model.SetActive(StoneVisibility > rng);
        }

        foreach (var model in TreeModels)
        {
            float rng = Random.Range(0, 1f);
            model.SetActive(TreeVisibility > rng);
        }
    }
}
