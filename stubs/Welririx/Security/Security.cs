// Stand-in for the Welririx framework: the signed-in user and the licence. The licence stand-in refuses every module.
namespace Welririx.Security
{
    /// <summary>
    /// The user that the host runs the applets for.
    /// </summary>
    public sealed class User
    {
    }

    /// <summary>
    /// The product licence. This stand-in has no licence server behind it: no module is purchased.
    /// </summary>
    public static class Licence
    {
        public static bool IsModulePurchased(string module)
        {
            return false;
        }
    }
}
