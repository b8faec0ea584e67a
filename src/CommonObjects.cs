/*
 * Small shared value holders: a serializable id-and-name pair, and a two-value tuple whose
 * constructor is internal. Code outside the assembly builds the tuple through Tuple.New, which
 * infers both type arguments.
 */
using System;

public class CommonObjects
{
    [Serializable]
    public struct AssetTuple
    {
        public string assetId;
        public string name;

        public AssetTuple(string assetId, string name)
        {
            this.assetId = assetId;
            this.name = name;
        }
    }

    public static class Tuple
    {
        public static Tuple<T1, T2> New<T1, T2>(T1 first, T2 second)
        {
            return new Tuple<T1, T2>(first, second);
        }
    }

    public class Tuple<T1, T2>
    {
        public T1 First { get; private set; }
        public T2 Second { get; private set; }
        internal Tuple(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }
    }
}
