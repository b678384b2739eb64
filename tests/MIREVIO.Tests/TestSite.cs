using Blazored.SessionStorage;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Service.Abstractions;
using Index = MIREVIO.Pages.Index;

namespace MIREVIO.Tests
{
    /// <summary>
    /// Test helper: a bunit context holding the app's services as MIREVIO.Program wires them. Its
    /// backend calls are answered in-process by the backend stand-in (stubs/MirevioApi), started
    /// with the given store settings, and the browser's storage is kept in a dictionary.
    /// </summary>
    public sealed class TestSite : IDisposable
    {
        public WebApplicationFactory<global::Program> Api { get; }
        public BunitContext Context { get; } = new BunitContext();

        public TestSite(params (string Key, string Value)[] settings)
        {
            Api = new WebApplicationFactory<global::Program>().WithWebHostBuilder(host =>
            {
                foreach (var (key, value) in settings)
                {
                    host.UseSetting(key, value);
                }
            });
            Context.JSInterop.Mode = JSRuntimeMode.Loose;
            var storage = new Dictionary<string, string>();
            Context.JSInterop.AddInvocationHandler(new StorageWrites(storage));
            Context.JSInterop.AddInvocationHandler(new StorageReads(storage));
            var configuration = new ConfigurationBuilder().Build();
            MIREVIO.Program.ConfigureServices(Context.Services, configuration, Api.Server.BaseAddress.ToString());
            Context.Services.AddHttpClient("balzorapi").ConfigurePrimaryHttpMessageHandler(() => Api.Server.CreateHandler());
            Context.Services.AddScoped(sp => Api.CreateClient());
        }

        public T Get<T>() => Context.Services.GetRequiredService<T>();

        /// <summary>
        /// The menu page at the given path once its items show; an order type puts a new order of
        /// that type in the session first.
        /// </summary>
        public IRenderedComponent<Index> OpenMenu(string path = "/", string orderType = null)
        {
            if (orderType != null)
            {
                var order = new CustomerOrder { OrderType = orderType };
                Get<ISessionStorageService>().SetItemAsync("CustomerOrder", Get<ICartService>().GetCustomerOrderserializeObj(order));
            }
            Get<NavigationManager>().NavigateTo(path);
            var page = Context.Render<Index>();
            page.WaitForAssertion(() => Assert.Contains("Build Your Own Pizza", page.Markup), TimeSpan.FromSeconds(20));
            return page;
        }

        /// <summary>The order as the app keeps it in the session.</summary>
        public CustomerOrder StoredOrder() =>
            Get<ICartService>().GetCustomerOrderDeserializeObj(Get<ISessionStorageService>().GetItemAsync<string>("CustomerOrder").Result);

        public void Dispose()
        {
            Context.Dispose();
            Api.Dispose();
        }

        /// <summary>
        /// The browser's localStorage and sessionStorage: setItem and removeItem calls write to a
        /// dictionary, getItem calls read from it.
        /// </summary>
        private sealed class StorageWrites : JSRuntimeInvocationHandler
        {
            private readonly Dictionary<string, string> items;

            public StorageWrites(Dictionary<string, string> items)
                : base(invocation => invocation.Identifier.EndsWith("Storage.setItem") || invocation.Identifier.EndsWith("Storage.removeItem"), false)
            {
                this.items = items;
            }

            protected override Task<Microsoft.JSInterop.Infrastructure.IJSVoidResult> HandleAsync(JSRuntimeInvocation invocation)
            {
                var key = invocation.Identifier.Split('.')[0] + ":" + invocation.Arguments[0];
                if (invocation.Identifier.EndsWith(".setItem"))
                {
                    items[key] = (string)invocation.Arguments[1];
                }
                else
                {
                    items.Remove(key);
                }
                return Task.FromResult<Microsoft.JSInterop.Infrastructure.IJSVoidResult>(null);
            }
        }

        private sealed class StorageReads : JSRuntimeInvocationHandlerBase<string>
        {
            private readonly Dictionary<string, string> items;

            public StorageReads(Dictionary<string, string> items)
                : base(invocation => invocation.Identifier.EndsWith("Storage.getItem"), false)
            {
                this.items = items;
            }

            protected override Task<string> HandleAsync(JSRuntimeInvocation invocation) =>
                Task.FromResult(items.GetValueOrDefault(invocation.Identifier.Split('.')[0] + ":" + invocation.Arguments[0]));
        }
    }
}
