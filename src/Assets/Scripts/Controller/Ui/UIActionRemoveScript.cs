/*
 * Drives the remove action button. Clicking it resets all action buttons, marks this one selected
 * and turns on WorldController's DeleteMode. It has no counter, so Start and ResetButton always
 * show the enabled icon. Update runs the same hover and selection border animation as the build
 * buttons, but uses the remove button background colors. FadeInButton activates the GameObject and
 * starts its fade-in Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIActionRemoveScript : MonoBehaviour, IUIActionScript
{
    public float BorderSpeed = 12;
    public int BorderWidth = 3;
    private bool hovered = false;
    private bool selected = false;
    private float borderProgress;
    private Color32 buttonColor;

    [SerializeField]
    private BuildType buildType;
    public bool ButtonState { get; set; }
    public Animator FadeInAnimator;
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

    [Header("Images")]
    public Image Background;

    public Image Border;
    public Image IconGameObject;

    // Icon Sprites
    [Header("Icon sprites")]
    public Sprite Icon;

    public Sprite Icon_Disabled;
    public Sprite Icon_Selected;

    // Components
    [Header("Components")]
    [ReadOnly]
    public Button Button;

    public void OnClick()
    {
        WorldController.Instance.ResetAllButtons();

        // The selection is applied after ResetAllButtons returns, so this button stays selected
        // once the other buttons are reset.
        this.IconGameObject.sprite = this.Icon_Selected;
        this.selected = true;

        WorldController.Instance.DeleteMode = true;
    }

    public void OnMouseOver()
    {
        // Hovering without a LocalizedText on the same GameObject throws. Unlike the build
        // buttons, no hover sound is played here.
        if (this.GetComponent<LocalizedText>() == null)
        {
            throw new System.Exception("Localization string could not be found!");
        }

        this.hovered = true;

        UIController.Instance.ShowActionButtonToolTip(this.BuildType, this.ToolTipPlaceholder);
    }

    public void OnMouseExit()
    {
        this.hovered = false;

        UIController.Instance.HideActionButtonToolTip();
    }

    public void OnRemove()
    {
        if (TutorialController.Instance != null)
        {
        }
    }

    /// <summary>
    /// Sets the state flag and picks the normal or disabled icon; the GameObject's active state is
    /// not touched.
    /// </summary>
    private void SetButtonEnable(bool state)
    {
        this.ButtonState = state;
        this.buttonColor = state ? GameColors.ActionButton_IconColorEnabled : GameColors.ActionButton_IconColorDisabled;
        this.IconGameObject.sprite = state ? this.Icon : this.Icon_Disabled;
    }

    public void ResetButton()
    {
        if (this.selected)
        {
            // A button leaving selection starts its border from 0, so it grows back toward
            // BorderWidth in Update.
            this.borderProgress = 0;
        }

        this.selected = false;
        this.hovered = false;

        this.SetButtonEnable(true);
    }

    public void FadeInButton()
    {
        // The GameObject is activated first so the Animator enabled next runs on an active object.
        this.gameObject.SetActive(true);
        this.FadeInAnimator.enabled = true;
    }

    // Start is called before the first frame update
    private void Start()
    {
        this.Button = this.GetComponent<Button>();

        this.borderProgress = this.BorderWidth;

        this.SetButtonEnable(true);
    }

    // Update is called once per frame
    private void Update()
    {
        if (this.selected == true)
        {
            this.Background.color = GameColors.UIRemoveButtonColor_Selected;
            this.borderProgress = 0;
        }
        else
        {
            this.Background.color = GameColors.UIRemoveButtonColor_Default;

            // Clamped to 0..BorderWidth. With BorderSpeed 12 and a 0.05 s frame, an unhovered
            // value of 0 rises to 0.6, and it caps at 3 with the defaults.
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
