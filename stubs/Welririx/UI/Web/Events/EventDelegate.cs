// Stand-in for the Welririx framework: the delegate that a popup calls when it closes.
namespace Welririx.UI.Web.Events
{
    using Welririx.Core;

    public delegate Result EventDelegate(params object[] parameters);
}
