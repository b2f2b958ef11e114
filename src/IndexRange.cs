/// <summary>
/// One dimension of an array's index space: its first valid index and the number of indices, so the
/// last valid index is start plus count minus one.
/// </summary>
internal sealed class IndexRange {
    private int start;
    private int count;
    public IndexRange() {
    }
    public int GetStart() {
        return this.start;
    }
    public void SetStart(int value) {
        this.start = value;
    }
    public int GetCount() {
        return this.count;
    }
    public void SetCount(int value) {
        this.count = value;
    }
}
