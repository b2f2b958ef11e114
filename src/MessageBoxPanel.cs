using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using EvreRex.MessageBox;
// The error boxes below are WinForms' MessageBox.Show, which takes WinForms' buttons.
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;

/// <summary>
/// Popup panel drawn over a Form parent. It keeps two bitmaps: bufferOpaque holds the captured
/// pixels under the panel and bufferSmooth holds the drawn frame, texts and buttons. Anything that
/// changes content drops bufferSmooth; only size or position changes drop bufferOpaque.
/// </summary>
internal sealed class MessageBoxPanel : UserControl, ISupportInitialize
{
    public MessageBoxPanel()
    {
        AutoScaleMode = AutoScaleMode.Dpi;
        Visible = false;
        // CurrentAutoScaleDimensions depends on AutoScaleMode, so that line must come before this
        // one. At 192 dpi the factor is 2, which doubles every metric below, e.g. button height
        // becomes 60.
        scaleFactor = new SizeF(GetScaleFactor().Width, GetScaleFactor().Height);
        buttonSelected = 0;
        backgroundOpacity = 230;
        cornerRadius = 10f;
        borderWidth = 3f;
        titleAlignment = StringAlignment.Center;
        textAlignment = StringAlignment.Center;
        titleFont = new Font(defaultTitleFont.Name, defaultTitleFont.Size, defaultTitleFont.Style);
        titleColor = defaultTitleColor;
        // Button labels are set before the panel has a size, so these first rectangles are rebuilt
        // later by EndInit or OnResize.
        SetButtonLabels(defaultButtonLabels);
        BackColor = defaultBackColor;
        theme = Theme._Default;
        RefreshThemeColors();
        buttonFont = new Font(defaultButtonFont.Name, defaultButtonFont.Size, defaultButtonFont.Style);
        buttonTextColor = defaultButtonTextColor;
        titleText = string.Empty;
        Text = string.Empty;
        autoSize = false;
        ForeColor = defaultForeColor;
        backgroundOpacity = 230;
        painter = new InkPainter();
        manager = new ResourceManager(StringResources2.ResolveString(-1873028608), Assembly.GetExecutingAssembly());
        // This one Graphics is kept for all text measuring and lives as long as the control.
        // Dispose releases it.
        _graph = CreateGraphics();
        RefreshMeasures();
    }

    private static Color defaultTitleColor = Color.White;

    internal static Color defaultBorderColor = Color.FromArgb(185, 191, 203);

    private static Color defaultButtonBorderColor = Color.FromArgb(215, 222, 240);

    internal static Color defaultPrimaryColor = Color.FromArgb(141, 147, 163);

    internal static Color defaultSecondaryColor = Color.FromArgb(59, 77, 115);

    internal static Color defaultInkColor1 = Color.FromArgb(176, 184, 197);

    internal static Color defaultInkColor2 = Color.FromArgb(115, 126, 156);

    internal static Color defaultInkColor3 = Color.FromArgb(81, 92, 122);

    internal static Color defaultInkColor4 = Color.FromArgb(99, 110, 138);

    internal static Color defaultInkBorderColor1 = Color.FromArgb(145, 154, 175);

    internal static Color defaultInkBorderColor2 = Color.FromArgb(61, 72, 102);

    internal static Color defaultInkBorderColor3 = Color.FromArgb(33, 47, 81);

    internal static Color defaultInkBorderColor4 = Color.FromArgb(45, 57, 90);

    internal static Font defaultTitleFont = new Font(StringResources2.ResolveString(-1873027112), 10f, FontStyle.Bold);

    internal static Font defaultButtonFont = new Font(StringResources2.ResolveString(-1873027112), 8f, FontStyle.Regular);

    internal static Color defaultBackColor = Color.FromArgb(24, 45, 88);

    private static Color defaultForeColor = Color.White;

    private static Color defaultButtonTextColor = Color.White;

    internal static string[] defaultButtonLabels = new string[] { StringResources2.ResolveString(-1873028192), StringResources2.ResolveString(-1873027085) };

    public ThemeColors GetThemeColors()
    {
        return themeColors;
    }

    public void SetCustomThemeColors(ThemeColors value)
    {
        // Custom colors are accepted only under the custom theme; under any other theme the call
        // is ignored. RefreshThemeColors never overwrites them while the theme stays custom.
        if (GetTheme() == Theme._Custom)
        {
            themeColors = value;
        }
    }

    internal static void DrawVersionWatermark(Graphics g)
    {
        byte[] ints = new byte[]
        {
            84,
            114,
            105,
            97,
            108,
            32,
            118,
            101,
            114,
            115,
            105,
            111,
            110
        };
        Font font = new Font(StringResources2.ResolveString(-1873027112), 7f, FontStyle.Regular);
        SolidBrush brush = new SolidBrush(Color.Red);
        g.DrawString(BytesToString(ints), font, brush, 0f, 0f);
        font.Dispose();
        font = null;
        brush.Dispose();
        brush = null;
        ints = null;
    }

    private static string BytesToString(byte[] intArray)
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (byte num in intArray)
        {
            stringBuilder.Append((char)num);
        }
        return stringBuilder.ToString();
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void AddChosenHandler(EventHandler value)
    {
        chosenHandler += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void RemoveChosenHandler(EventHandler value)
    {
        chosenHandler -= value;
    }

    public string[] GetButtonLabels()
    {
        return buttonLabels;
    }

    /// <summary>
    /// The array is kept by reference, so changing its items in place does not trigger a new
    /// layout. Pass a new array instead.
    /// </summary>
    public void SetButtonLabels(string[] value)
    {
        if (buttonLabels != value)
        {
            buttonLabels = value;
            CalculateButtonsRectangles();
            InvalidateContent();
        }
    }

    public float GetCornerRadius()
    {
        return cornerRadius;
    }

    public void SetCornerRadius(float value)
    {
        if (cornerRadius != value)
        {
            cornerRadius = value;
            InvalidateContent();
        }
    }

    public string GetResourceName()
    {
        return resourceName;
    }

    public void SetResourceName(string value)
    {
        // On non-WinCE platforms only the name is stored and no sound stream is opened. The old
        // stream is always disposed before a new one is looked up.
        if (value != resourceName)
        {
            resourceName = value;
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                if (imageStream != null)
                {
                    imageStream.Dispose();
                    imageStream = null;
                }
                if (resourceAssembly != null)
                {
                    imageStream = resourceAssembly.GetManifestResourceStream(FindResourceName(resourceAssembly, resourceName));
                    return;
                }
                imageStream = Assembly.GetCallingAssembly().GetManifestResourceStream(FindResourceName(Assembly.GetCallingAssembly(), resourceName));
            }
        }
    }

    internal Stream GetImageStream()
    {
        return imageStream;
    }

    internal void SetImageStream(Stream value)
    {
        if (value != imageStream && Environment.OSVersion.Platform == PlatformID.WinCE)
        {
            imageStream = value;
        }
    }

    public void SetImageBytes(byte[] value)
    {
        if (value != null)
        {
            // Raw bytes take effect only once the resource stream is gone, because PlaySound tries
            // imageStream first. Clearing the name disposes that stream.
            SetResourceName(string.Empty);
        }
        imageBytes = value;
    }

    public int GetCountdownSeconds()
    {
        return timeout;
    }

    public void SetCountdownSeconds(int value)
    {
        if (value != timeout)
        {
            // Resetting the counter here makes a new timeout count from its full value. Any value
            // of zero or below leaves no timer.
            timeout = value;
            timeoutCounter = value;
            StopTimer();
            if (GetCountdownSeconds() > 0)
            {
                // The timer is created disabled; it only starts running when ShowAt calls
                // StartCountdown.
                StartTimer();
            }
        }
    }

    private void StopTimer()
    {
        if (timer != null)
        {
            timer.Tick -= TimerTick;
            timer.Dispose();
            timer = null;
        }
    }

    private void StartTimer()
    {
        timer = new Timer();
        timer.Enabled = false;
        timer.Interval = 1000;
        timer.Tick += TimerTick;
    }

    private void TimerTick(object sender, EventArgs e)
    {
        // The counter starts at the timeout and counts down to zero, and one more tick then picks
        // the button. With 5 seconds the choice happens on the sixth tick, about 6 s after
        // showing.
        if (timeoutCounter <= 0)
        {
            timer.Enabled = false;
            FinalizeDialog(buttonSelected);
            return;
        }
        timeoutCounter--;
        // Redrawing refreshes the remaining seconds shown on the selected button.
        InvalidateContent();
    }

    public float GetRoundness()
    {
        return cornerRadius;
    }

    public void SetRoundness(float value)
    {
        if (cornerRadius != value)
        {
            cornerRadius = value;
            InvalidateContent();
        }
    }

    public string GetTitleText()
    {
        return titleText;
    }

    public void SetTitleText(string value)
    {
        if (titleText != value)
        {
            titleText = value;
            CalculateTitleSize();
            InvalidateContent();
        }
    }

    public byte GetOpacityPercent()
    {
        // Opacity is stored as 0..255 and reported as a percent, e.g. 230 gives 90.
        return (byte)Math.Round(backgroundOpacity / 255.0 * 100.0);
    }

    public void SetOpacityPercent(byte value)
    {
        if (value < 0 || value > 100)
        {
            return;
        }
        // Out-of-range values are ignored. The percent maps to 0..255, e.g. 50 gives 128 (127.5
        // rounds to even) and 100 gives 255.
        backgroundOpacity = (byte)Math.Round(value / 100.0 * 255.0);
        InvalidateContent();
    }

    internal Bitmap GetBackgroundBitmap()
    {
        return backgroundImage;
    }

    /// <summary>
    /// The panel takes ownership of the bitmap and disposes the previous one.
    /// </summary>
    internal void SetBackgroundBitmap(Bitmap value)
    {
        if (backgroundImage != null)
        {
            backgroundImage.Dispose();
            backgroundImage = null;
        }
        backgroundImage = value;
    }

    public byte GetAlphaPercent()
    {
        return (byte)Math.Round(backgroundOpacity / 255.0 * 100.0);
    }

    public void SetAlphaPercent(byte value)
    {
        if (value < 0 || value > 100)
        {
            return;
        }
        backgroundOpacity = (byte)Math.Round(value / 100.0 * 255.0);
        InvalidateContent();
    }

    public StringAlignment GetTextAlignment()
    {
        return textAlignment;
    }

    public void SetTextAlignment(StringAlignment value)
    {
        if (textAlignment != value)
        {
            textAlignment = value;
        }
    }

    public Font GetTitleFont()
    {
        return titleFont;
    }

    /// <summary>
    /// The previous font is disposed, so the caller hands ownership over and must not reuse the old
    /// instance.
    /// </summary>
    public void SetTitleFont(Font value)
    {
        if ((titleFont == null && value != null) || !titleFont.Equals(value))
        {
            if (titleFont != null)
            {
                titleFont.Dispose();
                titleFont = null;
            }
            titleFont = value;
            CalculateTitleSize();
            InvalidateContent();
        }
    }

    public override Color BackColor
    {
        get
        {
            return base.BackColor;
        }
        set
        {
            if (base.BackColor != value)
            {
                base.BackColor = value;
                InvalidateContent();
            }
        }
    }

    public override string Text
    {
        get
        {
            return messageText;
        }
        set
        {
            if (messageText != value)
            {
                messageText = value;
                InvalidateContent();
            }
        }
    }

    public Font GetButtonFont()
    {
        return buttonFont;
    }

    /// <summary>
    /// Same ownership rule as the title font: the old font is disposed.
    /// </summary>
    public void SetButtonFont(Font value)
    {
        if ((buttonFont == null && value != null) || !buttonFont.Equals(value))
        {
            if (buttonFont != null)
            {
                buttonFont.Dispose();
                buttonFont = null;
            }
            buttonFont = value;
            InvalidateContent();
        }
    }

    public override Font Font
    {
        get
        {
            return base.Font;
        }
        set
        {
            base.Font = value;
            // Line height follows the font, and message wrapping depends on it.
            RefreshMeasures();
        }
    }

    public string GetImageFileName()
    {
        return imageFileName;
    }

    public void SetImageFileName(string value)
    {
        imageFileName = value;
        if ((value == null || value.Length == 0) && (GetIconFileName() == null || GetIconFileName().Length == 0) && GetPngImage() != null)
        {
            GetPngImage().Dispose();
            SetPngImage(null);
            return;
        }
        if (!IsNotWinCE() && imageFileName != null && imageFileName != string.Empty)
        {
            string directoryName = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            string path = directoryName + StringResources2.ResolveString(-1873027092) + value;
            if (!File.Exists(path))
            {
                System.Windows.Forms.MessageBox.Show(StringResources2.ResolveString(-1873027100), StringResources2.ResolveString(-1873027271), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            if (!WinCESettings.UsePngLibrary)
            {
                try
                {
                    if (Path.GetExtension(path).ToLower() != StringResources2.ResolveString(-1873027275))
                    {
                        System.Windows.Forms.MessageBox.Show(StringResources2.ResolveString(-1873027296), StringResources2.ResolveString(-1873027271), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        SetPngImage(ImageWrapper.FromFile(path));
                    }
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show(StringResources2.ResolveString(-1873027429), StringResources2.ResolveString(-1873027271), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
            using (Bitmap bitmap = new Bitmap(path))
            {
                imageSize = new Size(bitmap.Width, bitmap.Height);
            }
        }
    }

    internal ImageWrapper GetPngImage()
    {
        return pngImage;
    }

    /// <summary>
    /// Setting the same instance again is a no-op, so the current image is not disposed under the
    /// caller.
    /// </summary>
    internal void SetPngImage(ImageWrapper imageIcon)
    {
        if (ReferenceEquals(pngImage, imageIcon))
        {
            return;
        }
        if (pngImage != null)
        {
            pngImage.Dispose();
            pngImage = null;
        }
        pngImage = imageIcon;
        InvalidateContent();
    }

    /// <summary>
    /// Assigns without disposing the previous image and without redrawing.
    /// </summary>
    internal void AssignPngImage(ImageWrapper imageIcon)
    {
        pngImage = imageIcon;
    }

    protected bool ShouldSerializeImageFileIcon()
    {
        return imageFileName != null && !string.Empty.Equals(imageFileName);
    }

    public string GetIconFileName()
    {
        return iconFileName;
    }

    public void SetIconFileName(string value)
    {
        iconFileName = value;
        if ((value == null || value.Length == 0) && (GetImageFileName() == null || GetImageFileName().Length == 0) && GetPngImage() != null)
        {
            GetPngImage().Dispose();
            SetPngImage(null);
            return;
        }
        if (!IsNotWinCE() && value != null && value != string.Empty && !WinCESettings.UsePngLibrary)
        {
            try
            {
                if (Path.GetExtension(iconFileName).ToLower() != StringResources2.ResolveString(-1873027275))
                {
                    System.Windows.Forms.MessageBox.Show(StringResources2.ResolveString(-1873027338), StringResources2.ResolveString(-1873027271), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    if (resourceAssembly != null)
                    {
                        SetPngImage(ImageWrapper.FromResource(resourceAssembly, iconFileName));
                        imageSize = new Size(GetPngImage().GetSize().Width, GetPngImage().GetSize().Height);
                    }
                    else
                    {
                        Assembly assembly = Assembly.GetCallingAssembly();
                        SetPngImage(ImageWrapper.FromResource(assembly, iconFileName));
                        imageSize = new Size(GetPngImage().GetSize().Width, GetPngImage().GetSize().Height);
                    }
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show(StringResources2.ResolveString(-1873027543), StringResources2.ResolveString(-1873027271), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
    }

    protected bool ShouldSerializeImageResxIcon()
    {
        return iconFileName != null && !string.Empty.Equals(iconFileName);
    }

    public void LoadIconFromResource(Assembly assembly, string iconName)
    {
        string message = StringResources2.ResolveString(-1873027694) + iconName + StringResources2.ResolveString(-1873027626);
        if (pngImage != null)
        {
            pngImage.Dispose();
            pngImage = null;
        }
        TryLoadPngImage(ref pngImage, assembly, iconName, message);
    }

    /// <summary>
    /// An empty name or missing assembly leaves the existing image untouched. Otherwise the old
    /// image is disposed first, so on failure the slot stays null.
    /// </summary>
    internal static void TryLoadPngImage(ref ImageWrapper image, Assembly assemblyForResx, string resxName, string errorMessage)
    {
        if (assemblyForResx == null || resxName == null || resxName.Length == 0)
        {
            return;
        }
        if (image != null)
        {
            image.Dispose();
            image = null;
        }
        if (Environment.OSVersion.Platform == PlatformID.WinCE)
        {
            try
            {
                image = ImageWrapper.FromResource(assemblyForResx, resxName);
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show(errorMessage, StringResources2.ResolveString(-1873027271), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
    }

    public void LoadPngFromBytes(byte[] value)
    {
        if (value == null)
        {
            return;
        }
        if (!IsNotWinCE())
        {
            try
            {
                SetPngImage(ImageWrapper.FromBytes(value));
            }
            catch (Exception ex)
            {
                string message = StringResources2.ResolveString(-1873028540) + Name + StringResources2.ResolveString(-1873028530) + ex.Message;
                throw new ArgumentException(message);
            }
        }
    }

    public Size GetImageSize()
    {
        return imageSize;
    }

    public Bitmap GetDesignerBitmap()
    {
        return designerBitmap;
    }

    public void SetDesignerBitmap(Bitmap value)
    {
        if (designerBitmap != null)
        {
            designerBitmap.Dispose();
            designerBitmap = null;
        }
        designerBitmap = value;
        if (!IsNotWinCE())
        {
            return;
        }
        Invalidate();
    }

    protected bool ShouldSerializeImageDesignerIcon()
    {
        return designerBitmap != null;
    }

    public Theme GetTheme()
    {
        return theme;
    }

    /// <summary>
    /// Colors are recomputed even when the theme is unchanged.
    /// </summary>
    public void SetTheme(Theme value)
    {
        if (theme != value)
        {
            theme = value;
            InvalidateContent();
        }
        RefreshThemeColors();
    }

    protected bool ShouldSerializeTheme()
    {
        return GetTheme() != Theme._Default;
    }

    protected bool ShouldSerializeTextAlignment()
    {
        return GetTextAlignment() != StringAlignment.Center;
    }

    public bool GetAutoSize()
    {
        return autoSize;
    }

    public void SetAutoSize(bool value)
    {
        if (value != autoSize)
        {
            autoSize = value;
        }
    }

    protected bool ShouldSerializeText()
    {
        return true;
    }

    public int GetChosenIndex()
    {
        return result;
    }

    public void CenterInParent()
    {
        if (Parent == null)
        {
            throw new InvalidOperationException(manager.GetString(StringResources2.ResolveString(-1873028589)));
        }
        Rectangle clientRectangle = Parent.ClientRectangle;
        Point point = default(Point);
        if (GetAutoSize())
        {
            CalculateAutoSize();
        }
        // A negative difference, when the panel is larger than the parent client area, gives a
        // negative coordinate.
        point.X = (int)Math.Round((double)((clientRectangle.Width - base.Width) / 2f));
        point.Y = (int)Math.Round((double)((clientRectangle.Height - base.Height) / 2f));
        ShowAt(point);
    }

    public void ShowAt(Point location)
    {
        Location = location;
        BringToFront();
        Visible = true;
        // Focus is needed so arrow and Enter keys reach the panel.
        Focus();
        StartCountdown();
    }

    private void StartCountdown()
    {
        // StopCountdown zeroes timeout, so after a key press or a choice, the next show has no
        // countdown until SetCountdownSeconds is called again.
        if (timer != null && timeout > 0)
        {
            timeoutCounter = GetCountdownSeconds();
            timer.Enabled = true;
        }
    }

    public void CloseAndNotify()
    {
        Visible = false;
        // The captured background belongs to this location. Dropping it makes the next show
        // capture what is under the panel then.
        DisposeBuffers(Buffers.Background);
        SendToBack();
        OnChosen(EventArgs.Empty);
    }

    public void BeginInit()
    {
    }

    public void EndInit()
    {
        // Layout is computed once designer-set properties are all in place.
        DisposeBuffers(Buffers.Background | Buffers.Foreground);
        CalculateTitleSize();
        CalculateButtonsRectangles();
        if (GetAutoSize())
        {
            CalculateAutoSize();
        }
    }

    protected bool ShouldSerializeTitleFont()
    {
        return titleFont != defaultTitleFont;
    }

    internal void OnLayoutHook()
    {
    }

    protected bool ShouldSerializeAutoSize()
    {
        return autoSize;
    }

    protected bool ShouldSerializeBackColor()
    {
        return BackColor != defaultBackColor;
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        // Focus is taken back while visible, so keyboard selection keeps working until a button is
        // chosen.
        if (Visible)
        {
            Focus();
        }
    }

    protected override void Dispose(bool disposing)
    {
        isDisposing = true;
        base.Dispose(disposing);
        if (disposing)
        {
            DisposeBuffers(Buffers.Background | Buffers.Foreground);
            if (titleFont != null)
            {
                titleFont.Dispose();
                titleFont = null;
            }
            if (buttonFont != null)
            {
                buttonFont.Dispose();
                buttonFont = null;
            }
            if (backgroundImage != null)
            {
                backgroundImage.Dispose();
                backgroundImage = null;
            }
            if (designerBitmap != null)
            {
                designerBitmap.Dispose();
                designerBitmap = null;
            }
            if (_graph != null)
            {
                _graph.Dispose();
                _graph = null;
            }
            DisposeBuffers(Buffers.Background | Buffers.Foreground);
        }
    }

    /// <summary>
    /// On WinCE the capture is cloned so bufferOpaque stays unchanged for the next paint, and the
    /// frame is alpha-blended onto the clone at backgroundOpacity. Elsewhere the frame is drawn
    /// directly with no blending.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        PrepareBackground(e.Graphics);
        CreateSmoothBuffer();
        if (Environment.OSVersion.Platform == PlatformID.WinCE)
        {
            using (Bitmap bitmap = (Bitmap)bufferOpaque.Clone())
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    GdiHelper.DrawAlphaBitmap(graphics, bufferSmooth, backgroundOpacity, 0, 0);
                }
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }
        else
        {
            e.Graphics.DrawImage(bufferSmooth, 0, 0);
        }
    }

    private string GetExecutableFolder()
    {
        if (executableFolder == null || executableFolder.Length == 0)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            executableFolder = Path.GetDirectoryName(new Uri(executingAssembly.GetName().CodeBase).LocalPath);
        }
        return executableFolder;
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }

    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);
        // A click outside every button gives -1, which FinalizeDialog ignores apart from stopping
        // the countdown.
        int buttonIndex = MouseOverButton(PointToClient(Control.MousePosition));
        FinalizeDialog(buttonIndex);
    }

    private void FinalizeDialog(int result)
    {
        StopCountdown();
        // Negative results leave the panel open.
        if (result >= 0)
        {
            this.result = result;
            if (buttonSelected != result)
            {
                buttonSelected = result;
                DisposeBuffers(Buffers.Foreground);
            }
            PlaySound();
            CloseAndNotify();
        }
    }

    protected void OnChosen(EventArgs e)
    {
        // Both buffers are dropped so the next show starts from a fresh capture and a fresh
        // layout.
        DisposeBuffers(Buffers.Background | Buffers.Foreground);
        if (chosenHandler != null)
        {
            chosenHandler(this, e);
        }
    }

    // The arrow keys move the selection below, so the form must hand them on instead of moving focus.
    protected override bool IsInputKey(Keys keyData)
    {
        return keyData == Keys.Left || keyData == Keys.Right || base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        // Any key press stops the countdown for good on this show.
        StopCountdown();
        keyDown = e.KeyCode;
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        base.OnKeyUp(e);
        // Only a key released after being pressed on this panel acts. This ignores a release whose
        // press went elsewhere, e.g. before the panel had focus.
        if (keyDown != e.KeyCode)
        {
            keyDown = Keys.None;
            return;
        }
        keyDown = Keys.None;
        switch (e.KeyCode)
        {
            case Keys.Enter:
                {
                    result = buttonSelected;
                    CloseAndNotify();
                    return;
                }
            case Keys.Left:
                {
                    // Moving left from the first button wraps to the last.
                    buttonSelected--;
                    if (buttonSelected < 0)
                    {
                        buttonSelected = GetButtonLabels().Length - 1;
                    }
                    InvalidateContent();
                    return;
                }
            case Keys.Right:
                {
                    buttonSelected++;
                    // Moving right past the last button wraps to index 0.
                    buttonSelected %= GetButtonLabels().Length;
                    InvalidateContent();
                    return;
                }
        }
    }

    private void StopCountdown()
    {
        if (timer != null)
        {
            timer.Enabled = false;
            timeoutCounter = 0;
            timeout = 0;
        }
    }

    protected override void OnParentChanged(EventArgs e)
    {
        // The handler is detached from the old form before a new one is attached, so one form
        // never carries two handlers.
        if (parentWindow != null)
        {
            parentWindow.Resize -= OnParentWindowResize;
        }
        if (base.Parent != null)
        {
            // Only a Form can host the panel. Any other parent makes the panel dispose itself and
            // then throw.
            if (!(base.Parent is Form))
            {
                Dispose(true);
                throw new NotSupportedException(StringResources2.ResolveString(-1873028505));
            }
            DisposeBuffers(Buffers.Foreground);
            parentWindow = base.Parent as Form;
            parentWindow.Resize += OnParentWindowResize;
            parentWindow_LastSize = parentWindow.Size;
        }
    }

    protected void PlaySound()
    {
        if (imageStream != null)
        {
            PlaySound(imageStream);
            return;
        }
        if (imageBytes != null)
        {
            PlaySound(imageBytes);
            return;
        }
        // Falls back to a resource of the executing assembly by the stored name. Any failure is
        // swallowed, so the choice still completes silently.
        if (imageStream == null && resourceName != null && resourceName.Length > 0)
        {
            try
            {
                imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                SoundPlayer player = new SoundPlayer(imageStream);
                player.Play();
                // Rewound so the next play starts at the beginning of the sound.
                imageStream.Position = 0L;
            }
            catch (Exception)
            {
            }
        }
    }

    protected void PlaySound(Stream stream)
    {
        if (stream != null)
        {
            SoundPlayer player = new SoundPlayer(stream);
            player.Play();
            stream.Position = 0L;
        }
    }

    protected void PlaySound(byte[] data)
    {
        if (data != null)
        {
            SoundPlayer player = new SoundPlayer(data);
            player.Play();
        }
    }

    private void OnParentWindowResize(object sender, EventArgs e)
    {
        // Only a real size change re-centers the panel. It also marks the background to be erased,
        // since the old capture shows the form at its previous size.
        if (parentWindow_LastSize != parentWindow.Size)
        {
            if (Visible)
            {
                if (GetAutoSize())
                {
                    CalculateAutoSize();
                }
                Point location = default(Point);
                Rectangle clientRectangle = parentWindow.ClientRectangle;
                location.X = (int)Math.Round((double)((clientRectangle.Width - base.Width) / 2f));
                location.Y = (int)Math.Round((double)((parentWindow.ClientRectangle.Height - base.Height) / 2f));
                Location = location;
                DisposeBuffers(Buffers.Background | Buffers.Foreground);
                CalculateButtonsRectangles();
                CalculateTitleSize();
                isErasing = true;
            }
            parentWindow_LastSize = parentWindow.Size;
        }
    }

    private void RefreshMeasures()
    {
        lineHeight = _graph.MeasureString(StringResources2.ResolveString(-1873028691), Font).Height;
    }

    internal static string FindResourceName(Assembly assembly, string manifestPath)
    {
        // An exact name match returns as given. Otherwise the first resource whose name contains
        // the text wins, e.g. "beep.wav" matches "App.Sounds.beep.wav". With no match the text is
        // returned unchanged.
        string[] manifestResourceNames = assembly.GetManifestResourceNames();
        foreach (string text in manifestResourceNames)
        {
            if (text.Equals(manifestPath))
            {
                return manifestPath;
            }
        }
        foreach (string text in manifestResourceNames)
        {
            if (text.IndexOf(manifestPath) > -1)
            {
                return text;
            }
        }
        return manifestPath;
    }

    private void PrepareBackground(Graphics g)
    {
        // The capture is redone when it is missing or the parent has changed size since the last
        // capture.
        if (bufferOpaque == null || parentWindow_LastSize != parentWindow.Size)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                Rectangle captureRectangle = new Rectangle(Left, Top, base.Width, base.Height);
                if (bufferOpaque == null)
                {
                    bufferOpaque = ScreenCapture.CaptureWindow(base.Parent.Handle, captureRectangle);
                }
                // After a parent resize, the capture and the screen are cleared to the parent's
                // back color instead of reusing stale pixels. The first paint always skips this
                // branch.
                if (isErasing && !isFirstCalculation)
                {
                    using (Graphics graphics = Graphics.FromImage(bufferOpaque))
                    {
                        graphics.Clear(base.Parent.BackColor);
                        if (g != null)
                        {
                            g.Clear(base.Parent.BackColor);
                        }
                        using (Graphics graphics3 = parentWindow.CreateGraphics())
                        {
                            graphics3.Clear(base.Parent.BackColor);
                        }
                    }
                    parentWindow_LastSize = parentWindow.Size;
                    isErasing = false;
                }
                else if (!isErasing)
                {
                    using (Graphics graphics4 = parentWindow.CreateGraphics())
                    {
                        if (GetBackgroundBitmap() != null)
                        {
                            graphics4.DrawImage(GetBackgroundBitmap(), 0, 0);
                        }
                    }
                }
                if (isFirstCalculation)
                {
                    isFirstCalculation = false;
                }
            }
            else
            {
                bufferOpaque = new Bitmap(base.Width, base.Height);
                using (Graphics graphics5 = Graphics.FromImage(bufferOpaque))
                {
                    graphics5.Clear(base.Parent.BackColor);
                }
            }
        }
        // Reset on every paint, so one resize causes at most one erase.
        isErasing = false;
    }

    private int MouseOverButton(Point mousePoint)
    {
        // Indices follow buttonLabels, so buttonRectangles must have been rebuilt after any label
        // change.
        for (int i = 0; i < buttonLabels.Length; i++)
        {
            if (ContainsPoint(buttonRectangles[i], mousePoint))
            {
                return i;
            }
        }
        return -1;
    }

    private void DisposeBuffers(Buffers flag)
    {
        if ((flag & Buffers.Foreground) == Buffers.Foreground && bufferSmooth != null)
        {
            bufferSmooth.Dispose();
            bufferSmooth = null;
        }
        if ((flag & Buffers.Background) == Buffers.Background && bufferOpaque != null)
        {
            bufferOpaque.Dispose();
            bufferOpaque = null;
        }
    }

    private void CreateSmoothBuffer()
    {
        if (bufferSmooth == null)
        {
            bufferSmooth = new Bitmap(base.Width, base.Height);
        }
        using (Graphics graphics = Graphics.FromImage(bufferSmooth))
        {
            // Order matters: the corners come from the capture, the frame and buttons are drawn
            // next, and texts and image go on top.
            DrawBackground(graphics);
            DrawFrame(graphics);
            DrawTexts(graphics);
            DrawImage(graphics);
        }
    }

    private void DrawImage(Graphics g)
    {
        DrawImage(g, pngImage, imageFileName);
    }

    private void DrawImage(Graphics g, ImageWrapper png, string filename)
    {
        if (png != null)
        {
            png.Draw(g, GetImageDisplayRectangle(GetImageAnchor()));
            return;
        }
        // Without a loaded image, a file beside the executable is drawn through the native PNG
        // library at the image anchor.
        if (WinCESettings.UsePngLibrary && File.Exists(GetExecutableFolder() + StringResources2.ResolveString(-1873027092) + filename))
        {
            string text = Path.Combine(GetExecutableFolder(), filename);
            IntPtr intPtr = Marshal.StringToBSTR(text);
            IntPtr hdc = g.GetHdc();
            int result = DrawPNG(intPtr, hdc, (int)GetImageAnchor().X, (int)GetImageAnchor().Y);
            if (result != 0)
            {
                if (result == 1)
                {
                    throw new Exception(StringResources2.ResolveString(-1873028646), new Exception(StringResources2.ResolveString(-1873028639) + text + StringResources2.ResolveString(-1873028842)));
                }
                throw new Exception(StringResources2.ResolveString(-1873028792) + result.ToString());
            }
            g.ReleaseHdc(hdc);
            Marshal.FreeBSTR(intPtr);
        }
    }

    private Rectangle GetImageDisplayRectangle(RectangleF imageAnchor)
    {
        Rectangle rectangle = Rectangle.Round(imageAnchor);
        return new Rectangle(rectangle.X, rectangle.Y, rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);
    }

    private void DrawBackground(Graphics g)
    {
        // Corner squares of twice the radius, e.g. 20 px for radius 10, are copied from the
        // capture. Border strips one border width thick are copied too. This way the pixels
        // outside the rounded frame show what lies under the panel.
        int cornerSize = (int)(2f * GetRoundness());
        int borderSize = (int)Math.Round(borderWidth);
        Rectangle rectangle = new Rectangle(0, 0, cornerSize, cornerSize);
        g.DrawImage(bufferOpaque, rectangle, rectangle, GraphicsUnit.Pixel);
        rectangle.Offset(base.Width - cornerSize, 0);
        g.DrawImage(bufferOpaque, rectangle, rectangle, GraphicsUnit.Pixel);
        rectangle.Offset(0, base.Height - cornerSize);
        g.DrawImage(bufferOpaque, rectangle, rectangle, GraphicsUnit.Pixel);
        rectangle.Offset(cornerSize - base.Width, 0);
        g.DrawImage(bufferOpaque, rectangle, rectangle, GraphicsUnit.Pixel);
        rectangle = new Rectangle(cornerSize, 0, base.Width - 2 * cornerSize, borderSize);
        g.DrawImage(bufferOpaque, rectangle, rectangle, GraphicsUnit.Pixel);
        rectangle.Offset(0, base.Height - borderSize);
        g.DrawImage(bufferOpaque, rectangle, rectangle, GraphicsUnit.Pixel);
        rectangle = new Rectangle(0, cornerSize, borderSize, base.Height - 2 * cornerSize);
        g.DrawImage(bufferOpaque, rectangle, rectangle, GraphicsUnit.Pixel);
        rectangle.Offset(base.Width - borderSize, 0);
        g.DrawImage(bufferOpaque, rectangle, rectangle, GraphicsUnit.Pixel);
    }

    private void DrawTexts(Graphics g)
    {
        StringFormat stringFormat = new StringFormat();
        stringFormat.Alignment = StringAlignment.Center;
        stringFormat.LineAlignment = StringAlignment.Center;
        using (SolidBrush solidBrush = new SolidBrush(buttonTextColor))
        {
            using (Font font = new Font(buttonFont.Name, buttonFont.Size, buttonFont.Style))
            {
                // The countdown suffix appears only on the selected button while seconds remain.
                for (int i = 0; i < buttonRectangles.Length; i++)
                {
                    if (i == buttonSelected && timeoutCounter > 0)
                    {
                        g.DrawString(string.Concat(new object[]
                        {
                            buttonLabels[i],
                            StringResources2.ResolveString(-1873028761),
                            timeoutCounter,
                            StringResources2.ResolveString(-1873027965)
                        }), font, solidBrush, buttonRectangles[i], stringFormat);
                    }
                    else
                    {
                        g.DrawString(buttonLabels[i], font, solidBrush, buttonRectangles[i], stringFormat);
                    }
                }
            }
        }
        if (titleText != string.Empty)
        {
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Alignment = titleAlignment;
            using (SolidBrush titleBrush = new SolidBrush(titleColor))
            {
                using (Font font = new Font(titleFont.Name, titleFont.Size, titleFont.Style))
                {
                    g.DrawString(titleText, font, titleBrush, GetTitleRectangle(), stringFormat);
                }
            }
        }
        if (Text != string.Empty)
        {
            stringFormat.LineAlignment = StringAlignment.Near;
            stringFormat.Alignment = GetTextAlignment();
            Rectangle textRectangle = Rectangle.Round(GetMessageRectangle());
            using (SolidBrush textBrush = new SolidBrush(ForeColor))
            {
                // Lines step by the height of one line, and the clip cuts off any line below the
                // message area instead of letting it reach the buttons.
                string[] lines = TextWrapper.WrapTextLines(g, Font, Text, textRectangle.Width);
                Rectangle lineRectangle = new Rectangle(textRectangle.X, textRectangle.Y, textRectangle.Width, (int)lineHeight);
                Region clip = new Region(textRectangle);
                g.Clip = clip;
                for (int i = 0; i < lines.Length; i++)
                {
                    g.DrawString(lines[i], Font, textBrush, lineRectangle, stringFormat);
                    lineRectangle.Y += (int)lineHeight;
                }
                g.ResetClip();
                clip.Dispose();
                clip = null;
            }
        }
        stringFormat.Dispose();
        stringFormat = null;
    }

    private void DrawFrame(Graphics g)
    {
        if (Environment.OSVersion.Platform != PlatformID.WinCE)
        {
            painter.SetSmoothingMode(GdiPlusSmoothingMode.Desktop);
        }
        else
        {
            painter.SetSmoothingMode(GdiPlusSmoothingMode.Device);
        }
        // Half the border width offsets the border rectangle, so the pen stroke stays inside the
        // control bounds.
        float halfBorder = borderWidth / 2f;
        InkColor inkColor = new InkColor();
        inkColor.Color1 = themeColors.GradientFillFromColor;
        inkColor.Color2 = Color.Empty;
        inkColor.Color3 = Color.Empty;
        inkColor.Color4 = themeColors.GradientFillToColor;
        InkColor inkColor2 = new InkColor();
        inkColor2.Color1 = themeColors.BackColor;
        inkColor2.Color2 = Color.Empty;
        inkColor2.Color3 = Color.Empty;
        inkColor2.Color4 = themeColors.BackColor;
        Rectangle recDestination = new Rectangle(2, 2, (int)(base.Width - 3f), (int)(GetTitleBarHeight() - 3f));
        // When the radius exceeds half the title bar height, the bar rectangle is doubled so the
        // rounded shape still has room. The content block drawn next covers the extra part.
        if (cornerRadius > recDestination.Height / 2)
        {
            recDestination.Height = recDestination.Height * 2;
        }
        painter.DrawInkRoundedRect(g, recDestination, cornerRadius, inkColor, Color.Transparent, 1f, Direction.Vertical);
        painter.DrawInkRoundCorners(g, new Rectangle(2, GetContentTop(), (int)(base.Width - 3f), base.Height - GetTitleBarHeight() + 1), cornerRadius, inkColor2, Color.Transparent, 1f, Direction.Vertical);
        painter.DrawRectangleBorder(g, new Rectangle((int)halfBorder, (int)halfBorder, (int)(base.Width - borderWidth), (int)(base.Height - borderWidth)), cornerRadius, themeColors.BorderColor, borderWidth);
        DrawButtons(g);
    }

    private void CalculateButtonsRectangles()
    {
        if (buttonLabels == null)
        {
            return;
        }
        buttonRectangles = new RectangleF[buttonLabels.Length];
        float spacing = 5f;
        // Equal share for each button, e.g. width 240, border 3, two buttons: (240 - 6 - 5) / 2 -
        // 5 = 109.5.
        float buttonWidth = (base.Width - 2f * borderWidth - spacing) / buttonRectangles.Length - spacing;
        float buttonHeight = GetButtonHeight();
        float x = borderWidth;
        float y = base.Height - borderWidth - GetBottomMargin() - borderWidth - buttonHeight;
        bool equalWidths = true;
        int neededWidth = (int)Math.Ceiling((double)(spacing * (buttonLabels.Length - 1)));
        int availableWidth = (int)Math.Floor((double)(base.Width - 2f * borderWidth - 2f * spacing));
        List<int> labelWidths = new List<int>();
        for (int i = 0; i < buttonLabels.Length; i++)
        {
            string text = buttonLabels[i];
            if (i == buttonSelected && timeoutCounter > 0)
            {
                // Room is reserved for the countdown suffix, so the selected label does not
                // overflow while counting.
                text += StringResources2.ResolveString(-1873028964);
            }
            SizeF measure = GetMeasure(StringResources2.ResolveString(-1873028984) + text + StringResources2.ResolveString(-1873028984), buttonFont);
            int labelWidth = (int)Math.Ceiling((double)measure.Width);
            labelWidths.Add(labelWidth);
            neededWidth += labelWidth;
            // If any label is wider than the equal share, every button instead gets its own
            // measured width plus an equal part of the leftover space.
            if (labelWidth > buttonWidth)
            {
                equalWidths = false;
            }
        }
        int extraWidth = 0;
        if (!equalWidths)
        {
            // The division is integer division. A negative leftover shrinks every button below its
            // measured width.
            extraWidth = (int)Math.Floor((double)((availableWidth - neededWidth) / buttonRectangles.Length));
        }
        for (int j = 0; j < buttonRectangles.Length; j++)
        {
            x += spacing;
            if (!equalWidths)
            {
                buttonWidth = (extraWidth + labelWidths[j]);
            }
            buttonRectangles[j].X = x;
            buttonRectangles[j].Y = y;
            buttonRectangles[j].Width = buttonWidth;
            buttonRectangles[j].Height = buttonHeight;
            x += buttonWidth;
        }
    }

    protected bool IsNotWinCE()
    {
        return Environment.OSVersion.Platform != PlatformID.WinCE;
    }

    private void CalculateTitleSize()
    {
        titleSize = MeasureTitle();
        // The title is centered on the top edge of the content, so half of its height pushes the
        // message down.
        messageY = GetTitleBarHeight() + titleSize.Height / 2;
    }

    private void DrawButtons(Graphics g)
    {
        if (buttonRectangles == null || buttonRectangles.Length == 0)
        {
            return;
        }
        // The button corner radius is 2% of the panel height, e.g. 3 px at height 150.
        float radius = base.Height * 0.02f;
        float lineWidth = GetButtonSpacing();
        if (lineWidth < 1f)
        {
            lineWidth = 1f;
        }
        for (int i = 0; i < buttonRectangles.Length; i++)
        {
            Rectangle buttonRectangle = new Rectangle((int)buttonRectangles[i].X, (int)buttonRectangles[i].Y, (int)buttonRectangles[i].Width, GetButtonHeight());
            if (buttonSelected != i)
            {
                painter.DrawInkShape(g, buttonRectangle, radius, themeColors.ButtonColorSelected, defaultButtonBorderColor, lineWidth, Direction.Vertical);
            }
            else
            {
                painter.DrawInkShape(g, buttonRectangle, radius, themeColors.ButtonColorNormal, defaultButtonBorderColor, lineWidth, Direction.Vertical);
            }
        }
    }

    private void RefreshThemeColors()
    {
        if (GetTheme() != Theme._Custom)
        {
            themeColors = CreateThemeColors(GetTheme());
        }
    }

    internal static ThemeColors CreateThemeColors(Theme t)
    {
        Color primaryColor;
        Color secondaryColor;
        Color backColor;
        Color borderColor;
        InkColor inkColor = new InkColor();
        InkColor inkBorderColor = new InkColor();
        switch (t)
        {
            case Theme._Custom:
                return new ThemeColors();
            case Theme.Gray:
                primaryColor = Color.FromArgb(180, 180, 180);
                secondaryColor = Color.FromArgb(85, 85, 85);
                backColor = Color.FromArgb(77, 77, 77);
                borderColor = Color.FromArgb(180, 180, 180);
                inkColor.SetColors(Color.FromArgb(255, 146, 0), Color.FromArgb(219, 137, 0), Color.FromArgb(184, 100, 0), Color.FromArgb(217, 138, 0));
                inkBorderColor.SetColors(Color.FromArgb(123, 123, 123), Color.FromArgb(59, 59, 59), Color.FromArgb(41, 41, 41), Color.FromArgb(57, 57, 57));
                break;
            case Theme.LightBlue:
                primaryColor = Color.FromArgb(105, 146, 162);
                secondaryColor = Color.FromArgb(66, 130, 163);
                backColor = Color.FromArgb(47, 108, 151);
                borderColor = Color.FromArgb(89, 136, 171);
                inkColor.SetColors(Color.FromArgb(169, 216, 237), Color.FromArgb(157, 203, 230), Color.FromArgb(139, 183, 217), Color.FromArgb(158, 205, 231));
                inkBorderColor.SetColors(Color.FromArgb(67, 147, 190), Color.FromArgb(37, 113, 164), Color.FromArgb(27, 99, 151), Color.FromArgb(37, 114, 170));
                break;
            case Theme.DarkRed:
                primaryColor = Color.FromArgb(167, 128, 127);
                secondaryColor = Color.FromArgb(122, 56, 51);
                backColor = Color.FromArgb(86, 12, 5);
                borderColor = Color.FromArgb(204, 174, 173);
                inkColor.SetColors(Color.FromArgb(214, 203, 201), Color.FromArgb(185, 138, 135), Color.FromArgb(157, 108, 102), Color.FromArgb(168, 127, 122));
                inkBorderColor.SetColors(Color.FromArgb(194, 173, 171), Color.FromArgb(155, 108, 105), Color.FromArgb(127, 78, 72), Color.FromArgb(138, 97, 92));
                break;
            default:
                primaryColor = defaultPrimaryColor;
                secondaryColor = defaultSecondaryColor;
                backColor = defaultBackColor;
                borderColor = defaultBorderColor;
                inkColor.SetColors(defaultInkColor1, defaultInkColor2, defaultInkColor3, defaultInkColor4);
                inkBorderColor.SetColors(defaultInkBorderColor1, defaultInkBorderColor2, defaultInkBorderColor3, defaultInkBorderColor4);
                break;
        }
        return new ThemeColors(primaryColor, secondaryColor, backColor, borderColor, inkBorderColor, inkColor);
    }

    private void InvalidateContent()
    {
        DisposeBuffers(Buffers.Foreground);
        // Only the foreground is dropped. The background capture stays valid while the size and
        // position are unchanged.
        if (Visible)
        {
            Invalidate();
        }
    }

    private void CalculateAutoSize()
    {
        if (Parent == null)
        {
            // With no parent, the panel is limited by the screen working area.
            RefreshMaximumWindowSize(Screen.PrimaryScreen.WorkingArea.Size);
        }
        else
        {
            RefreshMaximumWindowSize(Parent.Size);
        }
        titleSize = MeasureTitle();
        Size buttonAreaSize = GetButtonAreaSize();
        int width = Math.Max(titleSize.Width, buttonAreaSize.Width);
        Size messageSize = GetMessageSize(width);
        width = Math.Max(width, messageSize.Width);
        // 16 matches the 8 px left margin plus 8 px on the right used by the message rectangle, so
        // measured text still fits.
        width += 16;
        // 6 is the top and bottom frame allowance also used by GetMessageRectangle, so both
        // calculations agree on the free height.
        int height = (int)Math.Ceiling((double)(6f + GetMessageTop() + messageSize.Height + GetButtonAreaMargin() + buttonAreaSize.Height + (2 * GetButtonSpacing()) + GetBottomMargin()));
        Size size = Size.Empty;
        size.Width = Math.Min(width, maximumWindowSize.Width);
        size.Height = Math.Min(height, maximumWindowSize.Height);
        base.Size = size;
    }

    private Size GetButtonAreaSize()
    {
        if (buttonLabels == null || buttonLabels.Length == 0)
        {
            return Size.Empty;
        }
        Size result = new Size(0, GetButtonHeight());
        float buttonSpacing = 5f;
        float widestLabel = 0f;
        for (int i = 0; i < buttonLabels.Length; i++)
        {
            string text = buttonLabels[i];
            if (i == buttonSelected && timeoutCounter > 0)
            {
                text += StringResources2.ResolveString(-1873028964);
            }
            SizeF measure = GetMeasure(StringResources2.ResolveString(-1873028984) + text + StringResources2.ResolveString(-1873028984), buttonFont);
            result.Width += (int)(measure.Width + buttonSpacing);
            widestLabel = Math.Max(measure.Width, widestLabel);
        }
        // The width is the count times the widest label plus spacing, which replaces the running
        // sum. Every button is sized for the longest label.
        result.Width = (int)(buttonLabels.Length * (widestLabel + buttonSpacing));
        return result;
    }

    private Size GetMessageSize(int minimumWidth)
    {
        SizeF measure = GetMeasure(messageText, Font);
        Size imageDimension = GetImageDimension();
        int maximumWidth = (int)Math.Floor((double)(maximumWindowSize.Width - 6f - 10f - imageDimension.Width));
        // A single line that fits is kept as measured, with its height raised to match the image
        // if the image is taller.
        if ((int)measure.Width < maximumWidth && measure.Height <= lineHeight)
        {
            return new Size((int)(measure.Width + imageDimension.Width), (int)Math.Max(lineHeight, imageDimension.Height));
        }
        float aspectRatio = 6f;
        // This aims for text about six times wider than tall: width = sqrt(area * 6). E.g. 600 x
        // 15 gives sqrt(54000) ≈ 232 px, limited to between minimumWidth and maximumWidth.
        double idealWidth = Math.Sqrt((double)(measure.Width * measure.Height * aspectRatio));
        int messageWidth = Math.Max((int)Math.Ceiling(idealWidth), minimumWidth);
        messageWidth = Math.Min(maximumWidth, messageWidth);
        linesForResize = TextWrapper.WrapTextLines(_graph, Font, Text, messageWidth);
        for (int i = 0; i < linesForResize.Length; i++)
        {
            // The width grows to the widest wrapped line, because a single word can be longer than
            // the target width.
            messageWidth = (int)Math.Ceiling((double)Math.Max(GetMeasure(linesForResize[i], Font).Width, messageWidth));
        }
        double messageHeight = Math.Max(Math.Ceiling((double)(linesForResize.Length * lineHeight)), imageDimension.Height);
        return new Size((int)Math.Ceiling((double)(messageWidth + imageDimension.Width)), (int)messageHeight);
    }

    private Size GetImageDimension()
    {
        Size result = new Size(0, 0);
        if (pngImage != null)
        {
            return pngImage.GetSize();
        }
        if (WinCESettings.UsePngLibrary && File.Exists(GetExecutableFolder() + StringResources2.ResolveString(-1873027092) + imageFileName))
        {
            // The file size is cached by name, so the bitmap is read only when the name changes.
            if (!lastImageFileName.Equals(imageFileName))
            {
                Bitmap bitmap = new Bitmap(Path.Combine(GetExecutableFolder(), imageFileName));
                result = bitmap.Size;
                if (bitmap != null)
                {
                    bitmap.Dispose();
                    bitmap = null;
                }
                lastImageSize = result;
                lastImageFileName = imageFileName;
            }
            else
            {
                return lastImageSize;
            }
        }
        return result;
    }

    private Size MeasureTitle()
    {
        SizeF measure = GetMeasure(titleText, GetTitleFont());
        return new Size((int)Math.Ceiling((double)measure.Width), (int)Math.Ceiling((double)measure.Height));
    }

    private SizeF GetMeasure(string text, Font font)
    {
        return GetMeasure(_graph, text, font);
    }

    private SizeF GetMeasure(Graphics g, string text, Font font)
    {
        SizeF result = default(SizeF);
        if (text != null && font != null && text != string.Empty)
        {
            result = g.MeasureString(text, font);
        }
        return result;
    }

    public static bool ContainsPoint(RectangleF rectangle, Point point)
    {
        // The test is half-open, so a point on the right or bottom edge belongs to the next
        // button, not this one.
        return point.X >= rectangle.X && point.X < rectangle.X + rectangle.Width && point.Y >= rectangle.Y && point.Y < rectangle.Y + rectangle.Height;
    }

    internal int GetSelectedIndex()
    {
        return buttonSelected;
    }

    internal void SetSelectedIndex(int index)
    {
        // No range check; the value must lie within the button labels for key handling and
        // drawing.
        buttonSelected = index;
    }

    private RectangleF GetTitleRectangle()
    {
        float x = 8f;
        // At scale 1 with a 16 px title, y = 25 - 3 - 8 = 14, so the title straddles the content
        // top at 22.
        float y = GetTitleBarHeight() - 3f - (titleSize.Height / 2);
        float width = base.Width - 6f - 10f;
        float height = titleSize.Height;
        return new RectangleF(x, y, width, height);
    }

    private RectangleF GetMessageRectangle()
    {
        float x = 8f + GetImageAnchor().Width;
        float y = GetMessageTop() + 3f;
        float width = base.Width - 6f - 10f - GetImageAnchor().Width;
        float height = base.Height - 6f - GetMessageTop() - GetButtonAreaMargin() - (2 * GetButtonSpacing()) - GetButtonHeight() - GetBottomMargin();
        return new RectangleF(x, y, width, height);
    }

    private RectangleF GetWorkingArea()
    {
        return GetWorkingArea(base.Width, base.Height);
    }

    private RectangleF GetWorkingArea(int width, int height)
    {
        float x = 8f;
        float y = GetMessageTop() + 3f;
        float areaWidth = width - 6f - 10f;
        float areaHeight = height - 6f - GetMessageTop() - GetButtonAreaMargin() - (2 * GetButtonSpacing()) - GetButtonHeight() - GetBottomMargin();
        return new RectangleF(x, y, areaWidth, areaHeight);
    }

    private RectangleF GetImageAnchor()
    {
        float scale = 0f;
        Size workingImage = GetImageDimension();
        // With no image the anchor is empty, so the message starts at x = 8 at full width.
        if (Size.Empty.Equals(workingImage))
        {
            return new RectangleF(0f, 0f, 0f, 0f);
        }
        SizeF sizeF = new SizeF(workingImage.Width, workingImage.Height);
        RectangleF workingArea = GetWorkingArea();
        // The longer side is compared with half the working area. When it is larger, the image is
        // scaled to the full working-area size along that side, keeping its aspect ratio. Smaller
        // images keep their size.
        if (sizeF.Width > sizeF.Height)
        {
            if (sizeF.Width > workingArea.Width / 2f)
            {
                scale = workingArea.Width / sizeF.Width;
            }
        }
        else if (sizeF.Height > workingArea.Height / 2f)
        {
            scale = workingArea.Height / sizeF.Height;
        }
        if (scale > 0f && scale < 1f)
        {
            return new RectangleF(workingArea.X, workingArea.Y, sizeF.Width * scale, sizeF.Height * scale);
        }
        return new RectangleF(workingArea.X, workingArea.Y, sizeF.Width, sizeF.Height);
    }

    private int GetButtonHeight()
    {
        return (int)Math.Round((double)(30f * scaleFactor.Height));
    }

    private int GetButtonAreaMargin()
    {
        return (int)Math.Round((double)(10f * scaleFactor.Height));
    }

    private int GetButtonSpacing()
    {
        return 1;
    }

    private int GetBottomMargin()
    {
        return (int)Math.Round((double)(5f * scaleFactor.Height));
    }

    private int GetContentTop()
    {
        return (int)Math.Round((double)(GetTitleBarHeight() - 3f));
    }

    private int GetMessageTop()
    {
        return GetContentTop() + titleSize.Height / 2;
    }

    private int GetTitleBarHeight()
    {
        return (int)Math.Round((double)(25f * scaleFactor.Height));
    }

    private SizeF GetScaleFactor()
    {
        SizeF currentAutoScaleDimensions = CurrentAutoScaleDimensions;
        return new SizeF(currentAutoScaleDimensions.Width / 96f, CurrentAutoScaleDimensions.Height / 96f);
    }

    private void RefreshMaximumWindowSize(Size screenSize)
    {
        // The panel is limited to 97% of the width and 90% of the height, e.g. 233 x 288 on a 240
        // x 320 area.
        maximumWindowSize.Width = (int)Math.Round((double)(screenSize.Width * 0.97f), 0);
        maximumWindowSize.Height = (int)Math.Round((double)(screenSize.Height * 0.9f), 0);
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        // Only a real size change drops both buffers and rebuilds the layout. Moving without
        // resizing keeps the capture.
        if (lastSize != base.Size)
        {
            DisposeBuffers(Buffers.Background | Buffers.Foreground);
            CalculateTitleSize();
            CalculateButtonsRectangles();
            lastSize = base.Size;
        }
    }

    [DllImport("PNGNative.dll", SetLastError = true)]
    private static extern int DrawPNG(IntPtr input, IntPtr hdc, int x, int y);

    private Bitmap backgroundImage;

    private bool isDisposing;

    private ResourceManager manager;

    internal Stream imageStream;

    internal byte[] imageBytes;

    internal Assembly resourceAssembly;

    internal Bitmap designerBitmap;

    internal ImageWrapper pngImage;

    private Size imageSize;

    private Theme theme;

    private bool autoSize;

    private int timeout;

    private Timer timer;

    private int timeoutCounter;

    private SizeF scaleFactor;

    private int result;

    private Size titleSize;

    private int messageY;

    private Color buttonTextColor;

    private Font buttonFont;

    private RectangleF[] buttonRectangles;

    private ThemeColors themeColors;

    private string titleText;

    private string[] buttonLabels;

    private int buttonSelected;

    private byte backgroundOpacity;

    private float cornerRadius;

    private float borderWidth;

    private StringAlignment titleAlignment;

    private StringAlignment textAlignment;

    private Font titleFont;

    private Color titleColor;

    private float lineHeight;

    private string[] linesForResize;

    private Bitmap bufferSmooth;

    private Bitmap bufferOpaque;

    private Size lastSize;

    private InkPainter painter;

    private Form parentWindow;

    private bool isErasing;

    private Graphics _graph;

    private EventHandler chosenHandler;

    private Keys keyDown;

    private Size maximumWindowSize = default(Size);

    internal string resourceName = string.Empty;

    internal string imageFileName = string.Empty;

    internal string iconFileName = string.Empty;

    private string lastImageFileName = string.Empty;

    private Size lastImageSize = new Size(0, 0);

    private string messageText = StringResources2.ResolveString(-1873027115);

    private Size parentWindow_LastSize = default(Size);

    private bool isFirstCalculation = true;

    private string executableFolder = string.Empty;
}
