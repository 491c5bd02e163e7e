/*
 * Carries one text message along with an event.
 */
using System;

namespace MegaPart
{
    public class MyEventArgs : EventArgs
    {
        public string Message { get; set; }

        public MyEventArgs(string text)
        {
            Message = text;
        }
    }
}
