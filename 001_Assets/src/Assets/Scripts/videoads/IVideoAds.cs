/*
 * Abstract contract for one video ad engine: readiness, showing, a settable server variable, and
 * engine name and version strings.
 */
namespace Pritaza
{
	public abstract class IVideoAds
	{
		public abstract bool IsReady ();

		public abstract void SetServerVariable (string server_var);

		public abstract string GetServerVariable ();

		public abstract void ShowVideoAds ();

		public abstract string GetVideoEngine ();

		public abstract string GetVersion ();
	}
}
