/*
 * Adapts the Chartboost SDK's rewarded video at the GameScreen location to the game's video-ad
 * interface and reports SDK events to an IAdsController. Initialization creates the SDK with the
 * app id and signature, subscribes to its static rewarded-video events and asks for the first
 * video to be cached. Readiness is read from the SDK rather than held locally. When a controller
 * is present, a new video is cached after an ad is closed, dismissed or clicked. Completion is
 * reported through OnPreVideoFinished and closing through OnVideoClosed.
 */
using ChartboostSDK;
using UnityEngine;

namespace Pritaza
{
	public class ChartboostVideoAds : IVideoAds
	{
		private IAdsController _AdsController = null;

		public ChartboostVideoAds (IAdsController controller, IAdsController.ChartboostGameId game_id)
		{
			Initialization(controller, game_id.application_id, game_id.application_signature);
		}

		private void Initialization (IAdsController controller, string application_id, string application_signature, string reward_screen_name = "selderio_chartboost_reward")
		{
			_AdsController = controller;
			ChartboostSDK.Chartboost.CreateWithAppId(application_id, application_signature); 

			Chartboost.didInitialize += delegate(bool status) 
			{
				Debug.Log("VideoAds: Chartboost Initialization" + (status ? "Completed" : "Failed"));
			};

			Chartboost.didCacheRewardedVideo += delegate(CBLocation location) 
			{
				if(_AdsController != null)
				{
					_AdsController.OnVideoReady("ChartBoost didCacheRewardedVideo: ");
				}
			};

			// Returning true lets the SDK display each rewarded video it is asked to show.
			Chartboost.shouldDisplayRewardedVideo += delegate(CBLocation location) 
				{
					return true;
				};

			Chartboost.didCompleteRewardedVideo += delegate(CBLocation location, int reward) 
			{
				if(_AdsController != null)
				{
					_AdsController.OnPreVideoFinished("ChartBoost didCompleteRewardedVideo: ");
				}
			};

			// Caches the next video before telling the controller that the ad closed.
			Chartboost.didCloseRewardedVideo += delegate(CBLocation location) 
			{
				if(_AdsController != null)
				{
					VideoAdCacheRewarded();
					_AdsController.OnVideoClosed("ChartBoost didCloseRewardedVideo: ");
				}
			};

			Chartboost.didDismissRewardedVideo  += delegate(CBLocation location)
			{
				if(_AdsController != null)
				{
					VideoAdCacheRewarded();
				}
			};

			Chartboost.didClickRewardedVideo += delegate(CBLocation location) 
			{
				if(_AdsController != null)
				{
					VideoAdCacheRewarded();
				}
			};

			Chartboost.didFailToLoadRewardedVideo += delegate(CBLocation location, CBImpressionError error) 
			{
			};

			VideoAdCacheRewarded();
		}
		
		public override string GetVersion ()
		{
			// Returns a fixed string instead of querying the SDK for its version.
			return "ChartBoost: SDKv7.0.1";
		}
		
		public override bool IsReady ()
		{
			// This check and ShowVideoAds both use GameScreen, the same location that
			// VideoAdCacheRewarded caches for.
			return Chartboost.hasRewardedVideo(CBLocation.GameScreen);
		}
		
		public override void SetServerVariable (string server_var)
		{
			Chartboost.setCustomId(server_var);
		}
		
		public override string GetServerVariable ()
		{
			return Chartboost.getCustomId();
		}
		
		public override void ShowVideoAds ()
		{
			if(Chartboost.hasRewardedVideo(CBLocation.GameScreen))
			{
				Chartboost.showRewardedVideo(CBLocation.GameScreen);
				Debug.Log("VideoAds: ShowVideo Chartboost");
			}
		}
		
		public override string GetVideoEngine ()
		{
			return "ChartboostAds";
		}

		private void VideoAdCacheRewarded()
		{
			Chartboost.cacheRewardedVideo(CBLocation.GameScreen);
		}
	}
}
