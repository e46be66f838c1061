// Stand-in of the game's Android activity, reached as Java class com.unity3d.player.UnityPlayer's
// static field currentActivity: the native banner (AdInstall/AdCreate/AdShow/AdHide/AdSetPos/
// AdDestory), the clipboard, the yes/no dialog and the Twitter calls. Its state is kept in
// UnityEngine.AndroidHost and every call is reported to the host ("[android] ...", "[twitter] ...").
// Sign-in is not rebuilt: nobody is signed in to Twitter, so a login or a post answers false.
using UnityEngine;

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static UnityPlayerActivity currentActivity { get { return UnityPlayerActivity.Instance; } }
	}

	public sealed class UnityPlayerActivity
	{
		internal static readonly UnityPlayerActivity Instance = new UnityPlayerActivity();

		static void Report(string s) { EngineHost.Report(s); }

		// ---- native banner ----
		public void AdInstall() { Report("[android] AdInstall"); }

		public void AdCreate()
		{
			AndroidHost.BannerCreated = true;
			Report("[android] AdCreate");
		}

		public void AdShow()
		{
			AndroidHost.BannerShown = true;
			Report("[android] AdShow");
		}

		public void AdHide()
		{
			AndroidHost.BannerShown = false;
			Report("[android] AdHide");
		}

		// position: 0 bottom, 1 top (AndroidBinder.eAdPosType)
		public void AdSetPos(int position) { AdSetPos(position, 0, 0); }

		public void AdSetPos(int position, int paddingW, int paddingH)
		{
			AndroidHost.BannerPosition = position == 1 ? "top" : "bottom";
			Report("[android] AdSetPos " + AndroidHost.BannerPosition + " " + paddingW + " " + paddingH);
		}

		public void AdDestory()
		{
			AndroidHost.BannerCreated = AndroidHost.BannerShown = false;
			Report("[android] AdDestory");
		}

		// ---- clipboard / dialog ----
		public void CopyClipboard(string text)
		{
			AndroidHost.Clipboard = text;
			Report("[android] CopyClipboard: " + text);
		}

		// Opens a yes/no dialog; AndroidHost.AnswerDialog delivers the answer.
		public void ShowDialog(string title, string message)
		{
			AndroidHost.DialogTitle = title;
			AndroidHost.DialogMessage = message;
			AndroidHost.DialogOpen = true;
			Report("[android] ShowDialog: " + title + " / " + message);
		}

		// ---- Twitter: nobody is signed in ----
		public void TwitterInit() { Report("[twitter] init"); }

		public bool TwitterLogin(bool showTweetDialog, string tweetText)
		{
			Report("[twitter] login: " + tweetText);
			return false;
		}

		public void TwitterLogout() { Report("[twitter] logout"); }

		public bool TwitterShowTweetDialog(string tweetText)
		{
			Report("[twitter] tweet: " + tweetText);
			return false;
		}

		public bool IsTwitterLogin()
		{
			Report("[twitter] isLogin: false");
			return false;
		}
	}
}
