/*
 * Keeps the game's Steam-side state in one persistent object. Start publishes Instance and, only
 * if Steam is initialized, creates the achievement tracker, sets the overlay notification corner
 * and reads the player's display name. GetSteamUserAvatar turns the player's large avatar into a
 * sprite. The static handlers record whether the overlay is open and a text summary of the last
 * stats result.
 */
using Steamworks;
using UnityEngine;

public class SteamController : MonoBehaviour
{
    private static Callback<GameOverlayActivated_t> mGameOverlayActivated;
    private static Callback<UserStatsReceived_t> mUserStatsReceived;

    public static SteamController Instance;

    [ReadOnly] public string Username;

    public StatsAndAchievements StatsAndAchievements;

    protected Callback<UserAchievementIconFetched_t> m_UserAchievementIconFetched;
    private static bool SteamOverlayActive { get; set; }
    private static string UserStats { get; set; } = string.Empty;

    private static void OnUserAchievementIconFetched(UserAchievementIconFetched_t pCallback)
    {
        Debug.Log($"[{UserAchievementIconFetched_t.k_iCallback} - UserAchievementIconFetched_t] - " +
                  $"{pCallback.m_nGameID} -- {pCallback.m_rgchAchievementName} -- {pCallback.m_bAchieved} -- {pCallback.m_nIconHandle}");
    }

    private void InitializeCallbacks()
    {
        m_UserAchievementIconFetched =
            Callback<UserAchievementIconFetched_t>.Create(OnUserAchievementIconFetched);

        mGameOverlayActivated =
            Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
        mUserStatsReceived =
            Callback<UserStatsReceived_t>.Create(pCallback =>
            {
                UserStats =
                    $"[{UserStatsReceived_t.k_iCallback} - UserStatsReceived] - {pCallback.m_eResult} -- {pCallback.m_nGameID} -- {pCallback.m_steamIDUser}";
            });
    }

    private static void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
        // m_bActive arrives as a byte, so any nonzero value counts as the overlay being open.
        SteamOverlayActive = pCallback.m_bActive != 0;
    }

    /// <summary>
    /// Returns null if the avatar's size or pixels cannot be read. Rows are copied in reverse
    /// because Unity's raw texture data starts at the bottom row. Example: a 64 by 64 avatar is
    /// 16384 bytes with 256 bytes per row, and row 0 lands at offset 63 * 256 = 16128.
    /// </summary>
    public Sprite GetSteamUserAvatar()
    {
        int userIconImageId = SteamFriends.GetLargeFriendAvatar(SteamUser.GetSteamID());
        
        Texture2D userIconTexture = null;
        
        uint width, height;
        
        if (SteamUtils.GetImageSize(userIconImageId, out width, out height))
        {
            byte[] iconData = new byte[width * height * 4];
            if (SteamUtils.GetImageRGBA(userIconImageId, iconData, (int)(width * height * 4)))
            {
                userIconTexture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, true);
                byte[] bottomFirstData = new byte[iconData.Length];
                for (int row = 0; row < height; row++)
                    System.Array.Copy(iconData, row * width * 4, bottomFirstData, (height - 1 - row) * width * 4, width * 4);
                userIconTexture.LoadRawTextureData(bottomFirstData);
                userIconTexture.Apply();
            }
        }
        if (userIconTexture == null)
            return null;
        // The pivot is the sprite's bottom-left corner; the texture has no mipmaps and is marked
        // linear.
        return Sprite.Create(userIconTexture, new Rect(0f, 0f, userIconTexture.width, userIconTexture.height), new Vector2());
    }
    
    // Start is called before the first frame update
    void Start()
    {
        // Instance is set before the Steam check, so it exists without Steam, but then
        // StatsAndAchievements stays null and Username stays unset.
        DontDestroyOnLoad(gameObject);
        Instance = this;
        
        if (!SteamManager.Initialized)
            return;

        StatsAndAchievements = new StatsAndAchievements();
        
        SteamUtils.SetOverlayNotificationPosition(ENotificationPosition.k_EPositionBottomRight);
        
        Username = SteamFriends.GetPersonaName();
    }
}
