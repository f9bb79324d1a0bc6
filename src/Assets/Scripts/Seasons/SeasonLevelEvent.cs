/*
 * Level event of type Season, fired once by default, that names a season, its season type and a
 * year.
 */
using System;

[Serializable]
public class SeasonLevelEvent : ILevelEvent
{
    public SeasonType SeasonType { get; set; }
    public Season Season { get; set; }
    public int Year { get; set; }
    public LevelEventType Type { get; set; } = LevelEventType.Season;
    public OccurenceType OccurenceType { get; set; } = OccurenceType.Once;
}
