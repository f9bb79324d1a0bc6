/*
 * Shows a tooltip prefab under the first Canvas found when the pointer enters this UI element, and
 * destroys it when the pointer leaves or the component is disabled. At Start the text comes from
 * the required LocalizedText unless its key has a placeholder; UpdateText can replace it later.
 * GetPosition picks a point beside this element's RectTransform from TextAlignment, or a custom
 * placeholder's position. Update fades the spawned tooltip in by writing a rising fade value to
 * its CanvasGroup alpha; with a speed of 5 it is fully opaque after 0.2 s.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(LocalizedText))]
public class ToolTipPopup : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private float toolTipFadeSpeed = 5f;

    private GameObject activeToolTip;
    private Canvas canvasRef;
    private float toolTipFadeValue;
    private int toolTipFadeDirection;

    private string text;
    public SpriteAlignment TextAlignment;

    public bool ShowOnlyWithValue = true;
    public GameObject CustomPlaceholder;

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Skips the tooltip when the text equals the configured not-found string. With
        // ShowOnlyWithValue off, that string is shown as is.
        if (ShowOnlyWithValue && text == GameplayConfig.TranslationKeyNotFoundString)
        {
            return;
        }

        ShowToolTip(text, GetPosition());
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HideToolTip();
    }

    void OnDisable()
    {
        HideToolTip();
    }

    private void ShowToolTip(string text, Vector3 position)
    {
        toolTipFadeDirection = 1;

        // Requires Start to have run so canvasRef is set. Parenting to the canvas makes the prefab
        // draw as UI. The prefab must carry a TextMeshProUGUI child and, for Update, a
        // CanvasGroup.
        activeToolTip = Instantiate(PrefabController.Instance.UIToolTip, Vector2.zero, Quaternion.identity, canvasRef.transform);
        activeToolTip.GetComponentInChildren<TextMeshProUGUI>().SetText(text);
        activeToolTip.transform.position = position;
    }

    private void HideToolTip()
    {
        if (activeToolTip == null)
        {
            return;
        }

        // Resetting the fade value to 0 makes the next tooltip fade in from fully transparent.
        Destroy(activeToolTip.gameObject);
        toolTipFadeDirection = -1;
        toolTipFadeValue = 0;
    }

    /// <summary>
    /// The top row adds half the height, the middle row subtracts a quarter, and the bottom row
    /// subtracts the full height. Left and right shift by half the width, capped at Screen.width.
    /// Example: a 100x40 rect with BottomRight gives transform.position + (50, -40, 0). Custom
    /// requires CustomPlaceholder to be assigned.
    /// </summary>
    private Vector3 GetPosition()
    {

        switch (TextAlignment)
        {
            case SpriteAlignment.TopLeft:
                return transform.position + new Vector3(Mathf.Max(-Screen.width, -GetComponent<RectTransform>().rect.width / 2), GetComponent<RectTransform>().rect.height / 2, 0);
            case SpriteAlignment.TopCenter:
                return transform.position + new Vector3(0, GetComponent<RectTransform>().rect.height / 2, 0);
            case SpriteAlignment.TopRight:
                return transform.position + new Vector3(Mathf.Min(Screen.width, GetComponent<RectTransform>().rect.width / 2), GetComponent<RectTransform>().rect.height / 2, 0);
            case SpriteAlignment.LeftCenter:
                return transform.position + new Vector3(Mathf.Max(-Screen.width, -GetComponent<RectTransform>().rect.width / 2), -GetComponent<RectTransform>().rect.height / 4, 0);
            case SpriteAlignment.Center:
            default:
                return transform.position + new Vector3(0, -GetComponent<RectTransform>().rect.height / 4, 0);
            case SpriteAlignment.RightCenter:
                return transform.position + new Vector3(Mathf.Min(Screen.width, GetComponent<RectTransform>().rect.width / 2), -GetComponent<RectTransform>().rect.height / 4, 0);
            case SpriteAlignment.BottomLeft:
                return transform.position + new Vector3(Mathf.Max(-Screen.width, -GetComponent<RectTransform>().rect.width / 2), -GetComponent<RectTransform>().rect.height, 0);
            case SpriteAlignment.BottomCenter:
                return transform.position + new Vector3(0, -GetComponent<RectTransform>().rect.height, 0);
            case SpriteAlignment.BottomRight:
                return transform.position + new Vector3(Mathf.Min(Screen.width, GetComponent<RectTransform>().rect.width / 2), -GetComponent<RectTransform>().rect.height, 0);
            case SpriteAlignment.Custom:
                return CustomPlaceholder.transform.position;
        }
    }

    /// <summary>
    /// Only stores the text; an open tooltip keeps its old text until the next pointer enter.
    /// </summary>
    public void UpdateText(string newText)
    {
        text = newText;
    }

    // Start is called before the first frame update
    void Start()
    {
        LocalizedText localizedText = GetComponent<LocalizedText>();
        // Keys with a placeholder leave text to UpdateText.
        if (localizedText != null && !localizedText.KeyHasPlaceholder)
        {
            text = localizedText.GetTranslatedText();
        }

        canvasRef = GameObject.FindObjectOfType<Canvas>();
        toolTipFadeDirection = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (activeToolTip == null)
        {
            return;
        }
        
        toolTipFadeValue += Time.deltaTime * toolTipFadeDirection * toolTipFadeSpeed;
        toolTipFadeValue = Mathf.Clamp(toolTipFadeValue, 0f, 1f);

        activeToolTip.GetComponent<CanvasGroup>().alpha = toolTipFadeValue;
        activeToolTip.SetActive(toolTipFadeValue != 0);
    }

}
