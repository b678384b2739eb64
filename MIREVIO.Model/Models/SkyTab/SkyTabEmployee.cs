/*
 * The request adds a Pin to the shared command fields. The response returns a guid, a name, a
 * message and three permission flags covering check access, reordering and placing orders.
 * Permissions stays null when absent.
 */
namespace MIREVIO.Model.Models.SkyTab
{
    public class EmployeeRequestAPIModel : CommonIsiModel
    {
        public string Pin { get; set; }
    }

    public class GetEmployeeDetailsResponseAPIModel
    {
        public string guid { get; set; }
        public string name { get; set; }
        public string message { get; set; }
        public PermissionsResponseModel permissions { get; set; }
    }

    public class PermissionsResponseModel
    {
        public bool canAccessAllChecks { get; set; }
        public bool canReorder { get; set; }
        public bool canPlaceOrder { get; set; }
    }
}
