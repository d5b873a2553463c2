// Stand-in for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): values that convert
// to and from their plain types and do arithmetic. Nothing is encrypted here.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        /// <summary>
        /// The value is kept as it is given. The real struct keeps it encrypted with a key and can
        /// report tampering to its cheat detector, which this stub lacks.
        /// </summary>
        [UnityEngine.SerializeField] int hiddenValue;

        ObscuredInt(int value) { hiddenValue = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.hiddenValue; }
        public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt(v.hiddenValue + 1); }
        public static ObscuredInt operator --(ObscuredInt v) { return new ObscuredInt(v.hiddenValue - 1); }
        public static ObscuredInt operator +(ObscuredInt a, ObscuredInt b) { return new ObscuredInt(a.hiddenValue + b.hiddenValue); }
        public static ObscuredInt operator -(ObscuredInt a, ObscuredInt b) { return new ObscuredInt(a.hiddenValue - b.hiddenValue); }

        public override string ToString() { return hiddenValue.ToString(); }
    }

    [Serializable]
    public struct ObscuredLong
    {
        [UnityEngine.SerializeField] long hiddenValue;

        ObscuredLong(long value) { hiddenValue = value; }

        public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
        public static implicit operator long(ObscuredLong value) { return value.hiddenValue; }
        public static ObscuredLong operator +(ObscuredLong a, ObscuredLong b) { return new ObscuredLong(a.hiddenValue + b.hiddenValue); }
        public static ObscuredLong operator -(ObscuredLong a, ObscuredLong b) { return new ObscuredLong(a.hiddenValue - b.hiddenValue); }

        public override string ToString() { return hiddenValue.ToString(); }
    }
}
