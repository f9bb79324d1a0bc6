using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIControlScript : MonoBehaviour {

    [Header("Game Objects")]
    public TextMeshProUGUI ControlValueLabel;

    [Header("Properties")]
    public KeyCode ControlValue;
    public KeyCode AlternativeControlValue;

    void Start()
    {
        // The alternative key is appended only when set, e.g. "Space / Return"; the label is
        // written once at start.
        var keysString = (AlternativeControlValue != KeyCode.None)
            ? ControlValue.ToString() + " / " + AlternativeControlValue.ToString()
            : ControlValue.ToString();

        ControlValueLabel.SetText(keysString);
    }
}
