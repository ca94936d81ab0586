// Stand-in for the Unity engine: BitStream, what OnSerializeNetworkView reads or writes (no state crosses
// processes here, so the values only stay in the stream).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class BitStream
    {
        private bool writing;
        private Queue<object> values = new Queue<object>();

        internal BitStream(bool isWriting)
        {
            writing = isWriting;
        }

        public bool isWriting { get { return writing; } }
        public bool isReading { get { return !writing; } }

        public void Serialize(ref char value) { value = (char)Pass(value); }
        public void Serialize(ref bool value) { value = (bool)Pass(value); }
        public void Serialize(ref int value) { value = (int)Pass(value); }
        public void Serialize(ref float value) { value = (float)Pass(value); }
        public void Serialize(ref Vector3 value) { value = (Vector3)Pass(value); }
        public void Serialize(ref Quaternion value) { value = (Quaternion)Pass(value); }

        private object Pass(object value)
        {
            if (writing)
            {
                values.Enqueue(value);
                return value;
            }
            return values.Count > 0 ? values.Dequeue() : value;
        }
    }
}
