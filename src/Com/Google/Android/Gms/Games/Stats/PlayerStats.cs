/*
 * Read-only player statistics: session length, session count, churn, days since last play,
 * purchases and percentiles.
 */
namespace Com.Google.Android.Gms.Games.Stats
{

	public interface PlayerStats
	{

		float getAverageSessionLength();

		float getChurnProbability();

		int getDaysSinceLastPlayed();

		int getNumberOfPurchases();

		int getNumberOfSessions();

		float getSessionPercentile();

		float getSpendPercentile();
	}
}
