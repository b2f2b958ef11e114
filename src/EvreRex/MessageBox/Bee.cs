namespace EvreRex.MessageBox {
    /// <summary>
    /// Specifies the buttons shown on a MessageBox.
    /// </summary>
    public enum MessageBoxButtons {
        /// <summary>
        /// The MessageBox does not return anything.
        /// </summary>
        Dismiss,
        /// <summary>
        /// The MessageBox will return OK.
        /// </summary>
        OK,
        /// <summary>
        /// The MessageBox will return OK or Cancel.
        /// </summary>
        OKCancel,
        /// <summary>
        /// The MessageBox will return Yes or No.
        /// </summary>
        YesNo,
        /// <summary>
        /// The MessageBox will return Abort, Retry, or Ignore.
        /// </summary>
        AbortRetryIgnore,
        /// <summary>
        /// The MessageBox will return Yes, No or Cancel.
        /// </summary>
        YesNoCancel,
        /// <summary>
        /// The MessageBox will return Retry or Cancel.
        /// </summary>
        RetryCancel,
    }

    /// <summary>
    /// Specifies the available themes.
    /// </summary>
    public enum Theme {
        /// <summary>
        /// Default theme.
        /// </summary>
        _Default,
        /// <summary>
        /// Theme values follow declaration order, starting with _Default at zero.
        /// </summary>
        Gray,
        LightBlue,
        DarkRed,
        /// <summary>
        /// Last entry. Inserting a theme before it shifts its numeric value and that of any stored
        /// setting.
        /// </summary>
        _Custom,
    }
}
