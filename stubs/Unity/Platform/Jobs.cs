// Stand-in for Unity.Jobs and Unity.Collections: the job interface and the native array that a job reads and writes.
using System;

namespace Unity.Jobs
{
    public interface IJobParallelFor
    {
        void Execute(int index);
    }
}

namespace Unity.Collections
{
    public enum Allocator
    {
        Temp = 2,
        TempJob = 3,
        Persistent = 4
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ReadOnlyAttribute : Attribute
    {
    }

    public struct NativeArray<T> where T : struct
    {
        private readonly T[] items;

        public NativeArray(int length, Allocator allocator)
        {
            items = new T[length];
        }

        public int Length => items?.Length ?? 0;

        public T this[int index]
        {
            get => items[index];
            set => items[index] = value;
        }
    }
}
