// The Unity player's part: registers the scenes, runs the frames and turns typed commands into input.
using System;
using System.IO;
using System.Linq;
using Doozy.Engine.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class GameHost
{
    public const float FrameTime = 0.05f;

    public GameHost(string dataPath)
    {
        Engine.Reset();
        Directory.CreateDirectory(Path.Combine(dataPath, "Resources"));
        Application.dataPath = Path.GetFullPath(dataPath);
        Application.version = "1.0.0";
        Engine.ResourcesPath = FindResources();
        Engine.RegisterScene("BootScene", BuildBootScene);
        Engine.RegisterScene("StartScene", BuildStartScene);
        Engine.RegisterScene("LevelScene", BuildLevelScene);
        Engine.RegisterScene("LoadingScene", BuildLoadingScene);
        Engine.RegisterScene("GameScene", BuildGameScene);
        Engine.RegisterScene("SettingsScene", () => { });
        Engine.RegisterScene("CreditsScene", () => { });
    }

    private static string FindResources() => Path.GetFullPath(typeof(GameHost).Assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyMetadataAttribute), false)
        .Cast<System.Reflection.AssemblyMetadataAttribute>().First(a => a.Key == "ResourcesPath").Value);

    public void Boot()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("BootScene");
        while (!UnityEngine.SceneManagement.SceneManager.GetSceneByName("StartScene").isLoaded)
            Run(1);
        Run(1);
    }

    public void Run(int frames)
    {
        for (var i = 0; i < frames && !Engine.QuitRequested; i++)
            Engine.Frame(FrameTime);
    }

    public void Wait(float seconds) => Run(Mathf.CeilToInt(seconds / FrameTime));

    public void Execute(string line)
    {
        var args = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0) return;
        try
        {
            Command(args);
        }
        catch (Exception e)
        {
            Engine.LogException(e);
        }
    }

    private void Command(string[] args)
    {
        switch (args[0])
        {
            case "wait": Wait(float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "key": PressKeys(args[1]); break;
            case "click": Click(args[1], args.Length > 2 ? int.Parse(args[2]) : 1); break;
            case "show": Show(); break;
            case "select": Select(args[1], int.Parse(args[2])); break;
            case "map": PrintMap(); break;
            case "hover": Hover(args[1], args[2]); break;
            case "lclick": MouseClick(args[1], args[2], 0); break;
            case "rclick": MouseClick(args[1], args[2], 1); break;
            case "drag": Drag(args[1], args[2], args[3], args[4], 0); break;
            case "mdrag": Drag(args[1], args[2], args[3], args[4], 2); break;
            case "scroll": Scroll(args[1]); break;
            case "enter": Enter(args[1]); break;
            case "leave": Leave(args[1]); break;
            case "transport": Transport(args[1], args[2], args[3], args[4]); break;
            case "rightclick": RightClick(args[1], args.Length > 2 ? int.Parse(args[2]) : 1); break;
            case "type": TypeText(args[1], string.Join(" ", args.Skip(2))); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine($"Unknown command: {args[0]}"); break;
        }
    }

    private void PressKeys(string keys)
    {
        var codes = keys.Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray();
        foreach (var code in codes) { Input.SetKey(code, true); Run(1); }
        foreach (var code in codes.Reverse()) { Input.SetKey(code, false); Run(1); }
    }

    public static GameObject Find(string name, int number = 1) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name && g.activeInHierarchy).Skip(number - 1).FirstOrDefault();

    // The object a command names; says so when there is none.
    private static GameObject FindNamed(string name, int number = 1)
    {
        var target = Find(name, number);
        if (target == null) Console.WriteLine($"No active object named {name}");
        return target;
    }

    private void Click(string name, int number)
    {
        var target = FindNamed(name, number);
        if (target == null) return;
        if (target.GetComponent<UIButton>() is UIButton uiButton) uiButton.ExecuteClick();
        else if (target.GetComponent<Button>() is Button button && button.interactable) button.onClick.Invoke();
        else if (target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = !toggle.isOn;
        else if (Handlers<UnityEngine.EventSystems.IPointerClickHandler>(target).Any()) { PointerClick(target, 0); return; }
        Run(1);
    }

    // Picks the N-th option (counted from 1) of the active dropdown of that name, as choosing it from its open list.
    private void Select(string name, int number)
    {
        var dropdown = Find(name)?.GetComponent<Dropdown>();
        if (dropdown == null) { Console.WriteLine($"No active dropdown named {name}"); return; }
        dropdown.value = number - 1;
        Run(1);
    }

    public void Show()
    {
        foreach (var text in UnityEngine.Object.FindObjectsOfType<TMP_Text>().Where(t => t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text) && !Transparent(t)))
            Console.WriteLine($"{text.gameObject.name}: {text.text}");
        foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.isActiveAndEnabled && i.sprite != null && !Transparent(i)))
            Console.WriteLine($"{image.gameObject.name}: [{image.sprite.name}]");
        foreach (var slider in UnityEngine.Object.FindObjectsOfType<Slider>().Where(s => s.gameObject.activeInHierarchy && !Transparent(s)))
            Console.WriteLine($"{slider.gameObject.name}: {slider.value:0.00}");
        foreach (var dropdown in UnityEngine.Object.FindObjectsOfType<Dropdown>().Where(d => d.gameObject.activeInHierarchy && !Transparent(d)))
            Console.WriteLine($"{dropdown.gameObject.name}: " + string.Join(" | ", dropdown.options.Select((o, i) => i == dropdown.value ? $"[{o.text}]" : o.text)));
        foreach (var button in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => (b is Button { interactable: true } || b is UIButton { Interactable: true }) && b.isActiveAndEnabled && !Transparent(b)).Select(b => b.gameObject).Distinct())
            Console.WriteLine($"{button.name}: (button)");
        foreach (var input in UnityEngine.Object.FindObjectsOfType<TMP_InputField>().Where(i => i.isActiveAndEnabled && !Transparent(i)))
            Console.WriteLine($"{input.gameObject.name}: (input) {input.text}");
    }

    // Under a canvas group faded out to nothing (e.g. a popup whose building is off screen): the player sees none of it.
    private static bool Transparent(Component component)
    {
        for (var t = component.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is { alpha: 0f })
                return true;
        return false;
    }

    // Scene building: what an inspector would hold.
    public static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    public static UIButton DoozyButton(string name, Transform parent, UnityAction onClick)
    {
        var button = Ui(name, parent).AddComponent<UIButton>();
        button.OnClick.OnTrigger.Event.AddPersistentListener(onClick);
        return button;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Ui(name, parent).AddComponent<Button>();
        if (onClick != null) button.onClick.AddPersistentListener(onClick);
        return button;
    }

    // Blank art and sound for every empty art field: the scripts only pass these around.
    public static T Placeholders<T>(T component) where T : Component
    {
        foreach (var field in component.GetType().GetFields().Where(f => f.GetValue(component) == null))
        {
            if (field.FieldType == typeof(AudioClip)) field.SetValue(component, new AudioClip { name = field.Name });
            else if (field.FieldType == typeof(Sprite)) field.SetValue(component, new Sprite { name = field.Name });
            else if (field.FieldType == typeof(Material)) field.SetValue(component, new Material { name = field.Name });
            else if (field.FieldType == typeof(System.Collections.Generic.List<AudioClip>))
                field.SetValue(component, Enumerable.Range(1, 3).Select(i => new AudioClip { name = field.Name + i }).ToList());
        }
        return component;
    }
}
