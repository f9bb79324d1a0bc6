using System.Collections.Generic;
using System.Linq;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one selected entry of SelectableGameObjects for navigation. SelectedGameObjectIndex must
/// stay in step with SelectedGameObject.
/// </summary>
public class SelectableGameObjectController : MonoBehaviour, ISelectableGameObject
{
    public bool HasOpenModal { get; set; }

    public int SelectedGameObjectIndex { get; set; }

    // List of all buttons that are accessible
    public List<UIActionComponent> SelectableGameObjects { get; set; }

    public UIActionComponent SelectedGameObject { get; set; }

    /// <summary>
    /// Initiate the controller and its children
    /// </summary>
    public void Init(ControlMode controlMode)
    {
        // Needs at least one selectable. The first one is selected without a sound. controlMode is
        // not used here.
        SelectedGameObject = SelectableGameObjects[0];
        SelectedGameObjectIndex = SelectableGameObjects.IndexOf(SelectedGameObject);
        UpdateSelectionUI(false);
    }

    /// <summary>
    /// Selects the previous button
    /// </summary>
    public void SelectPreviousGameObject()
    {
        // Stops at the first entry instead of wrapping. Nothing changes while a modal is open.
        if (SelectedGameObjectIndex - 1 < 0 || HasOpenModal) return;
        SelectedGameObjectIndex--;
        SelectedGameObject = SelectableGameObjects[SelectedGameObjectIndex];
        UpdateSelectionUI(true);
    }

    /// <summary>
    /// Select the next button
    /// </summary>
	public void SelectNextGameObject()
    {
        // Stops at the last entry instead of wrapping.
        if ((SelectedGameObjectIndex + 1) >= SelectableGameObjects.Count || HasOpenModal) return;
        SelectedGameObjectIndex++;
        SelectedGameObject = SelectableGameObjects[SelectedGameObjectIndex];
        UpdateSelectionUI(true);
    }

    /// <summary>
    /// Set a specific button as selected
    /// </summary>
    /// <param name="selectedGameObject"></param>
    /// <param name="updateUI"></param>
	public void SetGameObject(UIActionComponent selectedGameObject, bool updateUI = true)
    {
        // An object not in the list gives index -1. The next SelectNextGameObject then moves to
        // index 0, and SelectPreviousGameObject is ignored.
        SelectedGameObjectIndex = SelectableGameObjects.IndexOf(selectedGameObject);
        SelectedGameObject = selectedGameObject;
        if (updateUI)
        {
            UpdateSelectionUI();
        }
    }

    /// <summary>
    /// Execute the click on the selected button
    /// </summary>
    public void ExecuteGameObject()
    {
        if (HasOpenModal) return;
        var actionComponent = SelectedGameObject.GetComponent<UIActionComponent>();
        if (actionComponent != null)
        {
            actionComponent.Execute();
        }
    }

    /// <summary>
    /// Apply the display of the button as selected when chosen
    /// </summary>
	public void UpdateSelectionUI(bool playSound = true)
    {
        // ShowHighlight hides the previous highlight and calls SetGameObject with updateUI false,
        // so this does not recurse.
        var actionComponent = SelectedGameObject.GetComponent<UIActionComponent>();
        if (actionComponent == null) return;
        foreach (var component in SelectableGameObjects.Select(s => s.GetComponent<UIActionComponent>()))
        {
            component.HideHighlight();
        }
        actionComponent.ShowHighlight(playSound);
    }
}
