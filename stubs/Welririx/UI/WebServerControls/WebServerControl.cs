// Stand-in for the Welririx framework: the base of the web controls that views declare.
namespace Welririx.UI.WebServerControls
{
    /// <summary>
    /// A control of a view: its ID, its binding, visibility, value and validation message.
    /// </summary>
    public abstract class WebServerControl
    {
        public string ID { get; set; }

        /// <summary>
        /// "ComponentID.PropertyPath" of the value that the control shows.
        /// </summary>
        public string Bind { get; set; }

        public bool Visible { get; set; } = true;

        public string ValidationMessage { get; set; }

        /// <summary>
        /// The value that the user sees and enters; null for controls without one.
        /// </summary>
        public virtual object Value
        {
            get { return null; }
            set { }
        }
    }
}
