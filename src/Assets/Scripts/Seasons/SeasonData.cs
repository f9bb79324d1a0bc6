/// <summary>
/// Flag for whether seasons are active, plus the season they start in.
/// </summary>
public class SeasonData
{
    public bool Active;
    public Season StartSeason;
}
