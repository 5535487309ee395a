/*
 * Keeps one persistent controller that downloads an ordered list of engine names, builds one
 * IVideoAds per known name, and shows the first ready one on request. A second request posts user,
 * server id and game id to get today's view count and the daily maximum; each finished video
 * counts up to that maximum. Both downloads run as coroutines tracked by static states, and a new
 * attempt starts only after NONE or FAILED. IsReady must come before ShowVideoAds, since only
 * IsReady sets the cursor that ShowVideoAds reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Pritaza
{
	public abstract class IVideoAdsController : IAdsController
	{
		/// <summary>
		/// The {0} placeholder receives GetSelderioGameId. The fetch appends a stamp down to the
		/// hour, so the URL changes once per hour.
		/// </summary>
		private const string URL_GAME = "https://api-ads.example/property/v2.0/{0}.json";
		private const string URL_USER = "https://api-ads.example/user.php";

		/// <summary>
		/// Engines are kept in the order the remote list names them, and a lower index means higher
		/// priority in IsReady and ShowVideoAds.
		/// </summary>
		private readonly List<IVideoAds> _VideoAdsList = new List<IVideoAds>();
		/// <summary>
		/// Both states are static and so shared by every instance. Each goes from NONE to
		/// RETRIEVING and then to FINISHED or FAILED, and FAILED allows a fresh attempt.
		/// </summary>
		private static RetrieveAdsState _RetrieveAdsSelectorState = RetrieveAdsState.NONE;
		private static RetrieveAdsState _RetrieveAdsDisplayConditionState = RetrieveAdsState.NONE;
		private string _VideoAdsServerVariable = string.Empty;
		/// <summary>
		/// A value of -1 means no engine is remembered as ready. Otherwise it is the list index
		/// that IsReady last found ready.
		/// </summary>
		private int _VideoAdsReadyCursor = -1;
		private int _VideoDisplayCurrent = 0;
		private int _VideoDisplayMax = 0;
		private string _GameUser = string.Empty;
		private int _GameServerId = 0;
		private static IVideoAdsController _Instance = null;

		public abstract void OnVideoStarted (string message);

		public abstract string GetUnityGameId ();

		public abstract DorvilioGameId GetDorvilioGameId ();

		public abstract VungleGameId GetVungleGameId ();

		public abstract ChartboostGameId GetChartboostGameId ();

		public abstract AdColonyGameId GetAdColonyGameId ();

		public abstract string GetSelderioGameId ();

		public abstract void OnRetrieveVideoDisplayConditionFinished (int current, int max);

		private enum RetrieveAdsState
		{
			NONE,
			RETRIEVING,
			FAILED,
			FINISHED
		}

		public static IVideoAdsController Instance
		{
			get
			{
				return _Instance;
			}
		}

		protected void Awake ()
		{
			// Only the first instance survives. A later one destroys its own GameObject before
			// Initialize runs, so _Instance keeps pointing at the first.
			if(_Instance != null)
			{
				GameObject.Destroy(this.gameObject);
				return;
			}
			GameObject.DontDestroyOnLoad(this.gameObject);
			
			Initialize();
		}

		protected void Start ()
		{
			RetrieveAdsSelector();
		}
		
		private void Initialize()
		{
			_Instance = this;
			// DevMode starts off; setting it to true shows the OnGUI overlay.
			this.DevMode = false;
		}
		
		private bool IsRetrieveAdsSelectorNoneOrFailed()
		{
			return (_RetrieveAdsSelectorState == RetrieveAdsState.NONE || _RetrieveAdsSelectorState == RetrieveAdsState.FAILED);
		}
		
		private bool IsRetrieveAdsDisplayConditionNoneOrFailed()
		{
			return (_RetrieveAdsDisplayConditionState == RetrieveAdsState.NONE || _RetrieveAdsDisplayConditionState == RetrieveAdsState.FAILED);
		}
		
		private void RetrieveAdsSelector()
		{
			if(IsRetrieveAdsSelectorNoneOrFailed()) {
				_RetrieveAdsSelectorState = RetrieveAdsState.RETRIEVING;
				this.StartCoroutine(this.ProcessRetrieveAdsSelector());
			}
		}
		
		private IEnumerator ProcessRetrieveAdsSelector ()
		{
			string url = URL_GAME + "?t=" + DateTime.Now.ToString("yyyyMMddHH");
			url = string.Format(url, this.GetSelderioGameId());

			WWW www = null;
			// Up to three attempts are made. After an attempt that is not done, the thread sleeps
			// i × 100 ms (100, 200, then 300).
			for(int i = 1; i <= 3; i++) {
				www = new WWW(url);
				yield return www;
				if(www.isDone) {
					break;
				} else {
					System.Threading.Thread.Sleep(i * 100);
				}
			}
			
			// Any error leaves the state FAILED, which lets the next IsReady call start a new
			// fetch.
			if(www != null && www.isDone && www.error == null)
			{
				this.ProcessDecodeForDevice(www.text);
			}
			else { 
				this.OnRetrieveVideoSelectorFailed();
			}
		}
		
		private void OnRetrieveVideoSelectorFailed ()
		{
			_RetrieveAdsSelectorState = RetrieveAdsState.FAILED;
		}
		
		private void ProcessDecodeForDevice (string json)
		{
			Debug.Log("VideoAds: " + json);
			IDictionary ad_selector = (IDictionary)MiniJSONV.Json.Deserialize(json);
			if(ad_selector != null) {
				// Only the "android" entry of the decoded object supplies the engine order.
				this.ProcessDecodeAdsSelector((IDictionary)ad_selector["android"]);
			}
			// The state becomes FINISHED even when the JSON did not decode. In that case the list
			// stays empty and IsReady keeps returning false without fetching again.
			_RetrieveAdsSelectorState = RetrieveAdsState.FINISHED;
		}
		
		public bool IsAdsSelectorRetrieveReady()
		{
			return _RetrieveAdsSelectorState == RetrieveAdsState.FINISHED;
		}
		
		public bool IsVideoDisplayConditionRetrieveReady()
		{
			return _RetrieveAdsDisplayConditionState == RetrieveAdsState.FINISHED;
		}
		
		private void ProcessDecodeAdsSelector (IDictionary dic)
		{
			if(dic != null) {
				// Each name in "order" appends one engine, so a repeated name adds two entries.
				// Unknown names are logged and skipped.
				IList order = (IList)dic["order"];
				if(order != null) {
					for(int i = 0; i < order.Count; i++) {
						string name = order[i].ToString();
						switch (name) 
						{
						case "unityads":
							_VideoAdsList.Add(new UnityVideoAds(this, this.GetUnityGameId()));
							break;
						case "dorvilio":
							_VideoAdsList.Add(new DorvilioVideoAds(this, this.GetDorvilioGameId()));
							break;
						case "vungle":
							_VideoAdsList.Add(new VungleVideoAds(this, this.GetVungleGameId()));
							break;
						case "chartboost":
							_VideoAdsList.Add(new ChartboostVideoAds(this, this.GetChartboostGameId()));
							break;
						case "adcolony":
							_VideoAdsList.Add(new AdColonyVideoAds(this, this.GetAdColonyGameId()));
							break;
						default:
							Debug.LogWarning("VideoAds : VideoEngine (" + name + ") not found");
							break;
						};
					}
				}
			}
		}

		/// <summary>
		/// A remembered cursor that is still ready answers at once; otherwise the cursor is cleared
		/// and, once the selector has finished, the list is scanned from index 0. Example: with
		/// engines [A, B, C] and only C ready, the cursor becomes 2 and the call returns true. The
		/// call also restarts either fetch after NONE or FAILED.
		/// </summary>
		public bool IsReady ()
		{
			if(_VideoAdsReadyCursor > -1)
			{
				if(_VideoAdsReadyCursor < _VideoAdsList.Count && _VideoAdsList[_VideoAdsReadyCursor].IsReady()) {
					return true;
				}
				_VideoAdsReadyCursor = -1;
			}
						
			if(_RetrieveAdsSelectorState == RetrieveAdsState.RETRIEVING) 
			{
				return false;
			}
			
			if(IsRetrieveAdsSelectorNoneOrFailed()) {
				this.RetrieveAdsSelector();
				return false;
			}
			
			if(IsRetrieveAdsDisplayConditionNoneOrFailed()) {
				RetrieveVideoDisplayCondition();
			}
			
			for(int i = 0; i < _VideoAdsList.Count; i++) {
				IVideoAds ads = _VideoAdsList[i];
				if(ads.IsReady()) {
					_VideoAdsReadyCursor = i;
					return true;
				}
			}
			return false;
		}
		
		private void ResetVideoDisplayConditionState()
		{
			_RetrieveAdsDisplayConditionState = RetrieveAdsState.NONE;
			this._VideoDisplayCurrent = 0;
			this._VideoDisplayMax = 0;
		}

		/// <summary>
		/// Changing the user or server after counts were fetched clears the counts so they are
		/// fetched again for the new pair. The server variable becomes "serverId.user", so 1 and
		/// "abc" give "1.abc". With an unchanged pair the state stays FINISHED and the cached
		/// counts are reported again.
		/// </summary>
		public void SetGameUserAndServerId (string user, int server_id = 1)
		{
			if(_RetrieveAdsDisplayConditionState == RetrieveAdsState.FINISHED) {
				if(_GameServerId != server_id || !_GameUser.Equals(user)) {
					ResetVideoDisplayConditionState();
				}
			}
			_GameServerId = server_id;
			_GameUser = user;
			SetVideoAdsServerVariable(_GameServerId + "." + _GameUser);
			this.RetrieveVideoDisplayCondition();
		}

		public string GetGameUser ()
		{
			return _GameUser;
		}

		public int GetGameServerId ()
		{
			return _GameServerId;
		}
		
		/// <summary>
		/// Engines added to the list later do not get this value here, but ShowVideoAds pushes it
		/// again just before showing.
		/// </summary>
		private void SetVideoAdsServerVariable(string server_variale)
		{
			_VideoAdsServerVariable = server_variale;
			for(int i = 0; i < _VideoAdsList.Count; i++) {
				_VideoAdsList[i].SetServerVariable(server_variale);
			}
		}
		
		public string GetVideoAdsServerVariable()
		{
			return _VideoAdsServerVariable;
		}

		public void ShowVideoAds ()
		{
			// Nothing happens unless IsReady set the cursor. An engine with a lower index that has
			// since become ready takes priority: with cursor 2 and engine 0 now ready, engine 0 is
			// shown. The cursor is then cleared, so the next show needs a fresh IsReady call.
			if(_VideoAdsReadyCursor >= 0 && _VideoAdsReadyCursor < _VideoAdsList.Count) {
				int cursor = _VideoAdsReadyCursor;
				
				for(int i = 0; i < _VideoAdsReadyCursor; i++)
				{
					IVideoAds ads = _VideoAdsList[i];
					if(ads != null && ads.IsReady()) {
						cursor = i;
						break;
					}
				}
				_VideoAdsReadyCursor = -1;
				IVideoAds ads_ready = _VideoAdsList[cursor];
				if(!string.IsNullOrEmpty(this._VideoAdsServerVariable)) {
					ads_ready.SetServerVariable(this._VideoAdsServerVariable);
				}
				ads_ready.ShowVideoAds();
				this.OnVideoStarted(ads_ready.GetVideoEngine());
			}
		}

		public int GetVideoDisplayMax ()
		{
			return this._VideoDisplayMax;
		}

		public int GetVideoDisplayCurrent ()
		{
			return this._VideoDisplayCurrent;
		}

		public int GetVideoDisplayCount ()
		{
			// Gives the views left today: a max of 5 and a current of 2 give 3.
			return this._VideoDisplayMax - this._VideoDisplayCurrent;
		}

		private void RetrieveVideoDisplayCondition()
		{
			// When the counts were already fetched, the cached values are reported again instead
			// of posting a new request.
			if(_RetrieveAdsDisplayConditionState == RetrieveAdsState.FINISHED) {
				this.OnRetrieveVideoDisplayConditionFinished(this.GetVideoDisplayCurrent(), this.GetVideoDisplayMax());
				return;
			}

			if(IsRetrieveAdsDisplayConditionNoneOrFailed()) {
				WWWForm data = new WWWForm();
				data.AddField("User", this.GetGameUser());
				data.AddField("ServerId", this.GetGameServerId());
				data.AddField("GameId", this.GetSelderioGameId());
				_RetrieveAdsDisplayConditionState = RetrieveAdsState.RETRIEVING;
				this.StartCoroutine(this.ProcessRetrieveVideoDisplayCondition(URL_USER, data));
			}
		}

		private IEnumerator ProcessRetrieveVideoDisplayCondition (string url, WWWForm form)
		{
			WWW www = null;
			// Uses the same three-attempt loop as the selector fetch, but sleeps only i
			// milliseconds between attempts.
			for(int i = 1; i <= 3; i++) {
				www = new WWW(url, form);
				yield return www;
				if(www.isDone) {
					break;
				} else {
					System.Threading.Thread.Sleep(i);
				}
			}
			
			if(www != null && www.isDone && www.error == null)
			{
				this.ProcessDecodeVideoDisplayCurrentAndMax(www.text);
				this.OnRetrieveVideoDisplayConditionFinished(this.GetVideoDisplayCurrent(), this.GetVideoDisplayMax());
			}
			else { 
				this.OnRetrieveVideoDisplayConditionFailed();
			}
		}

		private void ProcessDecodeVideoDisplayCurrentAndMax (string json)
		{
			// FINISHED is set before decoding, so an undecodable reply still counts as fetched. A
			// null decode keeps the old counts, and a failed conversion sets both counts to zero.
			_RetrieveAdsDisplayConditionState = RetrieveAdsState.FINISHED;
			IDictionary dic = (IDictionary)MiniJSONV.Json.Deserialize(json);
			if(dic != null) {
				try {
					this._VideoDisplayMax = Convert.ToInt32(dic["max_view_daily"]);
					this._VideoDisplayCurrent = Convert.ToInt32(dic["current"]);
				} catch {
					this._VideoDisplayMax = 0;
					this._VideoDisplayCurrent = 0;
				}
			}
		}

		private void OnRetrieveVideoDisplayConditionFailed ()
		{
			_RetrieveAdsDisplayConditionState = RetrieveAdsState.FAILED;
		}

		public override string GetVideoPlayerVersion ()
		{
			// Versions are joined with no separator. An empty list, which includes the time before
			// the selector fetch finishes, returns the fixed message.
			int size = _VideoAdsList.Count;
			if(size <= 0)
			{
				return "VideoAds :NOT Initialization";
			}
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < size; i++)
			{
				IVideoAds ads = _VideoAdsList[i];
				sb.Append(ads.GetVersion());
			}
			return sb.ToString();
		}

		public override void OnPreVideoFinished (string message)
		{
			// Counts one finished view but never goes past the daily max, so at 5 of 5 it stays at
			// 5. The subclass then receives OnVideoFinished.
			if(this._VideoDisplayCurrent < this._VideoDisplayMax) {
				this._VideoDisplayCurrent++;
			}
			this.OnVideoFinished(message);
		}

		protected void OnGUI ()
		{
			// Draws one 300×120 button per engine stacked down the screen, then a Close button
			// below the last one; with two engines Close sits at y = 240. A button shows its
			// engine only if that engine is ready.
			if(this.DevMode) {
				int i = 0;
				for(; i < _VideoAdsList.Count; i++) {
					IVideoAds ads = _VideoAdsList[i];
					string label = ads.GetVideoEngine();
					if(ads.IsReady()) {
						label += " Ready";
					}
					if(GUI.Button(new Rect(0f, i * 120f, 300f, 120f), label))
					{
						if(ads.IsReady()) {
							ads.ShowVideoAds();
						}
					}
				}

				if(GUI.Button(new Rect(0f, i * 120f, 300f, 120f), "Close"))
				{
					this.DevMode = false;
				}
			}
		}

		public bool DevMode
		{
			get;
			set;
		}
	}
}
