/*
 * Declares a class holding an empty static method that takes string arguments.
 */
using IDComponent;

namespace BrimeRel
{
    class Program
    {
        private static void Main1(string[] args)
        {
        }
    }
}
