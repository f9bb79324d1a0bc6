/*
 * Runs the action of one of its ActionComponents and marks this component as the current
 * selection. Execute clicks a Doozy UIButton for Button and SwitchButton, flips a Toggle for
 * Toggle, and does nothing for any other ActionType. ShowHighlight turns off another component's
 * active highlight, updates the controller's selection, then turns on this highlight.
 */
using System.Linq;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIActionComponent : MonoBehaviour
{
    public ActionType ActionType;
    public System.Collections.Generic.List<GameObject> ActionComponents;

    public GameObject HighlightComponent;

    public SelectableGameObjectController Controller;

    /// <summary>
    /// Execute the click action on the button
    /// </summary>
    /// <param name="index">The index of the possible action component</param>
	public void Execute(int index = 0)
    {
        switch (ActionType)
        {
            case ActionType.Button:
            case ActionType.SwitchButton:
                // index defaults to 0. The list indexer throws if index falls outside
                // ActionComponents.
                ActionComponents[index].GetComponent<UIButton>().ExecuteClick(false);
                break;
            case ActionType.Toggle:
                Toggle toggle = ActionComponents[index].GetComponent<Toggle>();
                if (toggle == null)
                {
                    Debug.LogWarning("Toggle could not be found!");
                    return;
                }
                toggle.isOn = !toggle.isOn;
                break;
        }
    }

    public void ShowHighlight(bool playSound = true)
    {
        // Hide other highlight
        UIActionComponent highlightedComponent = FindObjectsOfType<UIActionComponent>()
            .FirstOrDefault(c => c.HighlightComponent != null && c.HighlightComponent.activeInHierarchy && c != this);
        if (highlightedComponent != null)
        {
            highlightedComponent.HighlightComponent.SetActive(false);
        }
        
        // Passing false stops SetGameObject from calling UpdateSelectionUI. That method calls
        // ShowHighlight, so passing true here would loop back into this method.
        Controller?.SetGameObject(this, false);

        if (HighlightComponent == null) return;
        HighlightComponent.SetActive(true);

        // The hover sound plays only when another highlight was switched off, so the first
        // highlight on a screen is silent.
        if (playSound && highlightedComponent != null)
        {
            SoundController.Instance?.PlaySound(SoundController.Instance.UIButtonHover);
        }
    }

    public void HideHighlight()
    {
    }
}
