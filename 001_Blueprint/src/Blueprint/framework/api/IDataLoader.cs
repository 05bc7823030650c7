using Blueprint.Data;
using System.Collections.Generic;

namespace Blueprint.framework.api
{
    /// <summary>
    /// 数据加载接口
    /// </summary>
    public interface IDataLoader
    {
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <returns></returns>
        bool LoadData();

        /// <summary>
        /// 数据表集合
        /// </summary>
        Dictionary<string, List<BlueTableSet>> TableSetDic { get; }

    }
}
