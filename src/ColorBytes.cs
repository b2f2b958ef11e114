/// <summary>
/// Fields are in alpha, red, green, blue order, as the constructor takes them.
/// </summary>
internal struct ColorBytes
{

	public ColorBytes(byte alpha, byte red, byte green, byte blue)
	{
		this.Alpha=alpha;
		this.Red=red;
		this.Green=green;
		this.Blue=blue;
	}

	public byte Alpha;
	public byte Red;
	public byte Green;
	public byte Blue;
}
