using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlobalDataController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake before LoadWorlds and LoadSettings run, so LoadSettings and the tutorial
	/// coroutines can reach this object through Instance.
	/// </summary>
	public static GlobalDataController Instance;

	[Header("Global settings")]
	[ReadOnly]
	public bool UIEditMode;
	[ReadOnly]
	public bool BlockCameraInteractions;
	[ReadOnly]
	public bool BlockKeyInteractions;

	public string LevelToLoad;
	public string WorldToLoad;

	/// <summary>
	/// Saved progress merged with the built-in list from CreateWorlds; SaveWorlds writes nothing
	/// while this is null.
	/// </summary>
	public List<WorldItem> Worlds;
	public GameSettingScript Settings;

	[ReadOnly]
	public ControlMode ControlMode;

	/// <summary>
	/// Builds the default list first so it serves both as the merge source and as the fallback. If
	/// loading or merging throws for any reason, the catch discards the saved data and uses the
	/// defaults. A null loaded list also lands there, because the merge queries it with LINQ.
	/// </summary>
	private void LoadWorlds()
	{
		var tempWorlds = CreateWorlds();

		try
		{
			Worlds = FileEncryption.Load<List<WorldItem>>(Application.dataPath + @"/Resources/Worlds.dat");
			UpdateWorldsData(tempWorlds);

			SaveWorlds();
		}
		catch
		{
			Worlds = tempWorlds;
		}

		// Runs on both the success and the fallback path, so the file ends up holding the current
		// list either way.
		SaveWorlds();
	}

	public void SaveWorlds()
	{
		if (Worlds == null)
			return;

		FileEncryption.Save(Worlds, Application.dataPath + @"/Resources/Worlds.dat");
	}

	/// <summary>
	/// Default catalogue: one world and its levels. Level Ids are not contiguous (0 to 3, then 11
	/// to 24). The merge sorts levels by Id, so a new level's Id decides where it appears. Fields
	/// not set here keep the LevelItem defaults.
	/// </summary>
	private List<WorldItem> CreateWorlds()
	{
		return new List<WorldItem>()
		{
			new WorldItem()
			{
				Accessible = true,
				
				Key = "World_Europe",
				Levels = new List<LevelItem>()
				{
					new LevelItem() { 
						// The first four levels are unlocked, hidden and marked as demo levels.
						// Europe_Switzerland is the only other level unlocked by default.
						Id = 0,
						Name = "Europe_Alpha", 
						Unlocked = true,
						Hidden = true,
						IsDemoLevel = true
					},
					new LevelItem() { 
						Id = 1,
						Name = "Europe_Netherlands", 
						Unlocked = true, 
						Hidden = true,
						IsDemoLevel = true
					},
					new LevelItem()
					{
						Id = 2,
						Name = "Europe_Poland", 
						Unlocked = true,
						Hidden = true,
						IsDemoLevel = true						
					},
					new LevelItem()
					{
						Id = 3,
						Name = "Europe_Slovenia", 
						Unlocked = true,
						Hidden = true,
						IsDemoLevel = true						
					},
					new LevelItem()
					{
						Id = 11,
						Name = "Europe_Switzerland", 
						Unlocked = true,
					},
					new LevelItem()
					{
						Id = 12,
						Name = "Europe_Latvia", 
					},
					new LevelItem()
					{
						Id = 13,
						Name = "Europe_Portugal",
					},
					new LevelItem()
					{
						Id = 14,
						Name = "Europe_Ireland",
					},
					new LevelItem()
					{
						Id = 15,
						Name = "Europe_Austria",
					},
					new LevelItem()
					{
						Id = 16,
						Name = "Europe_Hungary",
					},
					new LevelItem()
					{
						Id = 17,
						Name = "Europe_Italy",
					},
					new LevelItem()
					{
						Id = 18,
						Name = "Europe_CzechRepublic",
					},
					new LevelItem()
					{
						Id = 19,
						Name = "Europe_Germany",
					},
					new LevelItem()
					{
						Id = 20,
						Name = "Europe_UK",
					},
					new LevelItem()
					{
						Id = 21,
						Name = "Europe_France",
					},
					new LevelItem()
					{
						Id = 22,
						Name = "Europe_Finland",
					},
					new LevelItem()
					{
						Id = 23,
						Name = "Europe_Spain",
					},
					new LevelItem()
					{
						Id = 24,
						Name = "Europe_Croatia",
					}
				}
			}
		};
	}

	/// <summary>
	/// Worlds are matched by Key and levels by Name, and anything missing from the saved data is
	/// appended as it stands. For a matching level, the defaults can raise Unlocked but never lower
	/// it, so progress survives. For example, a saved Europe_Latvia with Unlocked true stays true
	/// although its default is false. IsDemoLevel and Hidden always take the default values.
	/// </summary>
	private void UpdateWorldsData(List<WorldItem> worlds)
	{
		foreach (var singleWorld in worlds)
		{
			var foundWorld = Worlds.FirstOrDefault(w => w.Key == singleWorld.Key);
			if (foundWorld == null)
			{
				Worlds.Add(singleWorld);
			}
			else
			{
				foreach (var singleLevel in singleWorld.Levels)
				{
					var foundLevel = foundWorld.Levels.FirstOrDefault(l => l.Name == singleLevel.Name);
					if (foundLevel == null)
					{
						foundWorld.Levels.Add(singleLevel);
					}
					else
					{
						if (singleLevel.Unlocked)
							foundLevel.Unlocked = true;

						// CriticalSituationType is filled only when the saved value is unset. If
						// both the saved and the default values are null, None is used, so the
						// field is not null after a merge.
						if (foundLevel.CriticalSituationType == null)
							foundLevel.CriticalSituationType = singleLevel.CriticalSituationType ?? CriticalSituationType.None;

						foundLevel.Name = singleLevel.Name;
						foundLevel.IsDemoLevel = singleLevel.IsDemoLevel;
						foundLevel.Hidden = singleLevel.Hidden;
					}
				}

				// Appended levels land at the end of the list, so re-sorting by Id puts them back
				// in order.
				foundWorld.Levels = foundWorld.Levels.OrderBy(i => i.Id).ToList();
			}
		}

		// Worlds appended during the merge are placed among the others by this sort on Id.
		Worlds = Worlds.OrderBy(i => i.Id).ToList();
	}

	/// <summary>
	/// Settings must be assigned before the language, tutorial list, quality level and sound flags
	/// are read from it. Any exception, including a failed load, sends control to the catch. The
	/// catch uses fresh defaults and saves them, so the next start finds a file.
	/// </summary>
	private void LoadSettings()
	{
		try
		{
			Settings = FileEncryption.Load<GameSettingScript>(Application.dataPath + @"/Resources/Settings.dat");

			// Reads Instance, which Awake set to this object before calling LoadSettings.
			LocalizationManager.Instance.SetLanguage(Instance.Settings.Language);

			Settings.UpdateTutorialItems();

			QualitySettings.SetQualityLevel(Settings.QualitySettingId);
			
			SoundController.Instance.MusicEnabled = Settings.Music.Enabled;
			SoundController.Instance.SoundEnabled = Settings.Sound.Enabled;

			// Mixer volumes are applied through this coroutine instead of directly; it is started
			// on both the success and the fallback path.
			StartCoroutine(DelayedAudioValuesLoad());
		}
		catch
		{
			Settings = new GameSettingScript();

			Settings.UpdateTutorialItems();

			// The overload without arguments is used when no saved language is available.
			LocalizationManager.Instance.SetLanguage();

			StartCoroutine(DelayedAudioValuesLoad());

			SaveSettings();
		}
	}

	/// <summary>
	/// When a UIController exists, the level timer's visibility is first matched to
	/// LevelTimeActive, so toggling that setting and saving updates the screen as well.
	/// </summary>
	public void SaveSettings()
	{
		if (UIController.Instance != null)
		{
			UIController.Instance.LevelTimeLevel?.gameObject.SetActive(this.Settings.LevelTimeActive);
		}

		FileEncryption.Save(Settings, Application.dataPath + @"/Resources/Settings.dat");
	}

	/// <summary>
	/// Finds the prefab tutorial item of the requested type and shows it after a delay. City,
	/// GlobalResources and Trade start nothing here; they are offered only through
	/// ShowInitialTutorial. First throws if PrefabController has no item of the requested type.
	/// </summary>
	public void ShowTutorial(TutorialType tutorialType)
	{
		switch (tutorialType)
		{
			case TutorialType.CriticalSituation:
				StartCoroutine(ShowTutorialItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.CriticalSituation)));
				break;
			case TutorialType.Port:
				StartCoroutine(ShowTutorialItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.Port)));
				break;
			case TutorialType.Connections:
				StartCoroutine(ShowTutorialItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.Connections)));
				break;
			case TutorialType.Transport:
				StartCoroutine(ShowTutorialItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.Transport)));
				break;
			case TutorialType.Storage:
				StartCoroutine(ShowTutorialItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.Storage)));
				break;
			case TutorialType.Industry:
				StartCoroutine(ShowTutorialItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.Industry)));
				break;
			case TutorialType.City:
				break;
			case TutorialType.GlobalResources:
				break;
			case TutorialType.Trade:
				break;
			case TutorialType.CityUpgrades:
				StartCoroutine(ShowTutorialItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.CityUpgrades)));
				break;
			case TutorialType.IndustryUpgrades:
				StartCoroutine(ShowTutorialItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.IndustryUpgrades)));
				break;
			case TutorialType.ConnectionMode:
				StartCoroutine(ShowTutorialItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.ConnectionMode)));
				break;
			case TutorialType.KnowledgePoints:
				StartCoroutine(ShowTutorialItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.KnowledgePoints)));
				break;
		}
	}

	/// <summary>
	/// After one second, adds to one popup each tutorial that is still unlocked and whose feature
	/// is present in the current level. A feature counts as present through a UI button Counter
	/// above zero, an active season, any landmark building or a visible knowledge panel. City and
	/// GlobalResources need only be unlocked. If nothing qualifies, no popup opens and input is not
	/// blocked.
	/// </summary>
	public IEnumerator ShowInitialTutorial()
	{
		yield return new WaitForSeconds(1f);

		// Connection mode is switched off before the popup opens.
		if (UIController.Instance.ShowConnectionMode)
		{
			UIController.Instance.ShowConnectionMode = false;
		}

		// Clearing first keeps items from an earlier popup from showing again.
		PopupController.Instance.TutorialPopup.ClearItems();

		if (Instance.Settings.TutorialStillUnlocked(TutorialType.City))
		{
			PopupController.Instance.TutorialPopup.AddItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.City), true);
		}

		if (Instance.Settings.TutorialStillUnlocked(TutorialType.GlobalResources))
		{
			PopupController.Instance.TutorialPopup.AddItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.GlobalResources), true);
		}

		if (Instance.Settings.TutorialStillUnlocked(TutorialType.Trade) && UIController.Instance.TradeButton.Counter > 0)
		{
			PopupController.Instance.TutorialPopup.AddItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.Trade), true);
		}

		if (Instance.Settings.TutorialStillUnlocked(TutorialType.Storage) && UIController.Instance.StorageButton.Counter > 0)
		{
			PopupController.Instance.TutorialPopup.AddItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.Storage), true);
		}

		if (Instance.Settings.TutorialStillUnlocked(TutorialType.Industry) && UIController.Instance.IndustryButton.Counter > 0)
		{
			PopupController.Instance.TutorialPopup.AddItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.Industry), true);
		}

		if (Instance.Settings.TutorialStillUnlocked(TutorialType.Port) && UIController.Instance.PortButton.Counter > 0)
		{
			PopupController.Instance.TutorialPopup.AddItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.Port), true);
		}

		if (Instance.Settings.TutorialStillUnlocked(TutorialType.Seasons) && WorldController.Instance.CurrentCampaignLevel.LevelConfiguration.Season.Active)
		{
			PopupController.Instance.TutorialPopup.AddItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.Seasons), true);
		}

		if (Instance.Settings.TutorialStillUnlocked(TutorialType.Landmarks) && WorldController.Instance.Buildings.OfType<LandmarkMapObject>().Any())
		{
			PopupController.Instance.TutorialPopup.AddItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.Landmarks), true);
		}

		if (Instance.Settings.TutorialStillUnlocked(TutorialType.KnowledgePoints) && UIController.Instance.KnowledgePanel.activeInHierarchy)
		{
			PopupController.Instance.TutorialPopup.AddItem(PrefabController.Instance.TutorialItems.First(ti => ti.TutorialType == TutorialType.KnowledgePoints), true);
		}

		if (PopupController.Instance.TutorialPopup.Items.Any())
		{
			PopupController.Instance.TutorialPopup.Show();

			// Both blocking flags are raised only when the popup actually opens.
			Instance.BlockCameraInteractions = true;
			Instance.BlockKeyInteractions = true;
		}
	}

	/// <summary>
	/// Single-item counterpart of ShowInitialTutorial, with the same one-second delay,
	/// connection-mode reset and input blocking.
	/// </summary>
	private IEnumerator ShowTutorialItem(TutorialItem tutorialItem)
	{
		yield return new WaitForSeconds(1f);

		if (UIController.Instance.ShowConnectionMode)
		{
			UIController.Instance.ShowConnectionMode = false;
		}

		PopupController.Instance.TutorialPopup.ClearItems();

		PopupController.Instance.TutorialPopup.AddItem(tutorialItem, true);

		if (PopupController.Instance.TutorialPopup.Items.Any())
		{
			PopupController.Instance.TutorialPopup.Show();

			Instance.BlockCameraInteractions = true;
			Instance.BlockKeyInteractions = true;
		}
	}

	private IEnumerator DelayedAudioValuesLoad()
	{
		// Waits till Audio system will be loaded
		yield return new WaitForSeconds(0f);

		// Each stored level passes through SoundController.MapVolume before it is written to the
		// exposed mixer parameter. These parameter names must exist on that mixer.
		SoundController.Instance.AudioMixer.SetFloat("MasterVolume", SoundController.Instance.MapVolume(Settings.Master));
		SoundController.Instance.AudioMixer.SetFloat("MusicVolume", SoundController.Instance.MapVolume(Settings.Music.Volume));
		SoundController.Instance.AudioMixer.SetFloat("SoundVolume", SoundController.Instance.MapVolume(Settings.Sound.Volume));

		yield break;
	}

	/// <summary>
	/// Always selects PC control and attaches a SteamController to this persistent object, so it
	/// lives as long as this controller.
	/// </summary>
	private void SetControlMode()
	{
		this.ControlMode = global::ControlMode.PC;

		gameObject.AddComponent(typeof(SteamController));
	}

	/// <summary>
	/// Turns the FPSRateScript on this GameObject on or off, and does nothing if none is attached.
	/// </summary>
	public void ToggleFPS()
	{
		var fpsSceneScript = this.GetComponent<FPSRateScript>();
		if (fpsSceneScript == null)
			return;

		fpsSceneScript.enabled = !fpsSceneScript.enabled;
	}

	/// <summary>
	/// Keeps the object across scene loads, sets the control mode and publishes Instance, then
	/// loads worlds and settings. StartScene is requested only after that, so the data is already
	/// loaded when the next scene runs. LoadSettings depends on Instance already being set.
	/// </summary>
	void Awake()
	{
		// Without this call, Instance would point to a destroyed object once StartScene replaces
		// the current scene.
		DontDestroyOnLoad(gameObject);

		SetControlMode();

		Instance = this;

		LoadWorlds();
		LoadSettings();

		SceneManager.LoadScene("StartScene");
	}
}
