/*
 * Converts between Color32 and hex text: ColorToHex writes RRGGBB and drops alpha, while
 * HexToColor reads RRGGBB or AARRGGBB after stripping "0x" and "#".
 */
using System.Globalization;
using UnityEngine;

public class ColorUtil
{
	public static string ColorToHex(Color32 color)
	{
		string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
		return hex;
	}

	public static Color HexToColor(string hex)
	{
		hex = hex.Replace("0x", string.Empty);
		hex = hex.Replace("#", string.Empty);
		byte a = 255;
		// With eight digits alpha comes first, so "80FF0000" gives a=128 and red.
		if (hex.Length == 8)
		{
			a = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
			hex = hex.Substring(2);
		}
		byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
		return new Color32(r, g, b, a);
	}
}
