/*
 * Checks that TimeData, made from whole seconds, splits into clock parts and keeps integer
 * arithmetic. For example, 37400 seconds is 10:23:20.
 */
using Xunit;

public class TimeDataTests
{
	[Fact]
	public void SpanSplitsIntoHoursMinutesSecondsAndKeepsItsArithmetic()
	{
		TimeData t = 37400;
		Assert.Equal(new[] { 10, 23, 20 }, new[] { t.hours, t.minutes, t.seconds });

		TimeData left = t - 400;
		left--;
		Assert.Equal(36999, left.totalSeconds);
		Assert.Equal(2, new TimeData(200) / new TimeData(90));
		Assert.True(new TimeData(59) < 60 && (new TimeData(30) * 2) <= 60);
	}
}
