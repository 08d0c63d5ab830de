/// <summary>
/// Declares two navigation modes, FREE_NAV and TASK_NAV, valued 0 and 1.
/// </summary>
public enum NAV_MODE
{
    FREE_NAV = 0,
    TASK_NAV = 1,
}
