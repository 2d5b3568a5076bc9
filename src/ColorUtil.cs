using System.Globalization;
using UnityEngine;

public class ColorUtil {

	public static Color GetColor (string color) {
		Color decideColor = new Color (0, 0, 0);
		//string-> int
		string str = color;
		decideColor.r = int.Parse (str.Substring (0, 2), NumberStyles.HexNumber) / 255f;
		decideColor.g = int.Parse (str.Substring (2, 2), NumberStyles.HexNumber) / 255f;
		decideColor.b = int.Parse (str.Substring (4, 2), NumberStyles.HexNumber) / 255f;
		decideColor.a = int.Parse (str.Substring (6, 2), NumberStyles.HexNumber) / 255f;
		return decideColor;
	}

}
