/*
 * Provides a designer component that holds a start and an end date/time and exposes their
 * difference through read-only derived properties. Property values live in per-instance
 * descriptors indexed by the ID_ constants. Names, descriptions, the single set-property method
 * and the localized text tables are built once in the static constructor and shared by all
 * instances. Derived values (Result, TimeDiff and the Days to Milliseconds parts) are recalculated
 * only when read through the indexer, so getProperty returns fresh values while GetDescObject
 * returns whatever was last stored. Start and end can also be fed from data rows: setting a Bind
 * property attaches a row-change callback that copies the bound field into the matching date.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Runtime.Serialization;
using System.Resources;
using EPControl;

namespace EPdate
{
    /// <summary>
    /// Serialization goes through the ISerializable members below, which hand the whole state to
    /// the shared performer serializer in both directions.
    /// </summary>
    [Serializable()]
	public class DateDiff : EPControl.IPerformer,Iepid,IProperties, ISerializable,IUIResource
	{
		private const short VERSION = 2;
		#region Class constants
		private static string TYPENAME = "DateDifference";
		private static string sDesc = "Date/Time Difference";
		private static System.Drawing.Image DefImg = IconResource.FromFile("EPDate.DateDifference.ico",typeof(DateDiff));

		private const int IDM_SetProp = 0;
		private const int MethodCount = 1;

		/// <summary>
		/// These IDs index propDescs, PROPNames, PROPDescs and the property text tables. They must
		/// stay contiguous from 0 so that PropertyCount, the highest ID plus one, sizes every one
		/// of those arrays.
		/// </summary>
		private const short ID_Name = 0;
		private const short ID_DateStart = 1;
		private const short ID_DateEnd = 2;
		private const short ID_DiffType = 3;
		private const short ID_Result = 4;
		private const short ID_BindStart = 5;
		private const short ID_BindEnd = 6;
		private const short ID_TimeDiff = 7;
		private const short ID_ShowMilliseconds = 8;
		private const short ID_Days = 9;
		private const short ID_Hours = 10;
		private const short ID_Minutes = 11;
		private const short ID_Seconds = 12;
		private const short ID_Milliseconds = 13;

		/// <summary>
		/// Must equal the number of ID_ constants: OnDeserialize loops up to it, and the property
		/// text tables are created with this many entries.
		/// </summary>
		private const short PropertyCount = 14;
		private const ushort CatID = 74;
		#endregion

		#region Class variables
		private int nParentID = 0;
		private System.Drawing.Image instImg = null;
		private int nID = 0;
		/// <summary>
		/// Sized from eventCount, which is zero, so this array is empty and every event lookup by
		/// index returns null.
		/// </summary>
		private EPControl.IEvent[] EPevents = new EPControl.IEvent[eventCount];
		private EPControl.IEPUIDesigner grpOwner = null;
		private bool bDirty = false;

		private EPControl.clsPropertyDesc[] propDescs = new EPControl.clsPropertyDesc[PropertyCount];

		private static short eventCount = 0;
		private static string[] EventNames = {};
		private static string[] EventDescs = {};

		/// <summary>
		/// Shared by all instances; getMethod re-points the owner of the same object at whichever
		/// instance asked last.
		/// </summary>
		private static EPControl.clsMethod[] objMethods = new EPControl.clsMethod[MethodCount];

		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];

		private static EPControl.clsUIMessages objUIType = null;
		private static EPControl.clsUIMessages objUIProperty = null;
		private static EPControl.clsUIMessages objUIPropertyDesc = null;
		private static EPControl.clsUIMessages objUIEvent = null;
		private static EPControl.clsUIMessages objUIEventDesc = null;
		private static EPControl.clsUIMessages objUIMethod = null;
		private static EPControl.clsUIMessages objUIMethodDesc = null;

		#endregion

		//Method callbacks and event data callback functions ...
		private void onRowIndexChangeStartDate(object sender,System.Data.DataRow row,EPControl.BLOBRow blobRow)
		{
			// Copies the bound column of the new row into DateStart, converted with ToDateTime.
			// Nothing happens if there is no binding or no row, or if the bound field name is
			// empty.
			EPControl.DataBind db = PropDataBind.ToDataBind(propDescs[ID_BindStart].objProperty.getCoreValue());
			if( db != null && row != null && row.ItemArray != null)
			{
				string sField = db.BoundField;
				if( sField.Length > 0 )
				{
					propDescs[ID_DateStart].objProperty.setProperty(clsProperty.ToDateTime(row[sField]));
				}
			}
		}

		private void onRowIndexChangeEndDate(object sender,System.Data.DataRow row,EPControl.BLOBRow blobRow)
		{
			// Same as the start-date callback, but driven by BindEnd and writing DateEnd.
			EPControl.DataBind db = PropDataBind.ToDataBind(propDescs[ID_BindEnd].objProperty.getCoreValue());
			if( db != null && row != null && row.ItemArray != null)
			{
				string sField = db.BoundField;
				if( sField.Length > 0 )
				{
					propDescs[ID_DateEnd].objProperty.setProperty(clsProperty.ToDateTime(row[sField]));
				}
			}
		}
		#region Class constructors
		/// <summary>
		/// Order matters: InitUIRes reads PROPNames, PROPDescs and objMethods, so the names and the
		/// method object must be filled first.
		/// </summary>
		static DateDiff()
		{
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		public DateDiff()
		{
			Init();
		}

		/// <summary>
		/// Shared by the public and the deserializing constructors so that the descriptors exist
		/// before anything reads or loads them.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}
		private static void initMethodEventNames()
		{
			// Builds the only method. Parameter 0 picks one of this object's own read-write
			// properties and parameter 1 is the value; DO applies them through setProperty.
			objMethods[IDM_SetProp] = new EPControl.clsMethodSetProp("Set property","Change the property of this object",IDM_SetProp,2);
			objMethods[IDM_SetProp].setParamDesc(0,"Property","The property to change");
			EPControl.clsPropPerformerPropDesc pd = new EPControl.clsPropPerformerPropDesc();
			pd.bRestrictToOwner = true;
			pd.nAttributes = TypeAttributes.ReadWrite;
			pd.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0,pd);
			objMethods[IDM_SetProp].setParamDesc(1,"Value","The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1,new EPControl.clsPropertyDesc());		
		}
		#endregion

		#region event functions

		/// <summary>
		/// Always -1, so getEventByID returns null and the event name and description lookups
		/// return an empty string.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			return -1;
		}
		private void initEvents()
		{
		}

		public void SetEventObject(int index,EPControl.IEvent ev)
		{
		}
		#endregion
		#region IPerformer Members 
		public short Version
		{
			get
			{
				return VERSION;
			}
		}
		public int ParentID
		{
			get
			{
				return nParentID;
			}
			set
			{
				nParentID = value;
			}
		}
		public void OnLanguageChange()
		{
		}
		public void setDefault()
		{
			propDescs[ID_Name].objProperty.setProperty(this.InstanceName);
		}
		/// <summary>
		/// After loading, replays OnPropertyChange for every property except Name (index 0), which
		/// re-attaches the BindStart and BindEnd row callbacks. Any exception is swallowed so that
		/// a failing binding does not stop loading.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bReload = false;
				for( int i = ID_DateStart;i < PropertyCount;i++)
				{
					((IProperties)this).OnPropertyChange(i,null,ref bReload);
				}
			}
			catch
			{
			}
		}
		public void setRunData(string dataName,object data)
		{
		}
		public object getRunData(string dataName)
		{
			return null;
		}
		public void OnModeChange(bool bRun)
		{
		}
		public void OnClosing()
		{
		}
		/// <summary>
		/// Re-runs OnPropertyChange for the two Bind properties so that their row callbacks are
		/// attached to the current DataBind objects.
		/// </summary>
		public void OnRebindData()
		{
			bool bReload = false;
			((IProperties)this).OnPropertyChange(ID_BindStart,null,ref bReload);
			((IProperties)this).OnPropertyChange(ID_BindEnd,null,ref bReload);
		}
		public EPControl.IEPUIDesigner GroupOwner
		{
			set
			{
				grpOwner = value;
			}
			get
			{
				return grpOwner;
			}
		}
		public int getMethodCount()
		{
			return MethodCount;
		}
		public EPControl.clsMethod getMethod(int index)
		{
			// Out-of-range indexes return null. Because objMethods is static, the returned object
			// is shared by all instances. Its owner, the owner of each parameter type and its
			// localized name and description are overwritten on each call.
			if( index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for( int i = 0;i < objMethods[index].ParamCount;i++)
				{
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				objMethods[index].SetDescription(EPControl.clsAppGlobals.objUIText.GetText(objUIMethod,(ushort)index),EPControl.clsAppGlobals.objUIText.GetText(objUIMethodDesc,(ushort)index));
				return objMethods[index];
			}
			return null;
		}
		public System.Windows.Forms.DialogResult SetActionParameters(EPControl.clsMethod Method,EPControl.clsAction objAct)
		{
			return System.Windows.Forms.DialogResult.Retry;
		}
		public void OnSetMethodParameter(EPControl.clsMethod Method)
		{
		}
		public void DO(EPControl.clsAction objAction,object sender,EPControl.EPSTDEventArgs e)
		{
			try
			{
				switch(objAction.nMethodID)
				{
					case IDM_SetProp:
					{
						// Both casts must succeed: parameter 0 must be the property-picker
						// parameter and its value a performer property, or nothing is set.
						// AdditionalID serves as the key both for the multi-valued setProperty
						// path and for reading the value out of parameter 1.
						EPControl.clsPropPerformerProp pp = objAction.methodParams[0] as EPControl.clsPropPerformerProp;
						EPControl.clsPerformerProp prop = objAction.methodParams[0].getValue() as EPControl.clsPerformerProp;
						if( prop != null && pp != null)
							((IProperties)this).setProperty(prop.PropertyID,prop.AdditionalID,objAction.methodParams[1].getCoreValue(prop.AdditionalID));
						break;
					}
				}
			}
			catch(System.Exception ex)
			{
				// Any failure while setting is reported through the application's exception
				// notifier instead of propagating to the caller.
				EPControl.clsAppGlobals.NotifyException(this,ex);
			}
		}
		public int getEventCount()
		{
			return eventCount;
		}

		public EPControl.IEvent getEventByIndex(int Index)
		{
			if( Index >= 0 && Index < EPevents.Length)
			{
				return EPevents[Index];
			}
			return null;
		}
		public EPControl.IEvent getEventByID(int eventID)
		{
			int nIndex = EventIDtoIndex(eventID);
			if( nIndex >= 0 && nIndex < EPevents.Length)
			{
				return EPevents[nIndex];
			}
			return null;
		}
		public string getEventNameByID(int eventID)
		{
			int nIndex = EventIDtoIndex(eventID);
			if( nIndex >= 0 && nIndex < EventNames.Length)
			{
				return EPControl.clsAppGlobals.objUIText.GetText(objUIEvent,(ushort)nIndex);
			}
			return "";
		}
		public string getEventDescByID(int eventID)
		{
			int nIndex = EventIDtoIndex(eventID);
			if( nIndex >= 0 && nIndex < EventDescs.Length)
			{
				return EPControl.clsAppGlobals.objUIText.GetText(objUIEventDesc,(ushort)nIndex);
			}
			return "";
		}

		public string StaticTypeName
		{
			get
			{
				// Reads entry 0 of objUIType, whose default text was taken from TYPENAME when the
				// static constructor ran.
				return EPControl.clsAppGlobals.objUIText.GetText(objUIType,0);
			}
			set
			{
				TYPENAME = value;
			}
		}
		public string StaticCategory
		{
			get
			{
				return EPControl.clsAppGlobals.objUIText.GetText(EPControl.ep.objCtrlTypes,6);
			}
		}
		public string StaticParentCategory
		{
			get
			{
				return "";
			}
		}
		public string StaticDescription
		{
			get
			{
				return EPControl.clsAppGlobals.objUIText.GetText(objUIType,1);
			}
			set
			{
				sDesc = value;
			}
		}
		public System.Drawing.Image ImageIcon
		{
			get
			{
				// A per-instance image overrides the shared default icon, which is loaded once
				// from the embedded resource.
				if( instImg != null)
					return instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}
		public string InstanceName
		{
			get
			{
				// A null stored name reads as an empty string.
				object o = propDescs[ID_Name].objProperty.getCoreValue();
				if( o == null)
					return "";
				return o.ToString();
			}
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}
		}
		public int ID
		{
			get
			{
				return nID;
			}
			set
			{
				nID = value;
			}
		}
		#endregion
		#region IProperties Members
		/// <summary>
		/// Default English texts. InitUIRes copies them into the localized tables, and
		/// GetPropertyName and GetPropertyDesc read from those tables rather than from these
		/// arrays.
		/// </summary>
		private static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";

			PROPNames[ID_DateStart] = "DateStart";
			PROPDescs[ID_DateStart] = "The starting date/time.";

			PROPNames[ID_DateEnd] = "DateEnd";
			PROPDescs[ID_DateEnd] = "The ending date/time.";

			PROPNames[ID_DiffType] = "DiffType";
			PROPDescs[ID_DiffType] = "The type of the date/time difference. it can be year, month, day, hour, minute, second, or Milliseconds.";

			PROPNames[ID_Result] = "Result";
			PROPDescs[ID_Result] = "It is a value of DateStart - DateEnd, represented in years or months or days or hours or minutes or seconds or Milliseconds, depending on DiffType .";

			PROPNames[ID_BindStart] = "BindStart";
			PROPDescs[ID_BindStart] = "Link the property DateStart to a database field.";

			PROPNames[ID_BindEnd] = "BindEnd";
			PROPDescs[ID_BindEnd] = "Link the property DateEnd to a database field.";

			PROPNames[ID_TimeDiff] = "TimeDiff";
			PROPDescs[ID_TimeDiff] = "It is the value of DateStart - DateEnd, represented in Hours:Minutes:Sesonds.Milliseconds format. If ShowMilliseonds property is False then the '.Millisecons' part is not displayed.";

			PROPNames[ID_ShowMilliseconds] = "ShowMilliseonds";
			PROPDescs[ID_ShowMilliseconds] = "If this property is False then the milliseconds part is not displayed.";

			PROPNames[ID_Days] = "Days";
			PROPDescs[ID_Days] = "The number of whole days as part of the Result.";

			PROPNames[ID_Hours] = "Hours";
			PROPDescs[ID_Hours] = "The number of whole hours as part of the Result.";

			PROPNames[ID_Minutes] = "Minutes";
			PROPDescs[ID_Minutes] = "The number of whole minutes as part of the Result.";

			PROPNames[ID_Seconds] = "Seconds";
			PROPDescs[ID_Seconds] = "The number of whole seconds as part of the Result.";

			PROPNames[ID_Milliseconds] = "Milliseconds";
			PROPDescs[ID_Milliseconds] = "The number of whole milliseconds as part of the Result.";
		}
		private void initPropertyTypes()
		{
			propDescs[ID_Name] = new EPControl.clsPropertyDesc(ID_Name,false,"");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = EPControl.TypeAttributes.ReadOnly;
			
			// Both dates default to the moment the instance is constructed, so a fresh instance
			// shows a difference of only the ticks between the two calls.
			propDescs[ID_DateStart] = new clsPropRunData1Desc(ID_DateStart,false,System.DateTime.Now);

			propDescs[ID_DateEnd] = new clsPropRunData1Desc(ID_DateEnd,false,System.DateTime.Now);

			// Result is computed in years until DiffType is changed.
			propDescs[ID_DiffType] = new PropDateTypeDesc(ID_DiffType,false,(int)enumDateType.Year);

			// The derived properties (Result, TimeDiff, Days to Milliseconds) are read-only at
			// design and run time. Their stored values are replaced only by the indexer, when they
			// are read.
			propDescs[ID_Result] = new EPControl.clsPropertyDesc(ID_Result,false,0);
			propDescs[ID_Result].bRuntimeReadOnly = true;
			propDescs[ID_Result].bReadOnly = true;

			propDescs[ID_BindStart] = new PropDataBindDesc(ID_BindStart,false,null);

			propDescs[ID_BindEnd] = new PropDataBindDesc(ID_BindEnd,false,null);

			propDescs[ID_TimeDiff] = new EPControl.clsPropertyDesc(ID_TimeDiff,false,"00:00:00");
			propDescs[ID_TimeDiff].bReadOnly = true;
			propDescs[ID_TimeDiff].bRuntimeReadOnly = true;

			propDescs[ID_ShowMilliseconds] = new EPControl.clsPropBoolDesc(ID_ShowMilliseconds,false,true);

			propDescs[ID_Days] = new EPControl.clsPropertyDesc(ID_Days,false,0);
			propDescs[ID_Days].bRuntimeReadOnly = true;
			propDescs[ID_Days].bReadOnly = true;

			propDescs[ID_Hours] = new EPControl.clsPropertyDesc(ID_Hours,false,0);
			propDescs[ID_Hours].bRuntimeReadOnly = true;
			propDescs[ID_Hours].bReadOnly = true;

			propDescs[ID_Minutes] = new EPControl.clsPropertyDesc(ID_Minutes,false,0);
			propDescs[ID_Minutes].bRuntimeReadOnly = true;
			propDescs[ID_Minutes].bReadOnly = true;

			propDescs[ID_Seconds] = new EPControl.clsPropertyDesc(ID_Seconds,false,0);
			propDescs[ID_Seconds].bRuntimeReadOnly = true;
			propDescs[ID_Seconds].bReadOnly = true;

			propDescs[ID_Milliseconds] = new EPControl.clsPropertyDesc(ID_Milliseconds,false,0);
			propDescs[ID_Milliseconds].bRuntimeReadOnly = true;
			propDescs[ID_Milliseconds].bReadOnly = true;


			EPControl.clsProperty.AssignOwner(this);
		}
		public int Count
		{
			get
			{
				return PropertyCount;
			}
		}
		public string GetPropertyName(int index)
		{
			if( index >= 0 && index < PROPNames.Length)
			{
				// Returns the localized text from the property table; the bounds check uses
				// PROPNames.Length, which equals PropertyCount.
				return EPControl.clsAppGlobals.objUIText.GetText(objUIProperty,(ushort)index);
			}
			return "";
		}
		public string GetPropertyDesc(int index)
		{
			if( index >= 0 && index < PROPDescs.Length)
			{
				return EPControl.clsAppGlobals.objUIText.GetText(objUIPropertyDesc,(ushort)index);
			}
			return "";
		}
		public EPControl.clsPropertyDesc this[int index]
		{
			get
			{
				EPControl.clsPropertyDesc objret = null;

				// Reading a derived property recalculates it from the current DateStart, DateEnd
				// and options and stores it before the descriptor is returned. Other indexes are
				// returned unchanged, and out-of-range ones give null.
				if( index >= 0 && index < propDescs.Length)
				{
					objret = propDescs[index];
					switch(index)
					{
						case ID_Result:
						{
							System.DateTime dtStart = clsProperty.ToDateTime(propDescs[ID_DateStart].objProperty.getCoreValue());
							System.DateTime dtEnd = clsProperty.ToDateTime(propDescs[ID_DateEnd].objProperty.getCoreValue());

							enumDateType type = PropDateType.ToDateType(propDescs[ID_DiffType].objProperty.getCoreValue());

							double nResult = 0;
							double nStart, nEnd;
							System.TimeSpan ts;
							// Day through Milliseconds use the exact tick difference, end minus
							// start, so they are fractional and negative when the end is earlier.
							// A type matching no case leaves the result 0.
							switch(type)
							{
								case enumDateType.Year:
									// Year approximates each date as year + month/12 + day/365 and
									// truncates toward zero. Example: month 3, day 15 gives Y +
									// 0.25 + 0.0411 = Y + 0.2911. Month 1, day 10 three years
									// later gives Y + 3.1107, so the difference 2.8196 becomes 2.
									nStart = dtStart.Year + ((double)dtStart.Month/12) + ((double)dtStart.Day/365);
									nEnd = dtEnd.Year + ((double)dtEnd.Month/12) + ((double)dtEnd.Day/365);
									nResult = (int)(nEnd - nStart);
									break;
								case enumDateType.Month:
									// Month counts months from year 0 plus day/30, then truncates
									// toward zero. Example: month 3, day 15 gives 12Y + 3.5, and
									// month 5, day 10 of the same year gives 12Y + 5.3333. The
									// difference 1.8333 becomes 1, and -1.8333 would become -1.
									nStart = dtStart.Year * 12 + dtStart.Month + ((double)dtStart.Day/30);
									nEnd = dtEnd.Year * 12 + dtEnd.Month + ((double)dtEnd.Day/30);
									nResult = (int)(nEnd - nStart);
									break;
								case enumDateType.Day:
									ts = new TimeSpan(dtEnd.Ticks - dtStart.Ticks);
									nResult = ts.TotalDays;
									break;
								case enumDateType.Hour:
									ts = new System.TimeSpan(dtEnd.Ticks - dtStart.Ticks);
									nResult = ts.TotalHours;
									break;
								case enumDateType.Minute:
									ts = new System.TimeSpan(dtEnd.Ticks - dtStart.Ticks);
									nResult = ts.TotalMinutes;
									break;
								case enumDateType.Second:
									ts = new System.TimeSpan(dtEnd.Ticks - dtStart.Ticks);
									nResult = ts.TotalSeconds;
									break;
								case enumDateType.Milliseconds:
									ts = new System.TimeSpan(dtEnd.Ticks - dtStart.Ticks);
									nResult = ts.TotalMilliseconds;
									break;
							}
							propDescs[ID_Result].objProperty.setProperty(nResult);
							break;
						}
						case ID_TimeDiff:
						{
							System.DateTime dtStart = clsProperty.ToDateTime(propDescs[ID_DateStart].objProperty.getCoreValue());
							System.DateTime dtEnd = clsProperty.ToDateTime(propDescs[ID_DateEnd].objProperty.getCoreValue());
							TimeSpan ts = new System.TimeSpan(dtEnd.Ticks - dtStart.Ticks);
							System.Text.StringBuilder sb = new System.Text.StringBuilder();
							// The days prefix appears only for a span of at least one whole
							// positive day. The parts are not zero-padded: 1 day 2 h 3 min 4 s 5
							// ms gives "1 days 2:3:4.5", or "1 days 2:3:4" with ShowMilliseconds
							// off.
							if( ts.Days > 0)
							{
								sb.Append(ts.Days.ToString());
								sb.Append(" days ");
							}
							sb.Append(ts.Hours.ToString());
							sb.Append(":");
							sb.Append(ts.Minutes.ToString());
							sb.Append(":");
							sb.Append(ts.Seconds.ToString());
							if(clsProperty.ToBool(propDescs[ID_ShowMilliseconds].objProperty.getCoreValue()))
							{
								sb.Append(".");
								sb.Append(ts.Milliseconds.ToString());
							}
							propDescs[ID_TimeDiff].objProperty.setProperty(sb.ToString());
							break;
						}
						case ID_Days:
						{
							System.DateTime dtStart = clsProperty.ToDateTime(propDescs[ID_DateStart].objProperty.getCoreValue());
							System.DateTime dtEnd = clsProperty.ToDateTime(propDescs[ID_DateEnd].objProperty.getCoreValue());
							TimeSpan ts = new System.TimeSpan(dtEnd.Ticks - dtStart.Ticks);
							// Days to Milliseconds store the components of the span, not totals. A
							// 26 h 30 min span gives Days 1, Hours 2 and Minutes 30. For an
							// earlier end, each component is negative or zero.
							propDescs[ID_Days].objProperty.setProperty(ts.Days);
							break;
						}
						case ID_Hours:
						{
							System.DateTime dtStart = clsProperty.ToDateTime(propDescs[ID_DateStart].objProperty.getCoreValue());
							System.DateTime dtEnd = clsProperty.ToDateTime(propDescs[ID_DateEnd].objProperty.getCoreValue());
							TimeSpan ts = new System.TimeSpan(dtEnd.Ticks - dtStart.Ticks);
							propDescs[ID_Hours].objProperty.setProperty(ts.Hours);
							break;
						}
						case ID_Minutes:
						{
							System.DateTime dtStart = clsProperty.ToDateTime(propDescs[ID_DateStart].objProperty.getCoreValue());
							System.DateTime dtEnd = clsProperty.ToDateTime(propDescs[ID_DateEnd].objProperty.getCoreValue());
							TimeSpan ts = new System.TimeSpan(dtEnd.Ticks - dtStart.Ticks);
							propDescs[ID_Minutes].objProperty.setProperty(ts.Minutes);
							break;
						}
						case ID_Seconds:
						{
							System.DateTime dtStart = clsProperty.ToDateTime(propDescs[ID_DateStart].objProperty.getCoreValue());
							System.DateTime dtEnd = clsProperty.ToDateTime(propDescs[ID_DateEnd].objProperty.getCoreValue());
							TimeSpan ts = new System.TimeSpan(dtEnd.Ticks - dtStart.Ticks);
							propDescs[ID_Seconds].objProperty.setProperty(ts.Seconds);
							break;
						}
						case ID_Milliseconds:
						{
							System.DateTime dtStart = clsProperty.ToDateTime(propDescs[ID_DateStart].objProperty.getCoreValue());
							System.DateTime dtEnd = clsProperty.ToDateTime(propDescs[ID_DateEnd].objProperty.getCoreValue());
							TimeSpan ts = new System.TimeSpan(dtEnd.Ticks - dtStart.Ticks);
							propDescs[ID_Milliseconds].objProperty.setProperty(ts.Milliseconds);
							break;
						}
					}
				}
				return objret;
			}
		}
		public EPControl.clsPropertyDesc GetDescObject(int index)
		{
			if( propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index];
			return null;
		}
		/// <summary>
		/// Only the Bind properties need work here: each attaches its row-change callback to the
		/// newly set DataBind. Every valid index marks the object changed, which the Changed setter
		/// ignores in run mode, and exceptions are swallowed.
		/// </summary>
		public void OnPropertyChange(int index,object rawData,ref bool bReload)
		{
			if( index >= 0 && index < PropertyCount)
			{
				try
				{
					switch(index)
					{
						case ID_BindStart:
							EPControl.DataBind db = propDescs[ID_BindStart].objProperty.getCoreValue() as EPControl.DataBind;
							if( db != null)
							db.SetOnRowChange(new EPControl.fnOnRowIndexChange(this.onRowIndexChangeStartDate));
							break;
						case ID_BindEnd:
							db = propDescs[ID_BindEnd].objProperty.getCoreValue() as EPControl.DataBind;
							if( db != null)
							db.SetOnRowChange(new EPControl.fnOnRowIndexChange(this.onRowIndexChangeEndDate));
							break;
					}
					this.Changed = true;
				}
				catch
				{
				}
			}
		}
		public bool Changed
		{
			set
			{
				// The dirty flag follows only design-time edits. In run mode, assignments are
				// dropped and the last design-time value stays.
				if( !clsAppGlobals.RunMode)
			{	
				bDirty = value;
			}
		}
		get
		{
			return bDirty;
		}
		}
		public void setProperty(int index,object key,object oValue)
		{
			if( index >= 0 && index < propDescs.Length)
			{
				bool bchg;
				// Multi-valued properties take the key, while single-valued ones ignore it.
				// OnPropertyChange runs only when the descriptor reports a real change, so
				// rebinding and the dirty flag follow actual edits.
				if(propDescs[index].objProperty.IsMultipleValued())
				{
					bchg = propDescs[index].objProperty.setProperty(key,oValue);
				}
				else
				{
					bchg = propDescs[index].objProperty.setProperty(oValue);
				}
				if( bchg)
				{
					bool bRel = false;
					((IProperties)this).OnPropertyChange(index, oValue, ref bRel);
				}
			}
		}
		public object getProperty(int index,object key)
		{
			// Goes through the indexer so that derived properties are recalculated before their
			// value is returned. An out-of-range index yields a null descriptor and so returns
			// null.
			EPControl.clsPropertyDesc objret = ((IProperties)this)[index];
			if( objret != null)
			{
				if( objret.objProperty.IsMultipleValued())
				{
					return objret.objProperty.getCoreValue(key);
				}
				else
				{
					return objret.objProperty.getCoreValue();
				}
			}
			return null;
		}
		#endregion

		#region ISerializable Members

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context)
		{
			EPControl.clsPerformerSerializer ds = new EPControl.clsPerformerSerializer(this);
			ds.Save(info,context);
		}
		protected DateDiff(SerializationInfo info,System.Runtime.Serialization.StreamingContext context)
		{
			// Init must run first so that the descriptors exist for the serializer to load into.
			Init();
			EPControl.clsPerformerSerializer ds = new EPControl.clsPerformerSerializer(this);
			ds.Load(info,context);
		}

		#endregion

		#region IUIResource Members
		private static void InitUIRes()
		{
			// Each table is registered under CatID and TYPENAME with its own base number, and each
			// SetDefault supplies the fallback text for one entry.
			objUIType = new EPControl.clsUIMessages(2,CatID,TYPENAME,0,TYPENAME);
			objUIType.SetDefault(0,TYPENAME);
			objUIType.SetDefault(1,sDesc);

			objUIProperty = new EPControl.clsUIMessages(PropertyCount,CatID,TYPENAME,100,"Properties");
			objUIPropertyDesc = new EPControl.clsUIMessages(PropertyCount,CatID,TYPENAME,300,"Property descriptions");
			ushort i = 0;
			for(;i < PROPNames.Length;i++)
			{
				objUIProperty.SetDefault(i,PROPNames[i]);
				objUIPropertyDesc.SetDefault(i,PROPDescs[i]);
			}

			// eventCount is zero, so the event tables are empty and this loop does not run.
			objUIEvent = new EPControl.clsUIMessages(eventCount,CatID,TYPENAME,600,"Events");
			objUIEventDesc = new EPControl.clsUIMessages(eventCount,CatID,TYPENAME,800,"Event descriptions");
			i = 0;
			for(;i < eventCount;i++)
			{
				objUIEvent.SetDefault(i,EventNames[i]);
				objUIEventDesc.SetDefault(i,EventDescs[i]);
			}

			objUIMethod = new EPControl.clsUIMessages(MethodCount,CatID,TYPENAME,1000,"Method");
			objUIMethodDesc = new EPControl.clsUIMessages(MethodCount,CatID,TYPENAME,1200,"Method descriptions");
			i = 0;
			for(;i < MethodCount;i++)
			{
				// Requires objMethods to have been filled by initMethodEventNames beforehand.
				objUIMethod.SetDefault(i,objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i,objMethods[i].MethodDesc);
			}

		}
		public EPControl.IUIText[] GetUITexts()
		{
			// The seven tables are returned in a fixed order, including the empty event tables.
			EPControl.IUIText[] uiRes = new EPControl.IUIText[7];
			uiRes[0] = objUIType;
			uiRes[1] = objUIProperty;
			uiRes[2] = objUIPropertyDesc;
			uiRes[3] = objUIEvent;
			uiRes[4] = objUIEventDesc;
			uiRes[5] = objUIMethod;
			uiRes[6] = objUIMethodDesc;
			return uiRes;
		}
		public string DistributionFiles()
		{
			return "";
		}

		#endregion

	}
}
