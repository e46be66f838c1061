using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// フレンドコードのデータ
/// The data a friend code is made of. GlobalWork marshals it to bytes (36 for version 1) and
/// writes them as Base64 without padding, so the field order, types and sizes are the format:
/// version (2), name (10 UTF-16 units, at most 9 characters plus the terminator; 20), scale (2),
/// base, reflection and eye/mouth colours (4 each, 0x00RRGGBB).
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct friend_code_data
{
	public short version;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
	public string name;
	public short scale;
	public int base_color;
	public int ref_color;
	public int ambi_color;

	/// <summary>
	/// Packs 0-255 components into one colour value.
	/// </summary>
	public int RGB32(short r, short g, short b)
	{
		return ((r & 0xff) << 16) | ((g & 0xff) << 8) | (b & 0xff);
	}

	/// <summary>
	/// Unpacks a colour value made by RGB32 into a Color with components 0-1 and alpha 1.
	/// </summary>
	public Color RGBColor(int rgb)
	{
		return new Color(((rgb >> 16) & 0xff) / 255.0f, ((rgb >> 8) & 0xff) / 255.0f, (rgb & 0xff) / 255.0f, 1.0f);
	}
}
