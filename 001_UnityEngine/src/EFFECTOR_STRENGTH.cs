/// <summary>
/// How strongly the sentient agent intervenes, from not at all to most.
/// </summary>
public enum EFFECTOR_STRENGTH
{
    NONE = 0,
    LOW = 1,
    MEDIUM = 2,
    HIGH = 3,
}
