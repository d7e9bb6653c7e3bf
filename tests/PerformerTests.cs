/*
 * Drives DateMath and DateDiff by property index, as Program does: setProperty writes inputs and
 * getProperty reads Result, the time parts and the texts. Helpers build a DateDiff from start, end
 * and unit, a row with a DateTime column named When, and a DataBind stored in a bind property, on
 * which tests fire OnRowIndexChange as a data source would. Other tests round-trip performers
 * through BinaryFormatter, switch clsAppGlobals.RunMode, read texts and icons, and call the
 * set-property method through a clsAction.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using EPControl;
using EPdate;
using Xunit;

// RunMode is global to the host; the tests that switch it must not overlap the others.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PerformerTests
{
	static readonly DateTime Start = new DateTime(2024, 1, 1, 8, 0, 0);

	/// <summary>
	/// Indexes 1, 2 and 3 are DateStart, DateEnd and DiffType, in the order of the names listed in
	/// Performers.
	/// </summary>
	static DateDiff Diff(DateTime start, DateTime end, enumDateType unit)
	{
		DateDiff d = new DateDiff();
		d.setProperty(1, null, start);
		d.setProperty(2, null, end);
		d.setProperty(3, null, unit);
		return d;
	}

	static DataRow Row(DateTime value)
	{
		DataTable t = new DataTable();
		t.Columns.Add("When", typeof(DateTime));
		return t.Rows.Add(value);
	}

	/// <summary>
	/// Returns the DataBind that was stored in the property, so a test can later fire
	/// OnRowIndexChange on that same object.
	/// </summary>
	static DataBind Bind(IProperties performer, int index, string field)
	{
		DataBind db = new DataBind();
		db.BoundField = field;
		performer.setProperty(index, null, db);
		return db;
	}

	[Fact]
	public void DateMathMovesDateByAddValueUnits()
	{
		DateMath m = new DateMath();
		m.setProperty(1, null, new DateTime(2024, 1, 31));
		m.setProperty(2, null, 1);
		m.setProperty(3, null, enumDateType.Month);
		// Jan 31 plus one month gives Feb 29, as 2024 is a leap year and the day is held to the
		// month's end.
		Assert.Equal(new DateTime(2024, 2, 29), m.getProperty(4, null));
		m.setProperty(2, null, -90);
		m.setProperty(3, null, enumDateType.Minute);
		Assert.Equal(new DateTime(2024, 1, 30, 22, 30, 0), m.getProperty(4, null));
		m.setProperty(2, null, int.MaxValue);
		m.setProperty(3, null, enumDateType.Year);
		// Setting int.MaxValue years is accepted; the test expects the out-of-range error only
		// when Result is read.
		Assert.Throws<ArgumentOutOfRangeException>(() => m.getProperty(4, null));
	}

	[Fact]
	public void DateDiffGivesResultInDiffTypeUnit()
	{
		// Start to end is 1 day 12:30:15.250, that is 131415.25 seconds; Day, Hour and Minute
		// divide this by 86400, 3600 and 60 and are compared to 4 decimals.
		DateTime end = new DateTime(2024, 1, 2, 20, 30, 15, 250);
		Assert.Equal(1.0, Diff(Start, new DateTime(2025, 3, 1), enumDateType.Year).getProperty(4, null));
		// 13 is expected although the end falls 8 hours short of 13 months counted from the 08:00
		// start.
		Assert.Equal(13.0, Diff(Start, new DateTime(2025, 2, 1), enumDateType.Month).getProperty(4, null));
		Assert.Equal(1.5210, (double)Diff(Start, end, enumDateType.Day).getProperty(4, null), 4);
		Assert.Equal(36.5042, (double)Diff(Start, end, enumDateType.Hour).getProperty(4, null), 4);
		Assert.Equal(2190.2542, (double)Diff(Start, end, enumDateType.Minute).getProperty(4, null), 4);
		Assert.Equal(131415.25, Diff(Start, end, enumDateType.Second).getProperty(4, null));
		Assert.Equal(131415250.0, Diff(Start, end, enumDateType.Milliseconds).getProperty(4, null));
	}

	[Fact]
	public void YearAndMonthTruncateTowardZero()
	{
		// Jan 31 to Feb 1 is under one month; a span just under a year, either way, is 0 years.
		Assert.Equal(0.0, Diff(new DateTime(2024, 1, 31), new DateTime(2024, 2, 1), enumDateType.Month).getProperty(4, null));
		Assert.Equal(0.0, Diff(new DateTime(2020, 6, 15), new DateTime(2021, 6, 14), enumDateType.Year).getProperty(4, null));
		Assert.Equal(0.0, Diff(new DateTime(2021, 6, 14), new DateTime(2020, 6, 15), enumDateType.Year).getProperty(4, null));
		// Mar 1 back to Jan 15 is one month and about half of another; truncation gives -1, where
		// flooring would give -2.
		Assert.Equal(-1.0, Diff(new DateTime(2024, 3, 1), new DateTime(2024, 1, 15), enumDateType.Month).getProperty(4, null));
	}

	[Fact]
	public void DateDiffGivesTimeDiffTextAndParts()
	{
		// The span is 2 days 1 h 5 min 3 s 7 ms; the text leaves parts unpadded, so 7 ms shows as
		// .7.
		DateDiff d = Diff(Start, new DateTime(2024, 1, 3, 9, 5, 3, 7), enumDateType.Day);
		Assert.Equal("2 days 1:5:3.7", d.getProperty(7, null));
		// Indexes 9 to 13 are Days, Hours, Minutes, Seconds and Milliseconds, expected as boxed
		// ints.
		Assert.Equal(new object[] { 2, 1, 5, 3, 7 }, Enumerable.Range(9, 5).Select(i => d.getProperty(i, null)));
		d.setProperty(8, null, false);
		Assert.Equal("2 days 1:5:3", d.getProperty(7, null));
		// A negative span drops the days and shows each part negative.
		d.setProperty(2, null, new DateTime(2023, 12, 30, 6, 58, 57));
		// The new end lies 2 days 1:01:03 before Start; milliseconds stay hidden because the
		// option is still off.
		Assert.Equal("-1:-1:-3", d.getProperty(7, null));
		// Days still gives -2, though the text leaves the days out.
		Assert.Equal(-2, d.getProperty(9, null));
	}

	[Fact]
	public void UnitPropertyListsAndKeepsOnlyListedUnits()
	{
		PropDateTypeDesc desc = (PropDateTypeDesc)new DateDiff().GetDescObject(3);
		// The list runs from Year to Milliseconds, and setting 4 selects list position 4, Minute.
		Assert.Equal(new[] { "Year", "Month", "Day", "Hour", "Minute", "Second", "Milliseconds" }, desc.GetSelectionList().Select(s => s.sName));
		Assert.False(desc.allowInPlaceEditing());
		Assert.True(desc.objProperty.setProperty(4));
		Assert.Equal(4, desc.SelectIndex());
		Assert.Equal("Minute", desc.ToDispString());
		// The value 7, the text "Hour" and null are each refused with false, and the unit stays
		// Minute.
		Assert.False(desc.objProperty.setProperty(7));
		Assert.False(desc.objProperty.setProperty("Hour"));
		Assert.False(desc.objProperty.setProperty(null));
		Assert.Equal(enumDateType.Minute, desc.objProperty.getCoreValue());
		Assert.Equal(enumDateType.Day, new PropDateType(9).getCoreValue());
	}

	[Fact]
	public void RowChangeCopiesBoundFieldIntoDates()
	{
		DateTime when = new DateTime(2023, 5, 6, 7, 8, 9);
		DateMath m = new DateMath();
		// The DataBind at DateMath's index 5 copies the row's When column into Date, index 1.
		Bind(m, 5, "When").OnRowIndexChange(this, Row(when), null);
		Assert.Equal(when, m.getProperty(1, null));

		DateDiff d = new DateDiff();
		// BindStart (5) feeds DateStart (1) and BindEnd (6) feeds DateEnd (2), each from the row
		// fired on it.
		DataBind start = Bind(d, 5, "When");
		DataBind end = Bind(d, 6, "When");
		start.OnRowIndexChange(this, Row(when), null);
		end.OnRowIndexChange(this, Row(when.AddHours(2)), null);
		Assert.Equal(when, d.getProperty(1, null));
		Assert.Equal(when.AddHours(2), d.getProperty(2, null));

		// No column chosen, or no row: the date stays.
		end.BoundField = "";
		end.OnRowIndexChange(this, Row(when.AddDays(9)), null);
		start.OnRowIndexChange(this, null, null);
		Assert.Equal(when.AddHours(2), d.getProperty(2, null));
		Assert.Equal(when, d.getProperty(1, null));
	}

	static T RoundTrip<T>(T performer)
	{
		BinaryFormatter f = new BinaryFormatter();
		using(MemoryStream s = new MemoryStream())
		{
			f.Serialize(s, performer);
			s.Position = 0;
			return (T)f.Deserialize(s);
		}
	}

	[Fact]
	public void SaveAndLoadKeepValuesUnitAndBinding()
	{
		DateDiff d = Diff(Start, Start.AddMinutes(90), enumDateType.Minute);
		d.setProperty(8, null, false);
		Bind(d, 6, "When");
		DateDiff loaded = RoundTrip(d);
		Assert.Equal(90.0, loaded.getProperty(4, null));
		Assert.Equal(false, loaded.getProperty(8, null));
		Assert.Equal("Minute", loaded.GetDescObject(3).ToDispString());
		// DataBind's handler field is NonSerialized, so the test calls OnDeserialize on the loaded
		// copy before firing a row; the 30-minute row becomes DateEnd and Result reads 30.
		loaded.OnDeserialize();
		((DataBind)loaded.getProperty(6, null)).OnRowIndexChange(this, Row(Start.AddMinutes(30)), null);
		Assert.Equal(30.0, loaded.getProperty(4, null));

		DateMath m = new DateMath();
		m.setProperty(1, null, Start);
		m.setProperty(2, null, 3);
		m.setProperty(3, null, enumDateType.Hour);
		Bind(m, 5, "When");
		DateMath mLoaded = RoundTrip(m);
		Assert.Equal(Start.AddHours(3), mLoaded.getProperty(4, null));
		mLoaded.OnDeserialize();
		((DataBind)mLoaded.getProperty(5, null)).OnRowIndexChange(this, Row(Start.AddDays(1)), null);
		// The row replaces Date, while AddValue 3 and unit Hour survive the round trip, so the
		// result is Start plus one day and three hours.
		Assert.Equal(Start.AddDays(1).AddHours(3), mLoaded.getProperty(4, null));
	}

	[Fact]
	public void ChangedIsSetByDesignTimeChangesOnly()
	{
		DateMath m = new DateMath();
		m.setProperty(2, null, 0);
		Assert.False(m.Changed);
		m.setProperty(2, null, 4);
		Assert.True(m.Changed);

		DateDiff d = new DateDiff();
		// A refused unit, 7, does not set Changed.
		d.setProperty(3, null, 7);
		Assert.False(d.Changed);
		// In run mode, a valid unit change and a new InstanceName leave Changed false, though the
		// unit still changes; finally restores design mode for later tests.
		clsAppGlobals.RunMode = true;
		try
		{
			d.setProperty(3, null, enumDateType.Hour);
			d.InstanceName = "diff1";
			Assert.False(d.Changed);
		}
		finally
		{
			clsAppGlobals.RunMode = false;
		}
		Assert.Equal(enumDateType.Hour, d.getProperty(3, null));
	}

	[Fact]
	public void FormShowsBothImages()
	{
		using(Form f = new FRMRES())
		{
			f.Show();
			Assert.NotNull(((PictureBox)f.Controls["picDateMath"]).Image);
			Assert.NotNull(((PictureBox)f.Controls["picDateDiff"]).Image);
		}
	}

	public static TheoryData<object, string, string, string[]> Performers = new TheoryData<object, string, string, string[]>
	{
		{ new DateMath(), "DateMath", "Date/Time Math", new[] { "Name", "Date", "AddValue", "AddType", "Result", "DataBind" } },
		{ new DateDiff(), "DateDifference", "Date/Time Difference", new[] { "Name", "DateStart", "DateEnd", "DiffType", "Result", "BindStart", "BindEnd", "TimeDiff", "ShowMilliseonds", "Days", "Hours", "Minutes", "Seconds", "Milliseconds" } },
	};

	[Theory]
	[MemberData(nameof(Performers))]
	public void PerformerShowsItsTextsAndIcon(object performer, string typeName, string description, string[] names)
	{
		IPerformer p = (IPerformer)performer;
		IProperties props = (IProperties)performer;
		Assert.Equal(typeName, p.StaticTypeName);
		Assert.Equal(description, p.StaticDescription);
		Assert.Equal("Date and Time", p.StaticCategory);
		Assert.Equal(names, Enumerable.Range(0, props.Count).Select(props.GetPropertyName));
		// Descriptions must start with "The name" for index 0, and none may be empty or repeat
		// another.
		string[] descs = Enumerable.Range(0, props.Count).Select(props.GetPropertyDesc).ToArray();
		Assert.Equal("The name", descs[0]);
		Assert.DoesNotContain(descs, string.IsNullOrEmpty);
		Assert.Equal(descs.Length, descs.Distinct().Count());

		IUIText[] texts = ((IUIResource)performer).GetUITexts();
		Assert.DoesNotContain(null, texts);
		// Among the registered texts, block 0 holds the type name, block 1 the property names,
		// block 2 their descriptions, and blocks 5 and 6 the set-property method's name and
		// description.
		Assert.Equal(typeName, clsAppGlobals.objUIText.GetText((clsUIMessages)texts[0], 0));
		Assert.Equal(names[2], clsAppGlobals.objUIText.GetText((clsUIMessages)texts[1], 2));
		Assert.Equal(descs[2], clsAppGlobals.objUIText.GetText((clsUIMessages)texts[2], 2));
		Assert.Equal("Set property", clsAppGlobals.objUIText.GetText((clsUIMessages)texts[5], 0));
		Assert.Equal("Change the property of this object", clsAppGlobals.objUIText.GetText((clsUIMessages)texts[6], 0));

		// Replacing one instance's icon leaves the shared image untouched, since a fresh instance
		// made through its parameterless constructor still returns the original.
		System.Drawing.Image shared = p.ImageIcon;
		Assert.NotNull(shared);
		p.ImageIcon = new System.Drawing.Bitmap(1, 1);
		Assert.NotSame(shared, p.ImageIcon);
		Assert.Same(shared, ((IPerformer)Activator.CreateInstance(performer.GetType())).ImageIcon);
	}

	/// <summary>
	/// Method 0 takes two parameters: the first picks the target property by PropertyID, the second
	/// carries the value.
	/// </summary>
	static void SetThroughAction(IPerformer performer, int propertyID, object value)
	{
		clsMethod method = performer.getMethod(0);
		Assert.Equal(2, method.ParamCount);
		Assert.Same(performer, method.owner);
		clsAction action = new clsAction();
		action.methodParams = new clsProperty[2];
		for(int i = 0; i < 2; i++)
			action.methodParams[i] = (clsProperty)method.getParameterType(i).objProperty.Clone2();
		clsPerformerProp target = new clsPerformerProp();
		target.PropertyID = propertyID;
		action.methodParams[0].setProperty(target);
		action.methodParams[1].setProperty(value);
		performer.DO(action, null, null);
	}

	[Fact]
	public void SetPropertyActionChangesThePickedProperty()
	{
		DateMath m = new DateMath();
		m.setProperty(1, null, Start);
		m.setProperty(3, null, enumDateType.Day);
		SetThroughAction(m, 2, 3);
		Assert.Equal(Start.AddDays(3), m.getProperty(4, null));

		DateDiff d = Diff(Start, Start.AddHours(3), enumDateType.Day);
		SetThroughAction(d, 3, enumDateType.Hour);
		Assert.Equal(3.0, d.getProperty(4, null));
		// A unit of 7 is refused through the action just as through setProperty, so Hour stays.
		SetThroughAction(d, 3, 7);
		Assert.Equal(enumDateType.Hour, d.getProperty(3, null));
		// A broken action is reported, not thrown.
		d.DO(new clsAction(), null, null);
	}

}
