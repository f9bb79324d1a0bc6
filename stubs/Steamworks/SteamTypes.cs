// Stand-in for the Steamworks.NET ids, enums and callback structs (Steamworks.NET): plain values.
namespace Steamworks
{
    public struct AppId_t
    {
        internal readonly uint id;

        public AppId_t(uint id)
        {
            this.id = id;
        }
    }

    public struct CSteamID
    {
        internal readonly ulong id;

        public CSteamID(ulong id)
        {
            this.id = id;
        }

        public override string ToString()
        {
            return id.ToString();
        }
    }

    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t appId)
        {
            m_GameID = appId.id;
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
