namespace PriroNia
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            SetStartFlags(args);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new PriroNiaMain());
        }

        /// <summary>
        /// The start flags, each one word with "/" or "-" before it, case ignored: silent, scheduled
        /// (a scheduled task), auto, force (force the inventory), test (test mode), control (show the
        /// control-manager window). Other words are ignored.
        /// </summary>
        public static void SetStartFlags(string[] args)
        {
            foreach (string arg in args)
            {
                switch (arg.TrimStart('/', '-').ToLowerInvariant())
                {
                    case "silent": Globals.flagSilent = true; break;
                    case "scheduled": Globals.flagScheduledTask = true; break;
                    case "auto": Globals.flagAuto = true; break;
                    case "force": Globals.forceInventory = true; break;
                    case "test": Globals.testMode = true; break;
                    case "control": Globals.showControlManagerApp = true; break;
                }
            }
        }
    }
}
