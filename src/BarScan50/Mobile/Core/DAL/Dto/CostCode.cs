/*
 * Plain settable record with a nullable numeric ID and Code plus text Reference and Description.
 */
namespace BarScan50.Mobile.Core.DAL.Dto
{
    public class CostCode
    {
        public long? ID{ get; set; }
        public string Reference{ get; set; }
        public long? Code{ get; set; }
        public string Description{ get; set; }

        public CostCode()
        {
        }
    }
}
