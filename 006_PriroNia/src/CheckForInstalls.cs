namespace PriroNia
{
    /// <summary>The form keeps one instance (CheckForInstallsClass); no member of it is called yet.</summary>
    public class CheckForInstalls
    {
    }
}
