namespace IxvoTia.Wo5.Personen
{
  using System.Data.SqlClient;
  using System.Windows.Forms;
  using IxvoTia.OfficeKit.UserAccessRights;
  using IxvoTia.OfficeKit.Wo5XMLHandling;

  public partial class PersonEigen
  {
  }
}
