using System;

namespace EvreRex.Keyboard
{
    /// <summary>
    /// Key board element type.
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// Inside EvreRex.Keyboard this enum hides System.Type, so code there must write
        /// System.Type for reflection types.
        /// </summary>
        Button,
        Char = Button,
        CheckBox,
        Modifier
    }
    
    /// <summary>
    /// Special keys on the virtual keyboard, such as CapsLock, Alt, Ctrl, Shift etc.
    /// </summary>
    public enum SpecialKey
    {
        /// <summary>
        /// None is zero, the default, so an unset SpecialKey means no special key. Values are
        /// implicit, so inserting a member renumbers those after it.
        /// </summary>
        None,
        Unknown = None,
        CapsLock,
        Alt,
        Ctrl,
        Shift,
        PageUp,
        PageDown,
        Backspace,
        Enter,
        Escape
    }

    /// <summary>
    /// For processing selection moving when it fails and reaches one side of the keyboard's edge
    /// the OS sends the arrow key to the virtual keyboard which has the selecting element.
    /// </summary>
    public enum ArrowKey
    {
        /// <summary>
        /// Left arrow key.
        /// </summary>
        Left,
        /// <summary>
        /// Right arrow key.
        /// </summary>
        Right,
        /// <summary>
        /// Up arrow key.
        /// </summary>
        Up,
        /// <summary>
        /// Down arrow key.
        /// </summary>
        Down
    }

    /// <summary>
    /// Navigation type in the virtual keyboard.
    /// </summary>
    public enum NavigationType
    {
        /// <summary>
        /// Circular navigation.
        /// </summary>
        Circular,
        /// <summary>
        /// Non circular navigation.
        /// </summary>
        NonCircular
    }
}
