using System.Collections.Generic;

public interface ISelectableGameObject
{
    int SelectedGameObjectIndex { get; set; }
    List<UIActionComponent> SelectableGameObjects { get; set; }
    UIActionComponent SelectedGameObject { get; set; }

    void SelectPreviousGameObject();
    void SelectNextGameObject();
    void ExecuteGameObject();
    void UpdateSelectionUI(bool playSound = true);
}
