public class LevelBounds
{
    public int MinX;
    public int MaxX;
    public int MinY;
    public int MaxY;
}
