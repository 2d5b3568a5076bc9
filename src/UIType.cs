/// <summary>
/// Selects which UI system is in use, either uGUI or nGUI.
/// </summary>
public enum UIType {
	uGUI,
	nGUI
}
