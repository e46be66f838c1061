// Stand-in of the Nend ad SDK's layout builder (NendUnityPlugin.Layout.NendAdDefaultLayoutBuilder):
// keeps the gravity given to Gravity(int) for NendAdBanner.Layout.
namespace NendUnityPlugin.Layout
{
	public class NendAdDefaultLayoutBuilder
	{
		internal int gravity;

		public NendAdDefaultLayoutBuilder Gravity(int gravity)
		{
			this.gravity = gravity;
			return this;
		}
	}
}
