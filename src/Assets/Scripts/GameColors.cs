using UnityEngine;

public static class GameColors
{
    // Fonts
    public static Color32 Font_Default = new Color32(40, 40, 40, 255);
    public static Color32 Font_Gray = new Color32(128, 128, 128, 255);
    public static Color32 Font_Green = new Color32(46, 160, 67, 255);
    public static Color32 Font_GreenLight = new Color32(110, 200, 90, 255);
    public static Color32 Font_Red = new Color32(210, 50, 45, 255);
    public static Color32 Font_Yellow = new Color32(230, 180, 30, 255);

    // Icons
    public static Color32 IconColor = new Color32(255, 255, 255, 255);
    public static Color32 IconColorTransparent = new Color32(255, 255, 255, 80);
    public static Color32 ActionButton_IconColorEnabled = new Color32(255, 255, 255, 255);
    public static Color32 ActionButton_IconColorDisabled = new Color32(255, 255, 255, 100);

    // Instant popups
    public static Color32 InstantPopupBlack = new Color32(30, 30, 30, 220);
    public static Color32 InstantPopupRed = new Color32(190, 40, 40, 220);

    // Level selection
    public static Color32 Level_BorderImage = new Color32(255, 255, 255, 255);
    public static Color32 Level_BorderImage_Disabled = new Color32(150, 150, 150, 255);
    public static Color32 Level_FontColor = new Color32(40, 40, 40, 255);
    public static Color32 Level_FontColor_Disabled = new Color32(150, 150, 150, 255);
    public static Color32 Level_MapBorderImage = new Color32(255, 255, 255, 255);
    public static Color32 Level_MapBorderImage_Disabled = new Color32(150, 150, 150, 255);

    // Resources
    public static Color32 ResourceImageAvailable = new Color32(255, 255, 255, 255);
    public static Color32 ResourceImageTransparent = new Color32(255, 255, 255, 80);
    public static Color32 ResourceCounterActive = new Color32(46, 160, 67, 255);
    public static Color32 ResourceCounterInactive = new Color32(150, 150, 150, 255);
    public static Color32 ResourceCounterEmpty = new Color32(210, 50, 45, 255);
    public static Color32 ResourceCounterFull = new Color32(46, 160, 67, 255);
    public static Color32 SlotItemBackgroundActive = new Color32(255, 255, 255, 255);
    public static Color32 SlotItemBackgroundInactive = new Color32(200, 200, 200, 150);

    // Roads and connections
    public static Color32 RoadColor = new Color32(190, 160, 110, 255);
    public static Color32 RoadInactive = new Color32(190, 160, 110, 110);
    public static Color32 ConnectionMode = new Color32(120, 120, 120, 255);
    public static Color32 Line_City = new Color32(60, 130, 220, 255);
    public static Color32 Line_Trade = new Color32(46, 160, 67, 255);
    public static Color32 Line_Storage = new Color32(150, 100, 60, 255);
    public static Color32 Line_Industry = new Color32(230, 130, 30, 255);
    public static Color32 Line_Port = new Color32(40, 170, 190, 255);

    // Build and remove buttons
    public static Color32 UIBuildButtonColor_Default = new Color32(255, 255, 255, 255);
    public static Color32 UIBuildButtonColor_Selected = new Color32(46, 160, 67, 255);
    public static Color32 UIBuildButtonColorIcon_Default = new Color32(40, 40, 40, 255);
    public static Color32 UIBuildButtonColorIcon_Select = new Color32(255, 255, 255, 255);
    public static Color32 UIRemoveButtonColor_Default = new Color32(255, 255, 255, 255);
    public static Color32 UIRemoveButtonColor_Selected = new Color32(210, 50, 45, 255);

    // Tabs
    public static Color32 UITab_ButtonSelected = new Color32(46, 160, 67, 255);
    public static Color32 UITab_ButtonNotSelected = new Color32(255, 255, 255, 255);
    public static Color32 UITab_ButtonIconSelected = new Color32(255, 255, 255, 255);
    public static Color32 UITab_ButtonIconNotSelected = new Color32(40, 40, 40, 255);

    // Connection count
    public static Color32 UIConnectionCount_Valid = new Color32(46, 160, 67, 255);
    public static Color32 UIConnectionCount_Invalid = new Color32(210, 50, 45, 255);

    // Landmarks
    public static Color32 UILandscape_Success = new Color32(46, 160, 67, 255);
    public static Color32 UILandscape_Advice = new Color32(230, 180, 30, 255);
    public static Color32 UILandscape_Warning = new Color32(210, 50, 45, 255);

    // Resource dragging
    public static Color32 UIResourceDrag_Valid = new Color32(46, 160, 67, 255);
    public static Color32 UIResourceDrag_ValidWithResourceLimit = new Color32(230, 180, 30, 255);
    public static Color32 UIResourceDrag_Invalid = new Color32(210, 50, 45, 255);

    // Upgrade items
    public static Color32 UIUpgradeItem_Blue = new Color32(60, 130, 220, 255);
    public static Color32 UIUpgradeItem_Green = new Color32(46, 160, 67, 255);
    public static Color32 UIUpgradeItem_Orange = new Color32(230, 130, 30, 255);

    // Notifications
    public static Color32 UINotification_Info = new Color32(60, 130, 220, 255);
    public static Color32 UINotification_Advice = new Color32(46, 160, 67, 255);
    public static Color32 UINotification_Tutorial = new Color32(150, 90, 200, 255);
    public static Color32 UINotification_Warning = new Color32(210, 50, 45, 255);

    // Hex tiles - Spring
    public static Color32 HexTile_Spring_DefaultColor = new Color32(130, 200, 90, 255);
    public static Color32 HexTile_Spring_DefaultColorHovered = new Color32(150, 215, 110, 255);
    public static Color32 HexTile_Spring_SelectionAvailable = new Color32(170, 225, 120, 255);
    public static Color32 HexTile_Spring_SelectionAvailableHovered = new Color32(190, 235, 140, 255);
    public static Color32 HexTile_Spring_SelectedMapObject = new Color32(230, 210, 90, 255);
    public static Color32 HexTile_Spring_SelectedMapObjectHovered = new Color32(240, 225, 120, 255);
    public static Color32 HexTile_Spring_SelectionInvalid = new Color32(210, 90, 80, 255);

    // Hex tiles - Summer
    public static Color32 HexTile_Summer_DefaultColor = new Color32(90, 170, 60, 255);
    public static Color32 HexTile_Summer_DefaultColorHovered = new Color32(110, 185, 80, 255);
    public static Color32 HexTile_Summer_SelectionAvailable = new Color32(130, 200, 90, 255);
    public static Color32 HexTile_Summer_SelectionAvailableHovered = new Color32(150, 215, 110, 255);
    public static Color32 HexTile_Summer_SelectedMapObject = new Color32(230, 210, 90, 255);
    public static Color32 HexTile_Summer_SelectedMapObjectHovered = new Color32(240, 225, 120, 255);
    public static Color32 HexTile_Summer_SelectionInvalid = new Color32(210, 90, 80, 255);

    // Hex tiles - Autumn
    public static Color32 HexTile_Autumn_DefaultColor = new Color32(190, 150, 70, 255);
    public static Color32 HexTile_Autumn_DefaultColorHovered = new Color32(205, 165, 90, 255);
    public static Color32 HexTile_Autumn_SelectionAvailable = new Color32(215, 180, 100, 255);
    public static Color32 HexTile_Autumn_SelectionAvailableHovered = new Color32(225, 195, 120, 255);
    public static Color32 HexTile_Autumn_SelectedMapObject = new Color32(230, 210, 90, 255);
    public static Color32 HexTile_Autumn_SelectedMapObjectHovered = new Color32(240, 225, 120, 255);
    public static Color32 HexTile_Autumn_SelectionInvalid = new Color32(210, 90, 80, 255);

    // Hex tiles - Winter
    public static Color32 HexTile_Winter_DefaultColor = new Color32(235, 240, 245, 255);
    public static Color32 HexTile_Winter_DefaultColorHovered = new Color32(245, 248, 252, 255);
    public static Color32 HexTile_Winter_SelectionAvailable = new Color32(215, 230, 245, 255);
    public static Color32 HexTile_Winter_SelectionAvailableHovered = new Color32(225, 238, 250, 255);
    public static Color32 HexTile_Winter_SelectedMapObject = new Color32(240, 225, 150, 255);
    public static Color32 HexTile_Winter_SelectedMapObjectHovered = new Color32(245, 235, 175, 255);
    public static Color32 HexTile_Winter_SelectionInvalid = new Color32(225, 130, 120, 255);

    // People
    public static Color32[] People_Villager_Heads =
    {
        new Color32(255, 220, 180, 255),
        new Color32(230, 185, 140, 255),
        new Color32(190, 140, 100, 255),
        new Color32(140, 95, 65, 255)
    };

    public static Color32[] People_Villager_Shirts =
    {
        new Color32(200, 60, 50, 255),
        new Color32(60, 110, 190, 255),
        new Color32(70, 150, 70, 255),
        new Color32(220, 190, 80, 255),
        new Color32(240, 240, 235, 255)
    };

    public static Color32[] People_Villager_Pants =
    {
        new Color32(70, 60, 50, 255),
        new Color32(50, 60, 90, 255),
        new Color32(110, 90, 60, 255),
        new Color32(60, 60, 60, 255)
    };
}
