/*
 * Switch of the control-point editor: while it is on, editor teaching updates the control-point
 * position block (CPManager) before each MAIN row.
 */
public class CPControler
{
	public static bool isOn = false;
}
