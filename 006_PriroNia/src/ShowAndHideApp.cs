namespace PriroNia
{
    /// <summary>Hides the main window to the tray (the notify icon brings it back).</summary>
    public static class ShowAndHideApp
    {
        public static void App2Hide(Form form)
        {
            Globals.AppIsMinimized = true;
            if (form.IsHandleCreated)
            {
                // Hiding inside Load is undone by the Show that raised it: hide once that is done.
                form.BeginInvoke(new Action(form.Hide));
            }
        }
    }
}
