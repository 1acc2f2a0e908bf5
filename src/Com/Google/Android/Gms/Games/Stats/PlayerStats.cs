/*
 * Declares the player statistics contracts: a stats service whose loadPlayerStats takes an API
 * client and a flag and returns a pending result, and that result, itself a Result, yields a
 * PlayerStats object of session, spending and churn figures.
 */
using Com.Google.Android.Gms.Common.Api;
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats
	{
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}



	public interface Stats_LoadPlayerStatsResult : Result
	{
		Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
	}



	public interface PlayerStats
	{
		float getAverageSessionLength();
		float getChurnProbability();
		int getDaysSinceLastPlayed();
		int getNumberOfPurchases();
		int getNumberOfSessions();
		float getSessionPercentile();
		float getSpendPercentile();
		float getSpendProbability();
		float getHighSpenderProbability();
		float getTotalSpendNext28Days();
	}
}
