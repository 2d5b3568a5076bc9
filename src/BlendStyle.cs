/// <summary>
/// Six ways to combine two colours, from multiply to negation.
/// </summary>
public enum BlendStyle {
	Multiply,
	Screen,
	Overlay,
	Difference,
	Average,
	Negation
}
