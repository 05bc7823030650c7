/*
 * Holds an ordered list of auto-play units with range-checked access. The indexer, RemoveAt and
 * RemoveRange ignore out-of-range indices instead of throwing, so callers get null or no change.
 */
using System.Collections.Generic;
using Blueprint.framework.impl;
using Blueprint.Data;

namespace Blueprint.TEE
{
    public class Blueprint_TEE_ActivePlay
    {
        private int _cursor;

        public int Count
        {
            get { return _playList.Count; }
        }

        public int Cursor
        {
            get { return _cursor; }
        }

        /// <summary>
        /// Reading outside 0..Count-1 returns null and writing there does nothing, so a failed read
        /// looks the same as a stored null.
        /// </summary>
        public IAutoPlay this[int index]
        {
            get
            {
                if (index >= 0 && index < _playList.Count)
                {
                    return _playList[index];
                }
                return null;
            }
            set
            {
                if (index >= 0 && index < _playList.Count)
                {
                    _playList[index] = value;
                }
            }
        }

        private List<IAutoPlay> _playList = new List<IAutoPlay>();

        public void Add(IAutoPlay play)
        {
            _playList.Add(play);
        }

        public void RemoveAt(int index)
        {
            if (index >= 0 && index < _playList.Count)
            {
                _playList.RemoveAt(index);
            }
        }

        /// <summary>
        /// A count of -1, or one running past the end, removes everything from start_index on; in a
        /// list of 6, start 3 with count 5 removes 3 items.
        /// </summary>
        public void RemoveRange(int start_index, int count)
        {
            // A start index outside the list leaves it unchanged.
            if (start_index >= 0 && start_index < _playList.Count)
            {
                int remove_count = count;
                if (count == -1 || start_index + count > _playList.Count)
                {
                    remove_count = _playList.Count - start_index;
                }
                _playList.RemoveRange(start_index, remove_count);
            }
        }

        public void Output()
        {
        }

        public void Clear()
        {
            _playList.Clear();
        }
    }
}
