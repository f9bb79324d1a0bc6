/*
 * Shows a landmark's name and one of three states, each with its own icon, color and localized
 * text. The landmark is kept in the base MapObjectRef and cast back to LandmarkMapObject wherever
 * it is read.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LandmarkMapObjectPopupScript : MapObjectPopup
{
    public TextMeshProUGUI LandmarkName;
    public Image LandmarkStateIcon;
    public TextMeshProUGUI LandmarkStateText;

    private void UpdateLandmarkData()
    {
        var hasLevel2OrHigherCity = WorldController.Instance.Buildings.OfType<CityMapObject>().Any(c => c.CityType.IsAtLeastLevel2City());

        // The state is success when connected; otherwise it is warning if no city is level 2 or
        // higher, else advice. The color and text lines below repeat this order and must change
        // with it, and each text's color placeholder takes the matching state color's hex.
        LandmarkStateIcon.sprite = ((LandmarkMapObject)MapObjectRef).IsConnected ? PrefabController.Instance.UILandmark_SuccessIcon : !hasLevel2OrHigherCity ? PrefabController.Instance.UILandmark_WarningIcon : PrefabController.Instance.UILandmark_AdviceIcon;
        LandmarkStateIcon.color = ((LandmarkMapObject)MapObjectRef).IsConnected ? GameColors.UILandscape_Success : !hasLevel2OrHigherCity ? GameColors.UILandscape_Warning : GameColors.UILandscape_Advice;
        LandmarkStateText.SetText(((LandmarkMapObject)MapObjectRef).IsConnected ? LocalizationManager.Instance.GetLocalizedValue("GameScene_LandmarkPopup_Success_Text").Replace("{SuccessColor}", Helper.Color32ToHex(GameColors.UILandscape_Success)) : !hasLevel2OrHigherCity ? LocalizationManager.Instance.GetLocalizedValue("GameScene_LandmarkPopup_Warning_Text").Replace("{WarningColor}", Helper.Color32ToHex(GameColors.UILandscape_Warning)) : LocalizationManager.Instance.GetLocalizedValue("GameScene_LandmarkPopup_Advice_Text").Replace("{AdviceColor}", Helper.Color32ToHex(GameColors.UILandscape_Advice)));
    }

    public void SetMapObject(LandmarkMapObject landmarkMapObject)
    {
        MapObjectRef = landmarkMapObject;
    }

    public override void UpdatePopup()
    {
        LandmarkName.SetText(((LandmarkMapObject)MapObjectRef).GetLandmarkName());
        UpdateLandmarkData();
    }
}
