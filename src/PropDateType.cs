/*
 * Holds a date unit as a property value and accepts only members listed in PropDateTypeDesc's
 * selection table. Invalid input becomes Day when constructing or deserializing, but is rejected
 * by setProperty. The value is serialized as an int under the key "d" and turned back into the
 * enum on load.
 */
using EPControl;
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
namespace EPdate
{
	public enum enumDateType
	{
		Year = 0,
		Month,
		Day,
		Hour,
		Minute,
		Second,
		Milliseconds	
	}

	[Serializable()]
	public class PropDateType: clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Input that is not a boxed int or enumDateType fails the validity check and becomes Day;
		/// for example, 2 becomes Day and 99 also becomes Day.
		/// </summary>
		public static enumDateType ToDateType(object p)
		{
			if(PropDateTypeDesc.IsValidValue(p))
			{
				return (enumDateType)p;
			}
			return enumDateType.Day;
		}
		public PropDateType()
		{
			oValue = enumDateType.Day;
		}
		public PropDateType(object p)
		{
			oValue = PropDateType.ToDateType(p);
		}
		#region ICloneable members
		object ICloneable.Clone()
		{
			return this.Clone2();
		}
		#endregion
		#region ISerializable members
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			int n = (int)PropDateType.ToDateType(oValue);
			info.AddValue("d", n);
		}
		protected PropDateType( SerializationInfo info, StreamingContext context )
		{
			int n = info.GetInt32("d");
			oValue = PropDateType.ToDateType(n);
		}
		#endregion
		/// <summary>
		/// Returns false and keeps the old value for invalid input, so callers such as
		/// DateMath.setProperty skip their change handling.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if(PropDateTypeDesc.IsValidValue(oVal))
			{
				oValue = PropDateType.ToDateType(oVal);
				return true;
			}
			return false;
		}

		public override object getCoreValue()
		{
			return oValue;
		}

		public override string ToString()
		{
			return ToDispString();
		}
		public override string ToDispString()
		{
			return PropDateTypeDesc.ToString(oValue);
		}
	}
}
