/*
 * Declares named-property setters for writing an object's strings, types, integers and other
 * values to a settings stream.
 */
using System;

interface IPropertyWriter
{
    void SetName(string name);
    void Clear();

    void SetString(string name, string value);
    /// <summary>
    /// Type here means System.Type, because this file does not import EvreRex.Keyboard.
    /// </summary>
    void SetType(string name, Type value);
    void SetInt32(string name, int value);
    void SetInt32Array(string name, int[] value);
    void SetValue(string name, object value);

    void Save(System.IO.Stream settingsStream);
    void Flush();
}
