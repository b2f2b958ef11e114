/*
 * Declares an attribute that can be placed any number of times on assemblies, classes, structs,
 * enums, interfaces, delegates, methods, properties, fields, events and parameters, and is not
 * inherited by derived types. It carries four settings, each a plain read-write property over its
 * own field.
 */
using System;
using System.Runtime.InteropServices;

[ComVisible(true)]
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
internal sealed class ConfigAttribute : Attribute {
    private bool enabled;
    private bool visible;
    private string label;
    private bool required;
    public ConfigAttribute() {
        enabled = true;
        visible = true;
        // The label default is whatever StringResources2.ResolveString returns for this fixed key;
        // the three flags all default to true.
        label = StringResources2.ResolveString(-1873029510);
        required = true;
    }
    public bool Enabled {
        get {
            return enabled;
        }
        set {
            enabled = value;
        }
    }
    public bool Visible {
        get {
            return visible;
        }
        set {
            visible = value;
        }
    }
    public string Label {
        get {
            return label;
        }
        set {
            label = value;
        }
    }
    public bool Required {
        get {
            return required;
        }
        set {
            required = value;
        }
    }
}
