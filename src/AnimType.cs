/// <summary>
/// Animation choices: none, or show and hide, each with a back variant.
/// </summary>
public enum AnimType
{
	NO_ANIM,
	SHOW,
	SHOW_BACK,
	HIDE,
	HIDE_BACK
}
