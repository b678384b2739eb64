// Stand-in for the Blazored.SessionStorage package, which no package registry here serves.
// Only the members the MIREVIO client calls: values are kept as JSON in the browser's sessionStorage.
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace Blazored.SessionStorage
{
    public interface ISessionStorageService
    {
        ValueTask<T> GetItemAsync<T>(string key);
        ValueTask SetItemAsync<T>(string key, T data);
        ValueTask RemoveItemAsync(string key);
    }

    public class SessionStorageService : ISessionStorageService
    {
        private readonly IJSRuntime _jsRuntime;

        public SessionStorageService(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        public async ValueTask<T> GetItemAsync<T>(string key)
        {
            var json = await _jsRuntime.InvokeAsync<string>("sessionStorage.getItem", key);
            if (string.IsNullOrEmpty(json))
            {
                return default;
            }
            try
            {
                return JsonSerializer.Deserialize<T>(json);
            }
            catch (JsonException) when (typeof(T) == typeof(string))
            {
                // A plain string written by other code is handed back as it is.
                return (T)(object)json;
            }
        }

        public ValueTask SetItemAsync<T>(string key, T data)
        {
            return _jsRuntime.InvokeVoidAsync("sessionStorage.setItem", key, JsonSerializer.Serialize(data));
        }

        public ValueTask RemoveItemAsync(string key)
        {
            return _jsRuntime.InvokeVoidAsync("sessionStorage.removeItem", key);
        }
    }

    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddBlazoredSessionStorage(this IServiceCollection services)
        {
            return services.AddScoped<ISessionStorageService, SessionStorageService>();
        }
    }
}
