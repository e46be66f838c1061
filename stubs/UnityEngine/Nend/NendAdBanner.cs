// Stand-in of the Nend ad SDK's banner component (NendUnityPlugin.AD.NendAdBanner). No ad service
// is rebuilt: the banner only keeps whether it is shown and its layout gravity, which the host
// example prints, and reports each call ("[ad] ...").
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
		// The banner's state, for the host (one banner on screen).
		public static bool Shown;
		public static int Gravity;   // 0 until Layout; 40 bottom-centre, 34 top-centre

		/// <summary>"bottom-centre", "top-centre", ... from the gravity bits (top 2, bottom 8, left 1, right 4, centre 32).</summary>
		public static string Position
		{
			get {
				if (Gravity == 0)
					return "default";
				string v = (Gravity & 2) != 0 ? "top" : (Gravity & 8) != 0 ? "bottom" : "middle";
				string h = (Gravity & 1) != 0 ? "left" : (Gravity & 4) != 0 ? "right" : "centre";
				return v + "-" + h;
			}
		}

		internal static void ResetState()
		{
			Shown = false;
			Gravity = 0;
		}

		public void Show()
		{
			Shown = true;
			EngineHost.Report("[ad] show (" + Position + ")");
		}

		public void Hide()
		{
			Shown = false;
			EngineHost.Report("[ad] hide");
		}

		public void Destroy()
		{
			Shown = false;
			EngineHost.Report("[ad] destroy");
		}

		public void Layout(NendUnityPlugin.Layout.NendAdDefaultLayoutBuilder builder)
		{
			Gravity = builder.gravity;
			EngineHost.Report("[ad] layout " + Gravity + " (" + Position + ")");
		}
	}
}
