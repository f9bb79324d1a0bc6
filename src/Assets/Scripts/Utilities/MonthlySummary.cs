/*
 * Monthly summary level event, fired once by default, that lists building entries as nested lists;
 * each entry has a build type, an amount and a nullable limit.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using UnityEngine;

public class MonthlyBuildingType
{
    public BuildType BuildType;
    public int Amount;
    public int? Limit;
}

public class MonthlySummaryEvent : ILevelEvent
{
    public int Month { get; set; }
    public List<List<MonthlyBuildingType>> Buildings { get; set; }
    public OccurenceType OccurenceType { get; set; } = OccurenceType.Once;
    public LevelEventType Type { get; set; } = LevelEventType.MonthlySummary;

    public MonthlySummaryEvent()
    {
        Buildings = new List<List<MonthlyBuildingType>>();
    }
}
