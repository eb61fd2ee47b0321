// Stand-in for the Welririx framework: the error that the host raises for a missing view, applet or method.
namespace Welririx.Utility.Exceptions
{
    using System;

    public class WelririxException : Exception
    {
        public WelririxException(string message) : base(message)
        {
        }
    }
}
