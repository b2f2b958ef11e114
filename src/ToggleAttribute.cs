/*
 * Assembly-level attribute, allowed once per assembly and not inherited. It stores an enabled flag
 * set by its constructor and read through IsEnabled(), plus a settable Visible flag that starts as
 * true.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
[System.Runtime.InteropServices.ComVisible(true)]
internal sealed class ToggleAttribute : Attribute
{
    private bool isEnabled_;
    private bool visible_;

    public ToggleAttribute(bool enabled)
    {
        isEnabled_ = enabled;
        visible_ = true;
    }

    public bool IsEnabled()
    {
        return isEnabled_;
    }

    public bool Visible
    {
        get { return visible_; }
        set
        {
            visible_ = value;
        }
    }
}
