/// <summary>
/// Popup button layouts: a single OK, or a yes/no pair.
/// </summary>
public enum DemoPopupType {
	OK,
	YES_NO
}
