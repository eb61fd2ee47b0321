// Stand-in for the Welririx framework: the context of an applet's views.
namespace Welririx.UI
{
    using System.Collections;

    /// <summary>
    /// The applet instance, the control that started the current action and the user's session.
    /// </summary>
    public class ViewContext
    {
        public ViewContext(string instanceId, Hashtable session)
        {
            this.InstanceId = instanceId;
            this.Session = session;
        }

        public string InstanceId { get; }

        public string SourceID { get; set; }

        public Hashtable Session { get; }
    }
}
