// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredInt, ObscuredDouble
// and ObscuredFloat hold their plain value, unencoded, and behave exactly as int, double and float
// through implicit conversions both ways. A save written with LitJson's JsonMapper holds ObscuredInt
// and ObscuredDouble (the saved kinds) as their plain values, and reads them back.
using System;
using LitJson;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt
	{
		private int value;

		static ObscuredInt()
		{
			JsonMapper.RegisterExporter<ObscuredInt>((v, writer) => writer.Write(v.value));
		}

		private ObscuredInt(int value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.value; }
		public static ObscuredInt operator ++(ObscuredInt a) { return new ObscuredInt(a.value + 1); }

		public override bool Equals(object obj) { return obj is ObscuredInt o && value.Equals(o.value); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format) { return value.ToString(format); }
	}

	[Serializable]
	public struct ObscuredDouble
	{
		private double value;

		static ObscuredDouble()
		{
			JsonMapper.RegisterExporter<ObscuredDouble>((v, writer) => writer.Write(v.value));
			// LitJson reads a whole number written without a decimal point as an int.
			JsonMapper.RegisterImporter<int, ObscuredDouble>(v => new ObscuredDouble(v));
			JsonMapper.RegisterImporter<long, ObscuredDouble>(v => new ObscuredDouble(v));
		}

		private ObscuredDouble(double value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredDouble(double value) { return new ObscuredDouble(value); }
		public static implicit operator double(ObscuredDouble value) { return value.value; }

		public override bool Equals(object obj) { return obj is ObscuredDouble o && value.Equals(o.value); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format) { return value.ToString(format); }
	}

	[Serializable]
	public struct ObscuredFloat
	{
		private float value;

		private ObscuredFloat(float value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.value; }

		public override bool Equals(object obj) { return obj is ObscuredFloat o && value.Equals(o.value); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}
}
