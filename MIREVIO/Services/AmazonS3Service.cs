/*
 * Fetches text through two named HttpClient instances from the factory. The "balzorapi" client
 * passes a source URL and file name to Menu API endpoints and returns the response body, while the
 * "CustomURL" client checks whether an arbitrary URL answers. The text methods return an empty
 * string when either argument is blank or the request throws.
 */
using MIREVIO.Service.Abstractions;
using System;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Net;
using System.Net.Http;

namespace MIREVIO.Services
{
    public class AmazonS3Service : IAmazonS3Service
    {
        private readonly HttpClient _httpClient;
        private readonly HttpClient _customHttpClient;

        public AmazonS3Service(IHttpClientFactory httpClientFactory)
        {
            this._httpClient = httpClientFactory.CreateClient("balzorapi");
            this._customHttpClient = httpClientFactory.CreateClient("CustomURL");
        }

        public async Task<string> GetTextFile(string sourceURL = null, string textFile = null)
        {
            // Both values are required; for example, a set sourceURL with a null textFile returns
            // an empty string without sending a request.
            if (!string.IsNullOrWhiteSpace(sourceURL) && !string.IsNullOrWhiteSpace(textFile))
            {
                try
                {
                    return await _httpClient.GetStringAsync("api/Menu/GetTextFile?srcURL=" + sourceURL + "&textFile=" + textFile);
                }
                catch (Exception ex)
                {
                    // GetStringAsync throws on a non-success status as well as on network errors,
                    // so either case is logged here and falls through to the empty string.
                    Console.WriteLine(ex.Message);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Same contract as GetTextFile, against the GetGTMFiles endpoint.
        /// </summary>
        public async Task<string> GetGTMFiles(string sourceURL = null, string textFile = null)
        {
            if (!string.IsNullOrWhiteSpace(sourceURL) && !string.IsNullOrWhiteSpace(textFile))
            {
                try
                {
                    return await _httpClient.GetStringAsync("api/Menu/GetGTMFiles?srcURL=" + sourceURL + "&textFile=" + textFile);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return string.Empty;
        }

        public async Task<bool> CheckURLExist(string sourceURL)
        {
            var isFileExist = false;
            if (!string.IsNullOrWhiteSpace(sourceURL))
            {
                var response = await _customHttpClient.GetAsync(sourceURL);
                // Only status 200 counts as existing; any other status, including other 2xx codes,
                // gives false, as does blank input.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    isFileExist = true;
                }
            }
            return isFileExist;
        }
    }
}
