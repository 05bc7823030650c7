/*
 * Equipment configuration switches that the scene tools read: IsRealMat shows the parts with their
 * real materials (RealColorMats switches to the colour materials when it is off, and the system
 * configuration window offers the switch).
 */
public class ConfigrationControl
{
	public static bool IsRealMat = true;
}
