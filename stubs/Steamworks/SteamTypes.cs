// Stand-in for the Steamworks.NET ids, enums and callback structs (Steamworks.NET): plain values.
namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public override string ToString()
        {
            return m_AppId.ToString();
        }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong ulSteamID)
        {
            m_SteamID = ulSteamID;
        }

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }

    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t nAppID)
        {
            m_GameID = nAppID.m_AppId;
        }

        public static explicit operator ulong(CGameID gameID)
        {
            return gameID.m_GameID;
        }

        public override string ToString()
        {
            return m_GameID.ToString();
        }
    }

    public enum EResult
    {
        k_EResultOK = 1
    }

    public enum ENotificationPosition
    {
        k_EPositionBottomRight = 3
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public struct UserStatsReceived_t
    {
        public const int k_iCallback = 1101;
        public ulong m_nGameID;
        public EResult m_eResult;
        public CSteamID m_steamIDUser;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public struct UserAchievementIconFetched_t
    {
        public const int k_iCallback = 1109;
        public CGameID m_nGameID;
        public string m_rgchAchievementName;
        public bool m_bAchieved;
        public int m_nIconHandle;
    }
}
