using SimmoTech.Utils.Serialization;

namespace IxvoTia.OfficeKit.Business.Logic
{
    public partial class BusinessLogic
    {
        
    }
}
