using System;
using System.Collections;
using System.Reflection;

/// <summary>
///  The stops of a segmented gradient fill.
/// </summary>
[DefaultMember("Item")]
internal sealed class GradientStopCollection : CollectionBase
{
    /// <summary>
    /// The way the stops run; the collection keeps it for the painter and never reads it.
    /// </summary>
    public Direction Direction;

    /// <summary>
    ///  Constructeur par défaut.
    /// </summary>
    public GradientStopCollection()
    {
    }

    /// <summary>
    ///  Ajoute une tabulation à la fin de la collection.
    /// </summary>
    public int Add(GradientStop p_Tab)
    {
        // Items are added without a null or duplicate check, so the same stop can appear more than
        // once.
        return List.Add(p_Tab);
    }

    /// <summary>
    ///  Retourne l'index d'une tabulation donnée.
    /// </summary>
    public int IndexOf(GradientStop p_Tab)
    {
        return List.IndexOf(p_Tab);
    }

    /// <summary>
    ///  Insert la tabulation à un index donnée.
    /// </summary>
    public void Insert(int index, GradientStop p_Tab)
    {
        List.Insert(index, p_Tab);
    }

    /// <summary>
    ///  Retire une tabulation de la collection.
    /// </summary>
    public void Remove(GradientStop p_Tab)
    {
        // Remove deletes only the first matching entry.
        List.Remove(p_Tab);
    }

    /// <summary>
    ///  Indique si une tabulation est présente dans la collection.
    /// </summary>
    public bool Contains(GradientStop p_Tab)
    {
        return List.Contains(p_Tab);
    }

    /// <summary>
    ///  Retourne une tabulation donnée à l'index spécifié.
    /// </summary>
    public GradientStop GetItem(int index)
    {
        // The explicit range check throws before the underlying list is accessed. Valid indexes
        // run from 0 to Count - 1.
        if (index < 0 || index >= List.Count)
        {
            throw new ArgumentOutOfRangeException();
        }

        return (GradientStop)List[index];
    }

    /// <summary>
    ///  Modifie la tabulation à l'index spécifié.
    /// </summary>
    public void SetItem(int index, GradientStop value)
    {
        if (index < 0 || index >= List.Count)
        {
            throw new ArgumentOutOfRangeException();
        }

        List[index] = value;
    }
}
