/*
 * Employee record held in public fields, printed as last name, comma, first name.
 */
using System;

public class Employee
{
  #region Generated Properties
  public int ID;
  public string FirstName;
  public string LastName;
  public string Position;
  public DateTime Hired;
  public int Age;
  public System.Collections.Specialized.StringCollection Territories;
  #endregion

  public override string ToString()
  {
    // Null names concatenate as empty strings, leaving just the comma and space.
    return LastName + ", " + FirstName;
  }
}
