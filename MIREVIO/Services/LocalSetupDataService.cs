/*
 * Keeps setup data in browser local storage in step with change markers from the server.
 * GetAllSetupData fetches ProcessTimes, which holds one update marker per data set, and stores it.
 * It then refreshes menu categories, operation setup, store holidays and coupons in that order.
 * The first three are refetched only when their stored marker or cached data is missing, or the
 * marker differs from the fresh ProcessTimes; coupons are refetched every time. The full menu is
 * refreshed separately through GetMenuSetupData, which compares against the processTimes left by
 * an earlier GetAllSetupData call.
 */
using Blazored.LocalStorage;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.MenuCategoryItem;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.ProcessTime;
using MIREVIO.Model.Models.Promotions;
using MIREVIO.Service.Abstractions;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace MIREVIO.Services
{
    public class LocalSetupDataService : ILocalSetupDataService
    {
        private readonly IProcessTimeService _processTimeService;
        private readonly IOperationSetupService _operationSetupService;
        private readonly IMenuService _menuService;
        private readonly IPromotionService _promotionService;
        private readonly ILocalStorageService _localStorage;

        /// <summary>
        /// Shared by every refresh method as the source of current markers. Before GetAllSetupData
        /// runs it is an empty ProcessTimes, and it becomes null if the server returns none, which
        /// stops the marker-driven refetches.
        /// </summary>
        private ProcessTimes? processTimes { get; set; }
        public LocalSetupDataService(IProcessTimeService processTimeService, IOperationSetupService operationSetupService, IMenuService menuService, IPromotionService promotionService, ILocalStorageService localStorage)
        {
            _processTimeService = processTimeService;
            _operationSetupService = operationSetupService;
            _menuService = menuService;
            _promotionService = promotionService;
            _localStorage = localStorage;
            processTimes = new ProcessTimes();
        }


        /// <summary>
        /// Must run before GetMenuSetupData, since every refresh compares against the processTimes
        /// set here. Each helper catches and logs its own exceptions, so one failed data set does
        /// not stop the others. Only failures in the ProcessTimes fetch or the marker writes here
        /// are logged and rethrown.
        /// </summary>
        public async Task<ProcessTimes> GetAllSetupData()
        {
            try
            {
                processTimes = await _processTimeService.GetProcessTime();
                if (processTimes != null)
                {
                    // ProcessTimes is serialized to a JSON string with Newtonsoft and that string
                    // is what SetItemAsync stores.
                    var jsonProcessTime = JsonConvert.SerializeObject(processTimes);
                    await _localStorage.SetItemAsync("ProcessTimes", jsonProcessTime);
                }
                // The helpers read the processTimes assigned above, so they must follow the fetch.
                await GetMenuCategory();
                await GetSetupDataConfig();

                await GetStoreHolidays();
                await GetPromotionCoupons();

                // Delivery and suggest markers are only recorded here; no data is fetched for
                // them. A marker is rewritten when missing or different, and only while
                // processTimes is not null, with a null marker stored as an empty string.
                var deliveryTime = await _localStorage.GetItemAsStringAsync("DeliveryUpdate");
                if (string.IsNullOrEmpty(deliveryTime) || deliveryTime != processTimes?.DeliveryUpdate)
                {
                    if (processTimes != null)
                    {
                        await _localStorage.SetItemAsStringAsync("DeliveryUpdate", processTimes?.DeliveryUpdate ?? string.Empty);
                    }
                }

                var suggestTime = await _localStorage.GetItemAsStringAsync("SuggestUpdate");
                if (string.IsNullOrEmpty(suggestTime) || suggestTime != processTimes?.SuggestUpdate)
                {
                    if (processTimes != null)
                    {
                        await _localStorage.SetItemAsStringAsync("SuggestUpdate", processTimes?.SuggestUpdate ?? string.Empty);
                    }
                }

                // May be null when the server returned no ProcessTimes.
                return processTimes;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        private async Task GetMenuCategory()
        {
            try
            {
                //If menu category time and processtime does not match update new menu category
                var menuCategoryTime = await _localStorage.GetItemAsStringAsync("MenuCategoryUpdate");
                var menuCategoryFromLocalStorage = await _localStorage.GetItemAsync<MenuCategorySetup>("AllMenuCategoryData");

                // The marker is written even when the fetch returns null. The cache then stays
                // empty, so the next call refetches anyway through the missing-data check.
                if (string.IsNullOrEmpty(menuCategoryTime) || menuCategoryFromLocalStorage == null || menuCategoryTime != processTimes?.MenuUpdate)
                {
                    if (processTimes != null)
                    {
                        MenuCategorySetup menuCategory = await _menuService.GetMenuCategoryItems();
                        Console.WriteLine("MenuCategoryLocalStorageTime:" + menuCategoryTime);
                        Console.WriteLine("MenuCategoryProcessTime:" + processTimes?.MenuUpdate);

                        if (menuCategory != null)
                        {
                            await _localStorage.SetItemAsync("AllMenuCategoryData", menuCategory);
                            Console.WriteLine("New menu category generated");
                        }
                        await _localStorage.SetItemAsStringAsync("MenuCategoryUpdate", processTimes?.MenuUpdate ?? string.Empty);
                        return;
                    }
                }
                Console.WriteLine("Old menu category generated");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private async Task GetMenuSetup(bool isRefresh)
        {
            try
            {
                //If menu time and processtime does not match or a refresh is requested, update the menu
                var menuTime = await _localStorage.GetItemAsStringAsync("MenuUpdate");
                var menuFromLocalStorage = await _localStorage.GetItemAsync<MenuSetup>("AllMenuData");

                // isRefresh forces a refetch regardless of markers. Otherwise a missing or stale
                // marker or cache triggers one only when processTimes is not null. This shares
                // ProcessTimes.MenuUpdate with the category refresh but keeps its own stored key,
                // so each cache tracks its own last sync. Example: with a stored marker equal to
                // MenuUpdate and AllMenuData present, only isRefresh true refetches.
                if (((string.IsNullOrEmpty(menuTime) || menuFromLocalStorage == null || menuTime != processTimes?.MenuUpdate) && processTimes != null) || isRefresh)
                {
                    MenuSetup menuSetup = await _menuService.GetMenu();
                    Console.WriteLine("MenuSetupLocalStorageTime:" + menuTime);
                    Console.WriteLine("MenuSetupProcessTime:" + processTimes?.MenuUpdate);

                    if (menuSetup != null)
                    {
                        await _localStorage.SetItemAsync("AllMenuData", menuSetup);
                        Console.WriteLine("New menu setup generated");
                    }
                    await _localStorage.SetItemAsStringAsync("MenuUpdate", processTimes?.MenuUpdate ?? string.Empty);
                }
                else
                {
                    Console.WriteLine("Old menu setup generated");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Coupons carry no marker, so they are fetched on every GetAllSetupData call.
        /// AllCouponUpdata is overwritten only by a non-null result, so a null response leaves the
        /// previous coupons in place.
        /// </summary>
        private async Task GetPromotionCoupons()
        {
            try
            {
                CouponInfo setupData = await _promotionService.GetPromotions();

                if (setupData != null)
                {
                    await _localStorage.SetItemAsync("AllCouponUpdata", setupData);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private async Task GetSetupDataConfig()
        {
            try
            {
                //If operation update time and processtime does not match, update the operation setup
                var operationSetupFromLocalStorage = await _localStorage.GetItemAsync<string>("OperationSetup");
                var operationUpdate = await _localStorage.GetItemAsync<string>("OperationUpdate");
                // Refetches when the marker or the cached setup is missing or empty, or when the
                // marker differs from OperationUpdate.
                if (string.IsNullOrEmpty(operationUpdate) || string.IsNullOrEmpty(operationSetupFromLocalStorage) || operationUpdate != processTimes?.OperationUpdate)
                {
                    if (processTimes != null)
                    {
                        var operationSetup = await _operationSetupService.GetSetupDataConfig(null);
                        Console.WriteLine("OperationsetupLocalStorageTime:" + operationUpdate);
                        Console.WriteLine("OperationsetupProcessTime:" + processTimes?.OperationUpdate);

                        if (operationSetup != null)
                        {
                            // The setup is stored as Newtonsoft JSON text, matching the string
                            // type it is read back as above.
                            var json = JsonConvert.SerializeObject(operationSetup);
                            await _localStorage.SetItemAsync("OperationSetup", json);
                            Console.WriteLine("New operation setup generated");
                        }
                        await _localStorage.SetItemAsStringAsync("OperationUpdate", processTimes?.OperationUpdate ?? string.Empty);
                        return;
                    }
                }
                Console.WriteLine("Old operation setup generated");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private async Task GetStoreHolidays()
        {
            try
            {
                //If storeHolidays time and time does not match, update store holidays
                var storeHolidaysTime = await _localStorage.GetItemAsStringAsync("HolidayUpdate");
                var storeHolidaysDataFromLocalStorage = await _localStorage.GetItemAsync<Holidays>("AllStoreHolidayData");
                // Same rule as the menu categories, keyed on HolidayUpdate and
                // AllStoreHolidayData.
                if (string.IsNullOrEmpty(storeHolidaysTime) || storeHolidaysDataFromLocalStorage == null || storeHolidaysTime != processTimes?.HolidayUpdate)
                {
                    if (processTimes != null)
                    {
                        Holidays storeHolidays = await _operationSetupService.GetHoliday();
                        Console.WriteLine("HolidaysLocalStorageTime:" + storeHolidaysTime);
                        Console.WriteLine("HolidaysProcessTime:" + processTimes?.HolidayUpdate);

                        if (storeHolidays != null)
                        {
                            await _localStorage.SetItemAsync("AllStoreHolidayData", storeHolidays);
                            Console.WriteLine("New holidays generated");
                        }
                        await _localStorage.SetItemAsStringAsync("HolidayUpdate", processTimes?.HolidayUpdate ?? string.Empty);
                        return;
                    }
                }
                Console.WriteLine("Old holidays generated");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Public entry for the full menu, to be called after GetAllSetupData so processTimes holds
        /// the server's markers. Exceptions are logged inside and not rethrown.
        /// </summary>
        public async Task GetMenuSetupData(bool isRefresh)
        {
            await GetMenuSetup(isRefresh);
        }
    }
}
