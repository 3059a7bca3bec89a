/*
 * Each test gets a fresh Form1, reaches its private controls and methods through reflection, fills
 * in the input controls, raises a button's Click, and compares the texts shown and the Event Log
 * rows with Northwind values. The SqlServer collection shares one SqlServerFixture, so the server
 * process is started once for all these tests and the tests in the collection do not run in
 * parallel.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Drives Form1 as a user does: the settings are set on its controls, a button's Click
/// handler runs, and the results are read back from the controls and the Event Log.
/// The loads run against the SQL Server stand-in.
/// </summary>
[Collection("SqlServer")]
public class Form1Tests
{
	/// <summary>
	/// OnClick on Control is protected, so these flags reach it as well as the form's private
	/// fields.
	/// </summary>
	private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	/// <summary>
	/// xUnit builds a new test class instance for each fact, so no control state carries over
	/// between tests.
	/// </summary>
	private readonly Form1 form = new Form1();

	/// <summary>
	/// GetField returns null for an unknown name, so a misspelt field fails with a
	/// NullReferenceException.
	/// </summary>
	private T Field<T>(string name)
	{
		return (T)typeof(Form1).GetField(name, Private).GetValue(form);
	}

	private string Text(string name)
	{
		return Field<Control>(name).Text;
	}

	private void Load(string button, int employeeID, bool forXmlElements, int iterations)
	{
		Field<TextBox>("EmployeeID").Text = employeeID.ToString();
		Field<TextBox>("Iterations").Text = iterations.ToString();
		Field<CheckBox>("Check_ForXmlElements").Checked = forXmlElements;
		// Calling the protected OnClick raises Click without showing the form or running a message
		// loop, and the handler reads the inputs set above.
		typeof(Control).GetMethod("OnClick", Private).Invoke(Field<Button>(button), new object[] { EventArgs.Empty });
	}

	private string[] Territories(string comboBox)
	{
		return Field<ComboBox>(comboBox).Items.Cast<object>().Select(t => t.ToString()).ToArray();
	}

	private string[] EventLog()
	{
		// Each row reads as type, name and value, for example "UnknownElement terr=Wilton".
		return Field<ListView>("ExceptionList").Items.Cast<ListViewItem>()
			.Select(i => i.Text + " " + i.SubItems[1].Text + "=" + i.SubItems[2].Text).ToArray();
	}

	/// <summary>Nancy Davolio as the "Employee Data" group shows her.</summary>
	private void AssertNancy()
	{
		Assert.Equal("1", Text("EmpID"));
		Assert.Equal("Davolio, Nancy", Text("EmpName"));
		Assert.Equal("Sales Representative", Text("EmpPosition"));
		// Both sides use the same pattern under the current culture, so the test holds under any
		// locale.
		Assert.Equal(new DateTime(1992, 5, 1).ToString("MMMM dd, yyyy (ddd)"), Text("EmpHired"));
		Assert.Equal((DateTime.Now.Year - 1948).ToString(), Text("EmpAge"));
		Assert.Equal(new[] { "Wilton", "Neward" }, Territories("EmpTerritories"));
		Assert.EndsWith(" ms", Text("PerfCounter"));
	}

	[Fact]
	public void MainOpensTheWindow()
	{
		string title = null;
		// Main runs a message loop that needs an STA thread, and it returns once the form is
		// closed.
		Thread main = new Thread(() =>
		{
			EventHandler shown = null;
			shown = (sender, e) =>
			{
				// Unsubscribing first makes the handler run only on the first Idle.
				Application.Idle -= shown;
				title = Application.OpenForms[0].Text;
				Application.OpenForms[0].Close();
			};
			Application.Idle += shown;
			typeof(Form1).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		});
		main.SetApartmentState(ApartmentState.STA);
		main.Start();

		// The timeout turns a window that never closes into a failed test.
		Assert.True(main.Join(TimeSpan.FromMinutes(1)));
		Assert.Equal("Serializing SQL data to classes", title);
	}

	[Fact]
	public void ElementsCheckboxSwitchesAdHocButtonOffAndOn()
	{
		CheckBox check = Field<CheckBox>("Check_ForXmlElements");
		Button manual = Field<Button>("ButtonManual");

		check.Checked = true;
		Assert.False(manual.Enabled);
		check.Checked = false;
		Assert.True(manual.Enabled);
	}

	[Fact]
	public void XmlSerializerLoadsAttributeFormat()
	{
		Load("ButtonLoad", 1, false, 1);

		AssertNancy();
		Assert.Equal(new[] {
			"UnknownAttribute birthdate=1948-12-08T00:00:00",
			"UnknownElement terr=",
			"UnknownElement terr=" }, EventLog());
		// The fourth column holds the position of the unknown node in the XML text.
		Assert.StartsWith("row:1, col:", Field<ListView>("ExceptionList").Items[0].SubItems[3].Text);
	}

	[Fact]
	public void XmlSerializerLoadsElementFormat()
	{
		Load("ButtonLoad", 1, true, 1);

		AssertNancy();
		Assert.Equal(new[] {
			"UnknownElement birthdate=1948-12-08T00:00:00",
			"UnknownElement terr=Wilton",
			"UnknownElement terr=Neward" }, EventLog());
	}

	[Fact]
	public void AdHocCodeLoadsEmployeeOnEveryIteration()
	{
		Load("ButtonManual", 5, false, 3);

		Assert.Equal("5", Text("mEmpID"));
		Assert.Equal("Buchanan, Steven", Text("mEmpName"));
		Assert.Equal("Sales Manager", Text("mEmpPosition"));
		Assert.Equal(new DateTime(1993, 10, 17).ToString("MMMM dd, yyyy (ddd)"), Text("mEmpHired"));
		Assert.Equal((DateTime.Now.Year - 1955).ToString(), Text("mEmpAge"));
		Assert.Equal(new[] { "Providence", "Morristown", "Edison", "New York", "New York", "Mellvile", "Fairport" },
			Territories("mEmpTerritories"));
		Assert.EndsWith(" ms", Text("PerfCounterManual"));
	}

	[Fact]
	public void EmployeeWithoutRowsCannotBeDeserialized()
	{
		// With no rows for ID 99, LoadEmployeeData returns null, and the Load button then leaves
		// EmpID empty.
		object employee = typeof(Form1).GetMethod("LoadEmployeeData", Private).Invoke(form, new object[] { 99, false });

		Assert.Null(employee);

		Load("ButtonLoad", 99, false, 1);

		Assert.Equal("", Text("EmpID"));
	}
}
