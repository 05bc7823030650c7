// Stand-in for MegaFiers' modifier stack, named by MegaModContext.mod (MegaUtilities.cs); no member is called.
public class MegaModifiers
{
}
