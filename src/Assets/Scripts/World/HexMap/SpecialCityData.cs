using System;

[Serializable]
public class SpecialCityData
{
    public CountryCity CountryCity;
    public LandmarkType LandmarkType;
    public string CityName;
}
