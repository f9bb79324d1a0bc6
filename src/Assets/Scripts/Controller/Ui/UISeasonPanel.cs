/*
 * Shows the current month and season in either a compact mobile layout or a wider PC layout,
 * chosen by IsMobile. SetView sizes the panel for that layout and shows the season container only
 * when the current campaign level has seasons active. When no world or level is available it
 * defaults to showing it. Each frame Update reads the current season and
 * SeasonTransitionProgress01. On mobile it swaps in that season's sprite and fills the bar. On PC
 * it slides the current season's sprite out to the left while the next season's sprite slides in
 * from the right. The PC branch relies on the rect and sprite width that SetView caches from Start
 * or the IsMobile setter.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UISeasonPanel : MonoBehaviour
{
    /// <summary>
    /// Cached by SetView; the PC branch of Update takes the container width from
    /// seasonPCContainerRect.
    /// </summary>
    private RectTransform seasonComponentRect;
    private RectTransform seasonPCContainerRect;

    private float progress;
    /// <summary>
    /// Half the spring sprite's width, set only in the PC layout. It is the offset used for
    /// off-screen and parked sprite positions.
    /// </summary>
    private float spriteWidth;

    public GameObject MonthContainer;
    public GameObject SeasonContainerPC;
    public GameObject SeasonContainerMobile;

    [Header("Mobile - GameObjects")]
    public GameObject MobileSprite;
    public Image MobileProgressBar;

    [Header("PC - GameObject")]
    public GameObject SpringSprite;

    public GameObject SummerSprite;
    public GameObject AutumnSprite;
    public GameObject WinterSprite;

    [Header("General")]
    [SerializeField]
    private bool isMobile = false;

    public TextMeshProUGUI MonthLabel;
    public TextMeshProUGUI SeasonText;



    /// <summary>
    /// Setting the flag rebuilds the layout immediately, not only at Start.
    /// </summary>
    public bool IsMobile
    {
        get
        {
            return this.isMobile;
        }
        set
        {
            this.isMobile = value;
            this.SetView();
        }
    }

    private void SetView()
    {
        this.seasonComponentRect = GetComponent<RectTransform>();
        this.seasonPCContainerRect = this.SeasonContainerPC.GetComponent<RectTransform>();
        var seasonMonthRect = this.MonthContainer.GetComponent<RectTransform>();
        var seasonMobileRect = this.SeasonContainerMobile.GetComponent<RectTransform>();

        // Any missing controller or level in the null-conditional chain yields true, so the season
        // container is shown by default.
        var hasSeasonActive = WorldController.Instance?.CurrentCampaignLevel?.LevelConfiguration.Season.Active ?? true;

        if (this.IsMobile)
        {
            // The mobile panel is 180 by 50, split evenly into 90-wide month and season areas. The
            // PC layout below is 440 by 80, split into 200 and 240.
            this.seasonComponentRect.sizeDelta = new Vector2(180, 50);
            seasonMonthRect.sizeDelta = new Vector2(90, 50);
            seasonMobileRect.sizeDelta = new Vector2(90, 50);
            this.SeasonContainerPC.gameObject.SetActive(false);
            this.SeasonContainerMobile.gameObject.SetActive(hasSeasonActive);
        }
        else
        {
            this.seasonComponentRect.sizeDelta = new Vector2(440, 80);
            seasonMonthRect.sizeDelta = new Vector2(200, 80);
            this.seasonPCContainerRect.sizeDelta = new Vector2(240, 80);
            // Read only in the PC branch, because the mobile branch positions no sprites.
            this.spriteWidth = this.SpringSprite.GetComponent<RectTransform>().rect.width / 2;

            this.SeasonContainerMobile.gameObject.SetActive(false);
            this.SeasonContainerPC.gameObject.SetActive(hasSeasonActive);
        }
    }

    private void Start()
    {
        this.SetView();
    }

    // Update is called once per frame
    private void Update()
    {
        this.progress += Time.deltaTime * (int)WorldController.Instance.GameSpeed;

        // Each case sets the label and either the mobile sprite and bar, or all four PC sprites.
        // Sprites outside the current transition are parked at x = -spriteWidth, y = -10.
        switch (WorldController.Instance.CurrentSeason)
        {
            case Season.Spring:
                if (this.IsMobile)
                {
                    // The single mobile image takes the current season's sprite from the PC sprite
                    // object, and the bar fills with the transition progress 0..1.
                    this.MobileSprite.GetComponent<Image>().sprite = this.SpringSprite.GetComponent<Image>().sprite;
                    this.MobileProgressBar.fillAmount = WorldController.Instance.SeasonTransitionProgress01();
                    this.SeasonText.SetText(LocalizationManager.Instance.GetLocalizedValue("Season_Spring"));
                }
                else
                {
                    // The outgoing sprite moves from the container center to off the left side.
                    // With width 240 and spriteWidth 40, progress 0 gives 120 - 40 - (-40) = 120,
                    // and progress 1 gives 120 - 40 - 120 = -40.
                    this.SpringSprite.transform.localPosition = new Vector3(
                        (this.seasonPCContainerRect.sizeDelta.x / 2) - this.spriteWidth - Mathf.Lerp(-this.spriteWidth, this.seasonPCContainerRect.sizeDelta.x / 2, WorldController.Instance.SeasonTransitionProgress01()),
                        0,
                        0);

                    // The incoming season enters from width + spriteWidth and reaches the center
                    // as progress reaches 1. With the numbers above, it goes from 280 to 120.
                    this.SummerSprite.transform.localPosition = new Vector3(
                        Mathf.Lerp(this.seasonPCContainerRect.sizeDelta.x + this.spriteWidth, this.seasonPCContainerRect.sizeDelta.x / 2, WorldController.Instance.SeasonTransitionProgress01()),
                        0,
                        0);

                    // Autumn and winter take no part in the spring-to-summer transition, so they
                    // stay parked out of view.
                    this.AutumnSprite.transform.localPosition = new Vector3(-this.spriteWidth, -10, 0);
                    this.WinterSprite.transform.localPosition = new Vector3(-this.spriteWidth, -10, 0);

                    this.SeasonText.SetText(LocalizationManager.Instance.GetLocalizedValue("Season_Spring"));
                }

                break;
            case Season.Summer:
                if (this.IsMobile)
                {
                    this.MobileSprite.GetComponent<Image>().sprite = this.SummerSprite.GetComponent<Image>().sprite;
                    this.MobileProgressBar.fillAmount = WorldController.Instance.SeasonTransitionProgress01();
                    this.SeasonText.SetText(LocalizationManager.Instance.GetLocalizedValue("Season_Summer"));
                }
                else
                {
                    // The same pattern shifted by one season: spring is parked, summer slides out
                    // and autumn slides in.
                    this.SpringSprite.transform.localPosition = new Vector3(-this.spriteWidth, -10, 0);

                    this.SummerSprite.transform.localPosition = new Vector3(
                        (this.seasonPCContainerRect.sizeDelta.x / 2) - this.spriteWidth - Mathf.Lerp(-this.spriteWidth, this.seasonPCContainerRect.sizeDelta.x / 2, WorldController.Instance.SeasonTransitionProgress01()),
                        0,
                        0);

                    this.AutumnSprite.transform.localPosition = new Vector3(
                        Mathf.Lerp(this.seasonPCContainerRect.sizeDelta.x + this.spriteWidth, this.seasonPCContainerRect.sizeDelta.x / 2, WorldController.Instance.SeasonTransitionProgress01()),
                        0,
                        0);

                    this.WinterSprite.transform.localPosition = new Vector3(-this.spriteWidth, -10, 0);

                    this.SeasonText.SetText(LocalizationManager.Instance.GetLocalizedValue("Season_Summer"));
                }

                break;
            case Season.Autumn:
                if (this.IsMobile)
                {
                    this.MobileSprite.GetComponent<Image>().sprite = this.AutumnSprite.GetComponent<Image>().sprite;
                    this.MobileProgressBar.fillAmount = WorldController.Instance.SeasonTransitionProgress01();
                    this.SeasonText.SetText(LocalizationManager.Instance.GetLocalizedValue("Season_Autumn"));
                }
                else
                {
                    // Autumn slides out and winter slides in, while spring and summer stay parked.
                    this.SpringSprite.transform.localPosition = new Vector3(-this.spriteWidth, -10, 0);
                    this.SummerSprite.transform.localPosition = new Vector3(-this.spriteWidth, -10, 0);

                    this.AutumnSprite.transform.localPosition = new Vector3(
                        (this.seasonPCContainerRect.sizeDelta.x / 2) - this.spriteWidth - Mathf.Lerp(-this.spriteWidth, this.seasonPCContainerRect.sizeDelta.x / 2, WorldController.Instance.SeasonTransitionProgress01()),
                        0,
                        0);

                    this.WinterSprite.transform.localPosition = new Vector3(
                        Mathf.Lerp(this.seasonPCContainerRect.sizeDelta.x + this.spriteWidth, this.seasonPCContainerRect.sizeDelta.x / 2, WorldController.Instance.SeasonTransitionProgress01()),
                        0,
                        0);

                    this.SeasonText.SetText(LocalizationManager.Instance.GetLocalizedValue("Season_Autumn"));
                }

                break;
            case Season.Winter:
                if (this.IsMobile)
                {
                    this.MobileSprite.GetComponent<Image>().sprite = this.WinterSprite.GetComponent<Image>().sprite;
                    this.MobileProgressBar.fillAmount = WorldController.Instance.SeasonTransitionProgress01();
                    this.SeasonText.SetText(LocalizationManager.Instance.GetLocalizedValue("Season_Winter"));
                }
                else
                {
                    // In winter, spring is the incoming sprite, so the cycle wraps from winter
                    // back to spring.
                    this.SpringSprite.transform.localPosition = new Vector3(
                        Mathf.Lerp(this.seasonPCContainerRect.sizeDelta.x + this.spriteWidth, this.seasonPCContainerRect.sizeDelta.x / 2, WorldController.Instance.SeasonTransitionProgress01()),
                        0,
                        0);

                    // Summer and autumn take no part in the winter-to-spring transition and stay
                    // parked.
                    this.SummerSprite.transform.localPosition = new Vector3(-this.spriteWidth, -10, 0);
                    this.AutumnSprite.transform.localPosition = new Vector3(-this.spriteWidth, -10, 0);

                    this.WinterSprite.transform.localPosition = new Vector3(
                        (this.seasonPCContainerRect.sizeDelta.x / 2) - this.spriteWidth - Mathf.Lerp(-this.spriteWidth, this.seasonPCContainerRect.sizeDelta.x / 2, WorldController.Instance.SeasonTransitionProgress01()),
                        0,
                        0);

                    this.SeasonText.SetText(LocalizationManager.Instance.GetLocalizedValue("Season_Winter"));
                }

                break;
        }
    }
}
