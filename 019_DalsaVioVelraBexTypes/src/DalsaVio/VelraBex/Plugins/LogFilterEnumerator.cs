/*
 * Walks a LogFilterCollection by position through its indexer, starting before the first item at
 * index -1. Count is read on every MoveNext, so items added during the walk are still reached.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalsaVio.VelraBex.Plugins
{
    public sealed class LogFilterEnumerator :IEnumerator<LogFilter>
    {
        LogFilterCollection _collection;
        int curIndex=-1;
        LogFilter curFilterParams = null;

        public LogFilterEnumerator(LogFilterCollection collection)
        {
            _collection = collection;
            curIndex = -1;
            curFilterParams = null;
        }
        
        public LogFilter Current
        { get { return curFilterParams; } }

        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
        }        
        object System.Collections.IEnumerator.Current
        { get { return Current; } }

        public bool MoveNext()
        {
            if (++curIndex >= _collection.Count)
                return false;
            else
                curFilterParams = _collection[curIndex];
            return true;
        }

        /// <summary>
        /// Only the index is reset, and Current keeps the last filter until MoveNext runs again.
        /// </summary>
        public void Reset()
        {
            curIndex = -1;
        }
    }
}
