// Stand-in for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): values that convert
// to and from their plain types and do arithmetic. Nothing is encrypted here.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        [UnityEngine.SerializeField] int hiddenValue;

        ObscuredInt(int value) { hiddenValue = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.hiddenValue; }
        public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt((int)(v.hiddenValue + 1)); }
        public static ObscuredInt operator --(ObscuredInt v) { return new ObscuredInt((int)(v.hiddenValue - 1)); }
        public static ObscuredInt operator +(ObscuredInt a, ObscuredInt b) { return new ObscuredInt(a.hiddenValue + b.hiddenValue); }
        public static ObscuredInt operator -(ObscuredInt a, ObscuredInt b) { return new ObscuredInt(a.hiddenValue - b.hiddenValue); }
        public static ObscuredInt operator *(ObscuredInt a, ObscuredInt b) { return new ObscuredInt(a.hiddenValue * b.hiddenValue); }
        public static ObscuredInt operator /(ObscuredInt a, ObscuredInt b) { return new ObscuredInt(a.hiddenValue / b.hiddenValue); }

        public override string ToString() { return hiddenValue.ToString(); }
        public string ToString(string format) { return hiddenValue.ToString(format); }
    }

    [Serializable]
    public struct ObscuredLong
    {
        [UnityEngine.SerializeField] long hiddenValue;

        ObscuredLong(long value) { hiddenValue = value; }

        public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
        public static implicit operator long(ObscuredLong value) { return value.hiddenValue; }
        public static ObscuredLong operator ++(ObscuredLong v) { return new ObscuredLong((long)(v.hiddenValue + 1)); }
        public static ObscuredLong operator --(ObscuredLong v) { return new ObscuredLong((long)(v.hiddenValue - 1)); }
        public static ObscuredLong operator +(ObscuredLong a, ObscuredLong b) { return new ObscuredLong(a.hiddenValue + b.hiddenValue); }
        public static ObscuredLong operator -(ObscuredLong a, ObscuredLong b) { return new ObscuredLong(a.hiddenValue - b.hiddenValue); }
        public static ObscuredLong operator *(ObscuredLong a, ObscuredLong b) { return new ObscuredLong(a.hiddenValue * b.hiddenValue); }
        public static ObscuredLong operator /(ObscuredLong a, ObscuredLong b) { return new ObscuredLong(a.hiddenValue / b.hiddenValue); }

        public override string ToString() { return hiddenValue.ToString(); }
        public string ToString(string format) { return hiddenValue.ToString(format); }
    }

    [Serializable]
    public struct ObscuredFloat
    {
        [UnityEngine.SerializeField] float hiddenValue;

        ObscuredFloat(float value) { hiddenValue = value; }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.hiddenValue; }
        public static ObscuredFloat operator ++(ObscuredFloat v) { return new ObscuredFloat((float)(v.hiddenValue + 1)); }
        public static ObscuredFloat operator --(ObscuredFloat v) { return new ObscuredFloat((float)(v.hiddenValue - 1)); }
        public static ObscuredFloat operator +(ObscuredFloat a, ObscuredFloat b) { return new ObscuredFloat(a.hiddenValue + b.hiddenValue); }
        public static ObscuredFloat operator -(ObscuredFloat a, ObscuredFloat b) { return new ObscuredFloat(a.hiddenValue - b.hiddenValue); }
        public static ObscuredFloat operator *(ObscuredFloat a, ObscuredFloat b) { return new ObscuredFloat(a.hiddenValue * b.hiddenValue); }
        public static ObscuredFloat operator /(ObscuredFloat a, ObscuredFloat b) { return new ObscuredFloat(a.hiddenValue / b.hiddenValue); }

        public override string ToString() { return hiddenValue.ToString(); }
        public string ToString(string format) { return hiddenValue.ToString(format); }
    }

    [Serializable]
    public struct ObscuredBool
    {
        [UnityEngine.SerializeField] bool hiddenValue;

        ObscuredBool(bool value) { hiddenValue = value; }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.hiddenValue; }

        public override string ToString() { return hiddenValue.ToString(); }
    }
}
