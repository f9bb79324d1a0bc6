// PrefabController's prefabs: objects that live in no scene, built with the components their callers look up.
using System.Collections.Generic;
using UnityEngine;

public partial class GameHost
{
    public static GameObject Prefab(string name)
    {
        var prefab = Engine.CreatePrefab(name);
        prefab.AddComponent<RectTransform>();
        return prefab;
    }

    private void BuildPrefabs(PrefabController prefabs)
    {
        Engine.BuildingPrefabs = true;
        Placeholders(prefabs);
        BuildTutorialPrefabs(prefabs);
        prefabs.UILevelButtonPrefab = LevelButtonPrefab();
        prefabs.UIBuildingIcon = ToolTipIconPrefab("UIBuildingIcon");
        prefabs.UILevelResourceIcon = ToolTipIconPrefab("UILevelResourceIcon");
        prefabs.UISeasonPrefab = ToolTipIconPrefab("UISeasonPrefab");
        prefabs.UIToolTip = ToolTipPrefab();
        BuildMapPrefabs(prefabs);
        BuildBuildingPrefabs(prefabs);
        BuildGameUiPrefabs(prefabs);
        BuildTransportPrefabs(prefabs);
        BuildPopupPrefabs(prefabs);
        Engine.BuildingPrefabs = false;
    }

    partial void BuildMapPrefabs(PrefabController prefabs);
    partial void BuildBuildingPrefabs(PrefabController prefabs);
    partial void BuildGameUiPrefabs(PrefabController prefabs);
    partial void BuildTransportPrefabs(PrefabController prefabs);
    partial void BuildTutorialPrefabs(PrefabController prefabs);
    partial void BuildPopupPrefabs(PrefabController prefabs);
}
