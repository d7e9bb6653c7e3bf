// Plays the host: creates the performer named by the first argument, sets each Name=Value
// through setProperty and prints what the performer shows.
using System;
using EPControl;
using EPdate;

namespace EPdateExample
{
	class Program
	{
		static int Main(string[] args)
		{
			IPerformer performer = null;
			// Only the exact names DateMath and DateDiff pick a performer; anything else prints
			// usage and exits with 1.
			if(args.Length > 0 && args[0] == "DateMath")
				performer = new DateMath();
			else if(args.Length > 0 && args[0] == "DateDiff")
				performer = new DateDiff();
			else
			{
				Console.Error.WriteLine("usage: EPdateExample.exe DateMath|DateDiff [Name=Value ...]");
				return 1;
			}
			IProperties props = (IProperties)performer;
			performer.setDefault();
			for(int a = 1; a < args.Length; a++)
			{
				// A count of 2 keeps any later '=' in the value, so "Name=a=b" sets "a=b"; text
				// without '=' is reported as unknown.
				string[] pair = args[a].Split(new char[] { '=' }, 2);
				// The search runs down from the last index, so if a name appears twice the higher
				// index is set.
				int index = props.Count - 1;
				while(index >= 0 && props.GetPropertyName(index) != pair[0])
					index--;
				if(index < 0 || pair.Length < 2)
				{
					Console.Error.WriteLine("unknown property: " + args[a]);
					continue;
				}
				object value = pair[1];
				// Text equal to an entry's sName in the property's selection list is replaced by
				// that entry's Value, so "DiffType=Hour" passes the unit itself; other text goes
				// on as a string.
				stPropertySelection[] list = props.GetDescObject(index).GetSelectionList();
				if(list != null)
				{
					foreach(stPropertySelection s in list)
					{
						if(s.sName == pair[1])
							value = s.Value;
					}
				}
				props.setProperty(index, null, value);
			}
			Console.WriteLine(performer.StaticTypeName);
			Console.WriteLine(performer.StaticDescription);
			Console.WriteLine(performer.StaticCategory);
			for(int i = 0; i < props.Count; i++)
				Console.WriteLine(props.GetPropertyName(i) + " = " + props.getProperty(i, null));
			return 0;
		}
	}
}
