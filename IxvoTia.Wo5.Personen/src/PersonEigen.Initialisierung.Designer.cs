namespace IxvoTia.Wo5.Personen
{
  using System.Data.SqlClient;
  using System.Windows.Forms;
  using static IxvoTia.OfficeKit.UserAccessRights;

  public partial class PersonEigen
  {
  }
}
