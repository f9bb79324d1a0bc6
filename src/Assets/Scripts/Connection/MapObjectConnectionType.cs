/*
 * Stores connection limits keyed by groups of build types. Each constructor creates a dictionary
 * with one entry. A null count makes MapObject.GetConnectionTypeCount fall back to the object's
 * MaxConnections.
 */
using System.Collections.Generic;

public class MapObjectConnectionType
{
    /// <summary>
    /// Keys are sequences compared by reference, so callers scan the keys with Any instead of
    /// indexing.
    /// </summary>
    public Dictionary<IEnumerable<BuildType>, int?> BuildTypes { get; set; }

    public MapObjectConnectionType(BuildType buildType, int? connections = null)
    {
        BuildTypes = new Dictionary<IEnumerable<BuildType>, int?>();
        BuildTypes.Add(new List<BuildType> { buildType }, connections);
    }

    public MapObjectConnectionType(IEnumerable<BuildType> buildTypes, int? connections = null)
    {
        BuildTypes = new Dictionary<IEnumerable<BuildType>, int?>();
        BuildTypes.Add(buildTypes, connections);
    }
}
