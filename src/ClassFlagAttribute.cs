/*
 * Assembly-level attribute that carries a single boolean, read through GetValue. It also has an
 * Enabled switch that starts true and can be changed later.
 */
using System;
using System.Runtime.InteropServices;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false, Inherited=false)]
[ComVisible(true)]
sealed class ClassFlagAttribute : Attribute {
    private bool flag;
    private bool enabled;
    public ClassFlagAttribute(bool flag) {
        this.flag = flag;
        this.enabled = true;
    }
    public bool GetValue() {
        return this.flag;
    }
    public bool Enabled {
        get { return this.enabled; }
        set { this.enabled = value; }
    }
}
