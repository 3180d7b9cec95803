using System;

namespace DalsaVio._Utils
{
	/// <summary>
	/// Conversions between local time, UTC and Unix time (seconds since 1970-01-01 UTC).
	/// </summary>
	public static class DateUtils
	{
		private static readonly DateTime _Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// A time that is not marked local is taken as UTC.
		/// </summary>
		public static DateTime DateTimeUtcToLocal(DateTime utc)
		{
			return utc.Kind == DateTimeKind.Local ? utc : DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime();
		}

		/// <summary>
		/// A time that is not marked UTC is taken as local.
		/// </summary>
		public static DateTime DateTimeLocalToUtc(DateTime local)
		{
			return local.Kind == DateTimeKind.Utc ? local : DateTime.SpecifyKind(local, DateTimeKind.Local).ToUniversalTime();
		}

		public static long DateTimeUtcToUnixTime(DateTime utc)
		{
			return (long)(DateTime.SpecifyKind(utc, DateTimeKind.Utc) - _Epoch).TotalSeconds;
		}

		public static long DateTimeToUnixTime(DateTime local)
		{
			return DateTimeUtcToUnixTime(DateTimeLocalToUtc(local));
		}

		public static DateTime UnixTimestampToDateTimeUtc(long timestamp)
		{
			return _Epoch.AddSeconds(timestamp);
		}

		/// <summary>
		/// The local time of a Unix time.
		/// </summary>
		public static DateTime DateTimeFromUnixTime(long timestamp)
		{
			return UnixTimestampToDateTimeUtc(timestamp).ToLocalTime();
		}
	}
}
