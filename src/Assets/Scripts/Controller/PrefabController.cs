using System.Collections.Generic;
using UnityEngine;

public class PrefabController : MonoBehaviour
{
    public static PrefabController Instance;

    [Header("Hex tiles")]
    public GameObject HexTilePrefab;
    public GameObject HexTileBeachPrefab;
    public GameObject HexTileCoastsPrefab;
    public GameObject HexTileWaterfallPrefab;

    [Header("Hex tiles - Landscapes")]
    public GameObject HexTile_Copper;
    public GameObject HexTile_Cow;
    public GameObject HexTile_Forest;
    public GameObject HexTile_Gold;
    public GameObject HexTile_Grapes;
    public GameObject HexTile_Iron;
    public GameObject HexTile_Mountain;
    public GameObject HexTile_MountainWithWaterfall;
    public GameObject HexTile_Potatos;
    public GameObject HexTile_Sheep;
    public GameObject HexTile_Stone;
    public GameObject HexTile_Sugar;
    public GameObject HexTile_Sunflowers;
    public GameObject HexTile_Wheat;

    [Header("Hex tiles - Bridges")]
    public GameObject HexTile_Bridge_NW_E;
    public GameObject HexTile_Bridge_NW_SW_E;
    public GameObject HexTile_Bridge_SW_E;
    public GameObject HexTile_Bridge_W_E;
    public GameObject HexTile_Bridge_W_NE;
    public GameObject HexTile_Bridge_W_NE_E;
    public GameObject HexTile_Bridge_W_NE_SE;
    public GameObject HexTile_Bridge_W_NE_SE_E;
    public GameObject HexTile_Bridge_W_NW_E;
    public GameObject HexTile_Bridge_W_NW_SW_E;
    public GameObject HexTile_Bridge_W_SE;
    public GameObject HexTile_Bridge_W_SE_E;
    public GameObject HexTile_Bridge_W_SW_E;

    [Header("Hex tiles - Beach models")]
    public GameObject BeachOneSidedModel;
    public GameObject BeachTwoSidedModel;
    public GameObject BeachThreeSidedModel;

    [Header("Trees")]
    public GameObject Tree1_Stump;
    public GameObject Tree1_Small;
    public GameObject Tree1_Medium;
    public GameObject Tree1_Large;
    public GameObject Tree2_Stump;
    public GameObject Tree2_Small;
    public GameObject Tree2_Medium;
    public GameObject Tree2_Large;

    [Header("Animals")]
    public GameObject Animal_Cow;
    public GameObject Animal_Sheep;

    [Header("People")]
    public GameObject People_Farmer_Prefab;
    public GameObject People_Fisherman_Prefab;
    public GameObject People_PotatoFarmer_Prefab;
    public GameObject People_StoneMiner_Prefab;
    public GameObject People_SugarCaneFarmer_Prefab;
    public GameObject People_Villager_Prefab;
    public GameObject People_Winemaker_Prefab;
    public GameObject People_Woodcutter_Prefab;

    [Header("Map objects - Cities")]
    public GameObject City_Level1_Prefab;
    public GameObject City_Level2_Science_Prefab;
    public GameObject City_Level2_Workers_Prefab;
    public GameObject City_Level3_Science_Prefab;
    public GameObject City_Level3_Workers_Prefab;

    [Header("Map objects - Trade buildings")]
    public GameObject WoodPrefab;
    public GameObject StoneMinePrefab;
    public GameObject CopperMinePrefab;
    public GameObject IronMinePrefab;
    public GameObject GoldMinePrefab;
    public GameObject WheatPrefab;
    public GameObject PotatoFieldPrefab;
    public GameObject GrapePrefab;
    public GameObject SugarcanePrefab;
    public GameObject CowFarmPrefab;
    public GameObject SheepFarmPrefab;
    public GameObject FishermanHutPrefab;

    [Header("Map objects - Industry")]
    public GameObject Industry_Level1_Prefab;
    public GameObject Industry_Level2_Prefab;
    public GameObject Industry_Level3_Prefab;

    [Header("Map objects - Storage and port")]
    public GameObject StoragePrefab;
    public GameObject PortPrefab;

    [Header("City flag materials")]
    public Material City_Level3_Science_Commerce_FlagMaterial;
    public Material City_Level3_Science_Storage_FlagMaterial;
    public Material City_Level3_Workers_Industry_FlagMaterial;
    public Material City_Level3_Workers_Trade_FlagMaterial;

    [Header("Connections and resources")]
    public GameObject VisibleConnectionPrefab;
    public GameObject ResourcePrefab;

    [Header("Particle systems")]
    public ParticleSystem PlaceBuildingParticleSystem;
    public ParticleSystem RemoveBuildingParticleSystem;

    [Header("UI prefabs")]
    public GameObject NewBuildingItemEffect;
    public GameObject UIBuildingIcon;
    public GameObject UICityMapObjectConnectedSprite;
    public GameObject UICityMapObjectRequestedResourcesPopup;
    public GameObject UICityUpgradeCard;
    public GameObject UICityUpgradeCardItem;
    public GameObject UICityUpgradeIcon;
    public GameObject UICityUpgradeItem;
    public GameObject UIConnectedResourcesPrefab;
    public GameObject UIFadingLabelPrefab;
    public GameObject UIIndustryUpgradeIcon;
    public GameObject UILevelButtonPrefab;
    public GameObject UILevelResourceIcon;
    public GameObject UIMapObjectConnectionItem;
    public GameObject UINotificationItem;
    public GameObject UIRequestedResourcePrefab;
    public GameObject UIResourceCombinationItem;
    public GameObject UIResourceDragItem;
    public GameObject UIResourcePin;
    public GameObject UIResourceSprite;
    public GameObject UIResourceWithIndicator;
    public GameObject UISeasonPrefab;
    public GameObject UISeasonToolTipItem;
    public GameObject UIStockResource;
    public GameObject UIToolTip;
    public GameObject UITutorialPageItem;

    [Header("UI - Build button sprites")]
    public Sprite CitySprite;
    public Sprite City_Disabled_Sprite;
    public Sprite ConnectionSprite;
    public Sprite TradeSprite;
    public Sprite Trade_Disabled_Sprite;
    public Sprite IndustrySprite;
    public Sprite Industry_Disabled_Sprite;
    public Sprite StorageSprite;
    public Sprite Storage_Disabled_Sprite;
    public Sprite PortSprite;
    public Sprite Port_Disabled_Sprite;
    public Sprite LandmarkSprite;
    public Sprite Landmark_Disabled_Sprite;

    [Header("UI - Season sprites")]
    public Sprite Spring;
    public Sprite SpringDisabled;
    public Sprite Summer;
    public Sprite SummerDisabled;
    public Sprite Autumn;
    public Sprite AutumnDisabled;
    public Sprite Winter;
    public Sprite WinterDisabled;

    [Header("UI - Resource icons")]
    public Sprite AlcoholIconPrefab;
    public Sprite BoozeIconPrefab;
    public Sprite BreadIconPrefab;
    public Sprite ClothesIconPrefab;
    public Sprite CookingIconPrefab;
    public Sprite CopperIconPrefab;
    public Sprite CowIconPrefab;
    public Sprite FishIconPrefab;
    public Sprite FlourIconPrefab;
    public Sprite FurnitureIconPrefab;
    public Sprite GoldBarIconPrefab;
    public Sprite GoldOreIconPrefab;
    public Sprite GrapejuiceIconPrefab;
    public Sprite GrapesIconPrefab;
    public Sprite IronOreIconPrefab;
    public Sprite JewelryIconPrefab;
    public Sprite LeatherIconPrefab;
    public Sprite MilkIconPrefab;
    public Sprite PlanksIconPrefab;
    public Sprite PotatosIconPrefab;
    public Sprite SheepIconPrefab;
    public Sprite SteelIconPrefab;
    public Sprite StoneIconPrefab;
    public Sprite SugarIconPrefab;
    public Sprite TinIconPrefab;
    public Sprite ToolsIconPrefab;
    public Sprite WheatIconPrefab;
    public Sprite WineIconPrefab;
    public Sprite WoodIconPrefab;
    public Sprite WoolIconPrefab;

    [Header("UI - Language flags")]
    public Sprite UILanguage_Arabic;
    public Sprite UILanguage_Chinese;
    public Sprite UILanguage_English;
    public Sprite UILanguage_French;
    public Sprite UILanguage_German;
    public Sprite UILanguage_Italian;
    public Sprite UILanguage_Japanese;
    public Sprite UILanguage_Polish;
    public Sprite UILanguage_Portugues;
    public Sprite UILanguage_Russian;
    public Sprite UILanguage_Spanish;

    [Header("UI - City upgrade icons")]
    public Sprite UICityUpgrade_CommerceCity;
    public Sprite UICityUpgrade_Growth;
    public Sprite UICityUpgrade_IndustryCity;
    public Sprite UICityUpgrade_Knowledge;
    public Sprite UICityUpgrade_ProductionSpeed;
    public Sprite UICityUpgrade_ResourceRequest;
    public Sprite UICityUpgrade_ScienceCity;
    public Sprite UICityUpgrade_StorageCity;
    public Sprite UICityUpgrade_TradeCity;
    public Sprite UICityUpgrade_TransportSpeed;
    public Sprite UICityUpgrade_WorkerCity;

    [Header("UI - Notification icons")]
    public Sprite NotificationIcon_Information;
    public Sprite NotificationIcon_Advice;
    public Sprite NotificationIcon_Warning;
    public Sprite NotificationIcon_Tutorial;

    [Header("UI - General sprites")]
    public Sprite TutorialItem_Locked;
    public Sprite TutorialItem_Unlocked;
    public Sprite UICheck;
    public Sprite UICross;
    public Sprite UILandmark_AdviceIcon;
    public Sprite UILandmark_SuccessIcon;
    public Sprite UILandmark_WarningIcon;
    public Sprite UISlotDefault;
    public Sprite UISlotDisabled;

    [Header("Animations")]
    public LeanTweenType BounceIn;
    public RuntimeAnimatorController MovingDownAnimator;

    [Header("Tutorials")]
    public List<TutorialItem> TutorialItems = new List<TutorialItem>();

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }
}
