/*
 * Turns one table row into an auto-play unit, choosing the kind from column 3 and reading its
 * settings from columns 4 and 5.
 */
namespace Blueprint.TEE
{
    using System.Collections.Generic;
    using Blueprint.Data;

    public class TEEAutoPlayFactory
	{
		/// <summary>
		/// 当前自动播放单位列表总数
		/// </summary>
		public int Count { get { return _playList.Count; } }

		/// <summary>
		/// 自动播放单元列表
		/// </summary>
		private List<IAutoPlay> _playList = new List<IAutoPlay>();

		/// <summary>
		/// TEE 自动播放单位工厂构造方法
		/// </summary>
		public TEEAutoPlayFactory()
		{	}

		public IAutoPlay Create(BlueTableRow data)
		{
			// The keyword match ignores case, so "time" also picks the timed unit; any keyword
			// other than TIME or AUTO yields null, which callers must handle.
			if (data[3].ToUpper() == "TIME")
			{
				return new TEETimeUnit(float.Parse(data[4]));
			}
			else if (data[3].ToUpper() == "AUTO")
			{
				TEETriggerUnit tee_trigger_unit = new TEETriggerUnit();
				tee_trigger_unit.TriggerParse(data[4], data[5]);
				return tee_trigger_unit;
			}
			return null;
		}

		public void Init()
		{}

		public void Clear()
		{
			_playList.Clear();
		}
	}
}
