using System;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using Xunit;
using TimeValue010 = DalsaVio.VelraBex._Types.TimeValue;
using TimeValue019 = DalsaVio.VelraBex.Types.CommonConfiguration.TimeValue;
using eTimeValueFormat = DalsaVio.VelraBex._Types.eTimeValueFormat;

namespace Security.Tests.Types
{
	public class ValueTypeTests
	{
		[Fact]
		public void DaysTypedBeforeHoursMinutesSecondsAreKept()
		{
			var time = new TimeValue019(ETimeValueFormats.DHMS);
			time.FromString("2 day(s) 03:04:05");
			// The day count comes before hh:mm:ss; both TimeValue types must parse "2 day(s)
			// 03:04:05" into 2, 3, 4 and 5.
			Assert.Equal(new[] { 2, 3, 4, 5 }, new[] { time.Days, time.Hours, time.Minutes, time.Seconds });

			var old = new TimeValue010(eTimeValueFormat.DHMS);
			old.FromString("2 day(s) 03:04:05");
			Assert.Equal(new[] { 2, 3, 4, 5 }, new[] { old.Days, old.Hours, old.Minutes, old.Seconds });
		}

		[Fact]
		public void PasswordWithoutTextShowsEmpty()
		{
			Assert.Equal(string.Empty, new SKPassword((string)null).ToString());
			// The casts pick the constructor overload; both a null string and a null source
			// password must show as empty without throwing.
			Assert.Equal(string.Empty, new SKPassword((SKPassword)null).ToString());
		}

		[Fact]
		public void CopyOfHashEntryNotLoadedKeepsItsCounts()
		{
			var entry = new ApplicationIdentifierHashEntry { Description = "tools", HashLoaded = false, MD5DBCount = 3, SHA1DBCount = 2 };

			ApplicationIdentifierEntry copy = entry.DeepCopy();

			// With HashLoaded false, the copy must stay valid and still show its counts as "3 Md5,
			// 2 Sha1".
			Assert.True(copy.IsValid());
			Assert.Equal("3 Md5, 2 Sha1", copy.ToString());
		}

		[Fact]
		public void StoredDateIsReadBackAsUtcAndWrittenUnchanged()
		{
			var converter = new DateTypeConverter();

			var date = (DateValue)converter.ConvertFromXmlString(null, null, "01/02/2026 03:04:05");

			// The parsed time must be marked UTC.
			Assert.Equal(DateTimeKind.Utc, date.Time.Kind);
			// Writing it back must give the same text, so no local-time shift happens in the round
			// trip.
			Assert.Equal("01/02/2026 03:04:05", converter.ConvertToXmlString(null, null, date));
		}
	}
}
