/*
 * Keeps a list of member names per type. AddMember records a name, creating the type's entry when
 * needed, and HasMember reports whether that name was recorded. Entries live in a KeyedCollection
 * keyed by type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

internal sealed class TypeMemberRegistry
{
    private readonly TypeEntryCollection m_Entries = new TypeEntryCollection();
    public TypeMemberRegistry()
    {
    }

    /// <summary>
    /// Adding a name already present does nothing, so each name appears once per type; comparison
    /// uses ordinal string equality.
    /// </summary>
    public void AddMember(Type type, String name)
    {
        TypeEntry description = this.GetOrCreateEntry(type);
        if (!description.GetMembers().Contains(name))
        {
            description.GetMembers().Add(name);
        }
    }

    /// <summary>
    /// The lookup before Add matters, because KeyedCollection throws ArgumentException when a
    /// second entry has the same type.
    /// </summary>
    private TypeMemberRegistry.TypeEntry GetOrCreateEntry(Type type)
    {
        TypeEntry desc = this.m_Entries.FindEntry(type);
        if (desc == null)
        {
            desc = new TypeEntry(type);
            this.m_Entries.Add(desc);
        }

        return desc;
    }

    /// <summary>
    /// A type with no entry gives false.
    /// </summary>
    public bool HasMember(Type type, String name)
    {
        return this.m_Entries.ContainsMember(type, name);
    }

    private sealed class TypeEntryCollection : KeyedCollection<Type, TypeEntry>
    {
        public TypeEntryCollection()
        {
        }

        protected override Type GetKeyForItem(TypeEntry item)
        {
            return item.GetEntryType();
        }

        /// <summary>
        /// Returns the entry's position, or -1 when no entry has that type.
        /// </summary>
        public int IndexOfType(Type key)
        {
            for (int i = 0; i < this.Count; i++)
            {
                TypeEntry desc = this[i];
                if (desc.GetEntryType() == key)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Scans entries linearly and compares each entry's current type; null when none matches.
        /// </summary>
        public TypeMemberRegistry.TypeEntry FindEntry(Type key)
        {
            foreach (TypeEntry desc in this.Items)
            {
                if (desc.GetEntryType() == key)
                {
                    return desc;
                }
            }

            return null;
        }

        public bool ContainsMember(Type type, String name)
        {
            TypeEntry desc = this.FindEntry(type);
            if (desc == null)
            {
                return false;
            }

            return desc.GetMembers().Contains(name);
        }
    }

    private sealed class TypeEntry
    {
        private IList<String> m_Members;
        private Type m_EntryType;

        public TypeEntry(Type type)
        {
            this.SetEntryType(type);
        }

        public Type GetEntryType()
        {
            return this.m_EntryType;
        }

        public void SetEntryType(Type value)
        {
            this.m_EntryType = value;
        }

        /// <summary>
        /// Creates an empty list on first call, so callers never get null; after SetMembers(null),
        /// the next call starts a fresh list.
        /// </summary>
        public IList<String> GetMembers()
        {
            if (this.m_Members == null)
            {
                this.m_Members = new List<String>();
            }

            return this.m_Members;
        }

        public void SetMembers(IList<String> value)
        {
            this.m_Members = value;
        }
    }
}
