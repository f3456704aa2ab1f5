/// <summary>
/// Units in which an ingredient amount can be given.
/// </summary>
public enum IngredientUnit
{
    Spoon,
    Cup,
    Bowl,
    Piece
}
