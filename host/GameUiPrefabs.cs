// PrefabController's UI prefabs for time, seasons and city requests: notifications, season tooltip lines, requested resource icons.
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

public partial class GameHost
{
    partial void BuildGameUiPrefabs(PrefabController prefabs)
    {
        prefabs.UINotificationItem = NotificationItemPrefab();
        prefabs.UISeasonToolTipItem = SeasonToolTipItemPrefab();
        prefabs.UIRequestedResourcePrefab = RequestedResourcePrefab();
    }

    // NotificationManager instantiates it into the notification container; a click runs the notification's action.
    private static GameObject NotificationItemPrefab()
    {
        var root = Prefab("UINotificationItem");
        root.AddComponent<CanvasGroup>();
        var item = root.AddComponent<NotificationItem>();
        item.Button = root.AddComponent<UIButton>();
        item.Panel = Ui("Panel", root.transform);
        item.BorderLeft = Ui("BorderLeft", item.Panel.transform).AddComponent<Image>();
        item.IconSprite = Ui("IconSprite", item.Panel.transform).AddComponent<Image>();
        item.TextLabel = Label("NotificationText", item.Panel.transform);
        return root;
    }

    private static GameObject SeasonToolTipItemPrefab()
    {
        var root = Prefab("UISeasonToolTipItem");
        root.AddComponent<SeasonToolTipScript>().Message = Label("SeasonToolTipMessage", root.transform);
        return root;
    }

    // One requested resource in a city's request popup.
    private static GameObject RequestedResourcePrefab()
    {
        var root = Prefab("UIRequestedResource");
        root.AddComponent<UIRequestedResource>().ResourceIcon = root.AddComponent<Image>();
        return root;
    }
}
