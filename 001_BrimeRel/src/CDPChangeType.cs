/*
 * Change kinds for CDP; Unknown is the default value 0.
 */
namespace BrimeRel
{
    public enum CDPChangeType
    {
        Unknown,
        Added,
        Removed,
        Modified,
        OldName,
        NewName
    };
}
