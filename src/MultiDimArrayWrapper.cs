/*
 * Wraps an array of any rank and records each dimension's start and count from its bounds. It then
 * enumerates every index tuple in row-major order, with the last dimension varying fastest, and
 * the element at each tuple. The first call to EnumerateIndices builds the tuple list through
 * ForEachIndex and keeps it, and later calls and EnumerateValues reuse that list.
 */
using System;
using System.Collections.Generic;

internal sealed class MultiDimArrayWrapper {
    private readonly object array;
    private readonly DimensionList dimensions;
    private System.Collections.Generic.IList<int[]> indices;
    public MultiDimArrayWrapper(object value) {
        array = value;
        Type arrayType = value.GetType();
        dimensions = BuildDimensions(arrayType);
    }
    public DimensionList GetDimensions() {
        return dimensions;
    }
    private int GetRank(Type arrayType) {
        return arrayType.GetArrayRank();
    }
    private int GetLowerBound(int dimension, Type arrayType) {
        // Bounds are read through reflection on the array's runtime type, which inherits
        // GetLowerBound and GetUpperBound from System.Array.
        return (int)arrayType.GetMethod("GetLowerBound").Invoke(array, new object[] { dimension });
    }
    private int GetUpperBound(int dimension, Type arrayType) {
        return InvokeArrayMethod("GetUpperBound", dimension, arrayType);
    }
    private int InvokeArrayMethod(string methodName, int dimension, Type arrayType) {
        return (int)arrayType.GetMethod(methodName).Invoke(array, new object[] { dimension });
    }
    private DimensionList BuildDimensions(Type arrayType) {
        DimensionList list = new DimensionList();
        for (int dimension = 0; dimension < GetRank(arrayType); dimension++) {
            IndexRange range = new IndexRange();
            range.SetStart(GetLowerBound(dimension, arrayType));
            // The count covers both bounds inclusively. Bounds of 1 to 3 give a start of 1 and a
            // count of 3.
            range.SetCount(GetUpperBound(dimension, arrayType) - range.GetStart() + 1);
            list.GetRanges().Add(range);
        }
        return list;
    }
    public IEnumerable<int[]> EnumerateIndices() {
        // The list is built once, and the same int[] instances are yielded on every enumeration,
        // so a caller that changes one alters later results.
        if (indices == null) {
            indices = new List<int[]>();
            ForEachIndex(AddIndex);
        }
        foreach (int[] index in indices) {
            yield return index;
        }
    }
    public IEnumerable<object> EnumerateValues() {
        foreach (int[] index in EnumerateIndices()) {
            yield return ((Array)array).GetValue(index);
        }
    }
    private void AddIndex(int[] index) {
        indices.Add(index);
    }
    public void ForEachIndex(Action<int[]> action) {
        IndexRange first = dimensions.GetRanges()[0];
        for (int i = first.GetStart(); i < first.GetStart() + first.GetCount(); i++) {
            List<int> index = new List<int>();
            index.Add(i);
            // For a rank-1 array, each tuple holds just the single index.
            if (dimensions.GetRanges().Count < 2) {
                action.Invoke(index.ToArray());
                continue;
            }
            ForEachIndex(dimensions.GetRanges(), 1, index, action);
        }
    }
    private void ForEachIndex(IList<IndexRange> ranges, int dimension, IEnumerable<int> prefix, Action<int[]> action) {
        IndexRange range = ranges[dimension];
        for (int i = range.GetStart(); i < range.GetStart() + range.GetCount(); i++) {
            // The prefix is copied for each value, so sibling tuples never share a list. A 2x2
            // array based at 0 yields [0,0], [0,1], [1,0] and then [1,1].
            List<int> index = new List<int>(prefix);
            index.Add(i);
            if (dimension == dimensions.GetRanges().Count - 1) {
                action.Invoke(index.ToArray());
                continue;
            }
            ForEachIndex(dimensions.GetRanges(), dimension + 1, index, action);
        }
    }
}
