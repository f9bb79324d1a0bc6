public enum LanguageType
{
    English,
    German,
    French,
    Italian,
    Spanish,
    Portuguese,
    Chinese,
    Japanese,
    Polish,
    Arabic,
    Russian
}
