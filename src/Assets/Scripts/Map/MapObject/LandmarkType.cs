public enum LandmarkType
{
    Colosseum,
    BrandenburgGate,
    EiffelTower,
    AqueductOfSegovia
}
