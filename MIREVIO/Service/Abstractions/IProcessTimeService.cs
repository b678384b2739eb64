using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.ProcessTime;
using DayOfWeek = MIREVIO.Model.Models.OperationSetup.DayOfWeek;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.ProcessTimeService"/>, as the pages and components call them.
    /// </summary>
    public interface IProcessTimeService
    {
        string GetHoursDayTime(List<DayOfWeek> DayOfWeek);
        Task<ProcessTimes> GetProcessTime();
    }
}
