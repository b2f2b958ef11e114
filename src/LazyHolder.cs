/// <summary>
/// Holds a context instance that GetInstance creates on first use through the parameterless
/// constructor the constraint requires, unless SetInstance supplies one first. Setting null makes
/// the next GetInstance create a fresh instance. The cached, valid and ready flags all start true
/// and change only through their setters.
/// </summary>
internal abstract class LazyHolder<TContext> where TContext : ContextBase, new() {
    private TContext instance;
    private bool cached;
    private bool valid;
    private bool ready;
    protected LazyHolder() {
        SetCached(true);
        SetValid(true);
        SetReady(true);
    }
    public TContext GetInstance() {
        if (instance == null) instance = new TContext();
        return instance;
    }
    public void SetInstance(TContext value) {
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
