/*
 * Turns an eight-digit RRGGBBAA hex string into a Unity Color, with each channel scaled from 0–255
 * to 0–1.
 */
using System.Globalization;
using UnityEngine;

public class ColorUtil {

	/// <summary>
	/// The input needs at least eight hex characters, so "FF800080" gives r=1, g≈0.502, b=0 and
	/// a≈0.502.
	/// </summary>
	public static Color GetColor (string color) {
		Color decideColor = new Color (0, 0, 0);
		//string-> int
		decideColor.r = int.Parse (color.Substring (0, 2), NumberStyles.HexNumber) / 255f;
		decideColor.g = int.Parse (color.Substring (2, 2), NumberStyles.HexNumber) / 255f;
		decideColor.b = int.Parse (color.Substring (4, 2), NumberStyles.HexNumber) / 255f;
		decideColor.a = int.Parse (color.Substring (6, 2), NumberStyles.HexNumber) / 255f;
		return decideColor;
	}

}
