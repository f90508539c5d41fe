/*
 * A RichTextBox whose native window is created with extended style bit 0x20 OR-ed onto the base
 * creation parameters.
 */
namespace SOLBEREX
{
    public class RTextBox:System.Windows.Forms.RichTextBox
    {
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x00000020;
                return cp;
            }
        }
    }
}
