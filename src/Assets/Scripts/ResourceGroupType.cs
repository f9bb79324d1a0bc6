public enum ResourceGroupType
{
    None,
    Wood,
    Grapes,
    Potatos,
    Cow,
    Iron,
    Wheat,
    Gold,
    Sheep,
    Fish
}
