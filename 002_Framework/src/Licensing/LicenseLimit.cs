/*
 * Two license limit kinds: by declaration order, Trial_Days is 0 and Runtime_Minutes is 1.
 */
namespace Licensing
{
    internal enum LicenseLimit
    {
        Trial_Days,
        Runtime_Minutes,
    }
}
