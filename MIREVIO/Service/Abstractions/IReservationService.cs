using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Reservation;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.ReservationService"/>, as the pages and components call them.
    /// </summary>
    public interface IReservationService
    {
        Task<ReservationResponse> GetReservationSlots(string baseURL, ReservationRequestData reservationRequest);
        Task<RequestReservationResponse> RequestReservation(string baseURL, ReservationModel reservationModel);
        ReservationModel SetReservationModel(CustomerOrder customerOrder);
    }
}
