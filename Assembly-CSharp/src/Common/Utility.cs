using System.Text;
using UnityEngine;

namespace Common
{
	/// <summary>
	/// Unit and screen helpers. The HUDs are laid out on a 480x320 base screen
	/// (SystemManager.GetBaseScreenWidth/Height); the rates scale that base to the real screen.
	/// </summary>
	public static class Utility
	{
		/// <summary>
		/// World units (points) in one metre: a jump of 55 points/s then rises about 15 points
		/// under the 9.8 m/s^2 gravity set at start.
		/// </summary>
		private const float POINT_PER_METER = 10.0f;

		/// <summary>
		/// Metres to world units.
		/// </summary>
		public static float Meter2Point(float fMeter)
		{
			return fMeter * POINT_PER_METER;
		}

		/// <summary>
		/// Real screen width over the base width; callers pass Screen.width.
		/// </summary>
		public static float GetBaseScreenWidthRate(int iScreenWidth)
		{
			return iScreenWidth / SystemManager.GetBaseScreenWidth();
		}

		/// <summary>
		/// Real screen height over the base height; callers pass Screen.height.
		/// </summary>
		public static float GetBaseScreenHeightRate(int iScreenHeight)
		{
			return iScreenHeight / SystemManager.GetBaseScreenHeight();
		}

		/// <summary>
		/// A position or offset on the base screen to real screen pixels.
		/// </summary>
		public static Vector2 GetScreenPosition(Vector2 vBasePos)
		{
			return new Vector2(vBasePos.x * GetBaseScreenWidthRate(Screen.width), vBasePos.y * GetBaseScreenHeightRate(Screen.height));
		}

		/// <summary>
		/// The rectangle's four corners through the matrix; returns the rectangle that bounds them
		/// (the exact result when the matrix only moves and scales).
		/// </summary>
		public static Rect RectMultiMatrix4x4(Rect rect, Matrix4x4 matrix)
		{
			Vector3 p0 = matrix.MultiplyPoint3x4(new Vector3(rect.x, rect.y, 0.0f));
			Vector3 p1 = matrix.MultiplyPoint3x4(new Vector3(rect.x + rect.width, rect.y, 0.0f));
			Vector3 p2 = matrix.MultiplyPoint3x4(new Vector3(rect.x, rect.y + rect.height, 0.0f));
			Vector3 p3 = matrix.MultiplyPoint3x4(new Vector3(rect.x + rect.width, rect.y + rect.height, 0.0f));

			float fMinX = Mathf.Min(Mathf.Min(p0.x, p1.x), Mathf.Min(p2.x, p3.x));
			float fMinY = Mathf.Min(Mathf.Min(p0.y, p1.y), Mathf.Min(p2.y, p3.y));
			float fMaxX = Mathf.Max(Mathf.Max(p0.x, p1.x), Mathf.Max(p2.x, p3.x));
			float fMaxY = Mathf.Max(Mathf.Max(p0.y, p1.y), Mathf.Max(p2.y, p3.y));

			return new Rect(fMinX, fMinY, fMaxX - fMinX, fMaxY - fMinY);
		}

		/// <summary>
		/// Keeps only the ASCII characters: drops a byte order mark and anything else outside
		/// ASCII, so the AssetList numbers parse and its paths stay plain.
		/// </summary>
		public static string Utf8ToAscii(string str)
		{
			StringBuilder sb = new StringBuilder(str.Length);
			foreach (char c in str)
			{
				if (c < 0x80)
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
