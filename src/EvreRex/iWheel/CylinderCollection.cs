using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.CompilerServices;

namespace EvreRex.iWheel
{
	/// <summary>
	/// A CylinderCollection holds references to Cylinder objects.
	/// Add, insert, remove, clear functions are automatically managed and 
	/// trigger event so that it is easy to associate functions.
	/// </summary>
	public class CylinderCollection : System.Collections.CollectionBase, IDisposable
	{
		#region "Events"
		public delegate void CylindersChangedEventHandler(System.Object sender, CylindersChangedEventArgs e);
		private event CylindersChangedEventHandler CylindersChangedEvent;

		/// <summary>
		/// Occurs when the collection of cylinders is changing. Add - Insert - Remove - Clear.
		/// </summary>
		public event CylindersChangedEventHandler CylindersChanged
		{
			// Synchronized locks on this instance while a handler is added or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				CylindersChangedEvent += value;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				CylindersChangedEvent -= value;
			}
		}


		/// <summary>
		/// Raises the <see cref="CylindersChanged"/> event
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnCylindersChanged(CylindersChangedEventArgs e)
		{
			if (CylindersChangedEvent != null)
				CylindersChangedEvent(this, e);
		}

		#endregion

		#region "Constructor / Properties"

		private iWheel myParent = null;

		public CylinderCollection(iWheel aParent) : base()
		{
			myParent = aParent;
		}

		public CylinderCollection(iWheel aParent, int capacity) : base(capacity)
		{
			myParent = aParent;
		}

		/// <summary>
		/// Gets or sets a Cylinder at the given index.
		/// </summary>
		public Cylinder this[int index]
		{
			get
			{
				// Reads out of range return null instead of throwing.
				if (index >= 0 & index < this.List.Count)
				{
					return (Cylinder)(this.List[index]);
				}
				else
				{
					return null;
				}
			}
			set
			{
				// Setting goes through OnSetComplete, which unlinks the replaced cylinder and
				// links the new one as a removal and an insert would.
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Get reference to parent iWheel control.
		/// </summary>
		public iWheel Parent
		{
			get
			{
				return myParent;
			}
		}

		#endregion

		#region "Public Functions"

		/// <summary>
		/// Adds a Cylinder to the end of the collection.
		/// </summary>
		/// <param name="c"></param>
		/// <returns>Index at which the cylinder was added.</returns>
		public int Add(Cylinder c)
		{
			return this.List.Add(c);
		}

		/// <summary>
		/// Determines whether an element is in the CylinderCollection.
		/// </summary>
		/// <param name="c"></param>
		/// <returns>true if value is found in the CylinderCollection; otherwise, false.</returns>
		public virtual bool Contains(Cylinder c)
		{
			return this.List.Contains(c);
		}

		/// <summary>
		/// Searches for the specified Cylinder and returns the zero-based index of the first occurrence within the entire CylinderCollection.
		/// </summary>
		/// <param name="c"></param>
		/// <returns>The zero-based index of the first occurrence of item within the entire CylinderCollection, if found; otherwise, –1.</returns>
		public virtual int IndexOf(Cylinder c)
		{
			return this.List.IndexOf(c);
		}

		/// <summary>
		/// Inserts an element into the CylinderCollection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="c"></param>
		public virtual void Insert(int index, Cylinder c)
		{
			this.List.Insert(index, c);
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the CylinderCollection.
		/// </summary>
		/// <param name="c"></param>
		public virtual void Remove(Cylinder c)
		{
			this.List.Remove(c);
		}
		#endregion

		#region "Protected Functions"
		protected override void OnClear()
		{
			// CollectionBase calls this before the list is emptied, so the loop still sees every
			// cylinder and AllCylindersRemoved handlers run while the items are still present.
			// Cleared cylinders are unlinked and stopped but not disposed, unlike a single removal.
			base.OnClear();

			foreach (Cylinder c in this.List)
			{
				// A cylinder listed twice is stopped once; one since added to another wheel is left to it.
				if (!(c == null) && (c.Parent == this))
				{
					// remove parent -> cylinder wont update changes in control (nor spin on without one)
					c.StopCylinder();
				}
			}

			this.OnCylindersChanged(new CylindersChangedEventArgs(CylinderChangeType.AllCylindersRemoved));
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);

			Cylinder c = value as Cylinder;
			if (!(c == null))
			{
				c.SetCollection(this);
				// The insert position is reported, even if the same cylinder sits earlier in the list.
				CylindersChangedEventArgs e = new CylindersChangedEventArgs(CylinderChangeType.CylinderInserted, index);
				this.OnCylindersChanged(e);
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

			Cylinder c = value as Cylinder;
			if (!(c == null))
			{
				c.StopCylinder();
				// The index is the position the cylinder was removed from.
				CylindersChangedEventArgs e = new CylindersChangedEventArgs(CylinderChangeType.OneCylinderRemoved, index);
				this.OnCylindersChanged(e);
				// Disposal comes after the event so handlers can still read the removed cylinder.
				c.Dispose();
			}
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);

			if (oldValue != newValue)
			{
				this.OnRemoveComplete(index, oldValue);
				this.OnInsertComplete(index, newValue);
			}
		}

		#endregion

		#region " IDisposable Support Free the allocated memory."
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool bDisposing)
		{
			if (!this.disposedValue)
			{
				if ((bDisposing))
				{
					// This runs only on an explicit Dispose, so the finalizer path leaves the list
					// alone. Later calls do nothing.
					this.Clear();
				}
			}
			this.disposedValue = true;
		}

		~CylinderCollection()
		{
			this.Dispose(false);
		}

		private bool disposedValue = false;
		#endregion

	}
}
