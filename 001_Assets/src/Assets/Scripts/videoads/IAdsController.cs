/*
 * Defines the abstract MonoBehaviour base for an ads controller. It declares a version query and a
 * set of video callbacks, each taking a message string. It also holds small classes that pair the
 * two identifier strings each ad engine is built with.
 */
using UnityEngine;

namespace Pritaza
{
	public abstract class IAdsController  : MonoBehaviour
	{	
		public abstract string GetVideoPlayerVersion ();

		public abstract void OnPreVideoFinished (string message);

		public abstract void OnVideoFinished (string message);

		public abstract void OnVideoFailed (string message);

		public abstract void OnVideoSkipped (string message);

		public abstract void OnVideoReady (string message);

		public abstract void OnVideoClosed (string message);

		/// <summary>
		/// Each holder class only stores the two strings given to its constructor. None of them
		/// checks for null or empty values.
		/// </summary>
		public class DorvilioGameId
		{
			public string application_id, security_key;
			public DorvilioGameId (string app_id, string security_key)
			{
				this.application_id = app_id;
				this.security_key = security_key;
			}
		}

		public class VungleGameId
		{
			public string android_id, ios_id;

			public VungleGameId (string android_id, string ios_id)
			{
				this.android_id = android_id;
				this.ios_id = ios_id;
			}
		}

		public class ChartboostGameId
		{
			public string application_id, application_signature;

			public ChartboostGameId (string app_id, string app_signature)
			{
				this.application_id = app_id;
				this.application_signature = app_signature;
			}
		}

		public class AdColonyGameId
		{
			public string application_id, zone_id;

			public AdColonyGameId (string app_id, string zone_id)
			{
				this.application_id = app_id;
				this.zone_id = zone_id;
			}
		}
	}
}
