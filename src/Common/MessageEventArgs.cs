/*
 * Event data carrying one read-only message string, set through the constructor and defaulting to
 * empty.
 */
using System;

namespace Core.Common
{
    public class MessageEventArgs : System.EventArgs
    {
        private string message = "";

        public MessageEventArgs( string Message )
        {
            message = Message;
        }

		public string Message
        {
            get { return message; }
        }
    }
}
