/*
 * Adapts the AdColony SDK to the game's video-ad interface and forwards SDK events to an
 * IAdsController. The constructor configures the SDK for one zone and subscribes to its static
 * events. Once configuration completes, Load requests an interstitial, and the delivered ad is
 * kept in _Ad, which IsReady and ShowVideoAds read. Showing an ad clears _Ad, and closing or
 * expiry requests a fresh one, so at most one ad is held at a time.
 */
using System.Collections.Generic;
using AdColony;
using UnityEngine;

namespace Pritaza
{
	public class AdColonyVideoAds : IVideoAds
	{
		private IAdsController _AdsController = null;
		private readonly AppOptions _AppOptions = new AppOptions ();
		/// <summary>
		/// Set when a held ad expires, so the replacement delivered by the next
		/// OnRequestInterstitial is not reported as ready to the controller; that callback clears
		/// it again.
		/// </summary>
		private bool _IsExpiring = false;
		private string _ZoneId;
		private InterstitialAd _Ad;

		public AdColonyVideoAds (IAdsController controller, IAdsController.AdColonyGameId game_id)
		{
			Initialization(controller, game_id.application_id, game_id.zone_id);
		}

		private void Initialization (IAdsController controller, string application_id, string zone_id, string reward_screen_name = "selderio_chartboost_reward")
		{
			_AdsController = controller;
			_ZoneId = zone_id;
			// The user id starts empty and is replaced later through SetServerVariable.
			_AppOptions.UserId = string.Empty;
			_AppOptions.AdOrientation = AdOrientationType.AdColonyOrientationAll;
            AdColony.Ads.Configure(application_id, _AppOptions, new string[] { _ZoneId });

            // The first ad request is made only after the SDK reports that configuration is
            // complete.
            AdColony.Ads.OnConfigurationCompleted +=  delegate (List<Zone> zones){
                Debug.Log("VideoAds: AdColony Initialization Completed");
                Load();
            };

            AdColony.Ads.OnRequestInterstitial +=  delegate (InterstitialAd ad){
                _Ad = ad;
            if (_IsExpiring == false && _AdsController != null) {
                    _AdsController.OnVideoReady("AdColony OnRequestInterstitial: ");
                }
                _IsExpiring = false;
            };

            AdColony.Ads.OnRequestInterstitialFailed +=  delegate {
            };

            AdColony.Ads.OnRequestInterstitialFailedWithZone +=  delegate (string zone){
            if (_AdsController != null) {
                    _AdsController.OnVideoFailed("AdColony OnRequestInterstitialFailedWithZone: ");
                }
            };

            // Expiry drops the held ad, so IsReady turns false, then requests a replacement.
            AdColony.Ads.OnExpiring +=  delegate (InterstitialAd ad){
                _IsExpiring = true;
                _Ad = null;
                Load();
            };

            // Closing requests the next ad before notifying the controller, which receives
            // OnPreVideoFinished and then OnVideoClosed.
            AdColony.Ads.OnClosed +=  delegate (InterstitialAd ad){
                Load();
            if (_AdsController != null) {
                    _AdsController.OnPreVideoFinished("AdColony OnClosed:");
                    _AdsController.OnVideoClosed("AdColony OnClosed:");
                }
            };
        }
		
		public override string GetVersion ()
		{
			return	AdColony.Ads.GetSDKVersion();
		}
		
		public override bool IsReady ()
		{
			return _Ad != null;
		}
		
		public override void SetServerVariable (string server_var)
		{
			// The changed options are pushed to the SDK so the new user id applies to later ads.
			_AppOptions.UserId = server_var;
            AdColony.Ads.SetAppOptions(_AppOptions);
        }
		
		public override string GetServerVariable ()
		{
			return _AppOptions.UserId;
		}
		
		public override void ShowVideoAds ()
		{
			if(_Ad == null)
			{
				return;
			}
			AdColony.Ads.ShowAd(_Ad);
			// IsReady returns false from here until OnRequestInterstitial delivers another ad,
			// which follows the Load call made in OnClosed.
			_Ad = null;
			Debug.Log("VideoAds: ShowVideo AdColony");
		}
		
		public override string GetVideoEngine ()
		{
			return "AdColony";
		}

		private void Load()
		{
			AdOptions ad_options = new AdOptions();
			ad_options.ShowPrePopup = false;
			ad_options.ShowPostPopup = false;
			AdColony.Ads.RequestInterstitialAd(_ZoneId, ad_options);
        }
	}
}
