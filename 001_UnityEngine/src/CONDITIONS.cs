/// <summary>
/// The CSA experiment's conditions: the adaptation follows the user's state, or goes against it.
/// </summary>
public enum CONDITIONS
{
    congruent = 0,
    incongruent = 1,
}
