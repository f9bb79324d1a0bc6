public enum CityType
{
    Level1,
    Level2_WorkerCity,
    Level2_ScienceCity,
    Level3_WorkerCity_Trade,
    Level3_WorkerCity_Industry,
    Level3_ScienceCity_Storage,
    Level3_ScienceCity_Commerce,
    Capital
}
