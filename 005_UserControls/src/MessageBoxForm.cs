/*
 * Builds a fixed-size, centered dialog in its constructor: a message label sized to the wrapped
 * text, an optional link, then a row of buttons, with the height computed from these parts. The
 * static Show overloads all create the form, show it modally, dispose it and return the
 * DialogResult of the clicked button. MessageBoxWithLink supplies a link whose action starts a
 * process on the link's own text.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using IDComponent.AppResource;

namespace UserControls
{
    public enum MessageBoxFormButtons
    {
        OK,
        /// <summary>
        /// Ok has the same value as OK, so both names give the same dialog.
        /// </summary>
        Ok = OK,
        OKCancel,
        YesNo
    }

    /// <summary>
    /// The product's message box: a text, the buttons asked for and, where given, a link that
    /// runs an action. Show returns the DialogResult of the button clicked.
    /// </summary>
    public class MessageBoxForm : Form
    {
        private readonly Label lblMessage = new Label();
        private readonly LinkLabel lnkAction = new LinkLabel();
        private readonly FlowLayoutPanel pnlButtons = new FlowLayoutPanel();

        private MessageBoxForm(string text, string caption, MessageBoxFormButtons buttons, string linkText, Action onLink)
        {
            Name = "MessageBoxForm";
            // A null or empty caption falls back to the resource title.
            Text = string.IsNullOrEmpty(caption) ? ResourceDictionary.Resources.GetResource("MESSAGEBOX_DIALOG_TITLE") : caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            BackColor = Color.White;
            Font = new Font("Arial", 9F);
            ClientSize = new Size(400, 150);

            lblMessage.Name = "lblMessage";
            lblMessage.Text = text;
            lblMessage.Location = new Point(15, 15);
            // Wrapped at 370 pixels: Mono's Label does not wrap an AutoSize text at its MaximumSize.
            lblMessage.Size = TextRenderer.MeasureText(text, Font, new Size(370, 0), TextFormatFlags.WordBreak);
            Controls.Add(lblMessage);

            // For example, a label 40 pixels high puts the link at 65, the buttons at 90 and the
            // client height at 136. Without a link, the buttons sit at 65.
            int top = lblMessage.Height + 25;
            if (!string.IsNullOrEmpty(linkText))
            {
                lnkAction.Name = "lnkAction";
                lnkAction.Text = linkText;
                lnkAction.AutoSize = true;
                lnkAction.Location = new Point(15, top);
                // A link given with a null action does nothing when clicked, and the dialog stays
                // open.
                lnkAction.LinkClicked += (s, e) => { if (onLink != null) onLink(); };
                Controls.Add(lnkAction);
                top += 25;
            }

            // Right-to-left flow puts the first button added at the right edge. So No sits right
            // of Yes, and Cancel right of OK.
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Location = new Point(10, top);
            pnlButtons.Size = new Size(380, 36);
            Controls.Add(pnlButtons);
            if (buttons == MessageBoxFormButtons.YesNo)
            {
                AddButton("btnNo", "No", DialogResult.No);
                // Yes becomes the accept button, and YesNo sets no cancel button.
                AcceptButton = AddButton("btnYes", "Yes", DialogResult.Yes);
            }
            else
            {
                if (buttons == MessageBoxFormButtons.OKCancel)
                    CancelButton = AddButton("btnCancel", "Cancel", DialogResult.Cancel);
                AcceptButton = AddButton("btnOK", "OK", DialogResult.OK);
            }
            // Replaces the earlier 400x150 size: the 36-pixel button row plus 10 pixels below it.
            ClientSize = new Size(400, top + 46);
        }

        private CustomButton AddButton(string name, string text, DialogResult result)
        {
            CustomButton button = new CustomButton();
            button.Name = name;
            button.Text = text;
            // Clicking a button that has a DialogResult closes the modal form, and ShowDialog
            // returns that value.
            button.DialogResult = result;
            button.Size = new Size(80, 28);
            button.BackColor = Color.SteelBlue;
            button.CornerRadius.All = 4;
            pnlButtons.Controls.Add(button);
            return button;
        }

        public static DialogResult Show(string text)
        {
            // Every overload without a caption passes an empty one, so those dialogs show the
            // resource title.
            return Show(text, string.Empty, MessageBoxFormButtons.OK);
        }

        public static DialogResult Show(string text, MessageBoxFormButtons buttons)
        {
            return Show(text, string.Empty, buttons);
        }

        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxFormButtons.OK);
        }

        public static DialogResult Show(string text, string caption, MessageBoxFormButtons buttons)
        {
            // The using block disposes the form once ShowDialog returns.
            using (MessageBoxForm form = new MessageBoxForm(text, caption, buttons, null, null))
                return form.ShowDialog();
        }

        /// <summary>Shows the text with a link; clicking the link runs onLink.</summary>
        public static DialogResult Show(string text, string linkText, bool showLink, Action onLink)
        {
            // When showLink is false, no link text is passed, so no link is added and onLink is
            // never run.
            using (MessageBoxForm form = new MessageBoxForm(text, string.Empty, MessageBoxFormButtons.OK, showLink ? linkText : null, onLink))
                return form.ShowDialog();
        }
    }

    /// <summary>A message box whose link opens the address it shows.</summary>
    public static class MessageBoxWithLink
    {
        public static DialogResult Show(string message, string link)
        {
            // The link text serves as both the shown label and the argument passed to
            // Process.Start.
            return MessageBoxForm.Show(message, link, true, () => Process.Start(link));
        }
    }
}
