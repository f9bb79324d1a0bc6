// Stand-in for the Steamworks.NET client API (SteamAPI, SteamUser, SteamFriends, SteamUtils, SteamUserStats): one local user "Player", achievements kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        internal static readonly AppId_t AppId = new AppId_t(480);
        internal static readonly CSteamID User = new CSteamID(76561197960265729);

        // Starts a fresh session (earlier callbacks dropped); like the client, the user's stats and
        // achievements then arrive as a UserStatsReceived_t.
        public static bool Init()
        {
            ResultQueue.Clear();
            ResultQueue.Post(new UserStatsReceived_t
            {
                m_nGameID = AppId.id,
                m_eResult = EResult.k_EResultOK,
                m_steamIDUser = User
            });
            return true;
        }

        public static void RunCallbacks()
        {
            ResultQueue.Run();
        }

        // Drops registered callbacks and queued results; achievements are kept (use SteamUserStats.ResetAllStats).
        public static void Shutdown()
        {
            ResultQueue.Clear();
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return SteamAPI.User;
        }
    }

    public static class SteamFriends
    {
        internal const int AvatarHandle = 1;

        // Stand-in's own: whether the local user has set an avatar (the client answers 0 for a user without one).
        public static bool UserHasAvatar = true;

        public static string GetPersonaName()
        {
            return "Player";
        }

        public static int GetLargeFriendAvatar(CSteamID friend)
        {
            return UserHasAvatar ? AvatarHandle : 0;
        }
    }

    public static class SteamUtils
    {
        private const uint AvatarSize = 64;

        public static AppId_t GetAppID()
        {
            return SteamAPI.AppId;
        }

        public static bool GetImageSize(int image, out uint width, out uint height)
        {
            bool known = image == SteamFriends.AvatarHandle;
            width = known ? AvatarSize : 0;
            height = known ? AvatarSize : 0;
            return known;
        }

        // The stand-in avatar is plain opaque grey.
        public static bool GetImageRGBA(int image, byte[] rgba, int size)
        {
            if (image != SteamFriends.AvatarHandle || size < AvatarSize * AvatarSize * 4)
            {
                return false;
            }

            for (int i = 0; i < AvatarSize * AvatarSize * 4; i++)
            {
                rgba[i] = (byte)(i % 4 == 3 ? 255 : 128);
            }
            return true;
        }

        public static void SetOverlayNotificationPosition(ENotificationPosition position)
        {
        }
    }

    public static class SteamUserStats
    {
        private static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();

        public static bool SetAchievement(string name)
        {
            achievements[name] = true;
            return true;
        }

        public static bool GetAchievement(string name, out bool achieved)
        {
            achievements.TryGetValue(name, out achieved);
            return true;
        }

        public static bool ResetAllStats(bool achievementsToo)
        {
            if (achievementsToo)
            {
                achievements.Clear();
            }
            return true;
        }
    }
}
