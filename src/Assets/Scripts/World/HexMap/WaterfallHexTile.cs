/*
 * Tints the tile's second material with season colors: a base color plus slightly lighter and
 * darker grass shades. Blends run from the current season color to the next one, and ResetSeason
 * starts the next blend from the last color shown. SetTileColor is not overridden, so hover colors
 * leave this material unchanged.
 */
using UnityEngine;

public class WaterfallHexTile : HexTile
{
    private Material HexTileMaterial;

    [Header("Grass - Colors")]
    [ReadOnly] public Color32 StartGrassColor;
    [ReadOnly] public Color32 EndGrassColor;

    public override void AssignTileMaterialsByMeshRenderer()
    {
        // Takes slot 1 of the renderer's own material instances, so the mesh needs at least two
        // materials.
        HexTileMaterial = HexTileMeshRenderer.materials[1];
    }

    public override void InitTileMaterial()
    {
        var startColor = WorldController.Instance.GetSeasonColor(TileType, WorldController.Instance.CurrentSeason);
        var endColor = WorldController.Instance.GetSeasonColor(TileType, WorldController.Instance.GetNextSeason());

        DefaultColor = startColor;

        // Multiplying a Color by the disabled factor scales all four channels, alpha included; the
        // two extra shades are 10 percent toward white and toward black.
        StartGrassColor = (Color)startColor * GetDisabledColor();
        EndGrassColor = (Color)endColor * GetDisabledColor();
        var secondGrassColor = Color32.Lerp(StartGrassColor, Color.white, .1f);
        var thirdGrassColor = Color32.Lerp(StartGrassColor, Color.black, .1f);

        HexTileMaterial.SetColor("_BaseColor", StartGrassColor);
        HexTileMaterial.SetColor("_FirstGrassColor", StartGrassColor);
        HexTileMaterial.SetColor("_SecondGrassColor", secondGrassColor);
        HexTileMaterial.SetColor("_ThirdGrassColor", thirdGrassColor);
    }

    public override void ResetSeason()
    {
        var endColor = WorldController.Instance.GetSeasonColor(TileType, WorldController.Instance.CurrentSeason);
        // The next blend starts from the color last shown, not from the old start color.
        StartGrassColor = DefaultColor;
        EndGrassColor = endColor;
    }

    public override void UpdateTileMaterial(float value)
    {
        // While the tile is selected, the material stays at its last blend.
        if (IsSelected)
        {
            return;
        }

        // At value 0.5, a start of (100,200,100) and an end of (200,100,0) blend to (150,150,50)
        // before the disabled factor is applied.
        DefaultColor = (Color.Lerp(StartGrassColor,
                            EndGrassColor,
                            value)) *
                       GetDisabledColor();

        var secondGrassColor = Color32.Lerp(DefaultColor, Color.white, .1f);
        var thirdGrassColor = Color32.Lerp(DefaultColor, Color.black, .1f);

        HexTileMaterial.SetColor("_BaseColor", DefaultColor);
        HexTileMaterial.SetColor("_FirstGrassColor", DefaultColor);
        HexTileMaterial.SetColor("_SecondGrassColor", secondGrassColor);
        HexTileMaterial.SetColor("_ThirdGrassColor", thirdGrassColor);
    }
}
