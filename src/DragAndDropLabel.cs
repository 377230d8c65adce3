/*
 * Wraps a centered `Label` that fills a `UserControl`, so the whole control surface can act as a
 * drag source and drop target. The label covers the control and receives mouse and drag input
 * first. Its handlers re-raise that input through the control's own `On…` methods, so subscribers
 * to the control's events see it. The `Text` and `ForeColor` setters write to both the label and
 * the base control, and their getters read the base value.
 */
namespace RaltaLia.GarmeTec.BrimeVex
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class DragAndDropLabel : UserControl
    {
        private IContainer components;
        private Label textLabel;

        public DragAndDropLabel()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textLabel = new Label();
            base.SuspendLayout();
            this.textLabel.AllowDrop = true;
            this.textLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textLabel.Location = new Point(0, 0);
            this.textLabel.Name = "textLabel";
            this.textLabel.Size = new Size(0x24, 0x24);
            this.textLabel.TabIndex = 0;
            this.textLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.textLabel.DragOver += new DragEventHandler(this.OnLabelDragOver);
            this.textLabel.DragDrop += new DragEventHandler(this.OnLabelDragAndDrop);
            this.textLabel.MouseDown += new MouseEventHandler(this.OnLabelMouseDown);
            this.textLabel.DragLeave += new EventHandler(this.OnLabelDragLeave);
            this.AllowDrop = true;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.textLabel);
            base.Name = "DragAndDropLabel";
            base.Size = new Size(0x24, 0x24);
            base.ResumeLayout(false);
        }

        private void OnLabelDragAndDrop(object sender, DragEventArgs e)
        {
            // Re-raises the drop as the control's own `DragDrop` event, with the same event args,
            // so the handler's result is seen by the drag source.
            this.OnDragDrop(e);
        }

        private void OnLabelDragLeave(object sender, EventArgs e)
        {
            this.OnDragLeave(e);
        }

        private void OnLabelDragOver(object sender, DragEventArgs e)
        {
            // Forwarding `DragOver` lets the control's subscribers set the allowed effect while
            // the pointer is over the label.
            this.OnDragOver(e);
        }

        private void OnLabelMouseDown(object sender, MouseEventArgs e)
        {
            // Forwarding `MouseDown` lets the control's subscribers start a drag when the user
            // presses on the label.
            this.OnMouseDown(e);
        }

        public override System.Drawing.Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            // The label's color is set as well, because otherwise the label would not follow a
            // color change on the control.
            set
            {
                this.textLabel.ForeColor = value;
                base.ForeColor = value;
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            // The value is written to the label, which displays it, and to the base control, so
            // the getter returns the same text.
            set
            {
                this.textLabel.Text = value;
                base.Text = value;
            }
        }
    }
}
