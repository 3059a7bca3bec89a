using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Data.SqlClient;

/// <summary>
/// Demo of manual SQL data mapping to (serializable) .NET classes.
/// This .cs file is the main window of the demo application.
/// </summary>
public class Form1 : System.Windows.Forms.Form
{
	
	/// <summary>
	/// A missing "Northwind" connection string entry makes this static initializer throw, and then
	/// no member of Form1 can be used.
	/// </summary>
	private static readonly string NWindConnection = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;

	private System.Windows.Forms.Label Info;
	private System.Windows.Forms.Button ButtonLoad;
	private System.Windows.Forms.TextBox EmployeeID;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.ListView ExceptionList;
	private System.Windows.Forms.ColumnHeader ColEvent;
	private System.Windows.Forms.ColumnHeader ColElement;
	private System.Windows.Forms.ColumnHeader ColElemValue;
	private System.Windows.Forms.ColumnHeader ColLinePos;
	private System.Windows.Forms.GroupBox groupEmployee;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.TextBox EmpName;
	private System.Windows.Forms.TextBox EmpPosition;
	private System.Windows.Forms.TextBox EmpHired;
	private System.Windows.Forms.CheckBox Check_ForXmlElements;
	private System.Windows.Forms.Label label5;
	private System.Windows.Forms.TextBox EmpID;
	private System.Windows.Forms.TextBox EmpAge;
	private System.Windows.Forms.Label label6;
	private System.Windows.Forms.ComboBox EmpTerritories;
	private System.Windows.Forms.Button ButtonManual;
	private System.Windows.Forms.GroupBox groupBox1;
	private System.Windows.Forms.Label label9;
	private System.Windows.Forms.Label label10;
	private System.Windows.Forms.Label label11;
	private System.Windows.Forms.Label label12;
	private System.Windows.Forms.Label label13;
	private System.Windows.Forms.TextBox mEmpID;
	private System.Windows.Forms.TextBox mEmpName;
	private System.Windows.Forms.TextBox mEmpPosition;
	private System.Windows.Forms.TextBox mEmpHired;
	private System.Windows.Forms.TextBox mEmpAge;
	private System.Windows.Forms.ComboBox mEmpTerritories;
	private System.Windows.Forms.Label PerfCounter;
	private System.Windows.Forms.Label PerfCounterManual;
	private System.Windows.Forms.Label label7;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.TextBox Iterations;
    private System.Windows.Forms.Label label8;

    /// <summary>
    /// A handy property that gets (and sets) from our Iterations TextBox
    /// </summary>
    private int NumberOfIterations
    {
        // Text that is not an integer throws FormatException here.
        get {return Convert.ToInt32(Iterations.Text);}
        set {Iterations.Text = value.ToString();}
    }

	public Form1() { InitializeComponent(); }

	[STAThread]
	static void Main() { Application.Run(new Form1()); }

	#region Windows Form Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.Info = new System.Windows.Forms.Label();
		this.ButtonLoad = new System.Windows.Forms.Button();
		this.groupEmployee = new System.Windows.Forms.GroupBox();
		this.EmpTerritories = new System.Windows.Forms.ComboBox();
		this.label6 = new System.Windows.Forms.Label();
		this.EmpAge = new System.Windows.Forms.TextBox();
		this.EmpID = new System.Windows.Forms.TextBox();
		this.label5 = new System.Windows.Forms.Label();
		this.EmpHired = new System.Windows.Forms.TextBox();
		this.EmpPosition = new System.Windows.Forms.TextBox();
		this.EmpName = new System.Windows.Forms.TextBox();
		this.label4 = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.EmployeeID = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.ExceptionList = new System.Windows.Forms.ListView();
		this.ColEvent = new System.Windows.Forms.ColumnHeader();
		this.ColElement = new System.Windows.Forms.ColumnHeader();
		this.ColElemValue = new System.Windows.Forms.ColumnHeader();
		this.ColLinePos = new System.Windows.Forms.ColumnHeader();
		this.Check_ForXmlElements = new System.Windows.Forms.CheckBox();
		this.ButtonManual = new System.Windows.Forms.Button();
		this.PerfCounter = new System.Windows.Forms.Label();
		this.PerfCounterManual = new System.Windows.Forms.Label();
		this.groupBox1 = new System.Windows.Forms.GroupBox();
		this.mEmpTerritories = new System.Windows.Forms.ComboBox();
		this.label9 = new System.Windows.Forms.Label();
		this.mEmpAge = new System.Windows.Forms.TextBox();
		this.mEmpID = new System.Windows.Forms.TextBox();
		this.label10 = new System.Windows.Forms.Label();
		this.mEmpHired = new System.Windows.Forms.TextBox();
		this.mEmpPosition = new System.Windows.Forms.TextBox();
		this.mEmpName = new System.Windows.Forms.TextBox();
		this.label11 = new System.Windows.Forms.Label();
		this.label12 = new System.Windows.Forms.Label();
		this.label13 = new System.Windows.Forms.Label();
		this.label7 = new System.Windows.Forms.Label();
		this.groupBox2 = new System.Windows.Forms.GroupBox();
		this.Iterations = new System.Windows.Forms.TextBox();
		this.label8 = new System.Windows.Forms.Label();
		this.groupEmployee.SuspendLayout();
		this.groupBox1.SuspendLayout();
		this.groupBox2.SuspendLayout();
		this.SuspendLayout();
		// 
		// Info
		// 
		this.Info.BackColor = System.Drawing.SystemColors.HighlightText;
		this.Info.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.Info.Location = new System.Drawing.Point(8, 8);
		this.Info.Name = "Info";
		this.Info.Size = new System.Drawing.Size(592, 40);
		this.Info.TabIndex = 0;
		this.Info.Text = "The Employee class loads data from Northwind by executing the following query:  " + 
			" SELECT <fields> FROM Employees WHERE employeeid=@id";
		this.Info.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// ButtonLoad
		// 
		this.ButtonLoad.Location = new System.Drawing.Point(320, 128);
		this.ButtonLoad.Name = "ButtonLoad";
		this.ButtonLoad.Size = new System.Drawing.Size(272, 24);
		this.ButtonLoad.TabIndex = 1;
		this.ButtonLoad.Text = "Load using the XML Serializer...";
		this.ButtonLoad.Click += new System.EventHandler(this.ButtonLoad_Click);
		// 
		// groupEmployee
		// 
		this.groupEmployee.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.EmpTerritories,
																					this.label6,
																					this.EmpAge,
																					this.EmpID,
																					this.label5,
																					this.EmpHired,
																					this.EmpPosition,
																					this.EmpName,
																					this.label4,
																					this.label3,
																					this.label2});
		this.groupEmployee.Location = new System.Drawing.Point(312, 160);
		this.groupEmployee.Name = "groupEmployee";
		this.groupEmployee.Size = new System.Drawing.Size(288, 152);
		this.groupEmployee.TabIndex = 3;
		this.groupEmployee.TabStop = false;
		this.groupEmployee.Text = "Employee Data";
		// 
		// EmpTerritories
		// 
		this.EmpTerritories.BackColor = System.Drawing.SystemColors.Info;
		this.EmpTerritories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.EmpTerritories.Location = new System.Drawing.Point(88, 120);
		this.EmpTerritories.Name = "EmpTerritories";
		this.EmpTerritories.Size = new System.Drawing.Size(184, 21);
		this.EmpTerritories.TabIndex = 10;
		// 
		// label6
		// 
		this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label6.Location = new System.Drawing.Point(16, 120);
		this.label6.Name = "label6";
		this.label6.Size = new System.Drawing.Size(56, 20);
		this.label6.TabIndex = 9;
		this.label6.Text = "Territory";
		this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// EmpAge
		// 
		this.EmpAge.BackColor = System.Drawing.SystemColors.Info;
		this.EmpAge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.EmpAge.Location = new System.Drawing.Point(88, 96);
		this.EmpAge.Name = "EmpAge";
		this.EmpAge.ReadOnly = true;
		this.EmpAge.Size = new System.Drawing.Size(184, 20);
		this.EmpAge.TabIndex = 8;
		this.EmpAge.Text = "";
		// 
		// EmpID
		// 
		this.EmpID.BackColor = System.Drawing.SystemColors.Info;
		this.EmpID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.EmpID.Location = new System.Drawing.Point(88, 24);
		this.EmpID.Name = "EmpID";
		this.EmpID.ReadOnly = true;
		this.EmpID.Size = new System.Drawing.Size(32, 20);
		this.EmpID.TabIndex = 7;
		this.EmpID.Text = "";
		// 
		// label5
		// 
		this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label5.Location = new System.Drawing.Point(40, 96);
		this.label5.Name = "label5";
		this.label5.Size = new System.Drawing.Size(32, 20);
		this.label5.TabIndex = 6;
		this.label5.Text = "Age";
		this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// EmpHired
		// 
		this.EmpHired.BackColor = System.Drawing.SystemColors.Info;
		this.EmpHired.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.EmpHired.Location = new System.Drawing.Point(88, 72);
		this.EmpHired.Name = "EmpHired";
		this.EmpHired.ReadOnly = true;
		this.EmpHired.Size = new System.Drawing.Size(184, 20);
		this.EmpHired.TabIndex = 5;
		this.EmpHired.Text = "";
		// 
		// EmpPosition
		// 
		this.EmpPosition.BackColor = System.Drawing.SystemColors.Info;
		this.EmpPosition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.EmpPosition.Location = new System.Drawing.Point(88, 48);
		this.EmpPosition.Name = "EmpPosition";
		this.EmpPosition.ReadOnly = true;
		this.EmpPosition.Size = new System.Drawing.Size(184, 20);
		this.EmpPosition.TabIndex = 4;
		this.EmpPosition.Text = "";
		// 
		// EmpName
		// 
		this.EmpName.BackColor = System.Drawing.SystemColors.Info;
		this.EmpName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.EmpName.Location = new System.Drawing.Point(128, 24);
		this.EmpName.Name = "EmpName";
		this.EmpName.ReadOnly = true;
		this.EmpName.Size = new System.Drawing.Size(144, 20);
		this.EmpName.TabIndex = 3;
		this.EmpName.Text = "";
		// 
		// label4
		// 
		this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label4.Location = new System.Drawing.Point(8, 72);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(64, 20);
		this.label4.TabIndex = 2;
		this.label4.Text = "Hire Date";
		this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// label3
		// 
		this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label3.Location = new System.Drawing.Point(16, 48);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(56, 20);
		this.label3.TabIndex = 1;
		this.label3.Text = "Position ";
		this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// label2
		// 
		this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label2.Location = new System.Drawing.Point(32, 24);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(40, 20);
		this.label2.TabIndex = 0;
		this.label2.Text = "Name";
		this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// EmployeeID
		// 
		this.EmployeeID.Location = new System.Drawing.Point(80, 24);
		this.EmployeeID.Name = "EmployeeID";
		this.EmployeeID.Size = new System.Drawing.Size(40, 20);
		this.EmployeeID.TabIndex = 4;
		this.EmployeeID.Text = "1";
		// 
		// label1
		// 
		this.label1.Location = new System.Drawing.Point(8, 24);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(72, 23);
		this.label1.TabIndex = 5;
		this.label1.Text = "Employee ID";
		this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// ExceptionList
		// 
		this.ExceptionList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.ColEvent,
																						this.ColElement,
																						this.ColElemValue,
																						this.ColLinePos});
		this.ExceptionList.Location = new System.Drawing.Point(8, 368);
		this.ExceptionList.Name = "ExceptionList";
		this.ExceptionList.Size = new System.Drawing.Size(592, 120);
		this.ExceptionList.TabIndex = 8;
		this.ExceptionList.View = System.Windows.Forms.View.Details;
		// 
		// ColEvent
		// 
		this.ColEvent.Text = "Event Type";
		this.ColEvent.Width = 120;
		// 
		// ColElement
		// 
		this.ColElement.Text = "Element";
		this.ColElement.Width = 120;
		// 
		// ColElemValue
		// 
		this.ColElemValue.Text = "Element Value";
		this.ColElemValue.Width = 210;
		// 
		// ColLinePos
		// 
		this.ColLinePos.Text = "Position";
		this.ColLinePos.Width = 99;
		// 
		// Check_ForXmlElements
		// 
		this.Check_ForXmlElements.Location = new System.Drawing.Point(152, 24);
		this.Check_ForXmlElements.Name = "Check_ForXmlElements";
		this.Check_ForXmlElements.TabIndex = 0;
		this.Check_ForXmlElements.Text = "Use FOR XML, ELEMENTS";
		this.Check_ForXmlElements.Size = new System.Drawing.Size(176, 24);
		this.Check_ForXmlElements.CheckedChanged += new System.EventHandler(this.Check_ForXmlElements_CheckedChanged);
		// 
		// ButtonManual
		// 
		this.ButtonManual.Location = new System.Drawing.Point(24, 128);
		this.ButtonManual.Name = "ButtonManual";
		this.ButtonManual.Size = new System.Drawing.Size(272, 24);
		this.ButtonManual.TabIndex = 1;
		this.ButtonManual.Text = "Load using ad-hoc code...";
		this.ButtonManual.Click += new System.EventHandler(this.ButtonManual_Click);
		// 
		// PerfCounter
		// 
		this.PerfCounter.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(128)));
		this.PerfCounter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.PerfCounter.Location = new System.Drawing.Point(312, 320);
		this.PerfCounter.Name = "PerfCounter";
		this.PerfCounter.Size = new System.Drawing.Size(288, 16);
		this.PerfCounter.TabIndex = 10;
		// 
		// PerfCounterManual
		// 
		this.PerfCounterManual.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(128)));
		this.PerfCounterManual.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.PerfCounterManual.Location = new System.Drawing.Point(16, 320);
		this.PerfCounterManual.Name = "PerfCounterManual";
		this.PerfCounterManual.Size = new System.Drawing.Size(288, 16);
		this.PerfCounterManual.TabIndex = 11;
		// 
		// groupBox1
		// 
		this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.mEmpTerritories,
																				this.label9,
																				this.mEmpAge,
																				this.mEmpID,
																				this.label10,
																				this.mEmpHired,
																				this.mEmpPosition,
																				this.mEmpName,
																				this.label11,
																				this.label12,
																				this.label13});
		this.groupBox1.Location = new System.Drawing.Point(16, 160);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new System.Drawing.Size(288, 152);
		this.groupBox1.TabIndex = 11;
		this.groupBox1.TabStop = false;
		this.groupBox1.Text = "Employee Data (Manual)";
		// 
		// mEmpTerritories
		// 
		this.mEmpTerritories.BackColor = System.Drawing.SystemColors.Info;
		this.mEmpTerritories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.mEmpTerritories.Location = new System.Drawing.Point(88, 120);
		this.mEmpTerritories.Name = "mEmpTerritories";
		this.mEmpTerritories.Size = new System.Drawing.Size(184, 21);
		this.mEmpTerritories.TabIndex = 10;
		// 
		// label9
		// 
		this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label9.Location = new System.Drawing.Point(16, 120);
		this.label9.Name = "label9";
		this.label9.Size = new System.Drawing.Size(56, 20);
		this.label9.TabIndex = 9;
		this.label9.Text = "Territory";
		this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// mEmpAge
		// 
		this.mEmpAge.BackColor = System.Drawing.SystemColors.Info;
		this.mEmpAge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.mEmpAge.Location = new System.Drawing.Point(88, 96);
		this.mEmpAge.Name = "mEmpAge";
		this.mEmpAge.ReadOnly = true;
		this.mEmpAge.Size = new System.Drawing.Size(184, 20);
		this.mEmpAge.TabIndex = 8;
		this.mEmpAge.Text = "";
		// 
		// mEmpID
		// 
		this.mEmpID.BackColor = System.Drawing.SystemColors.Info;
		this.mEmpID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.mEmpID.Location = new System.Drawing.Point(88, 24);
		this.mEmpID.Name = "mEmpID";
		this.mEmpID.ReadOnly = true;
		this.mEmpID.Size = new System.Drawing.Size(32, 20);
		this.mEmpID.TabIndex = 7;
		this.mEmpID.Text = "";
		// 
		// label10
		// 
		this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label10.Location = new System.Drawing.Point(40, 96);
		this.label10.Name = "label10";
		this.label10.Size = new System.Drawing.Size(32, 20);
		this.label10.TabIndex = 6;
		this.label10.Text = "Age";
		this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// mEmpHired
		// 
		this.mEmpHired.BackColor = System.Drawing.SystemColors.Info;
		this.mEmpHired.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.mEmpHired.Location = new System.Drawing.Point(88, 72);
		this.mEmpHired.Name = "mEmpHired";
		this.mEmpHired.ReadOnly = true;
		this.mEmpHired.Size = new System.Drawing.Size(184, 20);
		this.mEmpHired.TabIndex = 5;
		this.mEmpHired.Text = "";
		// 
		// mEmpPosition
		// 
		this.mEmpPosition.BackColor = System.Drawing.SystemColors.Info;
		this.mEmpPosition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.mEmpPosition.Location = new System.Drawing.Point(88, 48);
		this.mEmpPosition.Name = "mEmpPosition";
		this.mEmpPosition.ReadOnly = true;
		this.mEmpPosition.Size = new System.Drawing.Size(184, 20);
		this.mEmpPosition.TabIndex = 4;
		this.mEmpPosition.Text = "";
		// 
		// mEmpName
		// 
		this.mEmpName.BackColor = System.Drawing.SystemColors.Info;
		this.mEmpName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.mEmpName.Location = new System.Drawing.Point(128, 24);
		this.mEmpName.Name = "mEmpName";
		this.mEmpName.ReadOnly = true;
		this.mEmpName.Size = new System.Drawing.Size(144, 20);
		this.mEmpName.TabIndex = 3;
		this.mEmpName.Text = "";
		// 
		// label11
		// 
		this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label11.Location = new System.Drawing.Point(8, 72);
		this.label11.Name = "label11";
		this.label11.Size = new System.Drawing.Size(64, 20);
		this.label11.TabIndex = 2;
		this.label11.Text = "Hire Date";
		this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// label12
		// 
		this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label12.Location = new System.Drawing.Point(16, 48);
		this.label12.Name = "label12";
		this.label12.Size = new System.Drawing.Size(56, 20);
		this.label12.TabIndex = 1;
		this.label12.Text = "Position ";
		this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// label13
		// 
		this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label13.Location = new System.Drawing.Point(32, 24);
		this.label13.Name = "label13";
		this.label13.Size = new System.Drawing.Size(40, 20);
		this.label13.TabIndex = 0;
		this.label13.Text = "Name";
		this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// label7
		// 
		this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label7.Location = new System.Drawing.Point(8, 352);
		this.label7.Name = "label7";
		this.label7.Size = new System.Drawing.Size(160, 16);
		this.label7.TabIndex = 12;
		this.label7.Text = "Event Log";
		// 
		// groupBox2
		// 
		this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.label8,
																				this.Iterations,
																				this.label1,
																				this.EmployeeID,
																				this.Check_ForXmlElements});
		this.groupBox2.Location = new System.Drawing.Point(16, 64);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.Size = new System.Drawing.Size(584, 56);
		this.groupBox2.TabIndex = 13;
		this.groupBox2.TabStop = false;
		this.groupBox2.Text = "Settings";
		// 
		// Iterations
		// 
		this.Iterations.Location = new System.Drawing.Point(528, 24);
		this.Iterations.Name = "Iterations";
		this.Iterations.Size = new System.Drawing.Size(48, 20);
		this.Iterations.TabIndex = 6;
		this.Iterations.Text = "1";
		// 
		// label8
		// 
		this.label8.Location = new System.Drawing.Point(456, 24);
		this.label8.Name = "label8";
		this.label8.Size = new System.Drawing.Size(72, 23);
		this.label8.TabIndex = 7;
		this.label8.Text = "Iterations";
		this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// Form1
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(610, 495);
		this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	  this.groupBox2,
																	  this.label7,
																	  this.PerfCounterManual,
																	  this.PerfCounter,
																	  this.ExceptionList,
																	  this.groupEmployee,
																	  this.ButtonLoad,
																	  this.Info,
																	  this.groupBox1,
																	  this.ButtonManual});
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		this.Name = "Form1";
		this.Text = "Serializing SQL data to classes";
		this.groupEmployee.ResumeLayout(false);
		this.groupBox1.ResumeLayout(false);
		this.groupBox2.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion

	/// <summary>
	/// Calls LoadEmployeeData() to get the data and show it, 
	/// also times it with DateTime.Now.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void ButtonLoad_Click(object sender, System.EventArgs e)
	{
		// The list is emptied so only this load's unknown nodes are shown. The manual path adds no
		// entries.
		ExceptionList.Items.Clear();
				
		// count performance from here
		DateTime start1 = DateTime.Now;

		Employee emp = LoadEmployeeData(Convert.ToInt32(EmployeeID.Text), 
			Check_ForXmlElements.Checked);

		// and until here
		DateTime end1 = DateTime.Now;

		// figure intervals and show perf results
		TimeSpan diff1 = end1.Subtract(start1);
		// The interval covers building the serializer, opening the connection and all iterations,
		// not a single load.
		PerfCounter.Text = diff1.TotalMilliseconds.ToString() + " ms";

		// The result is null when the loop never ran or no reader could be deserialized.
		if (emp != null)
			ShowEmployeeData(emp);		
	}

	/// <summary>
	/// This performs the actual data loading using XmlSerialization.
	/// Besides the regular loading parameters, it also takes a flag
	/// forXmlElements, which if true tells us to expect data back
	/// with the ELEMENTS option rather than as attributes.
	/// </summary>
	/// <param name="empID"></param>
	/// <param name="forXmlElements"></param>
	/// <returns></returns>
	private Employee LoadEmployeeData(int empID, bool forXmlElements) 
	{
		// prepare
		XmlSerializer ser = PrepareEmployeeTypeSerializer(forXmlElements);
		SqlConnection conn = new SqlConnection(NWindConnection);
		SqlCommand cmd = PrepareSqlCommand(empID, conn, forXmlElements);
		// The connection stays open across all iterations and is closed only after the loop. An
		// exception thrown inside the loop skips that Close.
		conn.Open();
		
		Employee retval = null;
		
		// NumberOfIterations is re-read from the TextBox on each pass. With zero or a negative
		// count the body never runs and null is returned. Only the last pass's object is kept.
		for (int i=0; i<NumberOfIterations; i++)
		{
			// execute
			XmlReader xtr = cmd.ExecuteXmlReader();

			// deserialize
			if (ser.CanDeserialize(xtr)) 
			{
				retval = (Employee)ser.Deserialize(xtr);
				// The query never selects employeeid, so the deserializer cannot fill ID. It has
				// to be copied from the argument after every Deserialize call.
				retval.ID = empID;			// important!!
			}
			else
				Console.WriteLine("Cannot deserialize");

			// cleanup iteration
			xtr.Close();
		}

		// cleanup
		conn.Close();

		// return
		return retval;
	}

	/// <summary>
	/// Support method for loading data with XmlSerializer.
	/// This takes the input parameters and creates 
	/// a SqlCommand object from them.
	/// The only difference between each of the calls
	/// is whether FOR XML AUTO or FOR XML AUTO, ELEMENTS
	/// was chosen.
	/// </summary>
	/// <param name="empID"></param>
	/// <param name="conn"></param>
	/// <param name="forXmlElements"></param>
	/// <returns></returns>
	private SqlCommand PrepareSqlCommand(int empID, SqlConnection conn, bool forXmlElements)
	{
		// The inner joins return no rows for an employee without territories. Then CanDeserialize
		// fails and null comes back.
		string cmdText = "SELECT firstname, lastname, title, hiredate, birthdate, terr.territorydescription " + 
			"FROM employees AS employees INNER JOIN EmployeeTerritories AS empterr ON employees.employeeid=empterr.employeeid " + 
			"INNER JOIN Territories AS terr ON empterr.territoryid=terr.territoryid " + 
			"WHERE employees.employeeid=@empID " + 
			"FOR XML AUTO";		// to avoid explicit schema tagging
			
		if (forXmlElements) // add more to it if necessary
			cmdText += ", ELEMENTS";

		SqlCommand cmd = new SqlCommand(cmdText, conn);
		// The id travels as a parameter rather than being concatenated into the SQL text.
		cmd.Parameters.Add("@empID", empID);
		return cmd;
	}

	/// <summary>
	/// Support method for preparing to deserialize using XmlSerializer
	/// This sets the attribute overrides, matching bits and pieces of the
	/// format with our .NET class fields, after which
	/// it creates an XmlSerializer object.
	/// XmlSerializer objects use dynamically generated classes, 
	/// which cost time to instantiate, so we do this once, outside the loop.
	/// </summary>
	/// <param name="forXmlElements"></param>
	/// <returns></returns>
	private XmlSerializer PrepareEmployeeTypeSerializer(bool forXmlElements)
	{
		XmlAttributeOverrides ao;
			
		// this part of the code is needed in case we expect 
		// the XML text data back in ELEMENT format instead of
		// the default attribute format.
		if (forXmlElements)
			ao = PrepareEmployeeTypeOverridesForElements();
		else
			ao = PrepareEmployeeTypeOverrides();

		// serializer object
		XmlSerializer ser = new XmlSerializer(typeof(Employee),ao);
		// wire-up events
		ser.UnknownElement += new XmlElementEventHandler(GotUnknownElement);
		// The handlers run synchronously inside Deserialize, so they can write to controls and to
		// the object being built.
		ser.UnknownAttribute += new XmlAttributeEventHandler(GotUnknownAttribute);

		// return 
		return ser;
	}
		
	/// <summary>
	/// Used in the case we need XML data back in ELEMENT format instead of the default 
	/// attribute format.
	/// </summary>
	/// <returns></returns>
	private XmlAttributeOverrides PrepareEmployeeTypeOverridesForElements()
	{
		XmlAttributeOverrides ao = new XmlAttributeOverrides();

		// set root
		XmlAttributes rootAttrs = new XmlAttributes();
		XmlRootAttribute root = new XmlRootAttribute();
		// This must equal the alias of the employees table in the query, or CanDeserialize rejects
		// the reader.
		root.ElementName = "employees";
		rootAttrs.XmlRoot = root;
		ao.Add(typeof(Employee), rootAttrs);

		// set FirstName: field name different than the attribute from server
		XmlAttributes firstNameAttrs = new XmlAttributes();
		XmlElementAttribute FirstName = new XmlElementAttribute();
		FirstName.ElementName = "firstname";
		firstNameAttrs.XmlElements.Add(FirstName);
		// An override for a member replaces every serialization attribute declared on that member
		// in the Employee class.
		ao.Add(typeof(Employee), "FirstName", firstNameAttrs);

		// set LastName
		XmlAttributes lastNameAttrs = new XmlAttributes();
		// The next line replaces the name given to the constructor, so the element matched is
		// "lastname".
		XmlElementAttribute LastName = new XmlElementAttribute("LastName");
		LastName.ElementName = "lastname";
		lastNameAttrs.XmlElements.Add(LastName);
		ao.Add(typeof(Employee), "LastName", lastNameAttrs);

		// set Position
		XmlAttributes positionAttrs = new XmlAttributes();
		XmlElementAttribute position = new XmlElementAttribute();
		position.ElementName = "title";
		positionAttrs.XmlElements.Add(position);
		ao.Add(typeof(Employee), "Position", positionAttrs);

		// set Hired
		XmlAttributes hiredAttrs = new XmlAttributes();
		XmlElementAttribute hired = new XmlElementAttribute();
		hired.ElementName = "hiredate";
		hiredAttrs.XmlElements.Add(hired);
		ao.Add(typeof(Employee), "Hired", hiredAttrs);
		// notice that Age is not attributed, this way it is picked up by XmlSerializer
		// from the unknown element called "birthdate" and then used to calculate the age

		// finished prepping, return this xmlAttributeOverrides object back
		return ao;
	}

	/// <summary>
	/// Corresponding attribute overrides for data that comes back as attributes
	/// (FOR XML AUTO without ELEMENTS).
	/// The root node name is set to "employees" and each field is mapped
	/// to the matching attribute name.
	/// </summary>
	/// <returns></returns>
	private XmlAttributeOverrides PrepareEmployeeTypeOverrides()
	{
		XmlAttributeOverrides ao = new XmlAttributeOverrides();

		// set root
		XmlAttributes itemRootAttrs = new XmlAttributes();
		XmlRootAttribute itemroot = new XmlRootAttribute();
		// This has the same alias dependency as the elements variant.
		itemroot.ElementName = "employees";
		itemRootAttrs.XmlRoot = itemroot;
		ao.Add(typeof(Employee), itemRootAttrs);

		// set FirstName
		XmlAttributes firstNameAttrs = new XmlAttributes();
		XmlAttributeAttribute FirstName = new System.Xml.Serialization.XmlAttributeAttribute();
		FirstName.AttributeName = "firstname";
		firstNameAttrs.XmlAttribute = FirstName;
		ao.Add(typeof(Employee), "FirstName", firstNameAttrs);

		// set LastName
		XmlAttributes lastNameAttrs = new XmlAttributes();
		XmlAttributeAttribute LastName = new System.Xml.Serialization.XmlAttributeAttribute();
		LastName.AttributeName = "lastname";
		lastNameAttrs.XmlAttribute = LastName;
		ao.Add(typeof(Employee), "LastName", lastNameAttrs);
		
		// set Position
		XmlAttributes positionAttrs = new XmlAttributes();
		XmlAttributeAttribute position = new XmlAttributeAttribute();
		position.AttributeName = "title";
		positionAttrs.XmlAttribute = position;
		ao.Add(typeof(Employee), "Position", positionAttrs);
		
		// set Hired
		XmlAttributes hiredAttrs = new XmlAttributes();
		XmlAttributeAttribute hired = new XmlAttributeAttribute();
		hired.AttributeName = "hiredate";
		hiredAttrs.XmlAttribute = hired;
		ao.Add(typeof(Employee), "Hired", hiredAttrs);
		// notice that Age is not attributed, this way it is picked up by XmlSerializer
		// from the unknown attribute called "birthdate" and then used to calculate the age
		
		// finished prepping, return this xmlAttributeOverrides object back
		return ao;
	}

	/// <summary>
	/// This event is fired when XmlSerializer doesn't know what to do with a certain element.
	/// Every unknown element is traced in the event log.
	/// 
	/// A "birthdate" element is used to calculate the age, and a "terr" element
	/// adds its territory description to the Territories collection.
	/// 
	/// Note that elements which come back as xsi:nil = "true" never trigger this event.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void GotUnknownElement(object sender, XmlElementEventArgs e)
	{
		// cast ObjectBeingDeserialized property 
		Employee emp = (Employee)e.ObjectBeingDeserialized;

		// put a line in the exception list, for display purposes only
		TraceException("UnknownElement", e.Element.Name, 
			e.Element.InnerText,
			"row:" + e.LineNumber.ToString() + ", col:" + e.LinePosition.ToString()
			);

		// switch on missing elements
		if (e.Element.Name=="birthdate") 
		{
			// calc Emp Age
			DateTime birthdate = DateTime.Parse(e.Element.InnerText);
			// Age is a plain difference of calendar years that ignores month and day. A birthdate
			// in December 1960 read in January 2024 gives 64.
			emp.Age = DateTime.Now.Year - birthdate.Year;
		}

		// FOR XML AUTO names elements after the table aliases. Each territory row therefore
		// arrives as a "terr" child nested under the single "employees" element. The serializer
		// maps no member to it, so it only ever reaches this handler.
		if (e.Element.Name=="terr") 
		{
			// ddl population
			if (emp.Territories==null)
				emp.Territories = new System.Collections.Specialized.StringCollection();

			// With ELEMENTS the description is the child element's text. Without it the text is
			// empty and the description sits in the territorydescription attribute.
			if (e.Element.InnerText != string.Empty)
				emp.Territories.Add(e.Element.InnerText);
			else
				emp.Territories.Add(
					e.Element.Attributes["territorydescription"].Value.ToString());
		}

	}

	/// <summary>
	/// Handle when we run into an unknown attribute during XmlSerialization.
	/// This is for the attributes that are not mapped in the attribute-format
	/// query (FOR XML AUTO without ELEMENTS).
	/// 
	/// Every unknown attribute is traced in the event log, and a "birthdate"
	/// attribute is used to calculate the age.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void GotUnknownAttribute(object sender, XmlAttributeEventArgs e)
	{
		// cast ObjectBeingDeserialized property 
		Employee emp = (Employee)e.ObjectBeingDeserialized;

		TraceException("UnknownAttribute", 
			e.Attr.Name, e.Attr.Value, 
			"row:" + e.LineNumber.ToString() + ", col:" + e.LinePosition.ToString()
			);

		// switch on missing attributes
		if (e.Attr.Name=="birthdate") 
		{
			// if parse is successful (it should be)
			DateTime birthdate = DateTime.Parse(e.Attr.Value);
			// This is the same year-only difference as in the element handler. DateTime.Parse
			// throws on a value it cannot read, and that aborts Deserialize.
			emp.Age = DateTime.Now.Year - birthdate.Year;
		}
	}

	/// <summary>
	/// Support method to trace an exception
	/// </summary>
	/// <param name="eventName"></param>
	/// <param name="elem"></param>
	/// <param name="text"></param>
	/// <param name="pos"></param>
	private void TraceException(string eventName,
		string elem, string text, string pos)
	{
		ListViewItem ex;
		ex = ExceptionList.Items.Add(eventName);
		ex.SubItems.Add(elem);
		ex.SubItems.Add(text);
		ex.SubItems.Add(pos);
	}

	/// <summary>
	/// Support callable method to print out the contents of the Emp object.  
	/// This is called after the data is put in to place by XmlSerializer.
	/// </summary>
	/// <param name="emp"></param>
	private void ShowEmployeeData(Employee emp)
	{
		EmpID.Text = emp.ID.ToString();
		EmpName.Text = emp.ToString();
		EmpPosition.Text = emp.Position;
		// Month and day names follow the current culture, for example "January 01, 2000 (Sat)".
		EmpHired.Text = emp.Hired.ToString("MMMM dd, yyyy (ddd)");
		EmpAge.Text = emp.Age.ToString();
		// Binding to a null collection leaves the list empty.
		EmpTerritories.DataSource = emp.Territories;
	}

	/// <summary>
	/// For the "manual" field loading subroutine call
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void ButtonManual_Click(object sender, System.EventArgs e)
	{
		// count performance from here
		DateTime start1 = DateTime.Now;

		Employee emp = LoadEmployeeDataManually(Convert.ToInt32(EmployeeID.Text), 
			Check_ForXmlElements.Checked);

		// and until here
		DateTime end1 = DateTime.Now;

		// figure intervals and show perf results
		TimeSpan diff1 = end1.Subtract(start1);

		// show in the manual lable
		PerfCounterManual.Text = diff1.TotalMilliseconds.ToString() + " ms";

		ShowEmployeeDataManual(emp);
	}

	/// <summary>
	/// This performs the loading of data manually, 
	/// reading the XML without XmlSerializer.
	/// </summary>
	/// <param name="empID"></param>
	/// <param name="forXmlElements"></param>
	/// <returns></returns>
	private Employee LoadEmployeeDataManually(int empID, bool forXmlElements) 
	{
		// prepare
		SqlConnection conn = new SqlConnection(NWindConnection);
		SqlCommand cmd = PrepareSqlCommand(empID, conn, forXmlElements);

		conn.Open();
		
		Employee emp = null;

		// Each pass builds a fresh Employee, so territories from earlier passes never pile up. A
		// count of zero or less returns null.
		for (int i=0; i<NumberOfIterations; i++)
		{
			// execute
			XmlReader xtr = cmd.ExecuteXmlReader();

			// manually read XML
			emp = new Employee();
			emp.ID = empID;			// important!!
		
			// This Read lands on the "employees" element. The attribute loop below reads every
			// field by name on each step, so the same values are assigned once per attribute.
			xtr.Read();  // "move ahead one row"

			while (xtr.MoveToNextAttribute()) 
			{   // all data comes back as attributes
				// The indexer looks up by name from the owning element whatever attribute is
				// current. A missing attribute yields null, and ToString then throws.
				emp.FirstName = xtr["firstname"].ToString();  
				emp.LastName = xtr["lastname"].ToString();
				emp.Position = xtr["title"].ToString();
				emp.Hired = DateTime.Parse(xtr["hiredate"]);
				
				DateTime birthdate = DateTime.Parse(xtr["birthdate"].ToString());
				emp.Age = DateTime.Now.Year - birthdate.Year;
			}


			// run through all the rows remaining
			while (xtr.Read())
			{
				// skip all elements except employee rows
				if (xtr.NodeType==XmlNodeType.Element)
				{
					// load territories
					while (xtr.MoveToNextAttribute()) 
					{
						if (emp.Territories==null)
							emp.Territories = new System.Collections.Specialized.StringCollection();
						// Add runs once per attribute on a terr element. With only
						// territorydescription present, that gives one entry per territory.
						emp.Territories.Add(xtr["territorydescription"].ToString());
					}
				}
			}

			// cleanup iteration
			xtr.Close();
		}

		// cleanup
		conn.Close();

		// return
		return emp;
	}


	/// <summary>
	/// emp must not be null.
	/// </summary>
	private void ShowEmployeeDataManual(Employee emp)
	{
		mEmpID.Text = emp.ID.ToString();
		mEmpName.Text = emp.ToString();
		mEmpPosition.Text = emp.Position;
		mEmpHired.Text = emp.Hired.ToString("MMMM dd, yyyy (ddd)");
		mEmpAge.Text = emp.Age.ToString();
		mEmpTerritories.DataSource = emp.Territories;
	}

	/// <summary>
	/// The manual loader only reads the attribute format, so it is disabled
	/// when FOR XML AUTO, ELEMENTS is chosen.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void Check_ForXmlElements_CheckedChanged(object sender, System.EventArgs e)
	{
		// The manual loader reads employee fields and territory descriptions only as attributes,
		// which the ELEMENTS format does not produce.
		ButtonManual.Enabled = !Check_ForXmlElements.Checked;
	}
}
