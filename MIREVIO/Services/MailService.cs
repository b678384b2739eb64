/*
 * Sends contact-form and order emails by posting to the mail endpoints of the "balzorapi" client.
 * Each method returns a MailResponce whose EmailStatus is "Success" on a 200 OK reply, and null on
 * any other status. The response body is never read.
 */
using MIREVIO.Model.Models.Mail;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.User;
using MIREVIO.Service.Abstractions;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Net.Http;

namespace MIREVIO.Services
{
    public class MailService : IMailService
    {
        private readonly HttpClient _httpClient;

        public MailService(IHttpClientFactory httpClientFactory)
        {
            _httpClient = httpClientFactory.CreateClient("balzorapi");

        }
        
        /// <summary>
        /// "Success" means only that the server answered 200 OK.
        /// </summary>
        public async Task<MailResponce> SendContactEmail(MailContactUs mailContactUs)
        {
            MailResponce mailResponce = new MailResponce();

            var response = await _httpClient.PostAsJsonAsync("api/Mail/SendContactusEmailAsync", mailContactUs);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }
            mailResponce.EmailStatus = "Success";
            return mailResponce;
        }

        public async Task<MailResponce?> SendEmailAsync(string toEmail, string subject, MailOrderDetails mailOrderDetails)
        {
            MailResponce mailResponce = new MailResponce();

            // Recipient and subject travel in the escaped query string, with null becoming empty,
            // while the order details are the JSON body.
            var response = await _httpClient.PostAsJsonAsync($"api/Mail/SendEmailAsync?toEmail={Uri.EscapeDataString(toEmail ?? string.Empty)}&subject={Uri.EscapeDataString(subject ?? string.Empty)}", mailOrderDetails);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }
            mailResponce.EmailStatus = "Success";
            return mailResponce;
        }
    }
}
