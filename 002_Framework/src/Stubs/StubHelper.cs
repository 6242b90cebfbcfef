/*
 * Holds a private static flag, false by default, and a Noop method that returns without doing
 * anything.
 */
namespace Stubs
{
    internal class StubHelper
    {
        private static bool flag;

        internal static void Noop()
        {
        }
    }
}
