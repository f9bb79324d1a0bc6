/*
 * Drives the level-select screen for one world. Once the world and the prefabs are available, it
 * creates one button per visible level in a horizontal scroll container and jumps to the last
 * unlocked level. After that, every frame keeps the scrollbar, CurrentIndex and the selected level
 * button in step. CurrentIndex is the shared hub: arrow buttons, keyboard navigation and button
 * clicks change it, while free scrolling writes it back from the scrollbar position. Keyboard
 * navigation walks a separate SelectableGameObjects list whose highlight follows the scroll.
 * Playing a level stores its name in GlobalDataController and fades to the loading scene, which
 * reads CurrentWorld back through the static Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Doozy.Engine.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft;

public class LevelController : MonoBehaviour, ISelectableGameObject
{
    /// <summary>
    /// When true, Update eases ScrollBar.value toward CurrentIndex * ItemDistance instead of
    /// deriving CurrentIndex from the scrollbar.
    /// </summary>
    private bool activeTransition;
    /// <summary>
    /// Set once the level buttons have been built in Update, so AddLevels runs a single time.
    /// </summary>
    private bool loaded;
    private int currentIndex;
    [Header("ScrollView settings")]
    public int PreviousIndex;
    /// <summary>
    /// Scrollbar distance between neighboring buttons, 1 / (buttons - 1); e.g. 5 buttons give 0.25,
    /// so button 2 sits at value 0.5.
    /// </summary>
    [ReadOnly]
    public float ItemDistance;
    private LevelButton previousSelectedLevel;
    private LevelButton selectedLevel;
    private Vector3 downPosition;
    private bool isDragging;
    /// <summary>
    /// Set by ScrollToIndex. While it is true and no transition runs, Update stops overwriting
    /// CurrentIndex from the scrollbar. It is cleared only when a transition settles.
    /// </summary>
    private bool levelButtonHasClicked;
    /// <summary>
    /// Assigned in Start; LoadingController reads CurrentWorld through it.
    /// </summary>
    public static LevelController Instance;

    [Header("Game Objects")]
    public GameObject LevelContainer;

    public Scrollbar ScrollBar;
    public GameObject LeftButton;
    public GameObject RightButton;
    public TextMeshProUGUI HeaderText;
    public GameObject NewLevelFeatureContainer;
    public TextMeshProUGUI NewLevelFeatureLabel;
    public Image NewLevelFeatureIcon;
    public UIActionComponent BackButton;
    public UIActionComponent PlayButton;

    [Header("Data")]
    [ReadOnly]
    public WorldItem CurrentWorld;
    [ReadOnly] public LevelItem CurrentLevel;

    public int CurrentIndex
    {
        get { return currentIndex; }
        set
        {
            // Only a real change moves the old value into PreviousIndex, so writing the same index
            // again keeps the earlier PreviousIndex.
            if (currentIndex == value) return;
            PreviousIndex = currentIndex;
            currentIndex = value;
        }
    }

    public LevelButton SelectedLevel
    {
        get { return selectedLevel; }
        set
        {
            // Reassigning the same button is ignored, so it isn't scaled up again and the feature
            // panel isn't refreshed.
            if (selectedLevel == value) return;
            previousSelectedLevel = selectedLevel;
            selectedLevel = value;
            selectedLevel.ScaleUp();
            // The null check covers the first selection, when there is no previous button to
            // shrink.
            previousSelectedLevel?.ScaleDown();
            // Play is enabled only if the current world has an unlocked level whose Id equals this
            // button's LevelId.
            PlayButton.ActionComponents[0].GetComponent<UIButton>().Interactable = CurrentWorld.Levels.Any(l => l.Id == selectedLevel.CampaignData.LevelId && l.Unlocked);

            // Any exception from the localization lookup or the label and icon updates hides the
            // new-feature panel instead of showing it.
            try
            {
                // The key is built from the button's LevelId; the text and icon are green when the
                // level is unlocked and gray otherwise.
                var newFeatureText = LocalizationManager.Instance.GetLocalizedValue($"World_Europe_Level_{selectedLevel.CampaignData.LevelId}_NewFeature");
                NewLevelFeatureLabel.SetText(
                    selectedLevel.LevelItem.Unlocked
                        ? Helper.GetColoredText(newFeatureText, GameColors.Font_Green)
                        : Helper.GetColoredText(newFeatureText, GameColors.Font_Gray));
                NewLevelFeatureIcon.color = selectedLevel.LevelItem.Unlocked ? GameColors.Font_Green : GameColors.Font_Gray;
                NewLevelFeatureContainer.GetComponentInChildren<UICustomAnimation>(true).Show();
            }
            catch
            {
                NewLevelFeatureContainer.GetComponentInChildren<UICustomAnimation>(true).Hide();
            }
        }
    }

    //Controls
    public int SelectedGameObjectIndex { get; set; }
    public List<UIActionComponent> SelectableGameObjects { get; set; }
    public UIActionComponent SelectedGameObject { get; set; }

    public void ScrollLeft()
    {
        // Clamped at 0. Setting activeTransition lets Update ease the scrollbar to the new index.
        CurrentIndex = Mathf.Max(0, CurrentIndex - 1);
        activeTransition = true;
        SoundController.Instance.PlaySound(SoundController.Instance.UISlide);
    }

    public void ScrollRight()
    {
        // Clamped to the last child of LevelContainer, so scrolling past the end keeps the last
        // button.
        CurrentIndex = Mathf.Min(LevelContainer.transform.childCount - 1, CurrentIndex + 1);
        activeTransition = true;
        SoundController.Instance.PlaySound(SoundController.Instance.UISlide);
    }

    public void BackToStartScreen()
    {
        FadeController.Instance.FadeScene(SceneType.StartScene.ToString());
    }

    public void PlaySelectedLevel()
    {
        // Inaccessible buttons do nothing. The level's Name becomes LevelToLoad, which
        // LoadingController uses for the level file and animation clip. First requires
        // CurrentWorld to contain the button's LevelId.
        if (!SelectedLevel.Accessible) return;
        GlobalDataController.Instance.LevelToLoad = SelectedLevel.LevelItem.Name;
        CurrentLevel = CurrentWorld.Levels.First(l => l.Id == SelectedLevel.CampaignData.LevelId);
        FadeController.Instance.FadeScene(SceneType.LoadingScene.ToString());
        SoundController.Instance.StopMusicWithFade(1F);
    }

    public void ScrollToIndex(int index)
    {
        if (CurrentIndex == index) return;
        // No transition is started here; CurrentIndex changes and the flag keeps the scrollbar
        // from overriding it, so the next Update selects the clicked button directly.
        levelButtonHasClicked = true;
        CurrentIndex = index;
        SoundController.Instance.PlaySound(SoundController.Instance.UISlide);
    }

    public void SelectPreviousGameObject()
    {
        // Moving left never reaches index 0; from index 1 nothing happens. In keyboard and mobile
        // mode index 0 is BackButton, reached only through SetGameObject(0).
        if (SelectedGameObjectIndex - 1 < 1) return;
        SelectedGameObjectIndex--;
        SelectedGameObject = SelectableGameObjects[SelectedGameObjectIndex];
        if (SelectedGameObject.GetComponent<LevelButton>() != null)
            ScrollLeft();
        UpdateSelectionUI();
    }

    public void SelectNextGameObject()
    {
        // Nothing happens while index 0 is selected or at the last entry. Moving onto a level
        // button scrolls right only from index 2 on, since in keyboard and mobile mode index 1 is
        // the first level.
        if (SelectedGameObjectIndex == 0 || SelectedGameObjectIndex + 1 >= SelectableGameObjects.Count) return;
        SelectedGameObjectIndex++;
        SelectedGameObject = SelectableGameObjects[SelectedGameObjectIndex];
        if (SelectedGameObject.GetComponent<LevelButton>() != null && SelectedGameObjectIndex > 1)
            ScrollRight();
        UpdateSelectionUI();
    }

    public void SetGameObject(int index)
    {
        // Unlike the arrow methods this neither checks bounds nor scrolls, so the index must lie
        // inside SelectableGameObjects.
        SelectedGameObjectIndex = index;
        SelectedGameObject = SelectableGameObjects[SelectedGameObjectIndex];
        UpdateSelectionUI();
    }

    public void ExecuteGameObject()
    {
        // For level buttons the ActionComponents list also holds the play button's first action,
        // appended in InitSelectableGameObjects.
        var actionComponent = SelectedGameObject.GetComponent<UIActionComponent>();
        if (actionComponent) actionComponent.Execute();
    }

    public void InitSelectableGameObjects(ControlMode controlMode)
    {
        SelectableGameObjects = new List<UIActionComponent>();
        foreach (var c in LevelContainer.GetComponentsInChildren<UIActionComponent>())
        {
            // Executing a level button therefore also runs the play button's first action.
            c.ActionComponents.Add(PlayButton.ActionComponents[0]); //Add first play button
            SelectableGameObjects.Add(c);
        }

        if (controlMode == ControlMode.Keyboard || controlMode == ControlMode.Mobile)
        {
            // BackButton goes first, shifting level button n to entry n + 1; e.g. CurrentIndex 2
            // selects entry 3.
            SelectableGameObjects.Insert(0, BackButton);
            SelectedGameObject = SelectableGameObjects[1 + CurrentIndex];
        }
        else
        {
            SelectedGameObject = SelectableGameObjects[CurrentIndex];
        }

        // Recovers the list position so the arrow methods step from the right entry.
        SelectedGameObjectIndex = SelectableGameObjects.IndexOf(SelectedGameObject);
        UpdateSelectionUI();
    }

    public void UpdateSelectionUI(bool playSound = true)
    {
        var selectedButton = SelectedGameObject.GetComponent<UIActionComponent>();
        if (selectedButton == null)
        {
            return;
        }

        // Only the first other component with an active highlight is hidden. The selected one is
        // excluded so it isn't hidden and shown again.
        var otherSelecedActionComponent = SelectableGameObjects.Select(c => c.GetComponent<UIActionComponent>())
            .FirstOrDefault(c =>
                c.HighlightComponent != null && c.HighlightComponent.activeInHierarchy && c != selectedButton);
        otherSelecedActionComponent?.HideHighlight();
        selectedButton.ShowHighlight(playSound);
    }

    private void AddLevels()
    {
        int index = 0;
        // Hidden levels get no button, so a button's index counts only visible levels and can
        // differ from its position in CurrentWorld.Levels.
        foreach (var l in CurrentWorld.Levels.Where(l => !l.Hidden))
        {
            var levelButtonObject = Instantiate(PrefabController.Instance.UILevelButtonPrefab, Vector2.zero, Quaternion.identity, LevelContainer.transform);
            var levelButton = levelButtonObject.GetComponent<LevelButton>();
            levelButton.Init(index, l);
            index++;
        }

        // Must follow the instantiation loop, because ItemDistance depends on the child count.
        InitLevelItems();
    }

    private void InitLevelItems()
    {
        // Max(1, ...) avoids a division by zero with 0 or 1 buttons; ItemDistance is then 1.
        ItemDistance = 1F / Mathf.Max(1, LevelContainer.transform.childCount - 1);
        if (CurrentWorld.Levels.Any() && Instance.LevelContainer.transform.childCount > 0)
        {
            // Last throws when no visible level is unlocked, so the world needs at least one
            // unlocked visible level.
            var lastUnlockedLevel = CurrentWorld.Levels.Last(l => !l.Hidden && l.Unlocked);
            LevelButton lastUnlockedLevelButton =
                Instance.LevelContainer.transform.Cast<Transform>()
                    .Select(o => o.GetComponent<LevelButton>()).First(l => l.LevelItem.Id == lastUnlockedLevel.Id);
            CurrentIndex = lastUnlockedLevelButton.ScrollBarIndex;
            // Writing the scrollbar directly, without activeTransition, places the start position
            // with no easing.
            ScrollBar.value = lastUnlockedLevelButton.ScrollBarIndex * ItemDistance;
            SelectLevelButton(lastUnlockedLevelButton.ScrollBarIndex);
        }
    }

    private void SelectLevelButton(int index)
    {
        // Out-of-range indexes are ignored, since GetChild would throw for them.
        if (index >= Instance.LevelContainer.transform.childCount) return;
        var levelButton = Instance.LevelContainer.transform.GetChild(index)?.GetComponent<LevelButton>();
        if (levelButton == null || SelectedLevel == levelButton)
        {
            return;
        }

        SelectedLevel = levelButton;
        return;
    }

    private void Start()
    {
        Instance = this;

        // When no world matches WorldToLoad, CurrentWorld stays null and Update never builds the
        // level buttons.
        CurrentWorld = GlobalDataController.Instance.Worlds.FirstOrDefault(w => w.Key == GlobalDataController.Instance.WorldToLoad);
        if (CurrentWorld == null)
        {
            Debug.LogWarning("Level not found - empty level tile will be created!");
        }
        else
        {
            var headerTextLocalized = HeaderText.GetComponent<LocalizedText>();
            headerTextLocalized.Key = CurrentWorld.Key;
            headerTextLocalized.UpdateTranslation();
        }

        if (GlobalDataController.Instance.ControlMode == ControlMode.Switch)
        {
            LeftButton.SetActive(false);
            RightButton.SetActive(false);
            // In Switch mode the arrows are hidden and the play button is moved to (-999, -999,
            // -999). Its first action still reaches the level buttons through
            // InitSelectableGameObjects.
            PlayButton.transform.position = Vector3.one * -999F;
        }
    }

    private void Update()
    {
        // Building waits until PrefabController.Instance exists, because AddLevels instantiates
        // its button prefab. The selectable list is built afterwards so that it contains the new
        // buttons.
        if (!loaded && PrefabController.Instance != null && CurrentWorld != null)
        {
            AddLevels();
            loaded = true;
            InitSelectableGameObjects(GlobalDataController.Instance.ControlMode);
        }

        //Continue looping music
        if (SoundController.Instance.MusicEnabled &&
            !SoundController.Instance.MusicSource1.isPlaying && !SoundController.Instance.MusicSource2.isPlaying)
            SoundController.Instance.PlayMusicWithFade(SoundController.Instance.MainTheme, 1F, MediaMode.Stop);

        //smooth switching 
        if (activeTransition)
        {
            // Each frame covers 20% of the remaining distance; e.g. from 0 toward 0.5 the value
            // goes 0.1, 0.18, 0.244 and so on. The transition ends once it is within 0.001.
            ScrollBar.value = Mathf.Lerp(ScrollBar.value, CurrentIndex * ItemDistance, .2f);
            if (Mathf.Abs(ScrollBar.value - (CurrentIndex * ItemDistance)) < 0.001F)
            {
                activeTransition = false;
                levelButtonHasClicked = false;
            }
        }
        else if (!levelButtonHasClicked)
        {
            // Rounds the scrollbar to the nearest button. With ItemDistance 0.25, value 0.6 gives
            // floor((0.6 - 0.125) / 0.25) + 1 = 2, and 0.1 gives floor(-0.1) + 1 = 0. The result
            // is then clamped to the child range.
            CurrentIndex = Mathf.Max(0,
                Mathf.Min(LevelContainer.transform.childCount - 1,
                    Mathf.FloorToInt((ScrollBar.value - (ItemDistance / 2)) / ItemDistance) + 1));
        }

        // Runs every frame; SelectLevelButton returns early when the button at CurrentIndex is
        // already selected.
        SelectLevelButton(CurrentIndex);

        if (Input.GetMouseButtonDown(0)
            && activeTransition == false)
        {
            downPosition = Input.mousePosition;
            if (downPosition != Vector3.zero)
            {
                if (Vector3.Distance(downPosition, Input.mousePosition) > 5F)
                {
                    isDragging = true;
                }
            }

            activeTransition = false;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Releasing the mouse starts a transition, so after a free drag the scrollbar snaps to
            // the button derived from its position.
            activeTransition = true;
        }

        // LeftShift+N unlocks the first locked level of the first entry in
        // GlobalDataController.Worlds, not necessarily CurrentWorld, and saves.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.N))
        {
            //Unlock next level
            var nextLevel = GlobalDataController.Instance.Worlds.First().Levels.FirstOrDefault(l => !l.Unlocked);
            if (nextLevel != null)
                nextLevel.Unlocked = true;
            GlobalDataController.Instance.SaveSettings();
        }

        // LeftShift+L unlocks every level of the first world and saves.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.L))
        {
            //Unlock all levels
            foreach (var l in GlobalDataController.Instance.Worlds.First().Levels)
                l.Unlocked = true;
            GlobalDataController.Instance.SaveSettings();
        }
        // LeftShift+R locks every level of the first world, then unlocks the level whose Id is 11
        // before saving.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.R))
        {
            //Lock all levels
            foreach (var l in GlobalDataController.Instance.Worlds.First().Levels)
                l.Unlocked = false;
            GlobalDataController.Instance.Worlds.First().Levels.FirstOrDefault(l => l.Id == 11).Unlocked = true;
            GlobalDataController.Instance.SaveSettings();
        }

        // UpArrow selects entry CurrentIndex + 1, which is the current level when BackButton sits
        // at index 0.
        if (Input.GetKeyDown(KeyCode.LeftArrow)) SelectPreviousGameObject();
        if (Input.GetKeyDown(KeyCode.RightArrow)) SelectNextGameObject();
        if (Input.GetKeyDown(KeyCode.DownArrow)) SetGameObject(0);
        if (Input.GetKeyDown(KeyCode.UpArrow)) SetGameObject(Instance.CurrentIndex + 1);
        if (Input.GetKeyDown(KeyCode.Return)) ExecuteGameObject();
    }
}
