/// <summary>
/// Achievement ID strings for finishing the tutorial and for clearing sections one to four, kept as
/// const so they work wherever compile-time constants are required.
/// </summary>
public static class GameServiceConstants{
	public const string achievement_tutorial_complete = "ACHIEVEMENT_ID_TUTORIAL_COMPLETE";
	public const string achievement_section_1_clear = "ACHIEVEMENT_ID_SECTION_1_CLEAR";
	public const string achievement_section_2_clear = "ACHIEVEMENT_ID_SECTION_2_CLEAR";
	public const string achievement_section_3_clear = "ACHIEVEMENT_ID_SECTION_3_CLEAR";
	public const string achievement_section_4_clear = "ACHIEVEMENT_ID_SECTION_4_CLEAR";
}
