/*
 * Fixed conversion factors between milliseconds, seconds, minutes and hours.
 */
namespace WelraRo
{
	public static class TimeConstants
	{
		public static readonly int MILLISECONDS_IN_SECOND = 1000;
		public static readonly int SECONDS_IN_MINUTE = 60;
		public static readonly int SECONDS_IN_HOUR = 3600;
	}
}
