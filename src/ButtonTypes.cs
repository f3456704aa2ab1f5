/// <summary>
/// Marks a button as previous, next, or not defined.
/// </summary>
public enum ButtonTypes
{
    NotDefined,
    Previous,
    Next

}
