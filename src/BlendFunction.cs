/// <summary>
/// Laid out as Win32's BLENDFUNCTION; fields are in the order the constructor takes them.
/// </summary>
internal struct BlendFunction
{

	public BlendFunction(byte blendOp, byte blendFlags, byte sourceConstantAlpha, byte alphaFormat)
	{
		this.BlendOp=blendOp;
		this.BlendFlags=blendFlags;
		this.SourceConstantAlpha=sourceConstantAlpha;
		this.AlphaFormat=alphaFormat;
	}

	public byte BlendOp;
	public byte BlendFlags;
	public byte SourceConstantAlpha;
	public byte AlphaFormat;
}
