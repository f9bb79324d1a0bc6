/*
 * Holds the game's tuning values as public static fields of one static class. They cover
 * translation placeholder strings, weather particle counts and timings, and season lengths. They
 * also cover stock and connection limits, city population caps, upgrade factors, industry output,
 * tree growth thresholds, wait times, per-resource numbers with the seasons tied to each resource,
 * and villager animation timings. No member here has logic: the class only declares and
 * initializes values that other code reads by name. None of the fields is const or readonly, so
 * any code can reassign one at runtime and every later reader in the process sees the new value.
 * The using directive is needed only for the List<Season> fields.
 */
using System.Collections.Generic;

public static class GameplayConfig {
    /// <summary>
    /// These three placeholder strings are static fields, not const, so they are not copied into
    /// calling code at compile time. A comparison against them always uses whatever value the field
    /// holds at that moment.
    /// </summary>
    public static string TranslationKeyNotFoundString = "[KEY_NOT_FOUND]";
    public static string NotTranslatedString = "[NOT_TRANSLATED]";
    public static string TranslationEmptyKey = "Empty";

    // General
    public static int FailedTransportCounterMax = 3;
    public static float WarningTime = 60f;
    /// <summary>
    /// This is an int, so integer division by it truncates: an int of 45 divided by DaysInMonth
    /// gives 1, not 1.5. Use a float operand if a fractional result is wanted.
    /// </summary>
    public static int DaysInMonth = 30;
    
    // Rain
    public static int RainParticles = 500;
    /// <summary>
    /// The rain delay is 0f, as is the snow delay below. Both are floats, so code that compares
    /// elapsed time with &gt; rather than &gt;= behaves differently at exactly zero.
    /// </summary>
    public static float RainDelay = 0f;
    /// <summary>
    /// The rain stoppage time of 0.2f is a tenth of the snow stoppage time of 2f further down. Keep
    /// the units the same if either is retuned.
    /// </summary>
    public static float RainStoppageTime = 0.2f;
    
    // Snow
    public static int SnowParticles = 800;
    public static float SnowDelay = 0f;
    /// <summary>
    /// The snow particle count of 800 is higher than the rain count of 500. Both are ints, so
    /// fractional counts are not possible here.
    /// </summary>
    public static float SnowStoppageTime = 2f;
    
    // Fog
    public static float FogMaxDensity = 0.004f;
    
    // Season
    public static float Season_Spring_Transition = 4f;
    /// <summary>
    /// Transition values are 4 for spring, 3 for summer, 4 for autumn and 20 for winter, which
    /// totals 31 against a Season_Duration of 180.
    /// </summary>
    public static float Season_Summer_Transition = 3f;
    public static float Season_Autumn_Transition = 4f;
    /// <summary>
    /// The autumn rain start and stop values are both 2, each half the autumn transition value of
    /// 4.
    /// </summary>
    public static float Season_Autumn_StartRainBeforeSeasonBegin = 2f;
    public static float Season_Autumn_StopRainBeforeSeasonEnd = 2f;
    /// <summary>
    /// The winter transition of 20 is five times the spring and autumn ones. The winter snow start
    /// value of 6 and stop value of 10 differ from each other, unlike the matching autumn rain
    /// pair.
    /// </summary>
    public static float Season_Winter_Transition = 20f;
    public static float Season_Winter_StartSnowBeforeSeasonBegin = 6f;
    public static float Season_Winter_StopSnowBeforeSeasonEnd = 10f;
    /// <summary>
    /// DayProgress uses an uppercase F suffix, which means the same as f. Neither 1.8 nor 0.2 has
    /// an exact binary float form, so 180 / 1.8F may not come out as exactly 100. Compare with a
    /// tolerance rather than ==.
    /// </summary>
    public static float Season_Duration = 180f;
    public static float DayProgress = 1.8F;
    /// <summary>
    /// Both season speed defaults are 1.0f. They are separate fields from Default_TransportSpeed
    /// and Default_ProductionSpeed further down, even though the values are equal.
    /// </summary>
    public static float Season_DefaultTransportSpeed = 1.0f;
    public static float Season_DefaultProductionSpeed = 1.0f;

    // Stock
    public static int StockCapacity_City = 4;
    /// <summary>
    /// Landmark capacity is 0, unlike every other stock capacity here, which ranges from 1 for
    /// Trade to 5 for Storage.
    /// </summary>
    public static int StockCapacity_Landmark = 0;
    public static int StockCapacity_Trade = 1;
    public static int StockCapacity_Industry = 4;
    public static int StockCapacity_Storage = 5;
    public static int StockCapacity_Port = 4;
    
    // StockResource
    public static int InitialMaxStockResources = 5;
    /// <summary>
    /// Storage starts with 10, twice the general initial maximum of 5 above.
    /// </summary>
    public static int InitialMaxStockResources_Storage = 10;

    // MapObject Connections
    public static int MaxConnections_City = 4;
    public static int MaxConnections_Landmark = 1;
    public static int MaxConnections_Trade = 1;
    public static int MaxConnections_Industry = 2;
    /// <summary>
    /// Storage allows 7 connections, the highest of these limits. City allows 4, Industry allows 2,
    /// and Landmark, Trade and Port allow 1 each.
    /// </summary>
    public static int MaxConnections_Storage = 7;
    /// <summary>
    /// This city-to-storage limit of 3 is its own field. Changing MaxConnections_City or
    /// MaxConnections_Storage does not change it.
    /// </summary>
    public static int MaxConnections_CityToStorage = 3;
    public static int MaxConnections_Port = 1;
    
    // City
    public static int CityMaxRequestedResources = 5;
    /// <summary>
    /// The value 3 is below CityMaxRequestedResources of 5. Keeping it below that maximum keeps the
    /// two numbers distinct.
    /// </summary>
    public static int CityRequestedResources_EndCriticalSituation = 3;
    /// <summary>
    /// CityRequestTime is a float of 20f, while the request counts around it are ints.
    /// </summary>
    public static float CityRequestTime = 20f;
    /// <summary>
    /// The two placement distances rise from 5 to 9. They are ints, so they can only hold whole
    /// steps.
    /// </summary>
    public static int CityPlacementDistanceFar = 5;
    public static int CityPlacementDistanceVeryFar = 9;

    /// <summary>
    /// Population caps go from 125 at level 1 to 250 for each level 2 branch, then 1000 for each of
    /// the four level 3 branches. Every branch on the same level has the same value.
    /// </summary>
    public static int CityMaxPeople_Level1 = 125;

    public static int CityMaxPeople_Level2_Workers = 250;
    public static int CityMaxPeople_Level2_Science = 250;

    public static int CityMaxPeople_Level3_WorkerCity_Trade = 1000;
    public static int CityMaxPeople_Level3_WorkerCity_Industry = 1000;

    public static int CityMaxPeople_Level3_ScienceCity_Storage = 1000;
    public static int CityMaxPeople_Level3_ScienceCity_Commerce = 1000;
    
    /// <summary>
    /// The particle step is an int of 10. The increase step of 0.15f is larger than the decrease
    /// step of 0.10f.
    /// </summary>
    public static int CityPeopleParticleEffect_Step = 10;
    public static float CityPeopleIncreaseFactorStep = 0.15f;
    public static float CityPeopleDecreaseFactorStep = 0.10f;
    
    // Villager
    public static int CityVillager_Level1 = 2;
    /// <summary>
    /// Villager counts rise by 2 per level: 2, 4 and 6. LandmarkVillager below is also 4, equal to
    /// the level 2 city count.
    /// </summary>
    public static int CityVillager_Level2 = 4;
    public static int CityVillager_Level3 = 6;
    
    // Landmark
    public static int LandmarkVillager = 4;

    // Upgrades
    public static float Default_ResourceRequest = 1f;
    /// <summary>
    /// Every default in this upgrade block is 1f, and every upgrade value is a fraction between
    /// 0.05f and 0.25f. The suffix of each name matches its value in hundredths, for example 20 for
    /// 0.2f.
    /// </summary>
    public static float Upgrade_ResourceRequest5 = 0.05f;
    public static float Upgrade_ResourceRequest10 = 0.1f;
    public static float Upgrade_ResourceRequest20 = 0.2f;
    public static float Upgrade_ResourceRequest25 = 0.25f;

    /// <summary>
    /// Production speed upgrades are 0.1f, 0.15f and 0.2f. There is no 0.25f step, unlike the
    /// resource request and knowledge groups.
    /// </summary>
    public static float Default_ProductionSpeed = 1f;
    public static float Upgrade_ProductionSpeed10 = 0.1f;
    public static float Upgrade_ProductionSpeed15 = 0.15f;
    public static float Upgrade_ProductionSpeed20 = 0.2f;

    /// <summary>
    /// Knowledge upgrades are 0.1f, 0.2f and 0.25f, which skips the 0.15f step that the growth
    /// group has.
    /// </summary>
    public static float Default_Knowledge = 1f;
    public static float Upgrade_Knowledge10 = 0.1f;
    public static float Upgrade_Knowledge20 = 0.2f;
    public static float Upgrade_Knowledge25 = 0.25f;

    /// <summary>
    /// Growth upgrades are 0.1f, 0.15f and 0.2f, the same set of values as production speed.
    /// </summary>
    public static float Default_Growth = 1f;
    public static float Upgrade_Growth10 = 0.1f;
    public static float Upgrade_Growth15 = 0.15f;
    public static float Upgrade_Growth20 = 0.2f;
    
    /// <summary>
    /// Only two transport speed upgrades are declared, 0.2f and 0.25f.
    /// </summary>
    public static float Default_TransportSpeed = 1f;
    public static float Upgrade_TransportSpeed20 = 0.2f;
    public static float Upgrade_TransportSpeed25 = 0.25f;

    // Industry
    public static int IndustryMaxProducedResources_Level1 = 15;
    /// <summary>
    /// Produced-resource maximums rise from 15 to 20 to 30 across levels 1 to 3, so the level 3
    /// value is twice the level 1 value.
    /// </summary>
    public static int IndustryMaxProducedResources_Level2 = 20;
    public static int IndustryMaxProducedResources_Level3 = 30;

    /// <summary>
    /// Knowledge per industry level is 1, 2 and 3. The trade value of 1 equals the level 1 industry
    /// value.
    /// </summary>
    public static int IndustryMapObject_Knowledge_Production_Level1 = 1;
    public static int IndustryMapObject_Knowledge_Production_Level2 = 2;
    public static int IndustryMapObject_Knowledge_Production_Level3 = 3;

    public static int TradeMapObject_Knowledge_Production = 1;
    /// <summary>
    /// The ship away-time minimum of 4f is below the maximum of 10f. If both are retuned, keep the
    /// minimum at or below the maximum so the pair still forms a range.
    /// </summary>
    public static float PortMapObject_ShipMinAwayTime = 4f;
    public static float PortMapObject_ShipMaxAwayTime = 10f;
    public static float PortMapObject_ShipMaxLeavingTime = 10f;
    /// <summary>
    /// The waiting time of 60f equals WarningTime in the General section, but the two are separate
    /// fields.
    /// </summary>
    public static float PortMapObject_ShipWaitingTime = 60f;

    // Forest
    public static float ForestMapObject_TreeStump = 0;
    /// <summary>
    /// The tree thresholds rise in even steps of 40 from 0, through 40 and 80, to 120. TreeStump is
    /// written as the int literal 0, which C# converts implicitly to 0f for this float field.
    /// </summary>
    public static float ForestMapObject_TreeSmall = 40f;
    public static float ForestMapObject_TreeMedium = 80f;
    public static float ForestMapObject_TreeLarge = 120f;
    /// <summary>
    /// The woodcutter delay of 5f equals the stone miner delay below, but each can be changed on
    /// its own.
    /// </summary>
    public static float ForestMapObject_WoodcutterDelay = 5f;

    // Stone
    public static float StoneMapObject_StoneMinerDelay = 5f;

    // Wait Connection/Transport
    public static float WaitTime_Connection = 1f;
    /// <summary>
    /// All three wait times are 1f, the same as WaitTime_Connection.
    /// </summary>
    public static float WaitTime_CityTransport = 1f;
    public static float WaitTime_CityClaimResource = 1f;

    // Resource
    public static int Resource_Stone_Frequence = 15;
    /// <summary>
    /// Each resource has the same set of fields: Frequence, Amount, RequestPossibility,
    /// ImportCosts, ExportCosts and a Seasons list, named Resource_&lt;Name&gt;_&lt;Field&gt;. Code
    /// that looks them up by name needs that exact spelling, including Frequence and Potatos.
    /// </summary>
    public static int Resource_Stone_Amount = 1;
    public static int Resource_Stone_RequestPossibility = 30;
    /// <summary>
    /// In every resource block in this class, the import cost equals the export cost. Changing one
    /// without the other makes them differ for the first time.
    /// </summary>
    public static int Resource_Stone_ImportCosts = 5;
    public static int Resource_Stone_ExportCosts = 5;

    /// <summary>
    /// Each Seasons field holds a single List instance created once when the class is initialized.
    /// Adding or removing a season through any reference changes it for every reader. Assigning a
    /// new list replaces it for later reads only. The target-typed new() syntax requires C# 9 or
    /// later.
    /// </summary>
    public static List<Season> Resource_Stone_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Copper_Frequence = 20;
    public static int Resource_Copper_Amount = 1;
    public static int Resource_Copper_RequestPossibility = 10;
    public static int Resource_Copper_ImportCosts = 10;
    public static int Resource_Copper_ExportCosts = 10;

    public static List<Season> Resource_Copper_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Sugar_Frequence = 20;
    public static int Resource_Sugar_Amount = 3;
    public static int Resource_Sugar_RequestPossibility = 15;
    public static int Resource_Sugar_ImportCosts = 5;
    public static int Resource_Sugar_ExportCosts = 5;

    /// <summary>
    /// Sugar lists only spring and summer, the shortest season list here apart from Grapes.
    /// </summary>
    public static List<Season> Resource_Sugar_Seasons = new() {
        Season.Spring,
        Season.Summer,
    };

    public static int Resource_Cow_Frequence = 20;
    public static int Resource_Cow_Amount = 2;
    public static int Resource_Cow_RequestPossibility = 35;
    public static int Resource_Cow_ImportCosts = 10;
    public static int Resource_Cow_ExportCosts = 10;

    public static List<Season> Resource_Cow_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Milk_Frequence = 30;
    public static int Resource_Milk_Amount = 1;
    public static int Resource_Milk_RequestPossibility = 15;
    public static int Resource_Milk_ImportCosts = 15;
    public static int Resource_Milk_ExportCosts = 15;

    public static List<Season> Resource_Milk_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Leather_Frequence = 40;
    public static int Resource_Leather_Amount = 1;
    public static int Resource_Leather_RequestPossibility = 7;
    public static int Resource_Leather_ImportCosts = 30;
    public static int Resource_Leather_ExportCosts = 30;

    public static List<Season> Resource_Leather_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Wheat_Frequence = 15;
    public static int Resource_Wheat_Amount = 2;
    public static int Resource_Wheat_RequestPossibility = 50;
    public static int Resource_Wheat_ImportCosts = 5;
    public static int Resource_Wheat_ExportCosts = 5;

    /// <summary>
    /// Wheat lists three seasons and leaves out winter. Potatos and Fish share this pattern.
    /// </summary>
    public static List<Season> Resource_Wheat_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
    };

    public static int Resource_Flour_Frequence = 25;
    public static int Resource_Flour_Amount = 1;
    public static int Resource_Flour_RequestPossibility = 30;
    public static int Resource_Flour_ImportCosts = 10;
    public static int Resource_Flour_ExportCosts = 10;

    public static List<Season> Resource_Flour_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Bread_Frequence = 35;
    public static int Resource_Bread_Amount = 1;
    public static int Resource_Bread_RequestPossibility = 15;
    public static int Resource_Bread_ImportCosts = 30;
    public static int Resource_Bread_ExportCosts = 30;

    public static List<Season> Resource_Bread_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Wood_Frequence = 12;
    public static int Resource_Wood_Amount = 1;
    public static int Resource_Wood_RequestPossibility = 80;
    public static int Resource_Wood_ImportCosts = 10;
    public static int Resource_Wood_ExportCosts = 10;

    public static List<Season> Resource_Wood_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Planks_Frequence = 24;
    public static int Resource_Planks_Amount = 1;
    public static int Resource_Planks_RequestPossibility = 30;
    public static int Resource_Planks_ImportCosts = 15;
    public static int Resource_Planks_ExportCosts = 15;

    public static List<Season> Resource_Planks_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Furniture_Frequence = 36;
    public static int Resource_Furniture_Amount = 1;
    public static int Resource_Furniture_RequestPossibility = 15;
    public static int Resource_Furniture_ImportCosts = 25;
    public static int Resource_Furniture_ExportCosts = 25;

    public static List<Season> Resource_Furniture_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Grapes_Frequence = 30;
    public static int Resource_Grapes_Amount = 3;
    public static int Resource_Grapes_RequestPossibility = 25;
    public static int Resource_Grapes_ImportCosts = 15;
    public static int Resource_Grapes_ExportCosts = 15;

    /// <summary>
    /// Grapes list summer and autumn only, which makes them the only resource here whose list
    /// leaves out spring.
    /// </summary>
    public static List<Season> Resource_Grapes_Seasons = new() {
        Season.Summer,
        Season.Autumn,
    };

    public static int Resource_Wine_Frequence = 35;
    public static int Resource_Wine_Amount = 1;
    public static int Resource_Wine_RequestPossibility = 15;
    public static int Resource_Wine_ImportCosts = 25;
    public static int Resource_Wine_ExportCosts = 25;

    public static List<Season> Resource_Wine_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Grapejuice_Frequence = 40;
    public static int Resource_Grapejuice_Amount = 1;
    public static int Resource_Grapejuice_RequestPossibility = 10;
    public static int Resource_Grapejuice_ImportCosts = 40;
    public static int Resource_Grapejuice_ExportCosts = 40;

    public static List<Season> Resource_Grapejuice_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Potatos_Frequence = 20;
    public static int Resource_Potatos_Amount = 2;
    public static int Resource_Potatos_RequestPossibility = 35;
    public static int Resource_Potatos_ImportCosts = 10;
    public static int Resource_Potatos_ExportCosts = 10;

    public static List<Season> Resource_Potatos_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
    };

    public static int Resource_Alcohol_Frequence = 30;
    public static int Resource_Alcohol_Amount = 1;
    public static int Resource_Alcohol_RequestPossibility = 12;
    /// <summary>
    /// Alcohol declares ExportCosts before ImportCosts, unlike the other resources. Static
    /// initializers run in textual order, but none of these reads another field, so the order does
    /// not change any value.
    /// </summary>
    public static int Resource_Alcohol_ExportCosts = 20;
    public static int Resource_Alcohol_ImportCosts = 20;

    public static List<Season> Resource_Alcohol_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Booze_Frequence = 40;
    public static int Resource_Booze_Amount = 1;
    public static int Resource_Booze_RequestPossibility = 5;
    public static int Resource_Booze_ImportCosts = 30;
    public static int Resource_Booze_ExportCosts = 30;

    public static List<Season> Resource_Booze_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Sheep_Frequence = 25;
    public static int Resource_Sheep_Amount = 2;
    public static int Resource_Sheep_RequestPossibility = 30;
    public static int Resource_Sheep_ImportCosts = 10;
    public static int Resource_Sheep_ExportCosts = 10;

    public static List<Season> Resource_Sheep_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Wool_Frequence = 35;
    public static int Resource_Wool_Amount = 1;
    public static int Resource_Wool_RequestPossibility = 14;
    public static int Resource_Wool_ImportCosts = 15;
    public static int Resource_Wool_ExportCosts = 15;

    public static List<Season> Resource_Wool_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Clothes_Frequence = 45;
    public static int Resource_Clothes_Amount = 1;
    public static int Resource_Clothes_RequestPossibility = 8;
    public static int Resource_Clothes_ImportCosts = 30;
    public static int Resource_Clothes_ExportCosts = 30;

    public static List<Season> Resource_Clothes_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_IronOre_Frequence = 30;
    public static int Resource_IronOre_Amount = 1;
    public static int Resource_IronOre_RequestPossibility = 10;
    public static int Resource_IronOre_ImportCosts = 20;
    public static int Resource_IronOre_ExportCosts = 20;

    public static List<Season> Resource_IronOre_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Steel_Frequence = 40;
    public static int Resource_Steel_Amount = 1;
    public static int Resource_Steel_RequestPossibility = 5;
    public static int Resource_Steel_ImportCosts = 40;
    public static int Resource_Steel_ExportCosts = 40;

    public static List<Season> Resource_Steel_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Tools_Frequence = 50;
    public static int Resource_Tools_Amount = 1;
    public static int Resource_Tools_RequestPossibility = 3;
    public static int Resource_Tools_ImportCosts = 60;
    public static int Resource_Tools_ExportCosts = 60;

    public static List<Season> Resource_Tools_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_GoldOre_Frequence = 40;
    public static int Resource_GoldOre_Amount = 1;
    public static int Resource_GoldOre_RequestPossibility = 7;
    public static int Resource_GoldOre_ImportCosts = 30;
    public static int Resource_GoldOre_ExportCosts = 30;

    public static List<Season> Resource_GoldOre_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_GoldBar_Frequence = 50;
    public static int Resource_GoldBar_Amount = 1;
    public static int Resource_GoldBar_RequestPossibility = 6;
    public static int Resource_GoldBar_ImportCosts = 50;
    public static int Resource_GoldBar_ExportCosts = 50;

    public static List<Season> Resource_GoldBar_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Jewelry_Frequence = 60;
    public static int Resource_Jewelry_Amount = 1;
    public static int Resource_Jewelry_RequestPossibility = 4;
    public static int Resource_Jewelry_ImportCosts = 70;
    public static int Resource_Jewelry_ExportCosts = 70;

    public static List<Season> Resource_Jewelry_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_Fish_Frequence = 20;
    public static int Resource_Fish_Amount = 2;
    public static int Resource_Fish_RequestPossibility = 32;
    public static int Resource_Fish_ImportCosts = 15;
    public static int Resource_Fish_ExportCosts = 15;

    /// <summary>
    /// Fish omits winter like Wheat and Potatos. CookingOil, next, lists all four seasons.
    /// </summary>
    public static List<Season> Resource_Fish_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
    };

    public static int Resource_CookingOil_Frequence = 35;
    public static int Resource_CookingOil_Amount = 1;
    public static int Resource_CookingOil_RequestPossibility = 12;
    public static int Resource_CookingOil_ImportCosts = 25;
    public static int Resource_CookingOil_ExportCosts = 25;

    public static List<Season> Resource_CookingOil_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    public static int Resource_TinCan_Frequence = 50;
    public static int Resource_TinCan_Amount = 1;
    public static int Resource_TinCan_RequestPossibility = 6;
    public static int Resource_TinCan_ImportCosts = 35;
    public static int Resource_TinCan_ExportCosts = 35;

    public static List<Season> Resource_TinCan_Seasons = new() {
        Season.Spring,
        Season.Summer,
        Season.Autumn,
        Season.Winter,
    };

    // People Animation
    public static float People_Villager_NextProgressMin = 3f;
    public static float People_Villager_NextProgressMax = 6f;
    /// <summary>
    /// The villager progress range runs from 3f to 6f, and the maximum progress is 30f. Five steps
    /// at the upper bound reach that maximum exactly.
    /// </summary>
    public static float People_Villager_MaxProgress = 30f;

    /// <summary>
    /// The fisherman minimum and maximum are both 2f, so any value taken between them is 2f. There
    /// is no MaxProgress field for the fisherman.
    /// </summary>
    public static float People_Fisherman_NextProgressMin = 2f;
    public static float People_Fisherman_NextProgressMax = 2f;
}
