/*
 * Mirrors a fixed list of Steam achievements in memory and unlocks them through the Steam
 * user-stats API. The constructor reads the app ID and registers callbacks, so it needs Steam
 * running. When stats arrive, OnUserStatsReceived copies each achievement's unlocked state into
 * Achieved. UnlockAchievement skips achievements already achieved; otherwise it marks them locally
 * and asks Steam to set them. OnAchievementStored only logs.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;

/// <summary>
/// Local record of one achievement; Achieved stays false until Steam stats or an unlock set it.
/// </summary>
public class Achievement
{
    public bool Achieved;
    public AchievementType AchievementType;

    public Achievement(AchievementType achievementType)
    {
        AchievementType = achievementType;
        Achieved = false;
    }
}

public class StatsAndAchievements
{
    private readonly CGameID m_GameID;

    /// <summary>
    /// Each enum name, via ToString, is the name sent to Steam, and a failed lookup is logged as
    /// unregistered. UnlockAchievement ignores types missing from this list.
    /// </summary>
    private readonly List<Achievement> m_Achievements = new()
    {
        new Achievement(AchievementType.FIRST_LEVEL_COMPLETED),
        new Achievement(AchievementType.EUROPE_COMPLETED),
        new Achievement(AchievementType.LEVEL_WITHOUT_CRITICAL_SITUATION),
        new Achievement(AchievementType.FIRST_CITY_WITH_1K_PEOPLE),
        new Achievement(AchievementType.FIRST_WORKER_CITY_LEVEL2),
        new Achievement(AchievementType.FIRST_TRADE_CITY_LEVEL3),
        new Achievement(AchievementType.FIRST_INDUSTRY_CITY_LEVEL3),
        new Achievement(AchievementType.FIRST_SCIENCE_CITY_LEVEL2),
        new Achievement(AchievementType.FIRST_STORAGE_CITY_LEVEL3),
        new Achievement(AchievementType.FIRST_COMMERCE_CITY_LEVEL3),
        new Achievement(AchievementType.FIRST_RESOURCE_LEVEL2),
        new Achievement(AchievementType.FIRST_RESOURCE_LEVEL3),
        new Achievement(AchievementType.FIRST_IMPORT_EXPORT)
    };

    private bool m_Initialized;

    public static bool m_GameStarted;
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    public StatsAndAchievements()
    {
        m_GameID = new CGameID(SteamUtils.GetAppID());

        m_UserStatsReceived =
            Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);

        m_UserAchievementStored =
            Callback<UserAchievementStored_t>.Create(OnAchievementStored);
    }

    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    { 
        if (!SteamManager.Initialized) return;

        // Per-achievement failures are logged only for a callback that matches this game and has
        // an OK result.
        if (m_GameID.m_GameID == pCallback.m_nGameID) {
            if (EResult.k_EResultOK == pCallback.m_eResult) {
                Debug.Log("Received stats and achievements from Steam\n");

                foreach (Achievement achievement in m_Achievements)
                {
                    if (!SteamUserStats.GetAchievement(achievement.AchievementType.ToString(), out achievement.Achieved)) {
                        Debug.Log($"SteamUserStats.GetAchievement failed for Achievement {achievement.AchievementType}\nIs it registered in the Steam Partner site?");
                    }
                }
            }
            else {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
        
        // This second pass runs for any stats callback, whatever its game ID or result, and sets
        // Achieved again, ignoring whether each lookup succeeded.
        foreach (Achievement achievement in m_Achievements)
        {
            SteamUserStats.GetAchievement(achievement.AchievementType.ToString(), out achievement.Achieved);
        }
    }

    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        if ((ulong)m_GameID != pCallback.m_nGameID)
            return;
        
        // A zero maximum progress is logged as an unlock; anything else is logged as a progress
        // update.
        if (pCallback.m_nMaxProgress == 0)
        { 
            Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
        }
        else
        {
            Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
        }
    }

    /// <summary>
    /// Achieved is set before the Steam call, so repeat calls return early and SetAchievement runs
    /// at most once per achievement for this object.
    /// </summary>
    private void UnlockAchievement(Achievement achievement)
    {
        if (!SteamManager.Initialized)
            return;

        if (achievement.Achieved)
           return;
        
        achievement.Achieved = true;
        SteamUserStats.SetAchievement(achievement.AchievementType.ToString());
    }

    /// <summary>
    /// Looks up the tracked entry for the type. An unknown type or an uninitialized Steam session
    /// leads to no action.
    /// </summary>
    public void UnlockAchievement(AchievementType archievementType)
    {
        if(!SteamManager.Initialized) return;
        Achievement achievement = m_Achievements.FirstOrDefault(a => a.AchievementType == archievementType);
        if(achievement == null) return;
        UnlockAchievement(achievement);
    }
}
