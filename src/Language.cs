/// <summary>
/// The two languages the program can be set to: English and Vietnamese.
/// </summary>
public enum Language
{
    English,
    Vietnamese
}
