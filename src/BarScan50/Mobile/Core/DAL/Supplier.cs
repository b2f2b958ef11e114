/*
 * Data record for a supplier: its numeric ID, account reference and name.
 */
namespace BarScan50.Mobile.Core.DAL
{
    public class Supplier
    {
        public long ID { get; set; }
        public string AccountRef { get; set; }
        public string Name { get; set; }
    }
}
