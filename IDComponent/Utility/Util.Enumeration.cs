using System;

namespace IDComponent.Utility
{
    public partial class Util
    {
        public void StartEnumerationForAllBkpSets() { throw new NotImplementedException(); }
    }
}
