/*
 * Adds owner, id, order, table and a nullable include-closed flag to the shared fields. A null
 * flag stays distinct from false.
 */
namespace MIREVIO.Model.Models.SkyTab
{
    public class CheckRequestModel : CommonIsiModel
    {
        public string owner { get; set; }
        public string Id { get; set; }
        public string Order { get; set; }
        public string Table { get; set; }
        public bool? IncludeClosed { get; set; }

    }
}
