// Stand-in for MegaFiers' bounding box type, named by MegaModContext.bbox (MegaUtilities.cs); no member is called.
public class MegaBox3
{
}
