// Stand-in for Unity.Jobs and Unity.Collections: the job interface and the native array that a job reads and writes.
using System;

namespace Unity.Jobs
{
    public interface IJobParallelFor
    {
    }
}

namespace Unity.Collections
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ReadOnlyAttribute : Attribute
    {
    }

    public struct NativeArray<T> where T : struct
    {
        private readonly T[] items;

        public T this[int index]
        {
            get => items[index];
            set => items[index] = value;
        }
    }
}
