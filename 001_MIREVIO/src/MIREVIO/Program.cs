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

            // Configuration is read from this builder before Build, which makes "DataSource"
            // available when the HTTP clients are registered.
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            string BalzorApiURl = builder.Configuration["DataSource"];
            // An empty or whitespace "DataSource" setting falls back to the host's base address,
            // so the client always gets an absolute URI; a non-empty value that is not an absolute
            // URI throws here at startup.
            string url = !string.IsNullOrWhiteSpace(BalzorApiURl) ? BalzorApiURl : builder.HostEnvironment.BaseAddress;
            // Services resolve this client by the name "balzorapi", so renaming it here breaks
            // every lookup that uses that name.
            builder.Services.AddHttpClient("balzorapi", client => client.BaseAddress = new Uri(url));
            builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(url) });
          
            builder.Services.AddBlazoredSessionStorage();
            builder.Services.AddBlazoredLocalStorage();
            builder.Services.AddBlazoredToast();
            builder.Services.AddScoped<IMenuService, MenuService>();
            builder.Services.AddScoped<IOperationSetupService, OperationSetupService>();
            builder.Services.AddScoped<IPromotionService, PromotionService>();
            builder.Services.AddScoped<IProcessTimeService, ProcessTimeService>();
            builder.Services.AddScoped<IItemPriceService, ItemPriceService>();
            builder.Services.AddScoped<ICartService, CartService>();
            builder.Services.AddScoped<IAmazonS3Service, AmazonS3Service>();
            builder.Services.AddScoped<IUserService, UserService>();
            builder.Services.AddScoped<ISaveOrderService, SaveOrderService>();
            builder.Services.AddScoped<IMailService, MailService>();
            builder.Services.AddScoped<ILocalSetupDataService,LocalSetupDataService>();
            builder.Services.AddScoped<ISuggestSellService, SuggestiveSellService>();
            builder.Services.AddScoped<IDeliverySetupService, DeliverySetupService>();
            builder.Services.AddScoped<IShiftPaymentService, ShiftPaymentService>();
            builder.Services.AddScoped<ILoyaltyServerService, LoyaltyServerService>();
            builder.Services.AddScoped<IReservationService, ReservationService>();

            builder.Services.AddHttpClient("IP", options =>
                {
                    // The "IPSource" setting may point the look-up at another service.
                    options.BaseAddress = new Uri(builder.Configuration["IPSource"] ?? "https://jsonip.com");
                });
            // Registered without a base address, so callers of "CustomURL" must pass absolute
            // URIs.
            builder.Services.AddHttpClient("CustomURL");

            // Only Error and above are logged, so warnings and information from the services and
            // the framework are dropped.
            builder.Logging.SetMinimumLevel(Microsoft.Extensions.Logging.LogLevel.Error);
            await builder.Build().RunAsync();

          
        }
    }
}
