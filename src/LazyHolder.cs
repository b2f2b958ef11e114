/// <summary>
/// The new() constraint lets GetInstance create an instance on first use. After SetInstance(null),
/// the next call creates a fresh one. All three flags start true.
/// </summary>
internal abstract class LazyHolder<T0> where T0 : ContextBase, new() {
    private T0 instance;
    private bool cached;
    private bool valid;
    private bool ready;
    protected LazyHolder() {
        SetCached(true);
        SetValid(true);
        SetReady(true);
    }
    public T0 GetInstance() {
        if (instance == null) instance = new T0();
        return instance;
    }
    public void SetInstance(T0 value) {
        this.instance = value;
    }
    public bool IsCached() {
        return this.cached;
    }
    public void SetCached(bool value) {
        this.cached = value;
    }
    public bool IsValid() {
        return this.valid;
    }
    public void SetValid(bool value) {
        this.valid = value;
    }
    public bool IsReady() {
        return this.ready;
    }
    public void SetReady(bool value) {
        this.ready = value;
    }
}
