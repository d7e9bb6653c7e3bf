/*
 * Describes the date-unit property to the host as a fixed drop-down of seven name/value pairs,
 * with in-place editing turned off. The static selects table is the single list that validation
 * (IsValidValue), display (ToString) and selection index lookup all use, so a unit missing from it
 * is treated as invalid everywhere.
 */
using EPControl;
using System;
using System.Windows.Forms;
namespace EPdate
{
	public class PropDateTypeDesc: clsPropertyDesc, ICloneable
	{
		private static stPropertySelection[] selects;
		/// <summary>
		/// stPropertySelection is a value type, so array elements can be filled field by field
		/// without being constructed first.
		/// </summary>
		static PropDateTypeDesc()
		{
			selects = new stPropertySelection[7];
			selects[0].sName = "Year";
			selects[0].Value = enumDateType.Year;
			selects[1].sName = "Month";
			selects[1].Value = enumDateType.Month;
			selects[2].sName = "Day";
			selects[2].Value = enumDateType.Day;
			selects[3].sName = "Hour";
			selects[3].Value = enumDateType.Hour;
			selects[4].sName = "Minute";
			selects[4].Value = enumDateType.Minute;
			selects[5].sName = "Second";
			selects[5].Value = enumDateType.Second;
			selects[6].sName = "Milliseconds";
			selects[6].Value = enumDateType.Milliseconds;
		}
		/// <summary>
		/// Returns the display name of a matching unit, "" for an enum value that is not in the
		/// table, and the exception message when v cannot be cast.
		/// </summary>
		public static string ToString(object v)
		{
			string sRt = "";
			try
			{
				enumDateType type = (enumDateType)v;
				for(int i = 0; i < selects.Length; i++)
				{
					if(type == (enumDateType)selects[i].Value)
					{
						sRt = selects[i].sName;
						break;
					}
				}
			}
			catch(Exception ex)
			{
				sRt = ex.Message;
			}

			return sRt;
		}
		#region ICloneable members
		object ICloneable.Clone()
		{
			return this.Clone2();
		}
		#endregion
		/// <summary>
		/// Supplies a PropDateType as this descriptor's value object, so values set through it pass
		/// the same validity check.
		/// </summary>
		protected override void clsInit()
		{
			objProperty = new PropDateType();
		}


		public PropDateTypeDesc()
		{
		}
		public PropDateTypeDesc(int idx, bool common, object sample)
			: base(idx, common, sample)
		{
		}
		/// <summary>
		/// Null, non-integer boxes and out-of-range numbers all give false; a failed cast is caught
		/// rather than thrown.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if(x == null)
				return false;
			bool bRt = false;
			try
			{
				enumDateType type = (enumDateType)x;
				for(int i = 0; i < selects.Length; i++)
				{
					if((enumDateType)selects[i].Value == type)
					{
						bRt = true;
						break;
					}
				}
			}
			catch{}
			return bRt;
		}
		/// <summary>
		/// Gives the position of the current value in the selection list, or -1 when it matches no
		/// entry.
		/// </summary>
		public override int SelectIndex()
		{
			enumDateType type = (enumDateType)(int)objProperty.getValue();
			for(int i = 0; i < selects.Length; i++)
			{
				if((enumDateType)selects[i].Value == type)
				{
					return i;
				}
			}
			return -1;

		}

		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override string ToDispString()
		{
			return ToString(objProperty.getCoreValue());
		}
	}
}
