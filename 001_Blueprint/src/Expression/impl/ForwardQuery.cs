/*
 * Look-ahead reader over items that a subclass fetches one by one (characters for TokenReader,
 * tokens for Tokenizer). Fetched items wait in ItemBuffer until they are consumed; past the last
 * item every look-up returns the subclass's end-of-input item. Problems found while reading are
 * collected in problemCollector.
 */
using System.Collections.Generic;

namespace Expression.impl
{
    public abstract class ForwardQuery<T> where T : class
    {
        protected List<T> ItemBuffer = new List<T>();
        protected List<ParseError> problemCollector = new List<ParseError>();

        //取下一个元素，没有时返回null
        protected abstract T Fetch();

        //输入结束时的元素
        protected abstract T EndOfInput();

        public T current()
        {
            return next(0);
        }

        public T next()
        {
            return next(1);
        }

        //向前查看第offset个元素，next(0)即current()
        public T next(int offset)
        {
            while (ItemBuffer.Count <= offset)
            {
                T item = Fetch();
                if (item == null)
                {
                    return EndOfInput();
                }
                ItemBuffer.Add(item);
            }
            return ItemBuffer[offset];
        }

        //取出当前元素并前进一步
        public T consume()
        {
            T result = current();
            consume(1);
            return result;
        }

        public void consume(int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (ItemBuffer.Count == 0 && Fill() == false)
                {
                    return;
                }
                ItemBuffer.RemoveAt(0);
            }
        }

        private bool Fill()
        {
            T item = Fetch();
            if (item == null)
            {
                return false;
            }
            ItemBuffer.Add(item);
            return true;
        }

        public List<ParseError> GetProblemCollector()
        {
            return problemCollector;
        }
    }
}
