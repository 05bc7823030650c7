/*
 * State of the standard-part entry: isNewGroup is set while the part being entered starts a new
 * group, so StandardComponent does not fill the form from an existing part of 标准件.xls.
 */
public class Program
{
	public static bool isNewGroup = false;
}
