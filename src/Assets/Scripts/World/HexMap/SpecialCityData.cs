using System;

[Serializable]
public class SpecialCityData
{
    public LandmarkType LandmarkType;
}
