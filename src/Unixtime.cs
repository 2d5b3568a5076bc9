/*
 * Converts between DateTime values and whole seconds counted from the Unix epoch in UTC.
 */
using UnityEngine;
using System;
public static class Unixtime
{
	static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	
	public static long Now()
	{
		return FromDateTime(DateTime.UtcNow);
	}
	
	public static DateTime FromUnixTime(long unixTime)
	{
		// The result is converted to the device's local time.
		return UNIX_EPOCH.AddSeconds(unixTime).ToLocalTime();
	}
	
	public static long FromDateTime(DateTime dateTime)
	{
		TimeSpan span = (dateTime.ToUniversalTime() - UNIX_EPOCH);
		// The cast truncates fractional seconds toward zero.
		return (long)span.TotalSeconds;
	}
}
