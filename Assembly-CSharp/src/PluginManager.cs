public static partial class PluginManager
{
	/// <summary>
	/// version 情報を取得する
	/// </summary>
	/// <returns>バージョン</returns>
	public static double Get_iOSVersion()
    {
        // Always returns 0.
        return 0;
    }

	/// <summary>
	/// Does nothing on any platform.
	/// </summary>
	public static void CopyClipboard(string str)
	{
	}
};
