/*
 * Keeps a running mean by adding each value to a decimal total and counting it. The Average
 * property divides the total by the count on each read. Byte, ushort, float and double values are
 * converted to decimal on the way in, and the average can be read back in those types.
 */
using System;
using System.Linq;

namespace Galrora.LfsSetupMerge
{
	public class AverageValue
	{
		private int _count;
		private decimal _total;

		public decimal Average
		{
			get
			{
				if (_count == 0)
				{
					return 0;
				}
				else
				{
					// Uses decimal division, so a total of 7 over 2 values gives 3.5, and
					// AverageAsByte then rounds that to 4 through Convert.ToByte.
					return _total / _count;
				}
			}
		}

		public byte AverageAsByte
		{
			get
			{
				return System.Convert.ToByte(this.Average);
			}
		}

		public ushort AverageAsUshort
		{
			get
			{
				return System.Convert.ToUInt16(this.Average);
			}
		}

		public float AverageAsFloat
		{
			get
			{
				return System.Convert.ToSingle(this.Average);
			}
		}

		public double AverageAsDouble
		{
			get
			{
				return System.Convert.ToDouble(this.Average);
			}
		}

		public void AddValue(decimal value)
		{
			this._count++;
			this._total = this._total + value;
		}

		public void AddValue(double value)
		{
			this.AddValue(System.Convert.ToDecimal(value));
		}

		public void AddValue(float value)
		{
			this.AddValue(System.Convert.ToDecimal(value));
		}

		public void AddValue(byte value)
		{
			this.AddValue(System.Convert.ToDecimal(value));
		}

		public void AddValue(ushort value)
		{
			this.AddValue(System.Convert.ToDecimal(value));
		}
	}
}
