using System;
using UnityEngine;

namespace com.zalrotor.domain.platforms
{
    /// <summary>
    /// Message event arguments containing code and answer
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class MessageEventArgs : EventArgs
    {
        public int code;
        public string answer;
    }
}
