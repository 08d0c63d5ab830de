/// <summary>
/// Orders seven levels from NEGATIVE_HIGH (0) to POSITIVE_HIGH (6); NOT_CLASSIFIED is 7.
/// </summary>
public enum USER_STATE
{
    NEGATIVE_HIGH = 0,
    NEGATIVE_MEDIUM = 1,
    NEGATIVE_LOW = 2,
    OPTIMAL_LEVEL = 3,
    POSITIVE_LOW = 4,
    POSITIVE_MEDIUM = 5,
    POSITIVE_HIGH = 6,
    NOT_CLASSIFIED = 7,
}
