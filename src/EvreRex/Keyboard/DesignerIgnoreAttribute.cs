using System;

namespace EvreRex.Keyboard
{
	/// <summary>
	/// Marks a property that the layout serializer leaves out; its value is kept through another
	/// property (for example a colour as its ARGB number, an image as its PNG text).
	/// </summary>
	[AttributeUsage( AttributeTargets.Property )]
	public sealed class DesignerIgnoreAttribute : Attribute
	{
	}
}
