public enum GameSpeed
{
    Pause = 0,
    Speedx1 = 1,
    Speedx2 = 2,
    Speedx4 = 4
}
