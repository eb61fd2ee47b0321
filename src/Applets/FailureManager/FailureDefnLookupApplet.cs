using Welririx.Search;
using Welririx.Core;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// The Search Applet class.
	/// </summary>
	public class FailureDefnLookupApplet : SearchApplet
	{
		/// <summary>
        /// Init Search Methods
        /// </summary>
		/// <returns></returns>
        public override Result InitView()
		{
			// The lookup control path is built from this applet's PagePath, so both must stay
			// together.
			return base.InitView(true, this.PagePath + "/LookupFailureDefn.ascx");
		}
	}
}
