/*
 * Re-exports the plugin's developer prefix as a compile-time constant.
 */
namespace HouseMod.Modules
{
    internal static class Main
    {
        public const string DEVELOPER_PREFIX = HousePlugin.developerPrefix;
    }
}
