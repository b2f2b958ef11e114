/// <summary>
/// Holds one colour at an integer position, both set by the constructor.
/// </summary>
internal sealed class GradientStop
{
	public int Position;
	public System.Drawing.Color Color;

	public GradientStop(int position, System.Drawing.Color color)
	{
		Position = position;
		Color = color;
	}
}
