/*
 * Holds the culture and text encoding for serialization, defaulting to the invariant culture and
 * UTF-8; the setters store any value, null included, without checks.
 */
using System.Globalization;
using System.Text;

internal sealed class SerializerSettings : LazyHolder<SerializationFormat>
{
    private CultureInfo m_Culture;
    private Encoding m_Encoding;

    public SerializerSettings()
    {
        this.SetCulture(CultureInfo.InvariantCulture);
        this.SetEncoding(Encoding.UTF8);
    }

    public CultureInfo GetCulture()
    {
        return this.m_Culture;
    }

    public void SetCulture(CultureInfo value)
    {
        this.m_Culture = value;
    }
    
    public Encoding GetEncoding()
    {
        return this.m_Encoding;
    }

    public void SetEncoding(Encoding value)
    {
        this.m_Encoding = value;
    }
}
