/*
 * Drives three cooldown timers (interstitial ad, social sharing and supply-drop ad) from
 * timestamps stored on GameManager.Instance.TheStatistics. Each timer is a Unity InvokeRepeating
 * loop. On every tick it recomputes a TimeSpan from the current UTC time, clears the matching
 * effect flag or resets a counter once its threshold passes, and raises a static event with that
 * span. ResetAllTimers writes fresh timestamps and then restarts all three loops through
 * StartTimers. Each Start method cancels its loop before scheduling, so repeated calls do not
 * stack duplicate loops.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp
{
	public class IncentivizationManager : SingletonBehaviour<IncentivizationManager>
	{
		/// <summary>
		/// The events are static, so handlers subscribe on the type and hear every tick. The span
		/// is elapsed time for social sharing and supply drops, and remaining time for the
		/// interstitial.
		/// </summary>
		public delegate void IncentivizedInterstitialTimerChanged (TimeSpan timeSpan);
		public static event IncentivizedInterstitialTimerChanged OnIncentivizedInterstitialTimerChanged;

		public delegate void IncentivizedSupplyDropTimerChanged (TimeSpan timeSpan);
		public static event IncentivizedSupplyDropTimerChanged OnIncentivizedSupplyDropTimerChanged;

		public delegate void SocialSharingTimerChanged (TimeSpan timeSpan);
		public static event SocialSharingTimerChanged OnSocialSharingTimerChanged;

		public static int IncentivizedSocialSharingIntervalHours = 24;
		public static int IncentivizedSocialSharingEffectPeriodHours = 4;

		public static int IncentivizedInterstitialAdIntervalHours = 4;
		public static int IncentivizedInterstitialAdUpgradeBonus = 0;
		private int bonusInterstitialInterval;
		public int BonusInterstitialInterval 
		{ 
			get { return bonusInterstitialInterval; }
			set{ bonusInterstitialInterval = value;}
		}

		public static int IncentivizedSupplyDropAdIntervalHours = 6;
		public static int IncentivizedSupplyDropAdMaxIntervalHours = 24;
		public static int IncentivizedSupplyDropAdBonusHours = 2;
		public static float TimerUpdateInterval =  1f;

		public static int NumberOfTimesCanWatchSupplyDropAd = 3;
		public static int NumberOfTimesCanWatchAd = 3;

		public void ResetAllTimers()
		{
			GameManager.Instance.TheStatistics.LastSavedTime = DateTime.UtcNow;
			// Backdating the reset time by the full interval puts it in the past. The first
			// interstitial tick therefore turns the effect off and reports a negative span, about
			// -4 hours with the default.
			GameManager.Instance.TheStatistics.InterstitialAdResetTime = DateTime.UtcNow.AddHours (-IncentivizedInterstitialAdIntervalHours);
			// Setting the last view to now makes the supply-drop span start near zero, so the
			// counter reset waits for the full 6-hour interval.
			GameManager.Instance.TheStatistics.LastViewedIncentivizedSupplyDropAdTime = DateTime.UtcNow;
			GameManager.Instance.TheStatistics.NumbersOfTimesWatchedIncentivizedSupplyDropAd = 0;
			// Backdating by 24 hours makes the elapsed span at least 24 hours, which also meets
			// the 4-hour effect period, so the first social tick clears the sharing effect.
			GameManager.Instance.TheStatistics.LastIncentivizedSocialShareTime = DateTime.UtcNow.AddHours (-IncentivizedSocialSharingIntervalHours);
			GameManager.Instance.TheStatistics.LastSupplyDropTime = DateTime.UtcNow;

			StartTimers ();
		}

		public void StartTimers()
		{
			StartInterstitialTimer ();
			StartSocialSharingTimer ();
			StartSupplyDropAdTimer ();
		}

		public void StartSocialSharingTimer()
		{
			StopSocialSharingTimer ();
			// Unity calls the method by its string name, first with no delay and then every
			// TimerUpdateInterval seconds. Renaming UpdateSocialSharingTimer without changing this
			// string quietly stops the loop.
			InvokeRepeating ("UpdateSocialSharingTimer", 0f, TimerUpdateInterval);
		}
		public void StopSocialSharingTimer()
		{
			CancelInvoke ("UpdateSocialSharingTimer");
		}

		private void UpdateSocialSharingTimer()
		{
			TimeSpan timeSpan = GetTimeSpanSinceLastSocialShare ();

			// Once 4 hours have passed since the last share, the sharing effect flag is cleared.
			// The event below still fires on every tick either way.
			if (timeSpan >= new TimeSpan(IncentivizedSocialSharingEffectPeriodHours,0,0))
			{
				//stop effect
				GameManager.Instance.TheStatistics.IsSocialSharingEffectEnabled = false;

			}
			else if (timeSpan >= new TimeSpan(IncentivizedSocialSharingIntervalHours,0,0))
			{
				StopSocialSharingTimer ();
			}

			if( OnSocialSharingTimerChanged != null)
			{
				OnSocialSharingTimerChanged (timeSpan);
			}
		}

		public TimeSpan GetTimeSpanSinceLastSocialShare()
		{
			if (GameManager.Instance.TheStatistics != null)
			{
				// A stored share time that lies in the future, such as after a clock change, is
				// pulled back to now and saved, so the span returned is zero rather than negative.
				if (DateTime.UtcNow < GameManager.Instance.TheStatistics.LastIncentivizedSocialShareTime)
				{
					GameManager.Instance.TheStatistics.LastIncentivizedSocialShareTime = DateTime.UtcNow;
				}
				return (DateTime.UtcNow - GameManager.Instance.TheStatistics.LastIncentivizedSocialShareTime);
			}
			else
			{
				// Without statistics this reports the full 24-hour interval, as if the last share
				// were long past.
				return new TimeSpan(IncentivizedSocialSharingIntervalHours,0,0);
			}
		}

		public void StartInterstitialTimer()
		{
			StopInterstitialTimer ();
			InvokeRepeating ("UpdateInterstitialTimer", 0, TimerUpdateInterval);
		}
		public void StopInterstitialTimer()
		{
			CancelInvoke ("UpdateInterstitialTimer");
		}

		private void UpdateInterstitialTimer()
		{
			// The effect ends as soon as the reset time is passed. Until then the event reports
			// the positive time still remaining.
			if (DateTime.UtcNow > GameManager.Instance.TheStatistics.InterstitialAdResetTime)
			{
				//Stop Effect
				GameManager.Instance.TheStatistics.IsInterstitialEffectEnabled = false;
			}

			if (OnIncentivizedInterstitialTimerChanged != null)
			{
				OnIncentivizedInterstitialTimerChanged (GetTimeSpanToInterstitialViewed ());
			}
		}

		public TimeSpan GetTimeSpanToInterstitialViewed()
		{
			if (GameManager.Instance.TheStatistics != null)
			{
				// The result is positive while the reset time lies ahead and negative after it. A
				// reset time 30 minutes away gives 00:30:00, one 10 minutes past gives -00:10:00,
				// and missing statistics give zero.
				return GameManager.Instance.TheStatistics.InterstitialAdResetTime - DateTime.UtcNow;

			}
			else
			{
				return new TimeSpan(0,0,0);
			}
		}

		public void UpdateSupplyDropAdCounter()
		{
			if (OnIncentivizedSupplyDropTimerChanged != null)
			{
				// Sends a span of interval+1 hours (7 with the defaults), which is above the
				// 6-hour threshold. It reads no stored time and leaves the counter alone.
				OnIncentivizedSupplyDropTimerChanged ( new TimeSpan(IncentivizedSupplyDropAdIntervalHours+1,0,0) );
			}
		}

		public void StartSupplyDropAdTimer()
		{
			StopSupplyDropAdTimer ();
			InvokeRepeating("UpdateSupplyDropAdTimer", 0, TimerUpdateInterval );
		}

		private void StopSupplyDropAdTimer()
		{
			CancelInvoke ("UpdateSupplyDropAdTimer");
		}

		private void UpdateSupplyDropAdTimer()
		{
			TimeSpan timeSpan = GetTimeSpanSinceSupplyDropAdViewed ();

			// After 6 hours since the last supply-drop ad view, the loop stops and the watch
			// counter returns to 0. StopSupplyDropAdTimer is private, so only
			// StartSupplyDropAdTimer or StartTimers restarts the loop.
			if (timeSpan >= new TimeSpan(IncentivizedSupplyDropAdIntervalHours,0,0))
			{
				//Refresh Timer
				StopSupplyDropAdTimer();
				GameManager.Instance.TheStatistics.NumbersOfTimesWatchedIncentivizedSupplyDropAd = 0;
			}

			if (OnIncentivizedSupplyDropTimerChanged != null)
			{
				OnIncentivizedSupplyDropTimerChanged (timeSpan);
			}
		}

		public TimeSpan GetTimeSpanSinceSupplyDropAdViewed()
		{
			// A stored view time equal to or later than now, or missing statistics, yields the
			// full interval. The update treats that as expired and resets the counter.
			if (GameManager.Instance.TheStatistics != null && DateTime.UtcNow > GameManager.Instance.TheStatistics.LastViewedIncentivizedSupplyDropAdTime)
			{
				return DateTime.UtcNow - GameManager.Instance.TheStatistics.LastViewedIncentivizedSupplyDropAdTime;
			}
			else
			{
				return new TimeSpan(IncentivizedSupplyDropAdIntervalHours,0,0);
			}
		}


	}
}
