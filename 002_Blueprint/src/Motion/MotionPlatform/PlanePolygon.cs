/*
 * A closed polygon for the charts' scanline fill: its edges (PlaneEdge) and the rows it spans.
 * GetHorizontalLine gives the edges that lie on one row, drawn straight; GetAEL(y) gives the other
 * edges that start on row y, which the fill adds to its active edge list there.
 */
using System.Collections.Generic;

namespace Motion.MotionPlatform
{
    public class PlanePolygon
    {
        List<PlaneEdge> _edgeList = new List<PlaneEdge>();

        /// <summary>
        /// 多边形最小、最大的y值
        /// </summary>
        public int YMin = int.MaxValue;
        public int YMax = int.MinValue;

        public void AddEdge(int p1x, int p1y, int p2x, int p2y)
        {
            PlaneEdge edge = new PlaneEdge(p1x, p1y, p2x, p2y);
            _edgeList.Add(edge);
            if (edge.ymin < YMin) YMin = edge.ymin;
            if (edge.ymax > YMax) YMax = edge.ymax;
        }

        /// <summary>
        /// 多边形中的横线
        /// </summary>
        public List<PlaneEdge> GetHorizontalLine()
        {
            List<PlaneEdge> lineList = new List<PlaneEdge>();
            for (int i = 0; i < _edgeList.Count; i++)
            {
                if (_edgeList[i].IsHorizonEdge())
                    lineList.Add(_edgeList[i]);
            }
            return lineList;
        }

        /// <summary>
        /// 从第y行开始的非水平边
        /// </summary>
        public List<PlaneEdge> GetAEL(int y)
        {
            List<PlaneEdge> lineList = new List<PlaneEdge>();
            for (int i = 0; i < _edgeList.Count; i++)
            {
                if (!_edgeList[i].IsHorizonEdge() && _edgeList[i].ymin == y)
                    lineList.Add(_edgeList[i]);
            }
            return lineList;
        }
    }
}
