// Stand-in of the phone the game runs on (the Android side of Unity's player): the state the
// Java host keeps (native banner, clipboard, yes/no dialog) so the host example can print it and
// answer it, and UnitySendMessage, by which Java answers reach the game's objects on a later frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidHost
	{
		public static string Clipboard;
		public static bool BannerCreated;
		public static bool BannerShown;
		public static string BannerPosition;   // "bottom" / "top" (AdSetPos 0 / 1), null until set
		public static string DialogTitle, DialogMessage;
		public static bool DialogOpen;

		/// <summary>The user answers the open dialog: the activity calls callBack("Y"|"N") on "AndroidDialogTask".</summary>
		public static void AnswerDialog(bool yes)
		{
			DialogOpen = false;
			EngineHost.Report("[android] dialog answer " + (yes ? "yes" : "no"));
			EngineHost.SendMessage("AndroidDialogTask", "callBack", yes ? "Y" : "N");
		}

		/// <summary>Clears every Android-side stand-in state: activity, billing (marks too), Nend banner, queued messages.</summary>
		public static void Reset()
		{
			Clipboard = null;
			BannerCreated = BannerShown = false;
			BannerPosition = null;
			DialogTitle = DialogMessage = null;
			DialogOpen = false;
			jp.co.teldanor.iab.GoogleIABPlugin.ResetState();
			NendUnityPlugin.AD.NendAdBanner.ResetState();
			s_Queue.Clear();
			if (s_Pump != null)
				Object.Destroy(s_Pump.gameObject);
			s_Pump = null;
		}

		// ---- UnitySendMessage from the Java side -------------------------------------------
		// Unity queues a UnitySendMessage and calls the method on the main thread in a later
		// frame, never inside the Java call that sent it. The game relies on that (e.g. a handler
		// in SettingHud re-queries the store while iterating its callback list; the first
		// inventory answer must come after the title has set its callback), so answers wait here
		// and a small engine-side object delivers them at the next frame's Update.

		struct Message { public string Obj, Method, Arg; public int Tick; }
		static readonly List<Message> s_Queue = new List<Message>();
		static MessagePump s_Pump;
		static int s_Tick;

		internal static void UnitySendMessage(string objectName, string method, string arg)
		{
			if (s_Pump == null || s_Pump.Gone) {
				GameObject go = new GameObject("AndroidHostMessages");
				Object.DontDestroyOnLoad(go);
				s_Pump = go.AddComponent<MessagePump>();
			}
			s_Queue.Add(new Message { Obj = objectName, Method = method, Arg = arg, Tick = s_Tick });
		}

		internal sealed class MessagePump : MonoBehaviour
		{
			internal bool Gone;

			public void Update()
			{
				if (s_Pump != this)
					return;
				// deliver what was sent before the end of the previous frame
				List<Message> ready = s_Queue.FindAll(m => m.Tick < s_Tick);
				s_Queue.RemoveAll(m => m.Tick < s_Tick);
				foreach (Message m in ready)
					EngineHost.SendMessage(m.Obj, m.Method, m.Arg);
			}

			public void LateUpdate()
			{
				if (s_Pump == this)
					s_Tick++;
			}

			public void OnDestroy()
			{
				Gone = true;
			}
		}
	}
}
