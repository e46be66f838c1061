/// <summary>
/// アプリ内課金のプロダクトID
/// The store product id of each EProductID (EProductID order).
/// </summary>
public static class InAppProductID
{
	public static string[] s_m_aProductID =
	{
		"hide_ad",		// EProductID.HIDE_AD
	};

	/// <summary>
	/// The product id of a product; null for a value that is no product (such as NONE).
	/// </summary>
	public static string GetProductName(EProductID id)
	{
		if ((int)id < 0 || (int)id >= s_m_aProductID.Length)
		{
			return null;
		}
		return s_m_aProductID[(int)id];
	}
}
