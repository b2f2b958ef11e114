namespace EvreRex.TransparentControls
{
    public partial class TForm
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "TForm";
            this.ResumeLayout(false);
        }
    }
}
