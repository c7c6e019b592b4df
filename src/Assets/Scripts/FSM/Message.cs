using System;

namespace Assets.Scripts.FSM
{
    /// <summary>
    ///     Struct which contains MessageType of message and optional data
    /// </summary>
    public struct Message
    {
        /// Type of message
        public readonly MessageType Type;

        /// Optional data
        public readonly Object Data;

        /// <summary>
        ///     Constructor<br />
        ///     Optional field data can be omitted
        /// </summary>
        /// <param name="type">Type of message</param>
        /// <param name="data">Data</param>
        public Message(MessageType type, Object data = null)
        {
            // Data is optional and may be null. Handlers must check Type before casting it.
            Type = type;
            Data = data;
        }
    }
}
