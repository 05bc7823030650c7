/*
 * Shared flag of the model labels: while outlineOn is set, the labelled parts are outlined.
 * MotionCoroutine clears it when a motion group ends or playback stops.
 */
public class doMoldLable
{
	public static bool outlineOn = false;
}
