using IDComponent.Localization;

namespace IDComponent.AppResource
{
    /// <summary>The tooltip texts: the [ToolTips] section of the localized message file.</summary>
    public static class ToolTips
    {
        public static string GetLocalizationString(string key)
        {
            return LocalizationResourceManager.Instance.GetText(LocalizationResourceManager.ToolTipSection, key) ?? string.Empty;
        }
    }
}
