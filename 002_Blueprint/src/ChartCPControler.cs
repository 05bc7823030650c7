/*
 * Control points of the charts: RedLineManager counts the red (limit) lines drawn on charts during
 * a run; MotionCoroutine resets the count when a teaching or exam run ends.
 */
public class ChartCPControler
{
	public static class RedLineManager
	{
		public static int Count = 0;

		public static void Init()
		{
			Count = 0;
		}
	}
}
