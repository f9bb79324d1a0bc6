/*
 * Drives one build action button: it shows how many items of its build type are left, marks itself
 * selected on click, and animates a border around itself. Setting Counter refreshes the label and
 * switches the button between its enabled and disabled look through UpdateButton. OnClick calls
 * WorldController.Instance.ResetAllButtons before marking this button selected, and ResetButton is
 * the path that clears the selection again. Update reads the selected and hovered flags each frame
 * and insets the border by borderProgress on all four sides.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIActionButtonScript : MonoBehaviour, IUIActionScript
{
    public float BorderSpeed = 12;
    public int BorderWidth = 3;
    private int counter = 0;
    private bool hovered = false;
    private bool selected = false;
    /// <summary>
    /// Current inset applied to every side of Border. Start sets it to BorderWidth, and Update
    /// keeps it in the range 0 to BorderWidth.
    /// </summary>
    private float borderProgress;
    private Color32 buttonColor;

    [SerializeField]
    private BuildType buildType = new BuildType();
    public bool Available { get; set; }
    public bool ButtonState { get; set; }
    public Animator FadeInAnimator;

    [Header("Components")]
    [ReadOnly]
    public Button Button;

    public GameObject CounterObject;
    public BuildType BuildType
    {
        get
        {
            return this.buildType;
        }
        set
        {
            this.buildType = value;
        }
    }

    public GameObject ToolTipPlaceholder;

    public int Counter
    {
        get
        {
            return this.counter;
        }
        set
        {
            this.counter = value;
            this.CounterText.SetText(this.counter.ToString());

            // A count of zero or below disables the button and hides the counter. A positive count
            // enables it and also reactivates its GameObject.
            this.UpdateButton(this.counter > 0);
        }
    }

    [Header("Images")]
    public Image Background;

    public Image Border;
    public Image IconGameObject;

    // Icon Sprites
    [Header("Icon sprites")]
    public Sprite Icon;

    public Sprite Icon_Disabled;
    public Sprite Icon_Selected;

    public TextMeshProUGUI CounterText;

    public void OnClick()
    {
        WorldController.Instance.ResetAllButtons();

        // The selected sprite and flag are applied after ResetAllButtons returns, so they are what
        // remains once the reset is done.
        this.IconGameObject.sprite = this.Icon_Selected;
        this.selected = true;
    }

    public void OnMouseOver()
    {
        // Hovering a button whose GameObject has no LocalizedText throws here, before any sound or
        // tooltip.
        if (this.GetComponent<LocalizedText>() == null)
        {
            throw new System.Exception("Localization string could not be found!");
        }

        SoundController.Instance.PlaySound(SoundController.Instance.ActionButtonHover);

        this.hovered = true;
        UIController.Instance.ShowActionButtonToolTip(this.BuildType, this.ToolTipPlaceholder);
    }

    public void OnMouseExit()
    {
        this.hovered = false;

        UIController.Instance.HideActionButtonToolTip();
    }

    private void UpdateButton(bool state)
    {
        // Only enabling touches activation; a false state leaves the GameObject as it is and just
        // hides the counter.
        if (state)
        {
            this.gameObject.SetActive(true);
        }

        this.ButtonState = state;
        this.buttonColor = state ? GameColors.ActionButton_IconColorEnabled : GameColors.ActionButton_IconColorDisabled;
        this.IconGameObject.sprite = state ? this.Icon : this.Icon_Disabled;

        this.CounterObject.SetActive(state);
    }

    public void ResetButton()
    {
        if (this.selected)
        {
            // Deselecting restarts the border from 0, and Update grows it back toward BorderWidth
            // at BorderSpeed.
            this.borderProgress = 0;
        }

        this.selected = false;
        this.hovered = false;

        this.UpdateButton(this.Counter > 0);
    }

    // Start is called before the first frame update
    private void Start()
    {
        this.Button = this.GetComponent<Button>();
        this.borderProgress = this.BorderWidth;

        this.UpdateButton(this.Counter > 0);
    }

    // Update is called once per frame
    private void Update()
    {
        if (this.selected == true)
        {
            this.Background.color = GameColors.UIBuildButtonColor_Selected;
            this.borderProgress = 0;
        }
        else
        {
            this.Background.color = GameColors.UIBuildButtonColor_Default;

            // The inset moves toward 0 while hovered and toward BorderWidth otherwise, at
            // BorderSpeed units per second. With the defaults 12 and 3 and a 0.1 s frame, a
            // hovered value of 3 becomes 3 - 1.2 = 1.8, and the clamp holds it within 0..3.
            this.borderProgress = Mathf.Min(
                this.BorderWidth,
                Mathf.Max(0, this.borderProgress + (Time.deltaTime * (this.hovered ? -1 : 1) * this.BorderSpeed)));
        }

        // update border
        Helper.SetLeft((RectTransform)this.Border.gameObject.transform, this.borderProgress);
        Helper.SetRight((RectTransform)this.Border.gameObject.transform, this.borderProgress);
        Helper.SetTop((RectTransform)this.Border.gameObject.transform, this.borderProgress);
        Helper.SetBottom((RectTransform)this.Border.gameObject.transform, this.borderProgress);
    }
}
