/*
 * Interface that exposes a location as a line number and a position value.
 */
namespace Expression.api
{
    /// <summary>
    /// 位置定位接口
    /// </summary>
    public interface PositionLocate
    {
        int GetLine();
        int GetPos();
    }
}
