/*
 * Fills a map popup for a TradeMapObject with the resource it produces, the production time and
 * speed modifier, the amount, and one icon per season marking when the resource is produced.
 * UpdatePopup rebuilds this content. Update moves the progress bar each frame. LateUpdate keeps
 * the popup at the object's placeholder on screen, clamped between the bottom and top information
 * areas. TradeMapObjectRef must be set before UpdatePopup or Update runs.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TradeMapObjectPopupScript : MapObjectPopup
{
    [ReadOnly]
    public TradeMapObject TradeMapObjectRef;

    [Header("Production")]
    public UIStockResource ProducingResourceType;
    public Image ProgressBarFill;
    public TextMeshProUGUI SpeedValue;
    public TextMeshProUGUI AmountValue;
    public GameObject SeasonContainer;

    public override void UpdatePopup()
    {
        ProducingResourceType.SetResource(TradeMapObjectRef.ResourceType);

        // Both speeds are treated as multipliers around 1 and their excesses are summed. Example:
        // ProductionSpeed 1.2 and season speed 0.9 give 1.2 + (-0.1) - 1 = 0.1, which is +10%.
        float productionPercentage = TradeMapObjectRef.ProductionSpeed + (WorldController.Instance.SeasonProductionSpeed - 1) - 1f;
        // Scales the resource's speed value by (1 - percentage) and floors it. Example: 30 with
        // 0.1 gives 27, shown as "27s".
        string speedSeconds = string.Format("{0}s", Mathf.FloorToInt(Helper.GetResourceSpeed(TradeMapObjectRef.ResourceType) * (1 + productionPercentage * -1)));
        if (Mathf.Abs(productionPercentage) <= float.Epsilon)
        {
            SpeedValue.SetText(speedSeconds);
        }
        else
        {
            // The format "+#;-#;0" gives "+10", "-15" or "0". A tiny nonzero modifier can
            // therefore round to "0%".
            string productionPercentageString = Mathf.RoundToInt(productionPercentage * 100).ToString("+#;-#;0");
            // A zero-or-higher modifier is green and a lower one red. It is appended as
            // TextMeshPro rich text at 80% size.
            Color32 productionCol = (productionPercentage >= 0 ? GameColors.Font_Green : GameColors.Font_Red);
            SpeedValue.SetText(speedSeconds + " <color=" + Helper.Color32ToHex(productionCol) + "><size=80%>(" + productionPercentageString + "%)</size></color>");
        }

        AmountValue.SetText(Helper.GetResourceAmount(TradeMapObjectRef.ResourceType).ToString());

        // Destroy takes effect after the current frame, so the old icons are still children while
        // the new ones are added after them.
        foreach (Transform child in SeasonContainer.transform)
        {
            Destroy(child.gameObject);
        }

        // The fixed order lays the icons out Spring to Winter, whatever order GetResourceSeasons
        // returns.
        List<Season> order = new List<Season>()
        {
            Season.Spring, Season.Summer, Season.Autumn, Season.Winter
        };

        List<Season> resourceSeasons = Helper.GetResourceSeasons(TradeMapObjectRef.ResourceType);
        foreach (Season singleSeason in order)
        {
            GameObject seasonObject = Instantiate(PrefabController.Instance.UISeasonPrefab, Vector3.zero, Quaternion.identity, SeasonContainer.transform);
            seasonObject.name = $"Season_{singleSeason}";

            // The season prefab must carry ToolTipPopup, LocalizedText, TextMeshProUGUI and Image
            // on its root object. An example key is "Season_Winter_Inactive".
            ToolTipPopup toolTipPopup = seasonObject.GetComponent<ToolTipPopup>();
            toolTipPopup.TextAlignment = SpriteAlignment.TopCenter;

            LocalizedText loc = toolTipPopup.GetComponent<LocalizedText>();
            bool isActiveSeason = resourceSeasons.Any(s => s == singleSeason);
            string localizationValue = isActiveSeason ? "Active" : "Inactive";

            loc.Key = $"Season_{singleSeason}_{localizationValue}";
            loc.Text = toolTipPopup.GetComponent<TextMeshProUGUI>();
            loc.UpdateTranslation(null);

            Image img = seasonObject.GetComponent<Image>();
            img.rectTransform.sizeDelta = new Vector2(16, 16);
            img.sprite = Helper.GetSeasonSprite(singleSeason, isActiveSeason);
        }
    }

    private void Update()
    {
        ProgressBarFill.fillAmount = TradeMapObjectRef.GetProducingProgress();
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        if (TradeMapObjectRef == null || TradeMapObjectRef.PopupPlaceholder == null)
        {
            return;
        }

        // Hides the popup through alpha rather than deactivating it, so Update and LateUpdate keep
        // running.
        CanvasGroup.alpha = TradeMapObjectRef.IsVisibleOnMap ? 1 : 0;

        Vector3 placeHolderWorldPos = Camera.main.WorldToScreenPoint(TradeMapObjectRef.PopupPlaceholder.transform.position);
        Rect rect = ((RectTransform)transform).rect;

        // Clamps the center so the whole rect stays on screen and clear of the two information
        // areas. Example: a width of 200 on a 1920-pixel screen with the placeholder at x 1900
        // gives x 1820.
        transform.position = new Vector3(Mathf.Max(rect.width / 2, Mathf.Min(placeHolderWorldPos.x, Screen.width - (rect.width / 2))),
                                         Mathf.Max(rect.height / 2 + ((RectTransform)UIController.Instance.UIInformationBottomAreaContainer.transform).rect.height, Mathf.Min(placeHolderWorldPos.y, Screen.height - (rect.height / 2) - ((RectTransform)UIController.Instance.UIInformationTopAreaContainer.transform).rect.height)),
                                         0);
    }
}
