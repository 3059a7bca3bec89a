using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class Form1Tests
{
	private static T Field<T>(Form1 form, string name)
	{
		return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
	}

	[Fact]
	public void ElementsCheckboxSwitchesAdHocButtonOffAndOn()
	{
		using (Form1 form = new Form1())
		{
			CheckBox check = Field<CheckBox>(form, "Check_ForXmlElements");
			Button manual = Field<Button>(form, "ButtonManual");

			check.Checked = true;
			Assert.False(manual.Enabled);
			check.Checked = false;
			Assert.True(manual.Enabled);
		}
	}
}
