/*
 * Records what caused a selection: mouse, keyboard, code, a data-binding position change, or
 * unknown.
 */
namespace EvreRex.TouchList
{
    public enum SelectionType
    {
        ByMouse,
        ByKeyboard,
        ByDeveloper,    
        ByDataBindingPositionChanged,    
        Unknown
    }
}
