/*
 * Reports a line number and a position within that line.
 */
namespace Expression.fp_api
{
    /// <summary>
    /// Source position of an expression element.
    /// </summary>
    public interface PositionLocate
    {
        int GetLine();

        int GetPos();
    }
}
