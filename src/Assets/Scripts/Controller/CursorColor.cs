public enum CursorColor
{
    White,
    Black
}
