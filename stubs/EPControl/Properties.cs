// Stand-in for the host program's EPControl library (not in this repository): the property
// values and descriptors that performers hold.
using System;
using System.Data;
using System.Globalization;
using System.Runtime.Serialization;

namespace EPControl
{
	public static class TypeAttributes
	{
		public const int ReadOnly = 1;
		public const int ReadWrite = 2;
	}

	public struct stPropertySelection
	{
		public string sName;
		public object Value;
	}

	[Serializable]
	public class clsProperty : ISerializable
	{
		protected object oValue;

		public clsProperty()
		{
		}
		protected clsProperty(SerializationInfo info, StreamingContext context)
		{
			oValue = info.GetValue("v", typeof(object));
		}
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("v", oValue);
		}
		/// <summary>
		/// Text is converted to the type of the value already held, and text that does not convert
		/// is rejected. Gives true only when the value changed.
		/// </summary>
		public virtual bool setProperty(object value)
		{
			if(value is string && oValue != null && !(oValue is string))
			{
				try
				{
					value = Convert.ChangeType(value, oValue.GetType(), CultureInfo.InvariantCulture);
				}
				catch
				{
					return false;
				}
			}
			if(Equals(oValue, value))
				return false;
			oValue = value;
			return true;
		}
		public bool setProperty(object key, object value)
		{
			return setProperty(value);
		}
		public bool IsMultipleValued()
		{
			return false;
		}
		public virtual object getCoreValue()
		{
			return oValue;
		}
		public object getCoreValue(object key)
		{
			return getCoreValue();
		}
		public object getValue()
		{
			return getCoreValue();
		}
		public virtual string ToDispString()
		{
			return oValue == null ? "" : oValue.ToString();
		}
		public object Clone2()
		{
			return MemberwiseClone();
		}
		public static DateTime ToDateTime(object v)
		{
			return Convert.ToDateTime(v, CultureInfo.InvariantCulture);
		}
		public static int ToInt(object v)
		{
			return Convert.ToInt32(v, CultureInfo.InvariantCulture);
		}
		public static bool ToBool(object v)
		{
			return Convert.ToBoolean(v, CultureInfo.InvariantCulture);
		}
		public static void AssignOwner(IProperties performer)
		{
			for(int i = 0; i < performer.Count; i++)
				performer.GetDescObject(i).SetOwner(performer);
		}
	}

	public class clsPropertyDesc
	{
		public clsProperty objProperty;
		public bool bReadOnly;
		public bool bRuntimeReadOnly;
		public int nAttributes = TypeAttributes.ReadWrite;
		protected object owner;

		public clsPropertyDesc()
		{
			clsInit();
		}
		public clsPropertyDesc(int index, bool common, object sample)
		{
			clsInit();
			objProperty.setProperty(sample);
		}
		protected virtual void clsInit()
		{
			objProperty = new clsProperty();
		}
		public virtual int SelectIndex()
		{
			return -1;
		}
		public virtual stPropertySelection[] GetSelectionList()
		{
			return null;
		}
		public virtual bool allowInPlaceEditing()
		{
			return true;
		}
		public virtual string ToDispString()
		{
			return objProperty.ToDispString();
		}
		public object Clone2()
		{
			clsPropertyDesc d = (clsPropertyDesc)MemberwiseClone();
			d.objProperty = (clsProperty)objProperty.Clone2();
			return d;
		}
		public void SetOwner(object performer)
		{
			owner = performer;
		}
	}

	public class clsPropRunData1Desc : clsPropertyDesc
	{
		public clsPropRunData1Desc(int index, bool common, object sample) : base(index, common, sample)
		{
		}
	}

	public class clsPropBoolDesc : clsPropertyDesc
	{
		public clsPropBoolDesc(int index, bool common, object sample) : base(index, common, sample)
		{
		}
	}

	public class PropDataBindDesc : clsPropertyDesc
	{
		public PropDataBindDesc(int index, bool common, object sample) : base(index, common, sample)
		{
		}
		protected override void clsInit()
		{
			objProperty = new PropDataBind();
		}
	}

	[Serializable]
	public class PropDataBind : clsProperty
	{
		public PropDataBind()
		{
		}
		protected PropDataBind(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		public override bool setProperty(object value)
		{
			return base.setProperty(ToDataBind(value));
		}
		public static DataBind ToDataBind(object value)
		{
			return value as DataBind;
		}
	}

	public delegate void fnOnRowIndexChange(object sender, DataRow row, BLOBRow blobRow);

	public class BLOBRow
	{
	}

	[Serializable]
	public class DataBind
	{
		/// <summary>
		/// The bound column; empty while none is chosen.
		/// </summary>
		public string BoundField = "";
		[NonSerialized]
		private fnOnRowIndexChange onRowChange;

		public void SetOnRowChange(fnOnRowIndexChange handler)
		{
			onRowChange = handler;
		}
		/// <summary>
		/// The host's data source calls this when it moves to a row.
		/// </summary>
		public void OnRowIndexChange(object sender, DataRow row, BLOBRow blobRow)
		{
			if(onRowChange != null)
				onRowChange(sender, row, blobRow);
		}
	}
}
