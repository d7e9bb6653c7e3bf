// Stand-in for the host program's EPControl library (not in this repository): the methods a
// performer offers and the actions through which the host calls them.
using System;

namespace EPControl
{
	public class clsMethod
	{
		public string MethodName;
		public string MethodDesc;
		public int MethodID;
		public IPerformer owner;
		public string[] ParamNames;
		public string[] ParamDescs;
		private clsPropertyDesc[] paramTypes;

		public clsMethod(string name, string description, int methodID, int paramCount)
		{
			MethodName = name;
			MethodDesc = description;
			MethodID = methodID;
			ParamNames = new string[paramCount];
			ParamDescs = new string[paramCount];
			paramTypes = new clsPropertyDesc[paramCount];
		}
		public int ParamCount
		{
			get { return paramTypes.Length; }
		}
		public void setParamDesc(int index, string name, string description)
		{
			ParamNames[index] = name;
			ParamDescs[index] = description;
		}
		public void setParameterType(int index, clsPropertyDesc type)
		{
			paramTypes[index] = type;
		}
		public clsPropertyDesc getParameterType(int index)
		{
			return paramTypes[index];
		}
		public void SetDescription(string name, string description)
		{
			MethodName = name;
			MethodDesc = description;
		}
	}

	public class clsMethodSetProp : clsMethod
	{
		public clsMethodSetProp(string name, string description, int methodID, int paramCount)
			: base(name, description, methodID, paramCount)
		{
		}
	}

	/// <summary>
	/// A parameter that picks one property of a performer.
	/// </summary>
	public class clsPropPerformerPropDesc : clsPropertyDesc
	{
		public bool bRestrictToOwner;
		public bool bAllowInPlaceEdit;

		protected override void clsInit()
		{
			objProperty = new clsPropPerformerProp();
		}
	}

	public class clsPropPerformerProp : clsProperty
	{
	}

	public class clsPerformerProp
	{
		public int PropertyID;
		public object AdditionalID;
	}

	public class clsAction
	{
		public int nMethodID;
		public clsProperty[] methodParams;
	}

	public class EPSTDEventArgs : EventArgs
	{
	}
}
