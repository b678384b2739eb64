/*
 * Starts a Blazor WebAssembly client: it builds the host, mounts App on the "#app" element,
 * chooses the backend base address, registers services, limits logging and then runs.
 * ConfigureServices has to run before Build, because the service container is fixed once it is
 * built. The chosen address goes to both the named "balzorapi" client and the scoped default
 * HttpClient, so both clients reach the same base address.
 */
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Blazored.Toast;
using MIREVIO.Service.Abstractions;
using MIREVIO.Services;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Threading.Tasks;
namespace MIREVIO
{
    public class Program
    {
        public static async Task Main(string[] args)
        {

            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            string dataSourceUrl = builder.Configuration["DataSource"];
            // If DataSource is missing, empty or whitespace, requests go to the address the app
            // was served from.
            string url = !string.IsNullOrWhiteSpace(dataSourceUrl) ? dataSourceUrl : builder.HostEnvironment.BaseAddress;
            ConfigureServices(builder.Services, builder.Configuration, url);

            // Only Error and more severe entries are logged, so warnings and information are
            // dropped.
            builder.Logging.SetMinimumLevel(Microsoft.Extensions.Logging.LogLevel.Error);
            await builder.Build().RunAsync();

          
        }

        /// <summary>
        /// The app's services; "url" is the backend's base address.
        /// </summary>
        public static void ConfigureServices(IServiceCollection services, Microsoft.Extensions.Configuration.IConfiguration configuration, string url)
        {
            // The lambdas run only when a client is created, so a relative or malformed url throws
            // UriFormatException then, not here.
            services.AddHttpClient("balzorapi", client => client.BaseAddress = new Uri(url));
            services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(url) });
          
            services.AddBlazoredSessionStorage();
            services.AddBlazoredLocalStorage();
            services.AddBlazoredToast();
            // In WebAssembly a scoped service lives for the whole app session, much like a
            // singleton.
            services.AddScoped<IMenuService, MenuService>();
            services.AddScoped<IOperationSetupService, OperationSetupService>();
            services.AddScoped<IPromotionService, PromotionService>();
            services.AddScoped<IProcessTimeService, ProcessTimeService>();
            services.AddScoped<IItemPriceService, ItemPriceService>();
            services.AddScoped<ICartService, CartService>();
            services.AddScoped<IAmazonS3Service, AmazonS3Service>();
            services.AddScoped<IUserService, UserService>();
            services.AddScoped<ISaveOrderService, SaveOrderService>();
            services.AddScoped<IMailService, MailService>();
            services.AddScoped<ILocalSetupDataService,LocalSetupDataService>();
            services.AddScoped<ISuggestSellService, SuggestiveSellService>();
            services.AddScoped<IDeliverySetupService, DeliverySetupService>();
            services.AddScoped<IShiftPaymentService, ShiftPaymentService>();
            services.AddScoped<ILoyaltyServerService, LoyaltyServerService>();
            services.AddScoped<IReservationService, ReservationService>();

            services.AddHttpClient("IP", options =>
                {
                    // The "IPSource" setting may point the look-up at another service.
                    options.BaseAddress = new Uri(configuration["IPSource"] ?? "https://jsonip.com");
                });
            // This client has no base address, so callers must pass absolute URIs.
            services.AddHttpClient("CustomURL");
        }
    }
}
