public enum SeasonColorType
{
    Default,
    DefaultHovered,
    SelectionAvailable,
    SelectionAvailableHovered,
    SelectedMapObject,
    SelectedMapObjectHovered,
    SelectionInvalid
}
