/*
 * Builds and colours a hex tile that mixes grass and beach, with one or more water sides. Init
 * instantiates a beach prefab under Model, picked by how many neighbours are water, and adopts its
 * MeshRenderer. It then takes the grass and beach materials from that renderer, seeds both with
 * the current and next season colours, and rotates the model toward the water. UpdateTileMaterial
 * later blends each Start/End colour pair by a fraction. ResetSeason starts a new blend from the
 * colour currently shown. InitTileMaterial and UpdateTileMaterial need
 * AssignTileMaterialsByMeshRenderer to have set both material fields first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class BeachHexTile : HexTile {
	/// <summary>
	/// Grass material and beach material, both taken from HexTileMeshRenderer in
	/// AssignTileMaterialsByMeshRenderer and null until then.
	/// </summary>
	private Material HexTileMaterial;
	private Material BeachMaterial;
	/// <summary>
	/// Parent transform for the instantiated beach prefab; AssignTileMaterialsByMeshRenderer finds
	/// the BeachHexTileModel under it.
	/// </summary>
	public GameObject Model;

	[Header("Beach - Colors")]
	public Color32 StartGrassColor;
	public Color32 EndGrassColor;
	public Color32 DefaultBeachColor;
	public Color32 StartBeachColor;
	public Color32 EndBeachColor;

	/// <summary>
	/// Chooses the prefab by water-neighbour count alone: 1 gives one-sided, any even count (0, 2,
	/// 4 or 6) gives two-sided, and 3 or 5 gives three-sided.
	/// </summary>
	private GameObject GetBeachModelByNeighbours() {
		List<HexTileDirection> beachDirectionTiles = GetBeachDirectionTiles();
		List<HexTileDirection> waterDirectionTiles = GetWaterDirectionTiles();

		if (waterDirectionTiles.Count == 1)
			return PrefabController.Instance.BeachOneSidedModel;
		if (waterDirectionTiles.Count % 2 == 0)
			return PrefabController.Instance.BeachTwoSidedModel;

		return PrefabController.Instance.BeachThreeSidedModel;
	}

	/// <summary>
	/// Rotates the model from the identity rotation it was created with; counts 0, 4 and 6 match no
	/// branch and keep that rotation. The checks within a block are independent ifs, but for
	/// consecutive sides at most one of them matches.
	/// </summary>
	private void AlignBeachTile(BeachHexTileModel beachModel) {
		List<HexTileDirection> waterDirs = GetWaterDirectionTiles();
		List<HexTileDirection> beachDirs = GetBeachDirectionTiles();

		// With one water side, the model turns to face it, but only if at most two neighbours are
		// beach.
		if (waterDirs.Count == 1 && beachDirs.Count <= 2) {
			HexTileDirection htd = waterDirs.First();
			beachModel.transform.rotation = GetRotationForHexTileDirection(htd);
		}

		// Two adjacent water sides rotate to the first of the pair going clockwise, e.g. NE+E
		// gives NE and W+NW gives W. A non-adjacent pair, such as NE+SW, matches nothing.
		if (waterDirs.Count == 2) {
			if (waterDirs.Any(htd => htd == HexTileDirection.NE))
				if (waterDirs.Any(htd => htd == HexTileDirection.E))
					beachModel.transform.rotation =
						GetRotationForHexTileDirection(HexTileDirection.NE);

			if (waterDirs.Any(htd => htd == HexTileDirection.E))
				if (waterDirs.Any(htd => htd == HexTileDirection.SE))
					beachModel.transform.rotation = GetRotationForHexTileDirection(HexTileDirection.E);

			if (waterDirs.Any(htd => htd == HexTileDirection.SW))
				if (waterDirs.Any(htd => htd == HexTileDirection.SE))
					beachModel.transform.rotation =
						GetRotationForHexTileDirection(HexTileDirection.SE);

			if (waterDirs.Any(htd => htd == HexTileDirection.SW))
				if (waterDirs.Any(htd => htd == HexTileDirection.W))
					beachModel.transform.rotation =
						GetRotationForHexTileDirection(HexTileDirection.SW);

			if (waterDirs.Any(htd => htd == HexTileDirection.W))
				if (waterDirs.Any(htd => htd == HexTileDirection.NW))
					beachModel.transform.rotation = GetRotationForHexTileDirection(HexTileDirection.W);

			if (waterDirs.Any(htd => htd == HexTileDirection.NW))
				if (waterDirs.Any(htd => htd == HexTileDirection.NE))
					beachModel.transform.rotation =
						GetRotationForHexTileDirection(HexTileDirection.NW);
		}

		// Three consecutive water sides rotate to the middle one, e.g. NE, E, SE gives E.
		if (waterDirs.Count == 3) {
			if (waterDirs.Any(htd => htd == HexTileDirection.NE))
				if (waterDirs.Any(htd => htd == HexTileDirection.E))
					if (waterDirs.Any(htd => htd == HexTileDirection.SE))
						beachModel.transform.rotation =
							GetRotationForHexTileDirection(HexTileDirection.E);

			if (waterDirs.Any(htd => htd == HexTileDirection.E))
				if (waterDirs.Any(htd => htd == HexTileDirection.SE))
					if (waterDirs.Any(htd => htd == HexTileDirection.SW))
						beachModel.transform.rotation =
							GetRotationForHexTileDirection(HexTileDirection.SE);

			if (waterDirs.Any(htd => htd == HexTileDirection.SE))
				if (waterDirs.Any(htd => htd == HexTileDirection.SW))
					if (waterDirs.Any(htd => htd == HexTileDirection.W))
						beachModel.transform.rotation =
							GetRotationForHexTileDirection(HexTileDirection.SW);

			if (waterDirs.Any(htd => htd == HexTileDirection.SW))
				if (waterDirs.Any(htd => htd == HexTileDirection.W))
					if (waterDirs.Any(htd => htd == HexTileDirection.NW))
						beachModel.transform.rotation =
							GetRotationForHexTileDirection(HexTileDirection.W);

			if (waterDirs.Any(htd => htd == HexTileDirection.W))
				if (waterDirs.Any(htd => htd == HexTileDirection.NW))
					if (waterDirs.Any(htd => htd == HexTileDirection.NE))
						beachModel.transform.rotation =
							GetRotationForHexTileDirection(HexTileDirection.NW);

			if (waterDirs.Any(htd => htd == HexTileDirection.NW))
				if (waterDirs.Any(htd => htd == HexTileDirection.NE))
					if (waterDirs.Any(htd => htd == HexTileDirection.E))
						beachModel.transform.rotation =
							GetRotationForHexTileDirection(HexTileDirection.NE);
		}

		// Five water sides rotate to the side opposite the one non-water neighbour. For example,
		// with NW missing the result is SE, which is also the middle of the five.
		if (waterDirs.Count == 5) {
			if (waterDirs.Any(htd => htd == HexTileDirection.NE))
				if (waterDirs.Any(htd => htd == HexTileDirection.E))
					if (waterDirs.Any(htd => htd == HexTileDirection.SE))
						if (waterDirs.Any(htd => htd == HexTileDirection.SW))
							if (waterDirs.Any(htd => htd == HexTileDirection.W))
								beachModel.transform.rotation =
									GetRotationForHexTileDirection(HexTileDirection.SE);

			if (waterDirs.Any(htd => htd == HexTileDirection.E))
				if (waterDirs.Any(htd => htd == HexTileDirection.SE))
					if (waterDirs.Any(htd => htd == HexTileDirection.SW))
						if (waterDirs.Any(htd => htd == HexTileDirection.W))
							if (waterDirs.Any(htd => htd == HexTileDirection.NW))
								beachModel.transform.rotation =
									GetRotationForHexTileDirection(HexTileDirection.SW);

			if (waterDirs.Any(htd => htd == HexTileDirection.SE))
				if (waterDirs.Any(htd => htd == HexTileDirection.SW))
					if (waterDirs.Any(htd => htd == HexTileDirection.W))
						if (waterDirs.Any(htd => htd == HexTileDirection.NW))
							if (waterDirs.Any(htd => htd == HexTileDirection.NE))
								beachModel.transform.rotation =
									GetRotationForHexTileDirection(HexTileDirection.W);

			if (waterDirs.Any(htd => htd == HexTileDirection.SW))
				if (waterDirs.Any(htd => htd == HexTileDirection.W))
					if (waterDirs.Any(htd => htd == HexTileDirection.NW))
						if (waterDirs.Any(htd => htd == HexTileDirection.NE))
							if (waterDirs.Any(htd => htd == HexTileDirection.E))
								beachModel.transform.rotation =
									GetRotationForHexTileDirection(HexTileDirection.NW);

			if (waterDirs.Any(htd => htd == HexTileDirection.W))
				if (waterDirs.Any(htd => htd == HexTileDirection.NW))
					if (waterDirs.Any(htd => htd == HexTileDirection.NE))
						if (waterDirs.Any(htd => htd == HexTileDirection.E))
							if (waterDirs.Any(htd => htd == HexTileDirection.SE))
								beachModel.transform.rotation =
									GetRotationForHexTileDirection(HexTileDirection.NE);

			if (waterDirs.Any(htd => htd == HexTileDirection.NW))
				if (waterDirs.Any(htd => htd == HexTileDirection.NE))
					if (waterDirs.Any(htd => htd == HexTileDirection.E))
						if (waterDirs.Any(htd => htd == HexTileDirection.SE))
							if (waterDirs.Any(htd => htd == HexTileDirection.SW))
								beachModel.transform.rotation =
									GetRotationForHexTileDirection(HexTileDirection.E);
		}
	}

	/// <summary>
	/// Slot 2 is always the grass material. Beach models of type One or Two keep the beach in slot
	/// 1, and every other type keeps it in slot 0.
	/// </summary>
	public override void AssignTileMaterialsByMeshRenderer() {
		BeachHexTileModel beachModel = Model.GetComponentInChildren<BeachHexTileModel>();
		HexTileMaterial = HexTileMeshRenderer.materials[2];

		if (beachModel.BeachSideType == BeachSideType.One ||
		    beachModel.BeachSideType == BeachSideType.Two) {
			BeachMaterial = HexTileMeshRenderer.materials[1];
		} else {
			BeachMaterial = HexTileMeshRenderer.materials[0];
		}
	}

	/// <summary>
	/// Grass colours come from the Grass season colours, while beach colours come from this tile's
	/// own TileType. Each pair starts at the current season and ends at the next one.
	/// </summary>
	public override void InitTileMaterial() {
		Color32 c = WorldController.Instance.GetSeasonColor(TileType.Grass,
			WorldController.Instance.CurrentSeason);

		Color32 nextC = WorldController.Instance.GetSeasonColor(TileType.Grass,
			WorldController.Instance.GetNextSeason());

		DefaultColor = c;
		StartGrassColor = c;
		EndGrassColor = nextC;

		HexTileMaterial.SetColor("_BaseColor", StartGrassColor);
		HexTileMaterial.SetColor("_FirstGrassColor", StartGrassColor);
		// The second and third grass channels are lighter and darker variants of the base grass
		// colour.
		HexTileMaterial.SetColor("_SecondGrassColor", GrassHexTile.LighterGrassColor(StartGrassColor));
		HexTileMaterial.SetColor("_ThirdGrassColor", GrassHexTile.DarkerGrassColor(StartGrassColor));

		Color32 beachC = WorldController.Instance.GetSeasonColor(TileType,
			WorldController.Instance.CurrentSeason);

		Color32 nextBeachC = WorldController.Instance.GetSeasonColor(TileType,
			WorldController.Instance.GetNextSeason());

		DefaultBeachColor = beachC;
		StartBeachColor = beachC;
		EndBeachColor = nextBeachC;

		BeachMaterial.SetColor("_BaseColor", StartBeachColor);
	}

	/// <summary>
	/// Color.Lerp clamps value to 0..1, so 0 gives the Start colours and 0.5 the midpoint. A
	/// selected tile is skipped entirely, and DefaultColor is not advanced for it either.
	/// </summary>
	public override void UpdateTileMaterial(float value) {
		if (IsSelected) return;

		DefaultColor = Color.Lerp(StartGrassColor, EndGrassColor, value);
		DefaultBeachColor = Color.Lerp(StartBeachColor, EndBeachColor, value);

		HexTileMaterial.SetColor("_BaseColor", DefaultColor);
		HexTileMaterial.SetColor("_FirstGrassColor", DefaultColor);
		HexTileMaterial.SetColor("_SecondGrassColor", GrassHexTile.LighterGrassColor(DefaultColor));
		HexTileMaterial.SetColor("_ThirdGrassColor", GrassHexTile.DarkerGrassColor(DefaultColor));

		BeachMaterial.SetColor("_BaseColor", DefaultBeachColor);
	}

	/// <summary>
	/// Starts the next blend from the colours last applied, aiming at the current season's colours.
	/// </summary>
	public override void ResetSeason() {
		Color32 c = WorldController.Instance.GetSeasonColor(TileType.Grass,
			WorldController.Instance.CurrentSeason);
		StartGrassColor = DefaultColor;
		EndGrassColor = c;

		Color32 beachC = WorldController.Instance.GetSeasonColor(TileType,
			WorldController.Instance.CurrentSeason);
		StartBeachColor = DefaultBeachColor;
		// In winter, the beach target is the grass winter colour rather than the beach's own
		// season colour.
		EndBeachColor = WorldController.Instance.CurrentSeason == Season.Winter ? c : beachC;
	}

	/// <summary>
	/// The order matters here. The renderer must be set before materials are read from it, and the
	/// materials must be assigned before InitTileMaterial colours them.
	/// </summary>
	public override void Init() {
		base.Init();

		BeachHexTileModel beachModel = Instantiate(GetBeachModelByNeighbours(), this.transform.position,
			Quaternion.identity, Model.transform).GetComponent<BeachHexTileModel>();

		HexTileMeshRenderer = beachModel.Mesh;

		AssignTileMaterialsByMeshRenderer();
		InitTileMaterial();
		AlignBeachTile(beachModel);
	}

	public override void Start() {
		base.Start();

		// Set after base.Start, so this false replaces any value the base call assigns.
		IsSelectable = false;
	}
}
