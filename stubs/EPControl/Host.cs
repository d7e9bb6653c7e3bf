// Stand-in for the host program's EPControl library (not in this repository): the interfaces a
// performer implements, its serializer, and the host's texts, globals and resources.
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

namespace EPControl
{
	public interface IPerformer
	{
		short Version { get; }
		string StaticTypeName { get; }
		string StaticDescription { get; }
		string StaticCategory { get; }
		Image ImageIcon { get; set; }
		void setDefault();
		clsMethod getMethod(int index);
		void DO(clsAction objAction, object sender, EPSTDEventArgs e);
	}

	public interface IProperties
	{
		int Count { get; }
		clsPropertyDesc this[int index] { get; }
		clsPropertyDesc GetDescObject(int index);
		string GetPropertyName(int index);
		string GetPropertyDesc(int index);
		void OnPropertyChange(int index, object rawData, ref bool bReload);
		bool Changed { get; set; }
		void setProperty(int index, object key, object oValue);
		object getProperty(int index, object key);
	}

	public interface Iepid
	{
	}

	public interface IUIResource
	{
		IUIText[] GetUITexts();
	}

	public interface IEvent
	{
	}

	public interface IEPUIDesigner
	{
	}

	public interface IUIText
	{
	}

	/// <summary>
	/// A block of texts that a performer registers; the host shows the defaults given here.
	/// </summary>
	public class clsUIMessages : IUIText
	{
		internal string[] texts;

		public clsUIMessages(int count, int categoryID, string typeName, int offset, string title)
		{
			texts = new string[count];
		}
		public void SetDefault(int index, string text)
		{
			texts[index] = text;
		}
	}

	public class clsUIText
	{
		public string GetText(clsUIMessages messages, int index)
		{
			return messages.texts[index];
		}
	}

	public static class clsAppGlobals
	{
		public static clsUIText objUIText = new clsUIText();
		/// <summary>
		/// False at design time.
		/// </summary>
		public static bool RunMode;

		public static void NotifyException(object sender, Exception e)
		{
			Console.Error.WriteLine(sender + ": " + e.Message);
		}
	}

	public static class ep
	{
		/// <summary>
		/// The host's categories; slot 6 is the one the date performers appear under.
		/// </summary>
		public static clsUIMessages objCtrlTypes = new clsUIMessages(7, 0, "Categories", 0, "Categories");

		static ep()
		{
			objCtrlTypes.SetDefault(6, "Date and Time");
		}
	}

	public static class IconResource
	{
		/// <summary>
		/// The icon embedded under name in type's assembly.
		/// </summary>
		public static Image FromFile(string name, Type type)
		{
			using(Stream s = type.Assembly.GetManifestResourceStream(name))
			{
				return new Icon(s).ToBitmap();
			}
		}
	}

	public class clsPerformerSerializer
	{
		private IPerformer performer;

		public clsPerformerSerializer(IPerformer performer)
		{
			this.performer = performer;
		}
		public void Save(SerializationInfo info, StreamingContext context)
		{
			IProperties props = (IProperties)performer;
			info.AddValue("Version", performer.Version);
			for(int i = 0; i < props.Count; i++)
				info.AddValue("P" + i, props.GetDescObject(i).objProperty);
		}
		public void Load(SerializationInfo info, StreamingContext context)
		{
			IProperties props = (IProperties)performer;
			for(int i = 0; i < props.Count; i++)
				props.GetDescObject(i).objProperty = (clsProperty)info.GetValue("P" + i, typeof(clsProperty));
		}
	}
}
