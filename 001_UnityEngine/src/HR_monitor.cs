/// <summary>
/// The user's latest heart rate, in beats per minute.
/// </summary>
public static class HR_monitor {
	public static int BeatsPerMinute;
}
