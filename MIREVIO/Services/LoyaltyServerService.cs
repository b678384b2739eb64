/*
 * Calls the loyalty endpoints of the API registered as "balzorapi". One reads a user's rewards by
 * account number and email; the other posts a join request and returns the server's reward
 * response.
 */
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Model.Models.User;
using MIREVIO.Service.Abstractions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Json;
using static System.Net.WebRequestMethods;
using System.Net;

namespace MIREVIO.Services
{
    public class LoyaltyServerService : ILoyaltyServerService
    {
        private readonly HttpClient _httpClient;

        public LoyaltyServerService(IHttpClientFactory httpClientFactory)
        {
            _httpClient = httpClientFactory.CreateClient("balzorapi");
        }

        public async Task<List<UserReward>?> GetUserRewards(string accountNo, OperationSetup operationSetup, string email)
        {
            // A blank or whitespace account number returns null without any request.
            if (string.IsNullOrWhiteSpace(accountNo))
            {
                return null;
            }

            // Both query values are escaped and a null email is sent as an empty value.
            // GetStringAsync throws on a non-success status, so server errors reach the caller as
            // exceptions rather than null.
            string result = await _httpClient.GetStringAsync($"api/User/GetUserRewards?accountNo={Uri.EscapeDataString(accountNo)}&email={Uri.EscapeDataString(email ?? string.Empty)}");
            if (result != null)
            {
                return JsonConvert.DeserializeObject<List<UserReward>>(result);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the rewards lookup, a non-200 status here returns null instead of throwing.
        /// </summary>
        public async Task<LoyaltyServerUserRewardResponse?> UpdateLoyaltyServerUser(UpdateUser updateUser, OperationSetup operationSetup = null)
        {
            var response = await _httpClient.PostAsJsonAsync("api/User/JoinLoyaltyUser", updateUser);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return null;
            }
            return await response.Content.ReadFromJsonAsync<LoyaltyServerUserRewardResponse>();
        }
    }
}
