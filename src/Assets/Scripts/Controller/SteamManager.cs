using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;

    public static bool Initialized { get; private set; }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        Initialized = SteamAPI.Init();
    }

    private void Update()
    {
        if (Initialized)
            SteamAPI.RunCallbacks();
    }

    private void OnDestroy()
    {
        if (instance != this)
            return;

        instance = null;

        if (!Initialized)
            return;

        SteamAPI.Shutdown();
        Initialized = false;
    }
}
