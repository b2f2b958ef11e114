/*
 * Holds one company record: a numeric key, a separate string identifier, a name and a
 * negative-stock flag.
 */
namespace BarScan50.Mobile.Core.DAL
{
    public class Company
    {
        public long ID { get; set; }
        public string CompanyID { get; set; }
        public string Name { get; set; }
        public bool AllowNegativeStock { get; set; }

        public Company()
        {
        }
    }
}
