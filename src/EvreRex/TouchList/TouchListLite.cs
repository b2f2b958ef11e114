/*
 * A UserControl that hosts one TouchList, docked to fill it, and offers a simpler row layout on
 * top of it. The layout has a normal row style and a selected row style, and each holds four item
 * styles at fixed indices: left image, first text, second text and right image. Most public
 * properties forward to the inner list or write the same value into the matching item style of
 * both row styles, then call ResetDesign so the list redraws. Item strings and the image list are
 * shared with a GatheringManager that the list reads from. Mouse, key, selection and press events
 * of the list are raised again from this control. The constructor's order matters: the list and
 * its row styles must exist before the color resets and the ImageList setter touch them.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using EvreRex.Common;

using EvreRex.Common.Layout;
using System;
using EvreRex.Common.Drawing;
using InkColor = EvreRex.MessageBox.InkColor;

namespace EvreRex.TouchList
{
	/// <summary>
	/// Designer-facing wrapper whose state mostly lives in listControl and in the two RowStyle
	/// objects built by SetupDesign.
	/// </summary>
	public class TouchListLite : UserControl, IControlBitmap, ISupportInitialize
	{
		/// <summary>
		/// Indices into listControl.RowStyles; SetupDesign adds the normal style first and the
		/// selected style second, so these values must keep that order.
		/// </summary>
		private const int NORMAL_ROW_STYLE = 0;
		private const int SELECTED_ROW_STYLE = 1;

		/// <summary>
		/// Positions of the item styles inside each row style, matching the order in which
		/// SetupDesign adds them.
		/// </summary>
		private const int LEFT_IMAGE_ITEM_INDEX = 0;
		private const int TEXT_1_ITEM_INDEX = 1;
		private const int TEXT_2_ITEM_INDEX = 2;
		private const int RIGHT_IMAGE_ITEM_INDEX = 3;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Shared with listControl in InitializeComponent; the Items and ImageList setters push
		/// their values into it.
		/// </summary>
		private GatheringManager m_GatheringMan = new GatheringManager();

		/// <summary>
		/// Same object as listControl.RowStyles[NORMAL_ROW_STYLE]; RowHeight reads it and
		/// SetImageLstValues walks it.
		/// </summary>
		private RowStyle rowstyle;
		private RowStyle selectedRowstyle;

		/// <summary>
		/// Parent whose GraphicsChanged event is currently subscribed, kept so it can be
		/// unsubscribed when the parent changes.
		/// </summary>
		private Control parentBitmap;

		public TouchListLite()
		{
			InitializeContainer();
			// Both arrays start empty, not null: InitializeComponent hands itemsValues to the
			// gathering manager, and the ShouldSerialize methods read Length.
			itemsValues = new string[0];
			tagsValues = new object[0];
			InitializeComponent();
			// These resets run after InitializeComponent because they go through the item style
			// getters, which need the row styles built by SetupDesign. They also give the selected
			// style its white text.
			ResetText1ForeColor();
			ResetText1ForeColorSelected();
			ResetText2ForeColor();
			ResetText2ForeColorSelected();
			// The default image list goes through the setter too, so the image styles and the
			// gathering manager get it and its changes are handled.
			ImageList = imageList;
			// The list is added as a child and brought to the front so it sits over this control's
			// own surface, which OnPaint leaves blank.
			base.Controls.Add(this.listControl);
			this.listControl.Parent = this;
			this.listControl.BringToFront();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unhooks this control's handlers from the list's events before the container and
				// base are disposed.
				DisposeComponent();
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeContainer()
		{
			components = new System.ComponentModel.Container();
			// Dpi scaling makes the designer-set sizes scale with the screen's DPI.
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}

		#region Public Properties

		/// <summary>
		/// Static and forwarded to TouchList's static property, so one setting is shared by every
		/// instance.
		/// </summary>
		public static bool UseManagedGradient
		{
			get
			{
				return TouchList.UseManagedGradient;
			}
			set
			{
				TouchList.UseManagedGradient = value;
			}
		}

		/// <summary>
		/// Kept in its own field as well as on the list so the value exists before listControl
		/// does; InitializeComponent copies it into the new list.
		/// </summary>
		ScrollbarAnimationType scrollbarAnimation = ScrollbarAnimationType.VisibleDuringScrolling;
		public ScrollbarAnimationType ScrollbarAnimation
		{
			get
			{
				return scrollbarAnimation;
			}
			set
			{
				if (scrollbarAnimation != value)
				{
					scrollbarAnimation = value;
					if (listControl != null)
					{
						listControl.ScrollbarAnimation = scrollbarAnimation;
					}
				}
			}
		}
		/// <summary>
		/// ShouldSerializeX and ResetX are the WinForms designer's convention: the designer writes
		/// a property into generated code only when ShouldSerializeX is true, and ResetX restores
		/// the default shown here.
		/// </summary>
		protected virtual bool ShouldSerializeScrollbarAnimation()
		{
			return !(this.ScrollbarAnimation == ScrollbarAnimationType.VisibleDuringScrolling);
		}
		protected virtual void ResetScrollbarAnimation()
		{
			this.ScrollbarAnimation = ScrollbarAnimationType.VisibleDuringScrolling;
		}

		/// <summary>
		/// Stored only on the list, so the getter always reflects the list's current value.
		/// </summary>
		public byte OpacityPercent
		{
			get { return listControl.OpacityPercent; }
			set
			{
				listControl.OpacityPercent = value;
			}
		}
		protected virtual bool ShouldSerializeOpacityPercent()
		{
			// The default is 100, so designer code includes only other percentages.
			return !(this.listControl.OpacityPercent == 100);
		}
		protected virtual void ResetOpacityPercent()
		{
			this.listControl.OpacityPercent = 100;
		}

		public SeparatorVisibilityOption SeparatorVisibility
		{
			get
			{
				return listControl.SeparatorVisibility;
			}
			set
			{
				if (listControl.SeparatorVisibility != value)
				{
					listControl.SeparatorVisibility = value;
					// Invalidate repaints the list only when the value actually changed.
					listControl.Invalidate();
				}
			}
		}
		protected virtual bool ShouldSerializeSeparatorVisibility()
		{
			return !(this.SeparatorVisibility == SeparatorVisibilityOption.NotVisibleAroundSelectedRow);
		}
		protected virtual void ResetSeparatorVisibility()
		{
			this.SeparatorVisibility = SeparatorVisibilityOption.NotVisibleAroundSelectedRow;
		}

		public float SeparatorWidth
		{
			get { return listControl.SeparatorWidth; }
			set
			{
				if (value != listControl.SeparatorWidth)
				{
					listControl.SeparatorWidth = value;
					listControl.Invalidate();
				}
			}
		}

		protected bool ShouldSerializeSeparatorWidth()
		{
			// Exact float comparison: only 1.0 itself counts as the default width.
			return !(this.listControl.SeparatorWidth == 1.0f);
		}
		protected virtual void ResetSeparatorWidth()
		{
			this.SeparatorWidth = 1.0f;
		}

		public string NoDataText
		{
			get
			{
				return listControl.NoDataText;
			}
			set
			{
				listControl.NoDataText = value;
			}
		}
		protected virtual bool ShouldSerializeNoDataText()
		{
			// The text shown when there are no rows has the default "Loading"; any other text is
			// serialized.
			return !(this.NoDataText.Equals("Loading"));
		}
		protected virtual void ResetNoDataText()
		{
			this.NoDataText = "Loading";
		}

		/// <summary>
		/// The menu belongs to the inner list because that is the control that receives touches and
		/// clicks.
		/// </summary>
		public override ContextMenu ContextMenu
		{
			get { return listControl.ContextMenu; }
			set
			{
				listControl.ContextMenu = value;
			}
		}

		public Color ScrollBarColor
		{
			get { return listControl.ScrollBarColor; }
			set
			{
				listControl.ScrollBarColor = value;
			}
		}
		protected virtual bool ShouldSerializeScrollBarColor()
		{
			// Compared by ARGB value, so a named color and an unnamed color with the same
			// components count as equal.
			return !(this.ScrollBarColor.ToArgb() == Color.FromArgb(64, 64, 64).ToArgb());
		}
		protected virtual void ResetScrollBarColor()
		{
			this.ScrollBarColor = Color.FromArgb(64, 64, 64);
		}

		public bool UseGradientBackground
		{
			get { return this.listControl.UseGradientBackground; }
			set
			{
				this.listControl.UseGradientBackground = value;
			}
		}
		protected virtual bool ShouldSerializeUseGradientBackground()
		{
			// Gradient background defaults to true, so only false is serialized.
			return !(this.listControl.UseGradientBackground);
		}
		protected virtual void ResetUseGradientBackground()
		{
			this.listControl.UseGradientBackground = true;
		}

		public GradientFill.FillDirection BackgroundFillDirection
		{
			get { return this.listControl.BackgroundFillDirection; }
			set
			{
				this.listControl.BackgroundFillDirection = value;
			}
		}
		protected bool ShouldSerializeBackgroundFillDirection()
		{
			return !(this.BackgroundFillDirection == GradientFill.FillDirection.HorizontalFromLeft);
		}
		protected virtual void ResetBackgroundFillDirection()
		{
			this.BackgroundFillDirection = GradientFill.FillDirection.HorizontalFromLeft;
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				// Written to both this control and the list, so any edge left uncovered by the
				// list shows the same color.
				this.listControl.BackColor = value;
			}
		}

		public Color BackgroundStartColor
		{
			get { return listControl.BackgroundStartColor; }
			set
			{
				listControl.BackgroundStartColor = value;
			}
		}
		public Color BackgroundEndColor
		{
			get { return listControl.BackgroundEndColor; }
			set
			{
				listControl.BackgroundEndColor = value;
			}
		}

		public InkColor CursorGradientBackground
		{
			get { return listControl.CursorGradientBackground; }
			set
			{
				listControl.CursorGradientBackground = value;
				listControl.Invalidate();
			}
		}
		protected virtual bool ShouldSerializeCursorGradientBackground()
		{
			// No reset exists; any non-null cursor gradient is serialized, and InitializeComponent
			// always assigns one.
			return !(this.listControl.CursorGradientBackground == null);
		}

		public bool UseGradientCursor
		{
			get { return listControl.UseGradientCursor; }
			set
			{
				listControl.UseGradientCursor = value;
			}
		}
		protected virtual bool ShouldSerializeUseGradientCursor()
		{
			return !(this.UseGradientCursor);
		}
		protected virtual void ResetUseGradientCursor()
		{
			this.UseGradientCursor = true;
		}

		public int CursorRadius
		{
			get { return listControl.CursorRadius; }
			set
			{
				listControl.CursorRadius = value;
				// A radius change redraws the whole foreground rather than just invalidating.
				listControl.RefreshEntireForeground();
			}
		}
		protected virtual bool ShouldSerializeCursorRadius()
		{
			return !(this.CursorRadius == 0);
		}
		protected virtual void ResetCursorRadius()
		{
			this.CursorRadius = 0;
		}

		public bool SeparatorEnabled
		{
			get { return listControl.SeparatorEnabled; }
			set
			{
				listControl.SeparatorEnabled = value;
				listControl.Invalidate();
			}
		}
		protected virtual bool ShouldSerializeSeparatorEnabled()
		{
			return !(this.SeparatorEnabled);
		}
		protected virtual void ResetSeparatorEnabled()
		{
			this.SeparatorEnabled = true;
		}

		public Color SeparatorColor
		{
			get { return listControl.SeparatorColor; }
			set
			{
				listControl.SeparatorColor = value;
				listControl.Invalidate();
			}
		}
		protected bool ShouldSerializeSeparatorColor()
		{
			// Color.Equals also compares whether the color is a named color, so an ARGB value
			// equal to LightGray still counts as changed and is serialized.
			return !this.SeparatorColor.Equals(Color.LightGray);
		}
		protected virtual void ResetSeparatorColor()
		{
			this.SeparatorColor = Color.LightGray;
		}

		public bool ShowCursorOnFirstTouch
		{
			get { return listControl.ShowCursorOnFirstTouch; }
			set
			{
				listControl.ShowCursorOnFirstTouch = value;
			}
		}
		protected virtual bool ShouldSerializeShowCursorOnFirstTouch()
		{
			// Default is false, so only true is serialized.
			return this.ShowCursorOnFirstTouch;
		}
		protected virtual void ResetShowCursorOnFirstTouch()
		{
			this.ShowCursorOnFirstTouch = false;
		}

		public Bitmap BackgroundImage
		{
			get { return listControl.BackgroundImage; }
			set
			{
				listControl.BackgroundImage = value;
				// Invalidate is needed so the new image appears at once.
				listControl.Invalidate();
			}
		}

		public bool OverScrollingEnabled
		{
			get
			{
				// Derived from the list's touch settings: any positive overdrag distance reads as
				// enabled.
				return listControl.TouchConfig.MaxOverdragDistance > 0;
			}
			set
			{
				// Turning it on always writes 20, replacing any other positive distance set on the
				// list; turning it off writes 0.
				if (value)
				{
					listControl.TouchConfig.MaxOverdragDistance = 20;
				}
				else
				{
					listControl.TouchConfig.MaxOverdragDistance = 0;
				}
			}
		}
		protected virtual bool ShouldSerializeOverScrollingEnabled()
		{
			return !(this.OverScrollingEnabled);
		}
		protected virtual void ResetOverScrollingEnabled()
		{
			this.OverScrollingEnabled = true;
		}


		/// <summary>
		/// Both row styles get the same height so a row does not resize when selected. Item bounds
		/// are not changed here and keep the values set for a 36-pixel row.
		/// </summary>
		public int RowHeight
		{
			get { return rowstyle.RowHeight; }
			set
			{
				// The setter writes through RowStyles while the getter reads rowstyle; both name
				// the same object because SetupDesign added rowstyle at index 0.
				listControl.RowStyles[NORMAL_ROW_STYLE].RowHeight = value;
				listControl.RowStyles[SELECTED_ROW_STYLE].RowHeight = value;
				ResetDesign();
			}
		}
		protected virtual bool ShouldSerializeRowHeight()
		{
			return !(this.RowHeight == 36);
		}
		protected virtual void ResetRowHeight()
		{
			this.RowHeight = 36;
		}

		private string[] itemsValues;
		public string[] Items
		{
			get { return itemsValues; }
			// The value must be non-null, since its Length is read at once. The whole list is
			// rebuilt from the new array.
			set
			{
				itemsValues = value;
				// Done before the row count changes, while -1 still passes the SelectedIndex bound
				// check. For example, with index 5 selected and a 3-item array, 5 >= 3, so the
				// selection resets to -1 and the changing and changed events fire.
				if (SelectedIndex >= itemsValues.Length)
				{
					ResetSelectedIndex();
				}
				m_GatheringMan.Items = itemsValues;
				// Cached rows are dropped so the list builds them again from the gathering
				// manager's new items. The new count drives the document height, and the selected
				// row is then scrolled into view.
				listControl.Rows.Clear();
				listControl.AllRowsCount = itemsValues.Length;
				listControl.RecalculateDocumentHeight();
				listControl.EnsureVisible(listControl.SelectedIndex, false, SelectionType.ByDeveloper);
				listControl.RefreshEntireForeground();
			}
		}
		protected virtual bool ShouldSerializeItems()
		{
			// Only a non-empty item array is written into designer code.
			return itemsValues.Length > 0;
		}

		private object[] tagsValues;
		/// <summary>
		/// Stored only; nothing in this control reads or pushes the tags elsewhere.
		/// </summary>
		public object[] Tags
		{
			get { return tagsValues; }
			set
			{
				tagsValues = value;
			}
		}
		protected virtual bool ShouldSerializeTags()
		{
			return tagsValues.Length > 0;
		}

		private PngImageList imageList = new PngImageList();
		public PngImageList ImageList
		{
			get
			{
				return imageList;
			}
			set
			{
				// Detaches from the old list first so it can no longer trigger redesigns. This
				// also stops the constructor's self-assignment from subscribing the same list
				// twice.
				if (imageList != null)
				{
					imageList.PropertyChanged -= ImageList_PropertyChanged;
				}
				imageList = value;
				// The new list, which may be null, goes to the gathering manager and to every
				// image item style of both row styles before the change handler is attached.
				m_GatheringMan.m_ImageList = imageList;

				SetImageLstValues();

				if (imageList != null)
				{
					imageList.PropertyChanged += ImageList_PropertyChanged;
				}
				ResetDesign();
			}
		}
		protected virtual bool ShouldSerializeImageList()
		{
			return !(this.ImageList == null);
		}
		protected virtual void ResetImageList()
		{
			this.ImageList = null;
		}
		/// <summary>
		/// Any change inside the image list, such as added images, triggers a redraw of the list.
		/// </summary>
		void ImageList_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ResetDesign();
		}

		#endregion Public Properties

		#region Public Events

		/// <summary>
		/// Raised when the inner list reports the Enter key.
		/// </summary>
		public event EventHandler ItemEnteredEvent;
		void OnItemEntered()
		{
			if (ItemEnteredEvent != null)
			{
				ItemEnteredEvent(this, EventArgs.Empty);
			}
		}

		event SelectedItemChangingHandler selectedItemChangingEvent;
		event EventHandler selectedItemChangedEvent;
		event EventHandler selectedItemPressedEvent;

		/// <summary>
		/// Custom accessors lock this instance so subscribing and unsubscribing from different
		/// threads don't lose handlers.
		/// </summary>
		public event SelectedItemChangingHandler SelectedItemChangingEvent
		{
			add
			{
				lock (this)
				{
					this.selectedItemChangingEvent += value;
				}
			}
			remove
			{
				lock (this)
				{
					this.selectedItemChangingEvent -= value;
				}
			}
		}
		public event EventHandler SelectedItemChanged
		{
			add
			{
				lock (this)
				{
					this.selectedItemChangedEvent += value;
				}
			}
			remove
			{
				lock (this)
				{
					this.selectedItemChangedEvent -= value;
				}
			}
		}
		public event EventHandler SelectedItemPressed
		{
			add
			{
				lock (this)
				{
					this.selectedItemPressedEvent += value;
				}
			}
			remove
			{
				lock (this)
				{
					this.selectedItemPressedEvent -= value;
				}
			}
		}

		protected virtual void OnSelectedItemPressed()
		{
			if (this.selectedItemPressedEvent != null)
			{
				this.selectedItemPressedEvent(this, EventArgs.Empty);
			}
		}

		#endregion Public Events

		#region Public Method

		/// <summary>
		/// Assigning the same array runs the Items setter again, so edits made in place to the
		/// array's elements are shown.
		/// </summary>
		public void ReloadItems()
		{
			Items = itemsValues;
		}

		#endregion

		/// <summary>
		/// The inner list that does all drawing and touch handling; it is null until
		/// InitializeComponent runs.
		/// </summary>
		TouchList listControl;

		/// <summary>
		/// Builds and wires the inner list, then calls SetupDesign. Row.DefaultNormalRowStyle and
		/// DefaultSelectedRowStyle are static, so their index values apply to every Row, and they
		/// match the order SetupDesign uses.
		/// </summary>
		private void InitializeComponent()
		{

			Row.DefaultNormalRowStyle = NORMAL_ROW_STYLE;
			Row.DefaultSelectedRowStyle = SELECTED_ROW_STYLE;

			// 
			// listControl
			// 
			this.listControl = new TouchList();
			if (!this.OverScrollingEnabled)
			{
				listControl.TouchConfig.MaxOverdragDistance = 0;
			}
			this.listControl.TouchConfig.AnimationFrameInterval = 34;
			this.listControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_GatheringMan.Items = this.itemsValues;
			this.listControl.GatheringManager = this.m_GatheringMan;
			this.listControl.UseGradientCursor = true;
			this.listControl.CursorGradientBackground = new InkColor();
			this.listControl.CursorGradientBackground.SetColors(System.Drawing.Color.FromArgb(74, 77, 74), System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.FromArgb(33, 33, 33));
			this.listControl.CursorRadius = 0;
			this.listControl.ScrollBarMaxOpacity = 128;
			this.listControl.ScrollbarAnimation = this.ScrollbarAnimation;
			this.listControl.UseGradientBackground = true;
			this.listControl.SelectedIndexChanged += new SelectedIndexChangedEventHandler(listControl_SelectedIndexChanged);
			this.listControl.SelectedItemPressed += new System.EventHandler(listControl_SelectedItemPressed);
			this.listControl.EnterKeyPressed += new System.EventHandler(listControl_EnterKeyPressed);
			this.listControl.MouseDown += new System.Windows.Forms.MouseEventHandler(listControl_MouseDown);
			this.listControl.MouseMove += new System.Windows.Forms.MouseEventHandler(listControl_MouseMove);
			this.listControl.MouseUp += new System.Windows.Forms.MouseEventHandler(listControl_MouseUp);
			this.listControl.KeyDown += new System.Windows.Forms.KeyEventHandler(listControl_KeyDown);
			this.listControl.KeyPress += new KeyPressEventHandler(listControl_KeyPress);
			this.listControl.KeyUp += new KeyEventHandler(listControl_KeyUp);
			this.listControl.AllRowsCount = 0;
			this.listControl.ShowDataInDesigner = true;

			SetupDesign();

			this.listControl.RecalculateDocumentHeight();

		}

		/// <summary>
		/// The return guards against disposal before InitializeComponent created the list. Removing
		/// a new delegate for the same method works because delegates compare equal by target and
		/// method.
		/// </summary>
		private void DisposeComponent()
		{
			if (listControl == null) return;
			listControl.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(listControl_SelectedIndexChanged);
			listControl.SelectedItemPressed -= new System.EventHandler(listControl_SelectedItemPressed);
			listControl.EnterKeyPressed -= new System.EventHandler(listControl_EnterKeyPressed);
			listControl.MouseDown -= new System.Windows.Forms.MouseEventHandler(listControl_MouseDown);
			listControl.MouseMove -= new System.Windows.Forms.MouseEventHandler(listControl_MouseMove);
			listControl.MouseUp -= new System.Windows.Forms.MouseEventHandler(listControl_MouseUp);
			listControl.KeyDown -= new System.Windows.Forms.KeyEventHandler(listControl_KeyDown);
			listControl.KeyPress -= new KeyPressEventHandler(listControl_KeyPress);
			listControl.KeyUp -= new KeyEventHandler(listControl_KeyUp);
		}

		/// <summary>
		/// Each handler raises the matching event of this UserControl, so code subscribed to this
		/// control sees input that actually lands on the inner list.
		/// </summary>
		void listControl_KeyPress(Object sender, KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
		}

		void listControl_KeyUp(Object sender, KeyEventArgs e)
		{
			base.OnKeyUp(e);
		}

		void listControl_KeyDown(Object sender, KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}

		void listControl_MouseDown(Object sender, MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		void listControl_MouseMove(Object sender, MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		void listControl_MouseUp(Object sender, MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}

		#region Item Style Getters

		/// <summary>
		/// Each getter returns the item style at a fixed index of one row style. The as cast yields
		/// null if that slot holds another style type.
		/// </summary>
		private ItemStyleImage GetLeftImageStyle()
		{
			return this.listControl.RowStyles[NORMAL_ROW_STYLE].ItemStyles[LEFT_IMAGE_ITEM_INDEX] as ItemStyleImage;
		}

		private ItemStyleImage GetLeftSelectedImageStyle()
		{
			return this.listControl.RowStyles[SELECTED_ROW_STYLE].ItemStyles[LEFT_IMAGE_ITEM_INDEX] as ItemStyleImage;
		}

		private ItemStyleText GetText1Style()
		{
			return this.listControl.RowStyles[NORMAL_ROW_STYLE].ItemStyles[TEXT_1_ITEM_INDEX] as ItemStyleText;
		}

		private ItemStyleText GetText1SelectedStyle()
		{
			return this.listControl.RowStyles[SELECTED_ROW_STYLE].ItemStyles[TEXT_1_ITEM_INDEX] as ItemStyleText;
		}

		private ItemStyleText GetText2Style()
		{
			return this.listControl.RowStyles[NORMAL_ROW_STYLE].ItemStyles[TEXT_2_ITEM_INDEX] as ItemStyleText;

		}

		private ItemStyleText GetText2SelectedStyle()
		{
			return this.listControl.RowStyles[SELECTED_ROW_STYLE].ItemStyles[TEXT_2_ITEM_INDEX] as ItemStyleText;

		}

		private ItemStyleImage GetRightImageStyle()
		{
			return this.listControl.RowStyles[NORMAL_ROW_STYLE].ItemStyles[RIGHT_IMAGE_ITEM_INDEX] as ItemStyleImage;
		}

		private ItemStyleImage GetRightSelectedImageStyle()
		{
			return this.listControl.RowStyles[SELECTED_ROW_STYLE].ItemStyles[RIGHT_IMAGE_ITEM_INDEX] as ItemStyleImage;
		}
		#endregion Item Style Getters

		/// <summary>
		/// Main font for first text column.
		/// </summary>
		public Font Text1Font
		{
			// Reads the normal style; the setter keeps the normal and selected fonts equal.
			get { return this.GetText1Style().Font; }
			set 
			{
				// Each style gets its own clone, so the caller's font and the two styles never
				// share one Font instance. A null value would fail at Clone.
				this.GetText1Style().Font = (Font)value.Clone();
				this.GetText1SelectedStyle().Font = (Font)value.Clone();
				this.ResetDesign();
			}
		}
		protected virtual bool ShouldSerializeText1Font()
		{
			// Any difference in name, size or style from Tahoma 8 regular causes serialization.
			return !this.Text1Font.Name.Equals("Tahoma")
				|| this.Text1Font.Size != 8.0F
				|| this.Text1Font.Style != FontStyle.Regular;
		}
		protected virtual void ResetText1Font()
		{
			this.Text1Font = new Font("Tahoma", 8.0F, FontStyle.Regular);
		}

		/// <summary>
		/// Main fore color for first text column.
		/// </summary>
		public Color Text1ForeColor
		{
			// Unlike the font, this affects only the normal style; the selected color is a
			// separate property.
			get {return this.GetText1Style().ForeColor; }
			set {
				this.GetText1Style().ForeColor = value;
				this.ResetDesign();
			}
		}
		protected virtual bool ShouldSerializeText1ForeColor()
		{
			return !(this.Text1ForeColor.ToArgb() == Color.DimGray.ToArgb());
		}
		protected virtual void ResetText1ForeColor()
		{
			this.Text1ForeColor = Color.DimGray;
		}

		/// <summary>
		/// Secondary fore color (when hte row is selected) for first text column.
		/// </summary>
		public Color Text1ForeColorSelected
		{
			// Selected-row color for the first text; its default of white is applied by the
			// constructor.
			get { return this.GetText1SelectedStyle().ForeColor; }
			set 
			{ 
				this.GetText1SelectedStyle().ForeColor = value;
				this.ResetDesign();
			}
		}
		protected virtual bool ShouldSerializeText1ForeColorSelected()
		{
			return !(this.Text1ForeColorSelected.ToArgb() == Color.White.ToArgb());
		}
		protected virtual void ResetText1ForeColorSelected()
		{
			this.Text1ForeColorSelected = Color.White;
		}

		/// <summary>
		/// Main font for second text column.
		/// </summary>
		public Font Text2Font
		{
			// Same cloning scheme as Text1Font, applied to the second text column.
			get { return this.GetText2Style().Font; }
			set 
			{
				this.GetText2Style().Font = (Font)value.Clone();
				this.GetText2SelectedStyle().Font = (Font)value.Clone();
				this.ResetDesign();
			}
		}
		protected virtual bool ShouldSerializeText2Font()
		{
			return !this.Text2Font.Name.Equals("Tahoma")
				|| this.Text2Font.Size != 8.0F
				|| this.Text2Font.Style != FontStyle.Regular;
		}
		protected virtual void ResetText2Font()
		{
			this.Text2Font = new Font("Tahoma", 8.0F, FontStyle.Regular);
		}

		/// <summary>
		/// Main fore color for second text column.
		/// </summary>
		public Color Text2ForeColor
		{
			// Normal-row color of the second text only.
			get { return this.GetText2Style().ForeColor; }
			set 
			{
				this.GetText2Style().ForeColor = value;
				this.ResetDesign();
			}
		}
		protected virtual bool ShouldSerializeText2ForeColor()
		{
			return !(this.Text2ForeColor.ToArgb() == Color.DimGray.ToArgb());
		}
		protected virtual void ResetText2ForeColor()
		{
			this.Text2ForeColor = Color.DimGray;
		}

		/// <summary>
		/// Secondary fore color (when row is selected) for second text column.
		/// </summary>
		public Color Text2ForeColorSelected
		{
			// Selected-row color of the second text only.
			get { return this.GetText2SelectedStyle().ForeColor; }
			set 
			{
				this.GetText2SelectedStyle().ForeColor = value;
				this.ResetDesign();
			}
		}
		protected virtual bool ShouldSerializeText2ForeColorSelected()
		{
			return !(this.Text2ForeColorSelected.ToArgb() == Color.White.ToArgb());
		}
		protected virtual void ResetText2ForeColorSelected()
		{
			this.Text2ForeColorSelected = Color.White;
		}

		/// <summary>
		/// Image stretch flag for the left image.
		/// </summary>
		public bool LeftImageStretchImage
		{
			// The stretch flag is written to both row styles, so selection never changes how the
			// image is scaled.
			get { return this.GetLeftImageStyle().StretchImage; }
			set
			{
				this.GetLeftImageStyle().StretchImage = value;
				this.GetLeftSelectedImageStyle().StretchImage = value;
				this.ResetDesign();
			}
		}

		/// <summary>
		/// Image stretch flag for the right image.
		/// </summary>
		public bool RightImageStretchImage
		{
			get { return this.GetRightImageStyle().StretchImage; }
			set
			{
				this.GetRightImageStyle().StretchImage = value;
				this.GetRightSelectedImageStyle().StretchImage = value;
				this.ResetDesign();
			}
		}


		/// <summary>
		/// Bounds for the left image, size of the image.
		/// </summary>
		public Rectangle LeftImageBounds
		{
			// Bounds are in row coordinates; the default set up by SetupDesign is (4, 0, 32, 36).
			get { return this.GetLeftImageStyle().Bounds; }
			set 
			{ 
				this.GetLeftImageStyle().Bounds = value;
				this.GetLeftSelectedImageStyle().Bounds = value;
				this.ResetDesign();
			}
		}

		/// <summary>
		/// Bounds for the right image, size of the image.
		/// </summary>
		public Rectangle RightImageBounds
		{
			// Default right image bounds are (110, 0, 32, 36).
			get { return this.GetRightImageStyle().Bounds; }
			set 
			{ 
				this.GetRightImageStyle().Bounds = value;
				this.GetRightSelectedImageStyle().Bounds = value;
				this.ResetDesign();
			}
		}

		/// <summary>
		/// Bounds for the first text (main text).
		/// </summary>
		public Rectangle Text1Bounds
		{
			// Default is (40, 0, 66, 18): the top half of a 36-pixel row.
			get { return this.GetText1Style().Bounds; }
			set 
			{ 
				this.GetText1Style().Bounds = value;
				this.GetText1SelectedStyle().Bounds = value;
				this.ResetDesign();
			}
		}

		/// <summary>
		/// Bounds for the second text (secondary information).
		/// </summary>
		public Rectangle Text2Bounds
		{
			// Default is (40, 18, 66, 18): the bottom half, since 36 / 2 = 18.
			get { return this.GetText2Style().Bounds; }
			set
			{
				this.GetText2Style().Bounds = value;
				this.GetText2SelectedStyle().Bounds = value;
				this.ResetDesign();
			}
		}

		/// <summary>
		/// Alignment of the left image within its rectangle.
		/// </summary>
		public Alignment LeftImageAlignment
		{
			// Applied to both row styles, like the bounds.
			get { return this.GetLeftImageStyle().Alignment; }
			set 
			{ 
				this.GetLeftImageStyle().Alignment = value;
				this.GetLeftSelectedImageStyle().Alignment = value;
				this.ResetDesign();
			}
		}
		protected virtual bool ShouldSerializeLeftImageAlignment()
		{
			return !(this.LeftImageAlignment == Alignment.MiddleLeft);
		}
		protected virtual void ResetLeftImageAlignment()
		{
			this.LeftImageAlignment = Alignment.MiddleLeft;
		}

		/// <summary>
		/// Alignment of the first text (main text) within its rectangle.
		/// </summary>
		public Alignment Text1Alignment
		{
			// Same alignment for normal and selected rows.
			get { return this.GetText1Style().Alignment; }
			set 
			{ 
				this.GetText1Style().Alignment = value;
				this.GetText1SelectedStyle().Alignment = value;
				this.ResetDesign();
			}
		}
		protected virtual bool ShouldSerializeText1Alignment()
		{
			return !(this.Text1Alignment == Alignment.MiddleLeft);
		}
		protected virtual void ResetText1Alignment()
		{
			this.Text1Alignment = Alignment.MiddleLeft;
		}

		/// <summary>
		/// Flags whether text style rows have text wrapping enabled if text is too long.
		/// </summary>
		bool itemTextWrapping = false;
		/// <summary>
		/// Kept in a field because SetupDesign reads it when building the text styles; the setter
		/// also updates existing styles.
		/// </summary>
		public bool ItemTextWrapping
		{
			get { return this.itemTextWrapping; }
			set
			{
				if (this.itemTextWrapping != value)
				{
					this.itemTextWrapping = value;

					// Applies to every ItemStyleText in every row style on the list, including any
					// added beyond the two built here.
					if (this.listControl != null && this.listControl.RowStyles != null &&
						this.listControl.RowStyles.Count > 0)
					{
						foreach (RowStyle rowStyle in this.listControl.RowStyles)
						{
							if (rowStyle.ItemStyles != null && rowStyle.ItemStyles.Count > 0)
							{
								foreach (ItemStyle item in rowStyle.ItemStyles)
								{
									if (item is ItemStyleText)
									{
										(item as ItemStyleText).TextWrapEnabled = this.itemTextWrapping;
									}
								}
							}
						}
					}
					this.ResetDesign();
				}
			}
		}
		protected virtual bool ShouldSerializeItemTextWrapping()
		{
			return this.ItemTextWrapping;
		}
		protected virtual void ResetItemTextWrapping()
		{
			this.ItemTextWrapping = false;
		}

		/// <summary>
		/// Alignment of the second text (secondary text) within its rectangle.
		/// </summary>
		public Alignment Text2Alignment
		{
			// Written to both row styles.
			get { return this.GetText2Style().Alignment; }
			set 
			{ 
				this.GetText2Style().Alignment = value;
				this.GetText2SelectedStyle().Alignment = value;
				this.ResetDesign();
			}
		}
		protected virtual bool ShouldSerializeText2Alignment()
		{
			return !(this.Text2Alignment == Alignment.MiddleLeft);
		}
		protected virtual void ResetText2Alignment()
		{
			this.Text2Alignment = Alignment.MiddleLeft;
		}

		/// <summary>
		/// Alignment of the right image within its rectangle.
		/// </summary>
		public Alignment RightImageAlignment
		{
			// Defaults to MiddleRight, unlike the other alignments, which default to MiddleLeft.
			get { return this.GetRightImageStyle().Alignment; }
			set 
			{ 
				this.GetRightImageStyle().Alignment = value;
				this.GetRightSelectedImageStyle().Alignment = value;
				this.ResetDesign();
			}
		}
		protected virtual bool ShouldSerializeRightImageAlignment()
		{
			return !(this.RightImageAlignment == Alignment.MiddleRight);
		}
		protected virtual void ResetRightImageAlignment()
		{
			this.RightImageAlignment = Alignment.MiddleRight;
		}

		/// <summary>
		/// Every layout property calls this, so the list recalculates and repaints after any style
		/// change.
		/// </summary>
		private void ResetDesign()
		{
			this.listControl.UpdateControl();
		}

		/// <summary>
		/// Setup default (normal and selected) row styles.
		/// </summary>
		private void SetupDesign()
		{
			// Row height is 36. The text rectangles split it into two 18-pixel bands, and both
			// image rectangles span the full height.
			int rowHeight = 36;

			this.rowstyle = new RowStyle();
			this.rowstyle.RowHeight = rowHeight;

			Rectangle leftImageBounds = new Rectangle(4, 0, 32, this.rowstyle.RowHeight);
			Rectangle text1Bounds = new Rectangle(40, 0, 66, this.rowstyle.RowHeight / 2);
			Rectangle text2Bounds = new Rectangle(40, this.rowstyle.RowHeight / 2, 66, this.rowstyle.RowHeight / 2);
			Rectangle rightImageBounds = new Rectangle(110, 0, 32, this.rowstyle.RowHeight);

			ItemStyleImage leftImageStyle = new ItemStyleImage();
			leftImageStyle.Alignment = Alignment.MiddleLeft;
			leftImageStyle.Bounds = leftImageBounds;
			leftImageStyle.Anchor = AnchorStyles.Left;
			leftImageStyle.Name = "NormalImage";
			leftImageStyle.DisplayMember = "LeftImage";
			this.rowstyle.ItemStyles.Add(leftImageStyle);

			ItemStyleText text1Style = new ItemStyleText();
			text1Style.Alignment = Alignment.MiddleLeft;
			text1Style.Bounds = text1Bounds;
			text1Style.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
			text1Style.Font = new Font("Tahoma", 8F, FontStyle.Regular);
			text1Style.ForeColor = Color.DimGray;
			text1Style.Name = "MainText";
			text1Style.DisplayMember = "MainText";
			text1Style.TextWrapEnabled = this.itemTextWrapping;
			this.rowstyle.ItemStyles.Add(text1Style);
			
			ItemStyleText text2Style = new ItemStyleText();
			text2Style.Alignment = Alignment.MiddleLeft;
			text2Style.Bounds = text2Bounds;
			text2Style.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
			text2Style.Font = new Font("Tahoma", 8F, FontStyle.Regular);
			text2Style.ForeColor = Color.DimGray;
			text2Style.Name = "SecondaryText";
			text2Style.DisplayMember = "SecondaryText";
			text2Style.TextWrapEnabled = this.itemTextWrapping;
			this.rowstyle.ItemStyles.Add(text2Style);
			
			ItemStyleImage rightImageStyle = new ItemStyleImage();
			rightImageStyle.Alignment = Alignment.MiddleRight;
			rightImageStyle.Bounds = rightImageBounds;
			rightImageStyle.Anchor = AnchorStyles.Right;
			rightImageStyle.Name = "NormalRightImage";
			rightImageStyle.DisplayMember = "RightImage";
			this.rowstyle.ItemStyles.Add(rightImageStyle);

			this.rowstyle.Name = "NormalStyle";

			// The selected style is built from the normal style through RowStyle's constructor
			// that takes a RowStyle, so it starts with the same four item styles in the same
			// order. Only its name and the designer cursor flag are set here.
			this.selectedRowstyle = new RowStyle(this.rowstyle);
			this.selectedRowstyle.Name = "SelectedRowstyle";
			this.selectedRowstyle.ShowCursorInDesigner = true;

			// Add order fixes the indices: normal at 0, selected at 1, as the constants and Row
			// defaults expect.
			this.listControl.RowStyles.Add(this.rowstyle);
			this.listControl.RowStyles.Add(this.selectedRowstyle);
		}

		void listControl_EnterKeyPressed(object sender, EventArgs e)
		{
			OnItemEntered();
		}

		/// <summary>
		/// The list's own index change is relayed only as SelectedItemChanged, so
		/// SelectedItemChangingEvent is raised from the SelectedIndex setter alone.
		/// </summary>
		void listControl_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			OnSelectedItemChanged();
		}
		void listControl_SelectedItemPressed(object sender, EventArgs e)
		{
			OnSelectedItemPressed();
		}

		/// <summary>
		/// Moves the GraphicsChanged subscription from the old parent to the new one. That way a
		/// graphics change in a bitmap-aware parent is passed on to this control's own subscribers.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if ((this.parentBitmap != null) && (this.parentBitmap is IControlBitmap))
			{
				(this.parentBitmap as IControlBitmap).GraphicsChanged -= new GraphicsChangedEventHandler(TouchListLite_GraphicsChanged);
			}
			if (this.Parent is IControlBitmap)
			{
				(this.Parent as IControlBitmap).GraphicsChanged += new GraphicsChangedEventHandler(TouchListLite_GraphicsChanged);
			}
			this.parentBitmap = this.Parent;
		}

		void TouchListLite_GraphicsChanged(object sender, EventArgs e)
		{
			if (this.graphicsChangedEvent != null)
			{
				this.graphicsChangedEvent(this, e);
			}
		}


		/// <summary>
		/// Paints nothing; the docked inner list covers the client area. Because the base method is
		/// not called, this control's Paint event is not raised.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{

		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			ControlResize();
		}

		/// <summary>
		/// The null check allows a resize before InitializeComponent has created the list.
		/// </summary>
		private void ControlResize()
		{
			if (this.listControl != null)
			{
				this.listControl.Size = this.Size;
			}
		}


		/// <summary>
		/// Returns true on every platform other than Windows CE.
		/// </summary>
		private bool IsDesignMode()
		{
			return Environment.OSVersion.Platform != System.PlatformID.WinCE;
		}

		#region Selection Members

		protected virtual void OnSelectedItemChanging(IndexEventArgs e)
		{
			if (this.selectedItemChangingEvent != null)
			{
				this.selectedItemChangingEvent(this, e);
			}
		}

		protected virtual void OnSelectedItemChanged()
		{
			if (this.selectedItemChangedEvent != null)
			{
				this.selectedItemChangedEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Reads straight from the list. The setter ignores the current index and any value at or
		/// above AllRowsCount; -1 passes and clears the selection.
		/// </summary>
		public int SelectedIndex
		{
			get 
			{
				return this.listControl.SelectedIndex;
			}
			set 
			{
				if (this.listControl.SelectedIndex != value &&
					value < this.listControl.AllRowsCount)
				{
					// For example, with 10 rows, index 2 selected and 7 requested: the args carry
					// 2 and 7. A changing handler can set Cancel to keep index 2; otherwise index
					// 7 is selected, scrolled into view and repainted, and SelectedItemChanged is
					// raised.
					IndexEventArgs args = new IndexEventArgs(this.listControl.SelectedIndex, value);
					this.OnSelectedItemChanging(args);
					if (!args.Cancel)
					{
						this.listControl.SelectedIndex = value;
						this.listControl.EnsureVisible(this.listControl.SelectedIndex, false, SelectionType.ByDeveloper);
						this.listControl.RefreshForeground();
						this.OnSelectedItemChanged();
					}
				}
			}
		}
		protected virtual bool ShouldSerializeSelectedIndex()
		{
			return !(this.SelectedIndex == -1);
		}
		protected virtual void ResetSelectedIndex()
		{
			this.SelectedIndex = -1;
		}

		[Obsolete("Please use SelectedIndex instead.")]
		public int SelectedItemIndex
		{
			get
			{
				return this.SelectedIndex;
			}
			set
			{
				this.SelectedIndex = value;
			}
		}

		public object SelectedItem
		{
			get
			{
				return this.listControl.SelectedItem;
			}
		}
		#endregion

		/// <summary>
		/// Sets the shared image list on every image item style of both row styles, reached through
		/// the two fields rather than the list's RowStyles collection.
		/// </summary>
		private void SetImageLstValues()
		{
			foreach (ItemStyle style in rowstyle.ItemStyles)
			{
				if (style is ItemStyleImage)
				{
					(style as ItemStyleImage).ImageList = imageList;
				}
			}

			foreach (ItemStyle style in this.selectedRowstyle.ItemStyles)
			{
				if (style is ItemStyleImage)
				{
					(style as ItemStyleImage).ImageList = imageList;
				}
			}
		}


		#region ISupportInitialize Members

		/// <summary>
		/// Designer-generated code brackets property assignments with these calls; both do nothing,
		/// so each property takes effect as it is set.
		/// </summary>
		public void BeginInit()
		{

		}

		public void EndInit()
		{

		}

		/// <summary>
		/// Passes the request up to a bitmap-aware parent, shifted into the parent's coordinates. A
		/// control at (10, 20) asking for (5, 5, 30, 30) requests (15, 25, 30, 30). With no parent,
		/// or a parent of any other kind, nothing is drawn.
		/// </summary>
		public void GetMyBackground(System.Drawing.Graphics gfx, System.Drawing.Rectangle anArea)
		{
			if (this.Parent == null) return;
			if (this.Parent is IControlBitmap)
			{
				(this.Parent as IControlBitmap).GetMyBackground(gfx, new System.Drawing.Rectangle(this.Bounds.X + anArea.X, this.Bounds.Y + anArea.Y, anArea.Width, anArea.Height));
			}
		}

		#endregion

		#region IControlBitmap Members

		event GraphicsChangedEventHandler graphicsChangedEvent;
		/// <summary>
		/// Raised when the parent reports a graphics change; the accessors lock this instance like
		/// the selection events.
		/// </summary>
		public event GraphicsChangedEventHandler GraphicsChanged
		{
			add
			{
				lock (this)
				{
					this.graphicsChangedEvent += value;
				}
			}
			remove
			{
				lock (this)
				{
					this.graphicsChangedEvent -= value;
				}
			}
		}
		#endregion
	}
}
