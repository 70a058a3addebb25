using System;

namespace IDComponent.Utility
{
    /// <summary>Builds the backup engine's command line from the run's parameters.</summary>
    public class CommandBuilder
    {
        private GlobalType.StructParams parameters;
        public CommandBuilder(GlobalType.StructParams parameters) { this.parameters = parameters; }
        public override string ToString() { throw new NotImplementedException(); }
    }
}
