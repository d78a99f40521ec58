/*
 * Carries an exception and a message as event data; both are set at construction and are read-only
 * afterwards.
 */
using System;

namespace Garverio.Core.Errors
{
    public class LogErrorEventArgs : EventArgs
    {
        private Exception error;
        private String message;

        public LogErrorEventArgs(Exception ex, String msg)
        {
            error = ex;
            message = msg;
        }

        public LogErrorEventArgs(String msg)
        {
            // Wraps the text in a new Exception, so Error is never null when this constructor is
            // used.
            error = new Exception(msg);
            message = msg;
        }

        public Exception Error { get { return error; } }
        public String Message { get { return message; } }

    }
}
