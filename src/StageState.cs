/// <summary>
/// Progress of a stage, where unknown is zero and so is the default value.
/// </summary>
public enum StageState
{
	unknown = 0,
	unreached,
	reached,
	cleared,
}
