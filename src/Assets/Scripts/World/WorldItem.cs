/*
 * Serializable world entry holding an id, key, access flag and levels.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WorldItem
{
    public bool Accessible;
    public int Id;
    public string Key;
    public List<LevelItem> Levels;
}
