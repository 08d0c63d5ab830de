/// <summary>
/// Declares three behaviours, MAGNITUDE and two step variants, valued 0 through 2.
/// </summary>
public enum SA_BEHAVIOR
{
    MAGNITUDE = 0,
    STEP_SIMPLE = 1,
    STEP_HISTORY = 2,
}
