// Stand-in for AutoCAD's DwgFiler (not the real product): values are read back in the order they
// were written.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract partial class DwgFiler
    {
        private readonly Queue<object> values = new Queue<object>();
        public void WriteBoolean(bool value) { values.Enqueue(value); }
        public bool ReadBoolean() { return (bool)values.Dequeue(); }
        public void WriteDouble(double value) { values.Enqueue(value); }
        public double ReadDouble() { return (double)values.Dequeue(); }
        public void WriteInt32(int value) { values.Enqueue(value); }
        public int ReadInt32() { return (int)values.Dequeue(); }
    }
}
