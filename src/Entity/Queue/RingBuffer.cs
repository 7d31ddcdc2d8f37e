using MiniDtu_Pro.Entity.Debug;

namespace MiniDtu_Pro.Entity.Queue
{
    /// <summary>
    /// 环形缓冲区：先进先出，满时覆盖最旧的元素；写入与读取可在不同线程
    /// </summary>
    class RingBuffer<T>
    {
        /// <summary>
        /// Elements are stored as object, so a byte is boxed on Enqueue and unboxed by the cast in
        /// Dequeue. The array is also the lock for every member.
        /// </summary>
        private readonly object[] buffer;
        private int head;
        private int count;

        /// <summary>
        /// Capacity must be at least 1; with 0, the modulo in Enqueue divides by zero.
        /// </summary>
        public RingBuffer(int capacity)
        {
            buffer = new object[capacity];
        }

        public int Count
        {
            get { lock (buffer) return count; }
        }

        public void Enqueue(T item)
        {
            lock (buffer)
            {
                // When the buffer is full, the write slot is the oldest element, which is
                // overwritten while head moves on. With capacity 4, head 1 and count 4, slot 1 is
                // written and head becomes 2.
                buffer[(head + count) % buffer.Length] = item;
                if (count < buffer.Length) count++;
                else head = (head + 1) % buffer.Length;
            }
        }

        /// <summary>
        /// 取出最旧的元素，空时抛出 InvalidOperationException
        /// </summary>
        public T Dequeue()
        {
            lock (buffer)
            {
                if (count == 0) throw new System.InvalidOperationException("buffer empty");
                T item = (T)buffer[head];
                // The slot is nulled so the buffer keeps no reference to an element already handed
                // out.
                buffer[head] = null;
                head = (head + 1) % buffer.Length;
                count--;
                return item;
            }
        }

        public void Clear()
        {
            lock (buffer)
            {
                System.Array.Clear(buffer, 0, buffer.Length);
                head = 0;
                count = 0;
            }
        }
    }

    /// <summary>
    /// 串口接收缓冲区
    /// </summary>
    class RingBufferRev : RingBuffer<byte>
    {
        public RingBufferRev(int capacity) : base(capacity) { }
    }

    /// <summary>
    /// 调试日志缓冲区
    /// </summary>
    class RingBufferDebugRecord : RingBuffer<DebugRecord>
    {
        public RingBufferDebugRecord(int capacity) : base(capacity) { }
    }
}
