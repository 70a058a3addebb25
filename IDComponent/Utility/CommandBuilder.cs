using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace IDComponent.Utility
{
    /// <summary>
    /// Builds the backup engine's command line from the run's parameters: one argument a field
    /// that is set, --name=value, with the field's name and its value (booleans as 1 or 0), quoted
    /// by the Windows rules.
    /// </summary>
    public class CommandBuilder
    {
        private GlobalType.StructParams parameters;

        public CommandBuilder(GlobalType.StructParams parameters)
        {
            this.parameters = parameters;
        }

        public override string ToString()
        {
            StringBuilder line = new StringBuilder();
            foreach (FieldInfo field in typeof(GlobalType.StructParams).GetFields())
            {
                object value = field.GetValue(parameters);
                string text = value is bool ? ((bool)value ? "1" : "0") : Convert.ToString(value, CultureInfo.InvariantCulture);
                if (string.IsNullOrEmpty(text))
                    continue;
                // Backslashes before a quote, or before the closing one, are doubled; a quote is escaped.
                string argument = Regex.Replace("--" + field.Name + "=" + text, "(\\\\*)(\"|$)", match =>
                    match.Groups[1].Value + match.Groups[1].Value + (match.Groups[2].Value.Length > 0 ? "\\\"" : string.Empty));
                line.Append(line.Length > 0 ? " \"" : "\"").Append(argument).Append('"');
            }
            return line.ToString();
        }
    }
}
