/*
 * Exposes a date/time arithmetic component to the host through its performer, property,
 * serialization and UI-text interfaces. The result is the Date property shifted by AddValue whole
 * units of the unit chosen in AddType. Result is not stored on write: it is recomputed each time
 * descriptor 4 is read through the indexer, and getProperty always reads through the indexer. When
 * DataBind holds a binding, a row-change handler copies the bound field into Date. The single "Set
 * property" method lets actions write any property through setProperty. The static constructor
 * fills shared name tables, the method object and the localizable message tables before any
 * instance is built.
 */
using EPControl;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace EPdate
{
	[Serializable()]
	public class DateMath : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
		/// <summary>
		/// Returned by the Version property.
		/// </summary>
		private const short VERSION = 2;
		private const int IDM_SetProp = 0;
		private const int MethodCount = 1;

		/// <summary>
		/// Property IDs are also indexes into propDescs, PROPNames, PROPDescs and the property
		/// message tables, so they must stay 0..PropertyCount-1 with no gaps.
		/// </summary>
		private const short ID_Name = 0;
		private const short ID_Date = 1;
		private const short ID_AddValue = 2;
		private const short ID_AddType = 3;
		private const short ID_Result = 4;
		private const short ID_DataBind = 5;
		private const short PropertyCount = 6;
		private int nParentID = 0;
		private const ushort CatID = 73;

		private static string TYPENAME = "DateMath";
		private static string sDesc = "Date/Time Math";
		System.Drawing.Image instImg = null;
		private int nID = 0;
		/// <summary>
		/// Sized by eventCount, which is 0, so this array is empty and every event lookup by index
		/// returns null.
		/// </summary>
		private IEvent[] EPevents = new IEvent[eventCount];
		IEPUIDesigner grpOwner = null;

		bool bDirty = false;
		clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;

		/// <summary>
		/// Shared fallback icon read from the FRMRES form's resources; ImageIcon returns it
		/// whenever no per-instance image has been set.
		/// </summary>
		private static System.Drawing.Image DefImg = (System.Drawing.Image)new System.Resources.ResourceManager(typeof(FRMRES)).GetObject("picDateMath.Image");
		/// <summary>
		/// Declared before EventNames and EventDescs so it is already 0 when their static
		/// initializers size those arrays.
		/// </summary>
		private static short eventCount = 0;
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];
		// methods
		private static clsMethod[] objMethods = new clsMethod[MethodCount];
		// properties
		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];
		/// <summary>
		/// Row-change handler registered by OnPropertyChange for DataBind. It writes Date straight
		/// into the property object, so OnPropertyChange does not run and Changed is not set; the
		/// new Date shows up in Result the next time Result is read. An empty BoundField leaves
		/// Date unchanged.
		/// </summary>
		void onRowIndexChange(object sender, DataRow row, BLOBRow blobRow)
		{
			DataBind db = propDescs[ID_DataBind].objProperty.getCoreValue() as DataBind;
			if(db != null && row != null && row.ItemArray != null)
			{
				string sFld = db.BoundField;
				if(sFld.Length > 0)
				{
					propDescs[ID_Date].objProperty.setProperty(clsProperty.ToDateTime(row[sFld]));
				}
			}
		}

		/// <summary>
		/// Order matters: InitUIRes reads PROPNames, PROPDescs and
		/// objMethods[i].MethodName/MethodDesc as default texts, so both name initializers must run
		/// first.
		/// </summary>
		static DateMath()
		{
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		public DateMath()
		{
			Init();
		}
		/// <summary>
		/// Also called by the deserialization constructor, so the property descriptors exist before
		/// the serializer loads values into them.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}
		private static void initMethodEventNames()
		{
			// The final argument 2 gives the parameter count: parameter 0 picks a property and
			// parameter 1 holds the value to assign.
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");

			clsPropPerformerPropDesc objPropertyDesc = new clsPropPerformerPropDesc();
			// Limits the property picker for parameter 0 to this object's own writable properties,
			// without in-place editing.
			objPropertyDesc.bRestrictToOwner = true;
			objPropertyDesc.nAttributes = TypeAttributes.ReadWrite;
			objPropertyDesc.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, objPropertyDesc);
			
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());
		}
		public static int EventIDtoIndex(int ID)
		{
			// No events exist, so every ID maps to -1 and the event lookups by ID return null or
			// an empty string.
			return -1;
		}

		private void initEvents()
		{
		}
		public void SetEventObject(int index, IEvent ev)
		{
		}
		public short Version
		{
			get{return VERSION;}
		}
		public int ParentID
		{
			get{return nParentID; }
			set{nParentID = value; }
		}

		public void OnLanguageChange()
		{
		}
		/// <summary>
		/// InstanceName reads the Name property, so this writes Name back to itself, turning a null
		/// name into "".
		/// </summary>
		public void setDefault()
		{
			propDescs[ID_Name].objProperty.setProperty(InstanceName);
		}

		public void OnDeserialize()
		{
			//Sort out the objects in the property, e.g. DataBind
			try
			{
			bool bReload = false;
			// Starts after Name. Only the DataBind case does real work here: it re-registers the
			// row-change handler on the loaded binding. Any exception is swallowed so a bad
			// binding does not stop loading.
			for(int i = ID_Date; i < PropertyCount; i++)
			{
				((IProperties)this).OnPropertyChange(i, null, ref bReload);
			}
			}
			catch{}
		}
		#region runtime methods
		public void setRunData(string dataName, object data)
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
		public void OnRebindData()
		{
		}
		#endregion runtime methods
		public IEPUIDesigner GroupOwner
		{
			get{return grpOwner;}
			set{grpOwner = value;}
		}
		#region Method methods
		public int getMethodCount()
		{
			return MethodCount;
		}
		/// <summary>
		/// objMethods is static, so every instance shares one method object. Each call makes the
		/// caller its owner and the owner of every parameter type, and refreshes its name and
		/// description from the localized tables.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if(index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for(int i = 0; i < objMethods[index].ParamCount; i++)
				{
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
				return objMethods[index];
			}
			return null;
		}
		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}
		public void OnSetMethodParameter(clsMethod Method)
		{
		}
		/// <summary>
		/// Only IDM_SetProp is handled. The property ID and extra key come from the value held in
		/// parameter 0, and that same key is used to read the value from parameter 1. Failures go
		/// to NotifyException and are not rethrown.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				if(objAction.nMethodID == IDM_SetProp)
				{
					clsPropPerformerProp objPropDesc = objAction.methodParams[0] as clsPropPerformerProp;
					clsPerformerProp objProp = objAction.methodParams[0].getValue() as clsPerformerProp;
					if(objProp != null && objPropDesc != null)
					{
						((IProperties)this).setProperty(objProp.PropertyID, objProp.AdditionalID, objAction.methodParams[1].getCoreValue(objProp.AdditionalID));
					}
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}
		#endregion Method methods

		#region Event methods


		public int getEventCount()
		{
			return eventCount;
		}
		public IEvent getEventByIndex(int Index)
		{
			if(Index >= 0 && Index < EPevents.Length)
			{
				return EPevents[Index];
			}
			return null;
		}
		public IEvent getEventByID(int eventID)
		{
			int n = EventIDtoIndex(eventID);
			if(n >= 0 && n < EPevents.Length)
			{
				return EPevents[n];
			}
			return null;
		}
		public string getEventNameByID(int eventID)
		{
			int n = EventIDtoIndex(eventID);
			if(n >= 0 && n < EventNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)n);
			}
			return "";
		}
		public string getEventDescByID(int eventID)
		{
			int n = EventIDtoIndex(eventID);
			if(n >= 0 && n < EventDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)n);
			}
			return "";
		}
		#endregion Event methods

		/// <summary>
		/// Text slot 0 holds the type name and slot 1 holds the description.
		/// These match the defaults set in InitUIRes. Each setter only stores the default text, so
		/// it must run before InitUIRes to take effect.
		/// </summary>
		public string StaticTypeName 
		{
			get
			{
				// Slot 0 of the type table, seeded from TYPENAME in InitUIRes.
				return clsAppGlobals.objUIText.GetText(objUIType, 0);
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
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 6);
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
				return clsAppGlobals.objUIText.GetText(objUIType, 1);
			}
			set
			{
				sDesc = value;
			}
		}

		/// <summary>
		/// A per-instance image overrides the shared default only while it is non-null.
		/// </summary>
		public System.Drawing.Image ImageIcon
		{
			get
			{
				if(instImg != null)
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
				object oName = propDescs[ID_Name].objProperty.getCoreValue();
				if(oName == null)
					return "";
				else
					return oName.ToString();
			}
			// Marks the object dirty, which takes effect only in design mode.
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}
		}
		public int ID
		{
			get{ return nID;}
			set{ nID = value;}
		}


		#region IProperties members
		static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";

			PROPNames[ID_Date] = "Date";
			PROPDescs[ID_Date] = "The date/time to add to or subtract from.";

			PROPNames[ID_AddValue] = "AddValue";
			PROPDescs[ID_AddValue] = "The value to add or subtract. Positive value is for adding. Negative value is for subtracting";

			PROPNames[ID_AddType] = "AddType";
			PROPDescs[ID_AddType] = "The type of the value. it can be year, month, day, hour, minute, second or Milliseconds.";

			PROPNames[ID_Result] = "Result";
			PROPDescs[ID_Result] = "It is a date/time value resulting from Date + Value.";

			PROPNames[ID_DataBind] = "DataBind";
			PROPDescs[ID_DataBind] = "Link the property Date to a database field.";
		}
		/// <summary>
		/// Date and Result both default to the time of construction. AddValue defaults to 0 and
		/// AddType to Year, so a new instance's Result equals its Date.
		/// </summary>
		void initPropertyTypes()
		{
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = TypeAttributes.ReadOnly;
			
			propDescs[ID_Date] = new clsPropRunData1Desc(ID_Date, false, System.DateTime.Now);
			propDescs[ID_AddValue] = new clsPropRunData1Desc(ID_AddValue, false, 0);
			// The sample is passed as int; PropDateType.ToDateType accepts the boxed int and
			// converts it to the enum.
			propDescs[ID_AddType] = new PropDateTypeDesc(ID_AddType, false, (int)enumDateType.Year);
			propDescs[ID_Result] = new clsPropertyDesc(ID_Result, false, System.DateTime.Now);
			propDescs[ID_Result].bRuntimeReadOnly = true;
			// Result is read-only in both design and run mode because its value is always
			// recomputed by the indexer.
			propDescs[ID_Result].bReadOnly = true;
			propDescs[ID_DataBind] = new PropDataBindDesc(ID_DataBind, false, null);
			clsProperty.AssignOwner(this);
		}

		public int Count
		{
			get{return PropertyCount;}
		}
		public string GetPropertyName(int index)
		{
			if(index >= 0 && index < PROPNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			}
			return "";
		}
		public string GetPropertyDesc(int index)
		{
			if(index >= 0 && index < PROPDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			}
			return "";
		}

		/// <summary>
		/// Reading any index returns the stored descriptor, but reading ID_Result first recomputes
		/// it. Example: Date 2024-01-31, AddValue 1, AddType Month gives 2024-02-29, because
		/// AddMonths clamps to the month's last day; AddValue -2 with Day gives 2024-01-29.
		/// AddValue is converted to an int, so only whole units are added. A result outside the
		/// DateTime range makes the Add call throw, and nothing here catches it.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc objDesc = null;
				if(index >= 0 && index < propDescs.Length)
				{
					System.DateTime dt;
					int nAdd;
					enumDateType type;

					objDesc = propDescs[index];
					switch(index)
					{
						case ID_Result:
							dt = clsProperty.ToDateTime(propDescs[ID_Date].objProperty.getCoreValue());
							nAdd = clsProperty.ToInt(propDescs[ID_AddValue].objProperty.getCoreValue());
							// An invalid AddType becomes Day, so the switch below always matches
							// one case.
							type = PropDateType.ToDateType(propDescs[ID_AddType].objProperty.getCoreValue());
							switch(type)
							{
								case enumDateType.Year:
									dt = dt.AddYears(nAdd);
									break;
								case enumDateType.Month:
									dt = dt.AddMonths(nAdd);
									break;
								case enumDateType.Day:
									dt = dt.AddDays(nAdd);
									break;
								case enumDateType.Hour:
									dt = dt.AddHours(nAdd);
									break;
								case enumDateType.Minute:
									dt = dt.AddMinutes(nAdd);
									break;
								case enumDateType.Second:
									dt = dt.AddSeconds(nAdd);
									break;
								case enumDateType.Milliseconds:
									dt = dt.AddMilliseconds(nAdd);
									break;
							}
							objDesc.objProperty.setProperty(dt);
							break;
					}
				}
				return objDesc;
			}
		}
		/// <summary>
		/// Returns the stored descriptor without recomputing Result, unlike the indexer.
		/// </summary>
		public clsPropertyDesc GetDescObject(int index)
		{
			if(propDescs != null && index >= 0 && index < propDescs.Length)
			{
				return propDescs[index];
			}
			return null;
		}
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			// rawData is not used. Every valid index marks the object dirty. A DataBind change
			// also hooks the row-change handler so later row moves update Date. Exceptions are
			// swallowed.
			if(index >= 0 && index < PropertyCount)
			{
				try
				{
				switch(index)
				{
					case ID_DataBind:
						DataBind db = propDescs[index].objProperty.getCoreValue() as DataBind;
						if(db != null)
						{
							db.SetOnRowChange(new fnOnRowIndexChange(onRowIndexChange));
						}
						break;
				}
				Changed = true;
				}
				catch{}
			}
		}

		/// <summary>
		/// Writes are ignored while the application is in run mode, so run-time changes never mark
		/// the object dirty.
		/// </summary>
		public bool Changed
		{
			get{return bDirty;}
			set
			{
				if(clsAppGlobals.RunMode == false)
					bDirty = value;
			}
		}

		/// <summary>
		/// Multi-valued properties store the value under key; single-valued ones ignore key.
		/// OnPropertyChange runs only when the property object accepts the value, so a rejected
		/// value has no side effects.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if(index >= 0 && index < propDescs.Length)
			{
				bool bValid = false;
				if(propDescs[index].objProperty.IsMultipleValued())
				{
					bValid = propDescs[index].objProperty.setProperty(key, oValue);
				}
				else
				{
					bValid = propDescs[index].objProperty.setProperty(oValue);
				}
				if(bValid)
				{
					bool bReload = false;
					((IProperties)this).OnPropertyChange(index, oValue, ref bReload);
				}
			}
		}
		/// <summary>
		/// Goes through the indexer, so reading Result always gives a freshly computed value.
		/// </summary>
		public object getProperty(int index, object key)
		{
			clsPropertyDesc desc = ((IProperties)this)[index];
			if(desc != null)
			{
				if(desc.objProperty.IsMultipleValued())
				{
					return desc.objProperty.getCoreValue(key);
				}
				else
				{
					return desc.objProperty.getCoreValue();
				}
			}
			return null;
		}
		#endregion IProperties members
		#region serialization
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer objSerialize = new clsPerformerSerializer(this);
			objSerialize.Save(info, context);
		}
		/// <summary>
		/// Init runs before Load so the loader finds all six descriptors and their property objects
		/// already built.
		/// </summary>
		protected DateMath( SerializationInfo info, StreamingContext context ) 
		{
			Init();
			clsPerformerSerializer objSerialize = new clsPerformerSerializer(this);
			objSerialize.Load(info, context);
		}
		#endregion serialization

		#region IUIText members
		/// <summary>
		/// Each table gets a distinct base number (0, 100, 300, 600, 800, 1000, 1200) under CatID
		/// and TYPENAME, and the hard-coded English strings become its defaults. The two event
		/// tables hold 0 entries.
		/// </summary>
		private static void InitUIRes()
		{
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			for(ushort i = 0; i < PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}
			objUIEvent = new clsUIMessages(eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages(eventCount, CatID, TYPENAME, 800, "Event descriptions");
			for(ushort i = 0; i < eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}

			objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for(ushort i = 0; i < MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}

		/// <summary>
		/// Returns the seven tables in a fixed order: type, property names, property descriptions,
		/// event names, event descriptions, method names, method descriptions.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			IUIText[] rt = new IUIText[7];
			rt[0] = DateMath.objUIType;
			rt[1] = DateMath.objUIProperty;
			rt[2] = DateMath.objUIPropertyDesc;
			rt[3] = DateMath.objUIEvent;
			rt[4] = DateMath.objUIEventDesc;
			rt[5] = DateMath.objUIMethod;
			rt[6] = DateMath.objUIMethodDesc;
			return rt;
		}
		#endregion
		public string DistributionFiles()
		{
			return "";
		}
	}
}
