/*
 * Holds a project cost code with reference and description text; its nullable ID may stay unset.
 */
namespace BarScan50.Mobile.Core.DAL.Dto
{
    public class ProjectCostCode
    {
        public long? ID { get; set; }
        public string Reference { get; set; }
        public string Description { get; set; }

        public ProjectCostCode()
        {
        }
    }
}
