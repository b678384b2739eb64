/*
 * Base class that gives its request subclasses shared Output and Command strings.
 */
using MIREVIO.Model.Models.CustomerOrder;

namespace MIREVIO.Model.Models.SkyTab
{
    public class CommonIsiModel
    {
        public string Output { get; set; }

        public string Command { get; set; }
    }
}
