using UnityEngine;

// コールバック
public delegate void callBackTwitter( Twitter.ECallBackMsg msg );

/// <summary>
/// Usage order is SetCallBack, then SetTweetText and any RequestAdd calls, then RequestShowDialog.
/// A true return means the request was accepted. Results arrive through callBackTwitter.
/// </summary>
public interface ITwitter
{
	/// <summary>
	/// Twitterリザルトのコールバック関数のセットを行う
	/// </summary>
	/// <param name="cb">コールバック関数</param>
	void SetCallBack(callBackTwitter cb);

	void CallBackPostCancelled();

	/// <summary>
	/// Twitterアカウントが登録はされているか否か
	/// 未登録の場合FALSE、登録済みの場合はTRUE
	/// </summary>
	/// <returns>確認結果</returns>
	bool IsAlreadySetAccount();
    
	/// <summary>
	/// ツイートの時メッセージを設定する
	/// </summary>
	/// <returns>メッセージの設定に成功した場合true 失敗したらfalse</returns>
	bool SetTweetText(string text);
	/// <summary>
	/// ツイートリンク追加リクエストを投げる
	/// リクエストIDは使われないので、使わないように
    /// リクエストの実行はツイートダイアログ表示時
	/// </summary>
	/// <returns>ツイートリンク設定の要求に成功した場合true</returns>
	bool RequestAddTweetLinkURL(string linkURL);

	/// <summary>
	/// ツイート画像追加リクエストを投げる
    /// リクエストの実行はツイートダイアログ表示時
	/// </summary>
	/// <returns>要求に成功した場合true</returns>
	bool RequestAddTweetImageURL(string imgURL);
    
    /// <summary>
    /// ツイート画像追加リクエスト（画像パス指定）を投げる(Androidのみ利用可能)
    /// リクエストの実行はツイートダイアログ表示時
    /// </summary>
    /// <returns>要求に成功した場合true</returns>
    bool RequestAddTweetImage(string imgPath);

	/// <summary>
	/// 画面のスクリーンショットをツイートに添付する
    /// リクエストの実行はツイートダイアログ表示時
	/// </summary>
	/// <returns>要求に成功した場合true</returns>
	bool RequestAddTweetScreenShot();
    
	/// <summary>
	/// TweetDialogを表示する
	/// RequestAddXXXの結果はこのメソッドを呼ぶまで反映されない
	/// (iOSで呼んだ場合は、端末のTwitter設定にリダイレクトされます)
	/// </summary>
	/// <returns>要求に成功した場合true</returns>
	bool RequestShowDialog();

	/// <summary>
	/// TweetDialog用の初期データをリクエストする
	/// (主にバックグラウンドでのスクリーンショット取得用）
	/// </summary>
	/// <returns>要求に成功した場合true</returns>
	bool RequestTweetDialogInit();
}
