/*
 * Keeps the HttpClient passed to the constructor in a read-only field of this partial service
 * class.
 */
using System.Net.Http;
using MIREVIO.Service.Abstractions;

namespace MIREVIO.Services;
public partial class DeliverySetupService : IDeliverySetupService
{
    private readonly HttpClient _httpClient;

    public DeliverySetupService(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }
}
