/// <summary>
/// Holds the key node and value node of one dictionary entry; GraphWriter writes First under the
/// dictionary's key type, then Second under its value type.
/// </summary>
internal sealed class PropertyPair
{
    private ObjectNode m_First;
    private ObjectNode m_Second;

    public PropertyPair(ObjectNode keyProperty, ObjectNode valueProperty)
    {
        this.SetFirst(keyProperty);
        this.SetSecond(valueProperty);
    }

    public ObjectNode GetFirst()
    {
        return this.m_First;
    }

    public void SetFirst(ObjectNode value)
    {
        this.m_First = value;
    }

    public ObjectNode GetSecond()
    {
        return this.m_Second;
    }

    public void SetSecond(ObjectNode value)
    {
        this.m_Second = value;
    }
}
