/*
 * Keeps only the most recent pushes, up to a fixed size, in a queue, and remembers the last pushed
 * item separately for Peek.
 */
using System.Collections;
using System.Collections.Generic;

namespace QuaveRex.Common.Utils
{
    public sealed class FixedSizeStack<T> : IEnumerable<T>
    {
        private readonly int _size;
        private readonly Queue<T> _data;
        private T _lastElement;

        public FixedSizeStack(int size)
        {
            _size = size;
            _data = new Queue<T>(size);
        }

        public void Push(T item)
        {
            _lastElement = item;
            _data.Enqueue(item);

            // Evicts the oldest items first: with size 3, pushing 1, 2, 3, 4 leaves 2, 3, 4,
            // enumerated in that order, and Peek returns 4.
            while (_data.Count > _size)
            {
                _data.Dequeue();
            }
        }

        public T Peek()
        {
            return _lastElement;
        }

        public void TrimToSingleElement()
        {
            _data.Clear();
            // If nothing has been pushed yet, this enqueues default(T).
            _data.Enqueue(_lastElement);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
