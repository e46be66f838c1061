// コールバック
public delegate void callBackInAppBuy( InAppPurchase.ECallBackMsg msg );

/// <summary>
/// Calls are asynchronous. Outcomes arrive as InAppPurchase.ECallBackMsg through the callback from
/// SetCallBack. Item names come from InAppProductID.GetProductName.
/// </summary>
public interface I_InAppPurchase
{
	/// <summary>
	/// TitleHud registers its queueing handler here in init.
	/// </summary>
	void SetCallBack( callBackInAppBuy cb );
    
    /// <summary>
    /// 購入処理
    /// </summary>
    /// <returns>呼出成功(非同期で処理されるので呼出がOKだったかどうか)</returns>
    /// <param name="itemName">Product identifier.</param>
    bool AppBuy( string itemName );

    /// <summary>
    /// 指定したアイテムを購入承認されたかどうか（OnApproveBuyで登録したものではない）
    /// </summary>
    /// <returns><c>true</c>, if bought was appd, <c>false</c> otherwise.</returns>
    /// <param name="itemName">Product identifier.</param>
	bool IsAppBought( string itemName );
    
    /// <summary>
    /// 購入履歴の補填
    /// </summary>
    /// <returns>呼出成功</returns>
    bool ProductRestore();
    /// <summary>
    /// 購入履歴の補填を行います
    /// この問い合わせ時に表示したいアラート情報を設定できます
    /// 注：iOSのみ機能します
    /// </summary>
    /// <param name="alertTitle">アラートタイトル</param>
    /// <param name="alertMessage">アラートメッセージ</param>
    /// <returns>実行成功</returns>
    bool ProductRestoreShowAlert( string alertTitle , string alertMessage );

    /// <summary>
    /// 消費アイテムを使用（削除）
    /// </summary>
    /// <returns>呼出成功</returns>
    /// <param name="itemName">Product identifier.</param>
	bool consumeProduct( string itemName );

    /// <summary>
    /// 消費アイテムを複数まとめて使用（削除）
    /// </summary>
    /// <returns>呼出成功</returns>
    /// <param name="aryItemName">Product identifier.</param>
	bool consumeProducts( string[] aryItemName);

    /// <summary>
    /// インベントリの問い合わせ
    /// </summary>
    /// <returns>呼出成功</returns>
	bool queryInventory();

    /// <summary>
    /// 商品の値段文字列を取得します
    /// </summary>
    /// <returns>商品値段文字列</returns>
    /// <param name="itemName">Item name.</param>
	string GetProductPriceString( string itemName );
}
