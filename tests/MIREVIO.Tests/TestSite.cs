using Bunit;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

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
            Context.JSInterop.AddInvocationHandler(new BrowserStorage(Context.JSInterop));
            var configuration = new ConfigurationBuilder().Build();
            MIREVIO.Program.ConfigureServices(Context.Services, configuration, Api.Server.BaseAddress.ToString());
            Context.Services.AddHttpClient("balzorapi").ConfigurePrimaryHttpMessageHandler(() => Api.Server.CreateHandler());
            Context.Services.AddScoped(sp => Api.CreateClient());
        }

        public T Get<T>() => Context.Services.GetRequiredService<T>();

        public void Dispose()
        {
            Context.Dispose();
            Api.Dispose();
        }

        /// <summary>
        /// Answers localStorage.getItem and sessionStorage.getItem from the setItem and removeItem
        /// calls made before, in order.
        /// </summary>
        private sealed class BrowserStorage : JSRuntimeInvocationHandlerBase<string>
        {
            private readonly BunitJSInterop jsInterop;

            public BrowserStorage(BunitJSInterop jsInterop)
                : base(invocation => invocation.Identifier.EndsWith("Storage.getItem"), false)
            {
                this.jsInterop = jsInterop;
            }

            protected override Task<string> HandleAsync(JSRuntimeInvocation invocation)
            {
                var storage = invocation.Identifier.Split('.')[0];
                string value = null;
                foreach (var call in jsInterop.Invocations.Where(i => i.Identifier.StartsWith(storage + ".") && Equals(i.Arguments[0], invocation.Arguments[0])))
                {
                    value = call.Identifier.EndsWith(".setItem") ? (string)call.Arguments[1] : call.Identifier.EndsWith(".removeItem") ? null : value;
                }
                return Task.FromResult(value);
            }
        }
    }
}
