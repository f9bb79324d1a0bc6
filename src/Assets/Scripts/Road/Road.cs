/// <summary>
/// Records the road shape that one connection places on one hex tile, keyed by tile id and
/// connection id.
/// </summary>
public class Road
{
    public int HexTileId { get; set; }

    public int ConnectionId { get; set; }

    public RoadType RoadType { get; set; }

    public Road(int hexTileId, int connectionId, RoadType roadType)
    {
        HexTileId = hexTileId;
        ConnectionId = connectionId;
        RoadType = roadType;
    }
}
