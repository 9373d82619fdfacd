/*
 * Envelope carried over the pipe: a JSON payload plus the full type name that picks the type to
 * deserialize into.
 */
using System;

namespace QuaveRex.Utils.Windows.IPC
{
    [Serializable]
    public class NamedPipeIpcMessageWrapper
    {
        public string SerializedMessage { get; set; }
        public string TargetTypeName { get; set; }
    }
}
