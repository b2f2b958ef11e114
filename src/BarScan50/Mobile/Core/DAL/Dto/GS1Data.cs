/*
 * Carries one GS1 data element as code, description and value strings plus a GS1TypeEnum kind.
 */
namespace BarScan50.Mobile.Core.DAL.Dto
{
    public class GS1Data
    {
        public string Code { get; set; }

        public string Description { get; set; }

        public string Value { get; set; }

        public Enum.GS1TypeEnum GS1Type { get; set; }

        public GS1Data()
        {
        }
    }
}
