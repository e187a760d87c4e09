/*
 * Holds string settings sent by the server and offers typed lookups; the static ME is the instance
 * in use. SkullRemoteProps installs a fallback that holds only LevelMultiplier "25", and
 * Command.Execute swaps in a received reply.
 */
using System;
using System.Collections.Generic;
using AMF;

namespace com.zalrotor.domain.domain.props
{
    public class  RemoteProps : ReplyDto
    {
        public static RemoteProps ME;
        private Dictionary<string, string> props;

        public static void SkullRemoteProps()
        {
            ME = new RemoteProps() { props = new Dictionary<string, string>() { { "LevelMultiplier", "25" } } };
        }

        public override string ToString()
        {
            return "RemoteProps[" + props?.Count + "]";
        }

        public string asString( string prop)
        {
            return props[prop];
        }

        /// <summary>
        /// A missing key throws KeyNotFoundException. After SkullRemoteProps,
        /// asInt("LevelMultiplier") returns 25, and a value that is not an integer throws
        /// FormatException.
        /// </summary>
        public int asInt(string prop)
        {
            return Int32.Parse(props[prop]);
        }

        public float asFloat(string prop)
        {
            return float.Parse(props[prop]);
        }

        public override void ReadExternal(IDataInput input)
        {
            props = input.ReadDictionary<string, string>();
        }

        public class Command : RemoteCommand
        {
            public void Execute(Dto dto)
            {
                // A Dto of any other type makes ME null.
                ME = dto as RemoteProps;
            }
        }
    }
}
