/*
 * Keeps endless-mode records in memory and turns them into a save string and back. The Register
 * methods update the records, and RegisterEndlessPlay counts sessions that a new best wave or a
 * perk purchase resets to zero. TranslateToSaveString writes every field except HighestWaveReached
 * as '^'-joined numbers. Load reads those numbers back in the same order, and it sets every field
 * except HighestWaveReached.
 */
using System;
using System.Globalization;

/// <summary>
/// Endless-mode records: best wave and rank, when they were reached, sessions since, and the
/// current week's best run. TranslateToSaveString is a format string: {0} takes the highest wave.
/// </summary>
public class EndlessSaveData
{
	public int HighestWaveReached { get; private set; }
	public int LastHighestWaveReached { get; private set; }
	public DateTime TimeHighestWaveReached { get; private set; }
	public int SessionsSinceHighestWaveReached { get; private set; }
	public DateTime TimeLastEndlessPerkBought { get; private set; }
	public int SessionsSinceLastEndlessPerkBought { get; private set; }
	public DateTime LastEndlessPlayTime { get; private set; }
	public int HighestRank { get; private set; }
	public int WeeklyHighestWaveReached { get; private set; }
	public int WeeklyHighestEnemiesKilled { get; private set; }
	public int WeeklyPerksUsed { get; private set; }
	public DateTime WeeklySubmitTimestamp { get; private set; }

	public void RegisterHighestWaveReached(int wave)
	{
		// Only a strictly higher wave counts. With a best of 12 and then wave 15,
		// LastHighestWaveReached becomes 12, HighestWaveReached becomes 15, and the session count
		// restarts at 0.
		if (wave > HighestWaveReached)
		{
			LastHighestWaveReached = HighestWaveReached;
			HighestWaveReached = wave;
			TimeHighestWaveReached = DateTime.UtcNow;
			SessionsSinceHighestWaveReached = 0;
		}
	}

	public void RegisterHighestRank(int rank)
	{
		HighestRank = Math.Max(HighestRank, rank);
	}

	public void RegisterEndlessPerkBought()
	{
		TimeLastEndlessPerkBought = DateTime.UtcNow;
		SessionsSinceLastEndlessPerkBought = 0;
	}

	public void RegisterEndlessPlay()
	{
		LastEndlessPlayTime = DateTime.UtcNow;
		// Both counters grow with each play until their own Register call sets them back to 0.
		SessionsSinceHighestWaveReached++;
		SessionsSinceLastEndlessPerkBought++;
	}

	/// <summary>Keeps this week's best run (by wave); a new week starts over.</summary>
	public void RegisterWeeklyData(int waveReached, int enemiesKilled, int perksUsed)
	{
		// Within the same week, only a higher wave replaces the record, and a tie keeps the older
		// run. Once the week has changed, or while the timestamp is still the default, any run
		// replaces it, even with a lower wave.
		if (IsWeeklyDataStillValid() && waveReached <= WeeklyHighestWaveReached)
		{
			return;
		}
		WeeklyHighestWaveReached = waveReached;
		WeeklyHighestEnemiesKilled = enemiesKilled;
		WeeklyPerksUsed = perksUsed;
		WeeklySubmitTimestamp = DateTime.UtcNow;
	}

	/// <summary>True while the weekly record was set this week (weeks start on Monday, UTC).</summary>
	public bool IsWeeklyDataStillValid()
	{
		return WeekStart(WeeklySubmitTimestamp) == WeekStart(DateTime.UtcNow);
	}

	static DateTime WeekStart(DateTime t)
	{
		// Steps back to Monday: Sunday (0) goes back (0+6)%7 = 6 days and Wednesday (3) goes back
		// 2. Date drops the time of day, so any two times in the same Monday-to-Sunday span
		// compare equal.
		return t.Date.AddDays(-(((int)t.DayOfWeek + 6) % 7));
	}

	public string TranslateToSaveString()
	{
		// The order here must match the indexes Load reads. DateTimes are stored as Ticks so they
		// come back as longs.
		object[] values = { LastHighestWaveReached, TimeHighestWaveReached.Ticks, SessionsSinceHighestWaveReached,
			TimeLastEndlessPerkBought.Ticks, SessionsSinceLastEndlessPerkBought, LastEndlessPlayTime.Ticks, HighestRank,
			WeeklyHighestWaveReached, WeeklyHighestEnemiesKilled, WeeklyPerksUsed, WeeklySubmitTimestamp.Ticks };
		// Values are split on '^' by Load, while '|' separates the keys from their values in the
		// save string.
		return "|EndlessHighestWave|{0}|EndlessData|" + string.Join("^", values);
	}

	/// <summary>Reads the "EndlessData" value written by TranslateToSaveString.</summary>
	public void Load(string data)
	{
		// Needs eleven values: fewer throws IndexOutOfRangeException, and a non-number makes
		// long.Parse throw. The int fields are cast down from long.
		long[] v = Array.ConvertAll(data.Split('^'), s => long.Parse(s, CultureInfo.InvariantCulture));
		LastHighestWaveReached = (int)v[0];
		// new DateTime(ticks) gives DateTimeKind.Unspecified, even though the saved times came
		// from UtcNow.
		TimeHighestWaveReached = new DateTime(v[1]);
		SessionsSinceHighestWaveReached = (int)v[2];
		TimeLastEndlessPerkBought = new DateTime(v[3]);
		SessionsSinceLastEndlessPerkBought = (int)v[4];
		LastEndlessPlayTime = new DateTime(v[5]);
		HighestRank = (int)v[6];
		WeeklyHighestWaveReached = (int)v[7];
		WeeklyHighestEnemiesKilled = (int)v[8];
		WeeklyPerksUsed = (int)v[9];
		WeeklySubmitTimestamp = new DateTime(v[10]);
	}
}
