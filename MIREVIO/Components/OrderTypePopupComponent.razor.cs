using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MIREVIO.Model.Models.SaveOrder;
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.DeliverySetup;
using System.Linq;
using System.Linq.Expressions;
using MIREVIO.Service.Abstractions;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Microsoft.JSInterop;
using MIREVIO.Model.Models.GeoLocation;
using MIREVIO.Model.Models.ProcessTime;
using MIREVIO.Model.Models.OperationSetup;

namespace MIREVIO.Components
{
    public partial class OrderTypePopupComponent : ComponentBase
    {
        #region Parameters
        /// <summary>
        ///Which call from order type popup
        ///API call:1,Header,MenuItem,Coupon
        /// </summary>
        [Parameter]
        public string CallFrom { get; set; }

        /// <summary>
        /// Invoked with no argument from OpenOrderTime after a successful login, and only when
        /// CallFrom is "Header".
        /// </summary>
        [Parameter]
        public EventCallback RewardMenuShowOrderType { get; set; }

        /// <summary>
        /// The order being edited, shared with the parent and changed in place by nearly every
        /// handler here. Show and the click handlers read it directly, so it must be set before any
        /// of them runs.
        /// </summary>
        [Parameter]
        public MIREVIO.Model.Models.CustomerOrder.CustomerOrder? CustomerOrder { get; set; }

        /// <summary>
        /// ProcessTimes.xml Details
        /// </summary>
        [Parameter]
        public ProcessTimes? ProcessTime { get; set; }
        /// <summary>
        /// Operationsetup.xml file details
        /// </summary>
        [Parameter]
        public OperationSetup? OperationSetup { get; set; }
        [Parameter]
        public Holidays? StoreHolidays { get; set; }

        /// <summary>
        /// Invoked with true at the end of every Save attempt and at the end of OpenOrderTime,
        /// after the order has been written to session storage.
        /// </summary>
        [Parameter]
        public EventCallback<bool> RefreshOrderDateTimeUser { get; set; }

        /// <summary>
        /// Raised with true by MenuCall; nothing else here invokes it.
        /// </summary>
        [Parameter]
        public EventCallback<bool> CallFromMenu { get; set; }
        #endregion

        #region Component Object 

        /// <summary>
        /// Error popup that shows ordertimeAndTypeChangeError. It is used when either configuration
        /// object is missing in Show, and when a cart refresh fails during a Header save.
        /// </summary>
        private OrderTypeTimeChangeErrorComponent? orderTypeTimeChangeErrorComponent { get; set; }
        // Order Time Popup
        private OrderTimePopupComponent? orderTimePopup { get; set; }
        // Login
        private LoginComponent? loginComponent { get; set; }
        // RegisterOTPComponent
        private RegisterOTPComponent registerOTPComponent { get; set; }
        // Register
        private RegisterComponent registerComponent { get; set; }
        // ForgotPassword
        private ForgotPasswordComponent forgotPasswordComponent { get; set; }
        // RequestPassword
        private RequestPasswordComponent requestPasswordComponent { get; set; }

        #endregion

        /// <summary>
        /// ProcessError on this cascading value is the single error path for the exceptions caught
        /// in OnOrderTypeSaveClick and IsValidAddress.
        /// </summary>
        [CascadingParameter]
        private MIREVIO.Shared.Error? error { get; set; }

        #region Flags
        // Backdrop for modal window
        private bool showBackdrop, areaHidden = true;

        //Address 
        private MIREVIO.Model.Models.GeoLocation.GeoAddress? selectedResult;

        //Process Time
        private bool isproceedShow, displaySpinner;

        //Validation
        private string show = "", modalShow = "", display = "none", addressValidation = "none", validAddressValidation = "none", cityStateValidation = "none", zipcodeValidation = "none";

        //Send Latitude Longitude
        private string Latitude = string.Empty;
        /// <summary>
        /// Latitude and Longitude are filled by SetZipCode from the JS functions GetLatitude and
        /// GetLongitude after a place lookup. IsValidAddress sends them joined as "lat,long". Both
        /// are reset to empty at the start of each SetZipCode call.
        /// </summary>
        private string Longitude = string.Empty;

        //User Location Calling Functions Error Mgs
        private string showLater = "0", showDeliveryLater = "0", showASAP = "0", showDeliveryASAP = "0", curbsideValidation = "none";
        /// <summary>
        /// Process times are hidden for "Later" orders.
        /// </summary>
        private bool isProcessTimeShow => CustomerOrder == null || CustomerOrder.OrderWhen != "Later";
        /// <summary>
        /// The restaurant counts as not accepting orders when the chosen type has neither ASAP nor
        /// Later enabled ("0" for both).
        /// </summary>
        bool isRestaurantNotAcceptOrder => CustomerOrder != null && !String.IsNullOrEmpty(CustomerOrder.OrderType) && ((CustomerOrder.OrderType != "Delivery" && (showASAP == "0" && showLater == "0")) || (CustomerOrder.OrderType == "Delivery" && (showDeliveryASAP == "0" && showDeliveryLater == "0")));
        /// <summary>
        /// Hotel delivery is clickable only when the current date is the business date and that
        /// date is after the last business date.
        /// </summary>
        private bool isStoreOpen => ProcessTime.CurrentDate == ProcessTime.CurrentBusinessDate && Convert.ToDateTime(ProcessTime.CurrentBusinessDate) > Convert.ToDateTime(ProcessTime.LastBusinessDate);
        /// <summary>
        /// Message text for orderTypeTimeChangeErrorComponent. Show clears it each time the modal
        /// opens, and it is set just before the error popup is shown.
        /// </summary>
        private string ordertimeAndTypeChangeError = "";
        /// <summary>
        /// Holds the server's message from ValidateAddress when a map address is rejected; it is
        /// left untouched when the address is accepted.
        /// </summary>
        private string addressValidationMessage = string.Empty;


        #endregion

        #region Inject services

        /// <summary>
        /// Only used to format the schedule's opening hours into dayHours.
        /// </summary>
        [Inject] private IProcessTimeService processTimeService { get; set; }

        [Inject] NavigationManager NavigationManager { get; set; }

        [Inject] ILocalStorageService localStorage { get; set; }

        [Inject] ISessionStorageService sessionStorage { get; set; }

        [Inject] IJSRuntime JsRuntime { get; set; }

        [Inject] Blazored.Toast.Services.IToastService toastService { get; set; }

        /// <summary>
        /// Supplies the hotel list, the zip-code and street lists, and the server-side check of map
        /// coordinates.
        /// </summary>
        [Inject] ISaveOrderService saveOrderService { get; set; }

        /// <summary>
        /// Sends the order to AddToCart during a Header save and serializes both the order and the
        /// cart for session storage.
        /// </summary>
        [Inject] ICartService cartService { get; set; }
        #endregion

        #region Objects
        /// <summary>
        /// Holds the request passed up by the register popup in OTPShowClick, just before the OTP
        /// popup opens.
        /// </summary>
        private MIREVIO.Model.Models.User.RegisterRequest registerRequest = new MIREVIO.Model.Models.User.RegisterRequest();

        /// <summary>
        /// Session id received from the forgot-password step in OnSendClick; it is set before the
        /// request-password popup is shown.
        /// </summary>
        string session = "";

        /// <summary>
        /// Built by splitting the configured types on ";;". For example, "Delivery;;Take Out" gives
        /// ["Delivery", "Take Out"]. The count of this list decides whether Show opens the modal or
        /// goes straight to guest ordering.
        /// </summary>
        private List<string> OperationTypes = new List<string>();

        //Order instruction data
        private List<string> orderInstructionData { get; set; } = new List<string>();
        
        // Store the geo coded addresses  
        private List<MIREVIO.Model.Models.GeoLocation.GeoAddress> geoAddresses { get; set; } = new List<MIREVIO.Model.Models.GeoLocation.GeoAddress>();
        #endregion

        /// <summary>
        /// Description and place_id of the last map pick. SetAddress copies the description into
        /// the order, IsValidAddress looks up the place_id on success, and a rejected address
        /// blanks both.
        /// </summary>
        private MIREVIO.Model.Models.GeoLocation.GeoAddress CurrentGeoAddress = new MIREVIO.Model.Models.GeoLocation.GeoAddress();

        // Google Api Send Address Google

        private string addressDescription = string.Empty;
        /// <summary>
        /// Zip from the last map lookup or restored from the order in Show. SetZipCode also
        /// compares it against the incoming place id before looking the place up.
        /// </summary>
        private string zipcode = string.Empty;
        /// <summary>
        /// A non-empty value means Show restored an existing delivery address. Save then accepts
        /// Delivery without a fresh pick or a passing check. OrderTypeClick and
        /// SelectedAddressDelete clear it.
        /// </summary>
        private string selectedAddress = string.Empty;
        /// <summary>
        /// Order type at the moment Show opened, or empty. A Header save compares against it to
        /// decide whether to empty the cart.
        /// </summary>
        private string oldOrderType { get; set; } = string.Empty;
        // Restaurant Hours
        private string dayHours { get; set; } = string.Empty;
        /// <summary>
        /// Zip lookup data, starting empty and filled on the first search in "zipcode" mode.
        /// CitySateList and ZipCodeList are read as parallel lists.
        /// </summary>
        private ZipCodes zipCodes = new ZipCodes();
        /// <summary>
        /// Street lookup data, filled on first use. FullStreetAddress, ZipCodeList and Street are
        /// what the search and selection handlers read.
        /// </summary>
        private Streets streets = new Streets();
        /// <summary>
        /// Zip chosen from the zip typeahead or taken from the list parallel to the chosen
        /// city/state or street entry. It is required by IsZipcodeOrStreetAddressValid.
        /// </summary>
        private string selectedZipCode = string.Empty;
        /// <summary>
        /// Chosen "city,state" entry in zipcode mode or "street,city,state" entry in streets mode.
        /// An empty value fails validation, and its comma-separated parts fill the order's city and
        /// state.
        /// </summary>
        private string selectedFullAddress = string.Empty;
        /// <summary>
        /// Apartment or suite number chosen from SearchApartmentSuiteNumber's suggestions. In
        /// streets mode it is written to CustomerOrder.AddressNumber.
        /// </summary>
        private string selectedApartmentSuiteNumber = string.Empty;
        // Hotel field
        private List<MIREVIO.Model.Models.DeliverySetup.Hotel> Hotels = new List<MIREVIO.Model.Models.DeliverySetup.Hotel>();
        /// <summary>
        /// Hotel name picked from the drop-down, or the "select" placeholder. Save treats empty or
        /// "select" as nothing chosen.
        /// </summary>
        private string selectedHotelDeliveryAddress = string.Empty;
        /// <summary>
        /// Room or suite text kept as it is typed. Save requires it before copying it, and
        /// hotelBuilding, into the order.
        /// </summary>
        private string hotelRoomSuite = string.Empty;
        private string hotelBuilding = string.Empty;
        /// <summary>
        /// hotelAddress and hotelPhone are display-only copies of the chosen hotel's description
        /// and phone.
        /// </summary>
        private string hotelAddress = string.Empty;
        private string hotelPhone = string.Empty;
        /// <summary>
        /// hotelValidation and hotelRoomSuiteValidation hold "display" or "none" and are set only
        /// by the Hotel branch of Save.
        /// </summary>
        private string hotelValidation = "none";
        private string hotelRoomSuiteValidation = "none";

        #region Show/Hide popup
        /// <summary>
        /// Show the modal dialog box
        /// </summary>
        public async Task Show()
        {
            // Restaurant Hours
            oldOrderType = string.Empty;
            // Both configuration objects are needed to build the popup; if either is null, only
            // the error popup is shown.
            if (ProcessTime != null && OperationSetup != null)
            {
                // dayHours is only recomputed when the schedule has at least one day. Otherwise it
                // keeps its last value, which starts empty.
                if(OperationSetup.Schedule?.DayOfWeek?.Count > 0)
                {
                    dayHours = processTimeService.GetHoursDayTime(OperationSetup.Schedule?.DayOfWeek);
                }
                //operation types
                OperationTypes = OperationSetup.OperationTypes?.Split(";;")?.ToList();
                // The popup is shown when there is a choice to make or a login/register step to
                // offer; only a single "Delivery" type with login disabled, or a single type with
                // login allowed, also opens it. Every other single-type setup skips the popup and
                // goes straight to guest ordering.
                if (OperationTypes.Count() > 1 || (OperationTypes.Count() == 1 && OperationTypes.FirstOrDefault() == "Delivery" && OperationSetup.AllowLoginRegistration == "0") || (OperationTypes.Count() == 1 && OperationSetup.AllowLoginRegistration == "1"))
                {
                    // These four values are the CSS classes and display style that make the modal
                    // and its backdrop visible; Hide resets the same four.
                    showBackdrop = true;
                    show = "show";
                    modalShow = "modal-open-overflow";
                    display = "block";
                    // The ASAP/Later flags are copied on every Show, so isRestaurantNotAcceptOrder
                    // always reflects the current ProcessTime values.
                    showASAP = ProcessTime.ShowASAP;
                    showDeliveryLater = ProcessTime.ShowDelivLater;
                    showLater = ProcessTime.ShowLater;
                    showDeliveryASAP = ProcessTime.ShowDelivASAP;
                    // A stored CustomerId means the user already logged in or chose guest, so only
                    // Proceed/Save is offered; Hotel orders always skip the login buttons.
                    if (!string.IsNullOrEmpty(await localStorage.GetItemAsync<string>("CustomerId")) || CustomerOrder.OrderType == "Hotel")
                    {
                        isproceedShow = true;
                    }
                    else
                    {
                        isproceedShow = false;
                        if (OperationTypes.Count() == 1)
                        {
                            // Config names may contain spaces ("Take Out", "Dine In"), while
                            // CustomerOrder.OrderType uses the space-free form ("TakeOut",
                            // "DineIn"), so spaces are stripped before assigning.
                            CustomerOrder.OrderType = OperationTypes.FirstOrDefault().Replace(" ", string.Empty);
                        }
                    }
                    //Edit
                    ordertimeAndTypeChangeError = "";
                    // Only a Delivery order restores its address into selectedAddress and zipcode;
                    // other types keep whatever these held before.
                    if (CustomerOrder.OrderType == "Delivery")
                    {
                        // For "zipcode" and "streets" resolution the shown address joins address
                        // and zip with a comma, e.g. "Springfield,CA" + "," + "00000";
                        // "mapinterface" shows the address alone, and any other mode shows
                        // nothing.
                        selectedAddress = OperationSetup.AddressResolution.ToLower() == "mapinterface" ? CustomerOrder.Address : OperationSetup.AddressResolution.ToLower() == "zipcode" || OperationSetup.AddressResolution.ToLower() == "streets" ? CustomerOrder.Address + "," + CustomerOrder.ZipCode : "";
                        // Restored so a later SetZipCode call can compare against the existing
                        // zip.
                        zipcode = CustomerOrder.ZipCode;
                    }
                    if (!string.IsNullOrEmpty(CustomerOrder.OrderType))
                    {
                        // Remembered so a Header save can tell whether the order type changed and
                        // the cart must be cleared.
                        oldOrderType = CustomerOrder.OrderType;
                        if (CustomerOrder.OrderType == "Hotel")
                        {
                            // The hotel list is fetched again each time a Hotel order reopens the
                            // popup.
                            Hotels = await saveOrderService.GetHotelAddresses();
                            selectedHotelDeliveryAddress = CustomerOrder.HotelName;
                            // Names are compared in lower case. When no hotel matches,
                            // hotelAddress and hotelPhone keep their previous values while room
                            // and building are still restored.
                            var selectedHotel = Hotels.FirstOrDefault(s => s.Name.ToLower() == selectedHotelDeliveryAddress.ToLower());

                            if (selectedHotel != null)
                            {
                                hotelAddress = selectedHotel.HotelDesc;
                                hotelPhone = selectedHotel.Phone;
                            }
                            // Room and building come from the order, so the fields show what was
                            // saved before.
                            hotelRoomSuite = CustomerOrder.HotelRoomSuite;
                            hotelBuilding = CustomerOrder.HotelBuilding;
                        }
                    }
                }
                else
                {
                    // Same space stripping as above; the customer is then marked as guest with
                    // CustomerId "-1" and sent on through the guest path without seeing this
                    // popup.
                    CustomerOrder.OrderType = OperationTypes.FirstOrDefault().Replace(" ", string.Empty);
                    await localStorage.SetItemAsync<string>("CustomerId", "-1");
                    await OnOrderAsGuestClick();
                }
            }
            else
            {
                // Nothing opens but the error popup. ProcessTime is checked first, so when both
                // objects are missing only the ProcessTimes message appears.
                if (ProcessTime == null)
                {
                    ordertimeAndTypeChangeError = "ProcessTimes.xml is missing! Please contact restaurant";
                    orderTypeTimeChangeErrorComponent.Show();
                }
                else if (OperationSetup == null)
                {
                    ordertimeAndTypeChangeError = "operationsetup.xml is missing! Please contact restaurant";
                    orderTypeTimeChangeErrorComponent.Show();
                }
            }
        }

        /// <summary>
        /// Hide the modal dialog box
        /// </summary>
        public void Hide()
        {
            // Only the modal's visibility changes here. Validation flags, typed values and any
            // child popups stay as they are, so reopening the modal shows the same state.
            show = "";
            modalShow = "";
            display = "none";
            showBackdrop = false;
        }

        /// <summary>
        /// Handles a click on an order-type button. It switches the order's type, sets which
        /// buttons show (Proceed or login), clears the chosen address and hotel, and reloads the
        /// instructions for the new type. For example, a logged-in user with CustomerId "42"
        /// picking "TakeOut" gets Proceed and CustomerId "42", while picking "Hotel" always gives
        /// Proceed and CustomerId "-1".
        /// </summary>
        public async Task OrderTypeClick(string orderType)
        {
            // Leaving Delivery clears the parsed address parts so a later non-delivery order does
            // not carry a stale street or zip.
            if (CustomerOrder.OrderType == "Delivery")
            {
                CustomerOrder.AddressNumber = string.Empty;
                CustomerOrder.AddressStreet = string.Empty;
                CustomerOrder.AddressCity = string.Empty;
                CustomerOrder.AddressState = string.Empty;
                CustomerOrder.ZipCode = string.Empty;
            }
            CustomerOrder.OrderType = orderType;
            // The stored CustomerId is read after the new type is set; an empty value keeps the
            // login and register buttons visible.
            var user = await localStorage.GetItemAsync<string>("CustomerId");
            
            if (CustomerOrder.OrderType == "Hotel")
            {
                Hotels = await saveOrderService.GetHotelAddresses();
                isproceedShow = true;
                // Hotel orders are always placed with the guest id "-1", whatever user is stored.
                CustomerOrder.CustomerId = "-1";
            }
            else if(!String.IsNullOrEmpty(user))
            {
                isproceedShow = true;
                CustomerOrder.CustomerId = user;
            }
            else
            {
                isproceedShow = false;
            }
            // The chosen address and hotel are cleared, so Save and the other handlers need a
            // fresh pick for the new type.
            selectedAddress = string.Empty;
            selectedHotelDeliveryAddress = string.Empty;
            // Instructions are rebuilt for the new type, and any typed instruction text is
            // cleared.
            OrderInstructionSetup();
        }

        /// <summary>
        /// Rebuilds orderInstructionData from the configuration for the current order. It starts
        /// from an empty list each time, so instructions never pile up across type changes. When
        /// the configuration has no OrderInstructions, the list stays empty and the order's
        /// instruction text is left as it was.
        /// </summary>
        private void OrderInstructionSetup()
        {
            orderInstructionData = new List<string>();
            if (OperationSetup.OrderInstructions != null)
            {
                // A table number takes priority over the order type when picking instructions.
                if (!String.IsNullOrWhiteSpace(CustomerOrder.TableNo))
                {
                    if (OperationSetup.OrderInstructions?.Table != null)
                        orderInstructionData.AddRange(OperationSetup.OrderInstructions.Table.Instruction);
                }
                else
                {
                    // A type without a case, or a type whose section is missing from the
                    // configuration, leaves the list empty.
                    switch (CustomerOrder.OrderType)
                    {
                        case "Delivery":
                            if (OperationSetup.OrderInstructions?.Delivery != null)
                                orderInstructionData.AddRange(OperationSetup.OrderInstructions.Delivery.Instruction);
                            break;
                        case "TakeOut":
                            if (OperationSetup.OrderInstructions?.TakeOut != null)
                                orderInstructionData.AddRange(OperationSetup.OrderInstructions.TakeOut.Instruction);
                            break;
                        case "DineIn":
                            if (OperationSetup.OrderInstructions?.DineIn != null)
                                orderInstructionData.AddRange(OperationSetup.OrderInstructions.DineIn.Instruction);
                            break;
                        case "Curbside":
                            if (OperationSetup.OrderInstructions?.Curbside != null)
                                orderInstructionData.AddRange(OperationSetup.OrderInstructions.Curbside.Instruction);
                            break;
                        case "Hotel":
                            // Hotel orders reuse the delivery instructions.
                            if (OperationSetup.OrderInstructions?.Delivery != null)
                                orderInstructionData.AddRange(OperationSetup.OrderInstructions.Delivery.Instruction);
                            break;
                    }
                }
                // Reached only when instructions are configured; any previous instruction text on
                // the order is dropped.
                CustomerOrder.OrderInstructions = string.Empty;
            }
        }

        /// <summary>
        /// Typeahead source for map addresses. geoAddresses is reset on every call and filled with
        /// whatever the JS GetPredictions function returns. A call always returns a list, which is
        /// empty when the text is too short or the JS call returns null. For example, "12 Main
        /// Stre" (12 characters) triggers a lookup, while "12 Main Str" (11) does not.
        /// </summary>
        private async Task<IEnumerable<MIREVIO.Model.Models.GeoLocation.GeoAddress>> searchAddress(string searchText)
        {
            geoAddresses = new List<GeoAddress>();
            // Predictions are only requested once more than 11 characters are typed, which keeps
            // short partial input from calling the JS geocoder.
            if (!string.IsNullOrWhiteSpace(searchText) && searchText.Length > 11)
            {
                var responseGeoLocation = await JsRuntime.InvokeAsync<List<GeoAddress>>("GetPredictions", searchText);
                if (responseGeoLocation != null)
                {
                    geoAddresses.AddRange(responseGeoLocation);
                    return responseGeoLocation;
                }
            }
            return new List<GeoAddress>();
        }

        /// <summary>
        /// Runs when the typeahead selection changes. A pick remembers the place, hides the
        /// "address required" message and looks up its zip and coordinates. Null means the pick was
        /// cleared: the description and zip are emptied and selectedResult becomes an empty object
        /// rather than null.
        /// </summary>
        private async Task SelectedGeoAddressChanged(GeoAddress geoAddress)
        {
            if (geoAddress != null)
            {
                CurrentGeoAddress.description = geoAddress.description;
                CurrentGeoAddress.place_id = geoAddress.place_id;
                addressValidation = "none";
                selectedResult = geoAddress;
                addressDescription = geoAddress.description;
                await SetZipCode(geoAddress.place_id);
            }
            else
            {
                validAddressValidation = "none";
                addressDescription = string.Empty;
                zipcode = string.Empty;
                selectedResult = new MIREVIO.Model.Models.GeoLocation.GeoAddress();
            }
        }

        /// <summary>
        /// Fetches the place's address components through the JS function GetPlaceDetails and keeps
        /// the postal code. It then reads the coordinates from GetLatitude and GetLongitude. If the
        /// details come back null or empty, the zip keeps its old value and the coordinates stay
        /// empty.
        /// </summary>
        private async Task SetZipCode(string placeId)
        {
            Latitude = string.Empty;
            Longitude = string.Empty;
            // placeId is compared with the current zip; when they match, the lookup is skipped and
            // the coordinates stay empty.
            if (zipcode != placeId)
            {
                var placeDetails = await JsRuntime.InvokeAsync<List<GeoPlaceZipcode>>("GetPlaceDetails", placeId);
                if (placeDetails != null && placeDetails.Count > 0)
                {
                    // A place without a "postal_code" component yields an empty zip instead of
                    // null.
                    zipcode = placeDetails.Find(x => x.types.Contains("postal_code"))?.long_name ?? string.Empty;
                    // The same local is used for both JS results; each value is copied into its
                    // field before the next call.
                    string lat = await JsRuntime.InvokeAsync<string>("GetLatitude");
                    Latitude = lat;
                    lat = await JsRuntime.InvokeAsync<string>("GetLongitude");
                    Longitude = lat;
                }
            }
        }
        /// <summary>
        /// Copies the accepted place's components into the order: street number, route, locality,
        /// state (administrative_area_level_1) and postal code. Any component the place lacks
        /// becomes an empty string. Every part is blanked first, so a failed lookup leaves the
        /// order with no address parts, while Address keeps its old value.
        /// </summary>
        private async Task SetAddress(string placeId)
        {
            CustomerOrder.AddressNumber = string.Empty;
            CustomerOrder.AddressStreet = string.Empty;
            CustomerOrder.AddressCity = string.Empty;
            CustomerOrder.AddressState = string.Empty;
            CustomerOrder.ZipCode = string.Empty;
            // ZipCode was just cleared, so this differs from any non-empty placeId and the lookup
            // runs.
            if (CustomerOrder.ZipCode != placeId)
            {
                var placeDetails = await JsRuntime.InvokeAsync<List<GeoPlaceZipcode>>("GetPlaceDetails", placeId);
                if (placeDetails != null && placeDetails.Count > 0)
                {
                    // The full description is taken from the last typeahead pick, not from the
                    // place details.
                    CustomerOrder.Address = CurrentGeoAddress.description;
                    CustomerOrder.ZipCode = placeDetails.Find(x => x.types.Contains("postal_code"))?.long_name ?? string.Empty;
                    CustomerOrder.AddressNumber = placeDetails.Find(x => x.types.Contains("street_number"))?.long_name ?? string.Empty;
                    CustomerOrder.AddressStreet = placeDetails.Find(x => x.types.Contains("route"))?.long_name ?? string.Empty;
                    CustomerOrder.AddressCity = placeDetails.Find(x => x.types.Contains("locality"))?.long_name ?? string.Empty;
                    CustomerOrder.AddressState = placeDetails.Find(x => x.types.Contains("administrative_area_level_1"))?.long_name ?? string.Empty;
                }
            }
        }

        #endregion
        /// <summary>
        /// Save handler. It checks the inputs for the current type, then hides the modal and either
        /// refreshes the cart (from the Header with items in the order) or opens the order-time
        /// popup (from MenuItem, Coupon or Reward). The map, curbside and hotel checks form one
        /// if/else chain, so a single save shows at most one of those messages. The Hotel branch,
        /// however, can show both the hotel and the room message at once.
        /// </summary>
        public async Task OnOrderTypeSaveClick()
        {
            try
            {
                // Starts true and is turned false by the first failed check; the zip/street branch
                // replaces it with its own result.
                bool isValid = true;
                
                // A Delivery address is required in map mode unless one was already restored from
                // the order when the popup opened.
                if (string.IsNullOrEmpty(addressDescription) && string.IsNullOrEmpty(selectedAddress) && CustomerOrder.OrderType == "Delivery" && OperationSetup.AddressResolution.ToLower() == "mapinterface")
                {
                    addressValidation = "display";
                    isValid = false;
                }
                else if (string.IsNullOrEmpty(CustomerOrder.CurbsideId) && CustomerOrder.OrderType == "Curbside")
                {
                    curbsideValidation = "display";
                    isValid = false;
                }
                else if (CustomerOrder.OrderType == "Hotel")
                {
                    // "select" is the drop-down's placeholder value, so it counts as no hotel
                    // chosen.
                    if (string.IsNullOrEmpty(selectedHotelDeliveryAddress) || selectedHotelDeliveryAddress == "select")
                    {
                        hotelValidation = "display";
                        isValid = false;
                    }
                    else
                    {
                        hotelValidation = "none";
                    }
                    // The room and building are only copied into the order once a room is present.
                    if (string.IsNullOrEmpty(hotelRoomSuite))
                    {
                        hotelRoomSuiteValidation = "display";
                        isValid = false;
                    }
                    else
                    {
                        hotelRoomSuiteValidation = "none";
                        CustomerOrder.HotelRoomSuite = hotelRoomSuite;
                        CustomerOrder.HotelBuilding = hotelBuilding;
                    }
                }
                else
                {
                    // In map mode the coordinates from the last pick are sent to the server. On
                    // success, IsValidAddress also writes the address parts into the order.
                    if (CustomerOrder.OrderType == "Delivery" && OperationSetup.AddressResolution.ToLower() == "mapinterface")
                    {
                        // A previously restored address is accepted even when the coordinate check
                        // fails.
                        if (await IsValidAddress() == false && string.IsNullOrEmpty(selectedAddress))
                        {
                            validAddressValidation = "display";
                            isValid = false;
                        }
                    }
                    else if (CustomerOrder.OrderType == "Delivery" && string.IsNullOrEmpty(selectedAddress))
                    {
                        if (OperationSetup.AddressResolution.ToLower() == "zipcode")
                        {
                            bool valid = IsZipcodeOrStreetAddressValid();
                            isValid = valid;
                        }
                        else if (OperationSetup.AddressResolution.ToLower() == "streets")
                        {
                            bool valid = IsZipcodeOrStreetAddressValid();
                            isValid = valid;
                        }
                    }
                    // On success the three general address and curbside messages are hidden. The
                    // zip and city/state messages are left as they are.
                    if (isValid)
                    {
                        validAddressValidation = "none";
                        addressValidation = "none";
                        curbsideValidation = "none";
                    }
                }
                if (isValid)
                {
                    Hide();
                    // A Header save with items in the cart re-sends the cart so prices and
                    // availability follow the new type.
                    if (CustomerOrder.MenuItemCustomizations.Any() && CallFrom == "Header")
                    {
                        // The spinner covers the AddToCart call and is turned off before any
                        // navigation.
                        displaySpinner = true;
                        bool isRemoveItem = false;
                        // Changing order type empties items and coupons; the page is then fully
                        // reloaded.
                        if (!string.IsNullOrWhiteSpace(CustomerOrder.OrderType) && oldOrderType != CustomerOrder.OrderType)
                        {
                            CustomerOrder.MenuItemCustomizations.Clear();
                            CustomerOrder.CouponInfo.Coupon.Clear();
                            CustomerOrder.NumberOfItemsInOrder = 0;
                            CustomerOrder.NumOfCoupons = 0;
                            isRemoveItem = true;
                        }
                        // The call runs even when the cart was just emptied, and its result is
                        // then stored as the new cart.
                        MIREVIO.Model.Models.Cart.Cart cart = await cartService.AddToCart(CustomerOrder, true);
                        // A failed cart is only reported when items were kept; after clearing, the
                        // result is stored regardless.
                        if (!isRemoveItem && cart.Status == "Fail")
                        {
                            ordertimeAndTypeChangeError = cart.Reason;
                            orderTypeTimeChangeErrorComponent.Show();
                        }
                        else
                        {
                            await SetCartAndCustomerSessionObj(cart);
                        }
                        displaySpinner = false;
                        if (isRemoveItem)
                        {
                            // The second argument forces a full reload of the home page.
                            NavigationManager.NavigateTo("/", true);
                        }
                    }
                    else if (CallFrom == "MenuItem" || CallFrom == "Coupon" || CallFrom == "Reward")
                    {
                        // The order-time popup opens straight after the modal closes, without
                        // refreshing the cart.
                        orderTimePopup.Show();
                    }
                }
                // The order is saved to session storage and the parent is refreshed even when
                // validation failed.
                await SetCustomerSessionObj();
                await RefreshOrderDateTimeUser.InvokeAsync(true);
            }
            catch (Exception ex)
            {
                displaySpinner = false;
                error.ProcessError(ex);
            }
        }

        /// <summary>
        /// Writes the current order to session storage under "CustomerOrder", replacing the
        /// previous value.
        /// </summary>
        private async Task SetCustomerSessionObj()
        {
            string serializeData = cartService.GetCustomerOrderserializeObj(CustomerOrder);
            await sessionStorage.SetItemAsync<string> ("CustomerOrder", serializeData);
        }

        /// <summary>
        /// Checks a Delivery order's coordinates with the server. Status 1 means the address is
        /// accepted; any other status stores the server's message and returns false. Non-delivery
        /// orders return true without a call. Any exception is reported and counted as invalid.
        /// </summary>
        private async Task<bool> IsValidAddress()
        {
            try
            {
                bool isSuccess = true;
                if (CustomerOrder.OrderType == "Delivery")
                {
                    // Coordinates are sent as "lat,long", e.g. "34.05,-118.24"; status 1 means the
                    // restaurant delivers there.
                    var validation = await saveOrderService.ValidateAddress("validateAddress", Latitude + "," + Longitude);
                    isSuccess = validation.status == 1;
                    if (!isSuccess)
                    {
                        addressValidationMessage = validation.message;
                        // A rejected location clears the remembered place so it cannot be reused
                        // on the next attempt.
                        CurrentGeoAddress.description = string.Empty;
                        CurrentGeoAddress.place_id = string.Empty;
                    }
                    else
                    {
                        // Only an accepted location fills the order's address parts.
                        await SetAddress(CurrentGeoAddress.place_id);
                    }
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                // Any error counts as an invalid address.
                error.ProcessError(ex);
                return false;
            }
        }

        /// <summary>
        /// Set Customer Session and Cart Sessions
        /// </summary>
        /// <returns></returns>
        public async Task SetCartAndCustomerSessionObj(MIREVIO.Model.Models.Cart.Cart cart)
        {
            // Stores both the order and the cart in session storage, under "CustomerOrder" and
            // "Cart".
            string serializeData = cartService.GetCustomerOrderserializeObj(CustomerOrder);
            await sessionStorage.SetItemAsync<string>("CustomerOrder", serializeData);
            string serializeCartObj = cartService.GetCartserializeObj(cart);
            await sessionStorage.SetItemAsync<string>("Cart", serializeCartObj);
        }

        #region Next Step Pop Up link
        /// <summary>
        /// On Login click
        /// </summary>
        /// <returns></returns>
        public async Task OnLoginClick()
        {
            // Unlike Save, this check ignores a restored selectedAddress. In map mode a fresh pick
            // is needed before login can open.
            if (string.IsNullOrEmpty(addressDescription) && CustomerOrder.OrderType == "Delivery" && OperationSetup.AddressResolution.ToLower() == "mapinterface")
            {
                addressValidation = "display";
            }
            else if (string.IsNullOrEmpty(CustomerOrder.CurbsideId) && CustomerOrder.OrderType == "Curbside")
            {
                curbsideValidation = "display";
            }
            else
            {
                // The same address checks as Save follow. Success hides this modal and opens the
                // login popup; failure keeps the modal open with its messages.
                bool isValid = true;

                if (CustomerOrder.OrderType == "Delivery" && OperationSetup.AddressResolution.ToLower() == "mapinterface")
                {
                    if (await IsValidAddress() == false)
                    {
                        validAddressValidation = "display";
                        isValid = false;
                    }
                }
                else if (CustomerOrder.OrderType == "Delivery")
                {
                    if (OperationSetup.AddressResolution.ToLower() == "zipcode")
                    {
                        bool valid = IsZipcodeOrStreetAddressValid();
                        isValid = valid;
                    }
                    else if (OperationSetup.AddressResolution.ToLower() == "streets")
                    {
                        bool valid = IsZipcodeOrStreetAddressValid();
                        isValid = valid;
                    }
                }
                if (isValid)
                {
                    validAddressValidation = "none";
                    addressValidation = "none";
                    curbsideValidation = "none";
                    Hide();
                    loginComponent.Show();
                }
            }
        }

        /// <summary>
        /// Open Order Time
        /// </summary>
        /// <returns></returns>
        public async Task OpenOrderTime(string type)
        {
            // Called after login, after registration and for guest ordering. The login and OTP
            // popups are closed whichever path led here.
            loginComponent.Hide();
            registerOTPComponent.Hide();
            // After login, registration or guest choice the user is known, so the popup later
            // shows Proceed instead of login buttons.
            isproceedShow = true;
            // Only "Login" and "Register" show a toast. Other values such as "OrderAsAGuest" go
            // straight on to the session save and refresh.
            if (type == "Login")
            {
                // Call to menu page
                if(CallFrom == "Header")
                {
                    await RewardMenuShowOrderType.InvokeAsync();
                }
                toastService.ShowSuccess("You are successfully logged in!", "Logged In!");
            }
            else if (type == "Register")
            {
                toastService.ShowSuccess("You are registered successfully!", "Registered!");
            }
            // The render is requested before the awaits below, so the Proceed state shows without
            // waiting for storage.
            StateHasChanged();
            await SetCustomerSessionObj();
            await RefreshOrderDateTimeUser.InvokeAsync(true);

            // Only the four known callers move on to the order-time popup; any other CallFrom ends
            // here with the modal closed.
            if (CallFrom == "MenuItem" || CallFrom == "Coupon" || CallFrom == "Reward" || CallFrom == "Header")
            {
                if (!string.IsNullOrEmpty(CustomerOrder.OrderType))
                {
                    orderTimePopup.Show();
                }
                else
                {
                    // No order type yet, so the type popup is reopened instead of the time popup.
                    await Show();
                }
            }
        }

        /// <summary>
        /// On Register click
        /// </summary>
        /// <returns></returns>
        public async Task OnRegisterClick()
        {
            // The same checks as OnLoginClick, including the fresh-pick rule for map addresses. On
            // success the register popup opens, and this modal and the login popup are hidden.
            if (string.IsNullOrEmpty(addressDescription) && CustomerOrder.OrderType == "Delivery" && OperationSetup.AddressResolution.ToLower() == "mapinterface")
            {
                addressValidation = "display";
            }
            else if (string.IsNullOrEmpty(CustomerOrder.CurbsideId) && CustomerOrder.OrderType == "Curbside")
            {
                curbsideValidation = "display";
            }
            else
            {
                bool isValid = true;
                if (CustomerOrder.OrderType == "Delivery" && OperationSetup.AddressResolution.ToLower() == "mapinterface")
                {
                    if (await IsValidAddress() == false)
                    {
                        validAddressValidation = "display";
                        isValid = false;
                    }
                }
                else if (CustomerOrder.OrderType == "Delivery")
                {
                    if (OperationSetup.AddressResolution.ToLower() == "zipcode")
                    {
                        bool valid = IsZipcodeOrStreetAddressValid();
                        isValid = valid;
                    }
                    else if (OperationSetup.AddressResolution.ToLower() == "streets")
                    {
                        bool valid = IsZipcodeOrStreetAddressValid();
                        isValid = valid;
                    }
                }
                if (isValid)
                {
                    validAddressValidation = "none";
                    addressValidation = "none";
                    curbsideValidation = "none";
                    Hide();
                    // The login popup is hidden as well because registration can also be reached
                    // from it.
                    loginComponent.Hide();
                    await registerComponent.Show();
                }
            }
        }

        /// <summary>
        /// Hands off from registration to OTP entry. The request is kept so the OTP step can use
        /// it.
        /// </summary>
        public void OTPShowClick(MIREVIO.Model.Models.User.RegisterRequest registerRequestEventCall)
        {
            registerRequest = registerRequestEventCall;
            registerComponent.Hide();
            registerOTPComponent.Show();
        }

        /// <summary>
        /// On Forgot Password
        /// </summary>
        public void OnForgorPasswordClick()
        {
            // Hide OnOrderTypePopup
            loginComponent.Hide();

            // Open forgot password view
            forgotPasswordComponent.Show();
        }

        /// <summary>
        /// Hides the forgot-password popup and shows the request-password popup, keeping the
        /// returned session id.
        /// </summary>
        public void OnSendClick(string sessionId)
        {
            // Hide OnForgotPassword
            forgotPasswordComponent.Hide();
            session = sessionId;

            // Open RequestPassword
            requestPasswordComponent.Show();
        }

        /// <summary>
        /// Closes both password-recovery popups, then opens login for "Login" or registration for
        /// "Signup". Any other value leaves every popup closed.
        /// </summary>
        public async Task OnLoginSignupClickFromForgotPassWord(string type)
        {
            requestPasswordComponent.Hide();
            forgotPasswordComponent.Hide();
            if (type == "Login")
            {
                StateHasChanged();
                loginComponent.Show();
            }
            else if (type == "Signup")
            {
                await registerComponent.Show();
            }
        }

        /// <summary>
        /// OrderAsGuestClick
        /// </summary>
        /// <returns></returns>
        public async Task OnOrderAsGuestClick()
        {
            // Guest ordering runs the same address and curbside checks as Save, then stores
            // CustomerId "-1" before moving on to the order time.
            if (string.IsNullOrEmpty(addressDescription) && CustomerOrder.OrderType == "Delivery" && OperationSetup.AddressResolution.ToLower() == "mapinterface")
            {
                addressValidation = "display";
            }
            else if (string.IsNullOrEmpty(CustomerOrder.CurbsideId) && CustomerOrder.OrderType == "Curbside")
            {
                curbsideValidation = "display";
            }
            else
            {
                bool isValid = true;
                // In map mode this checks the coordinates with the server; in zip or street mode
                // it writes the chosen address parts into the order.
                if (CustomerOrder.OrderType == "Delivery" && OperationSetup.AddressResolution.ToLower() == "mapinterface")
                {
                    if (await IsValidAddress() == false)
                    {
                        validAddressValidation = "display";
                        isValid = false;
                    }
                }
                else if (CustomerOrder.OrderType == "Delivery")
                {
                    if (OperationSetup.AddressResolution.ToLower() == "zipcode")
                    {
                        bool valid = IsZipcodeOrStreetAddressValid();
                        isValid = valid;
                    }
                    else if (OperationSetup.AddressResolution.ToLower() == "streets")
                    {
                        bool valid = IsZipcodeOrStreetAddressValid();
                        isValid = valid;
                    }
                }
                if (isValid)
                {
                    validAddressValidation = "none";
                    addressValidation = "none";
                    curbsideValidation = "none";
                    Hide();
                    // The guest id is stored before OpenOrderTime, so a later Show finds a
                    // CustomerId and offers Proceed.
                    await localStorage.SetItemAsync<string>("CustomerId", "-1");
                    // The type string matches neither "Login" nor "Register", so no toast is
                    // shown.
                    await OpenOrderTime(Convert.ToString("OrderAsAGuest"));
                }
            }
        }

        /// <summary>
        /// Call from menu
        /// </summary>
        public async void MenuCall()
        {
            // The method is async void, so the caller cannot await the callback.
            await CallFromMenu.InvokeAsync(true);
        }
        /// <summary>
        /// Clears the chosen address. In map mode it goes through the typeahead handler, which
        /// empties the description and zip when the value is null. In other modes only the restored
        /// selectedAddress is cleared.
        /// </summary>
        public async Task SelectedAddressDelete(MIREVIO.Model.Models.GeoLocation.GeoAddress geoAddress)
        {
            if (OperationSetup.AddressResolution.ToLower() == "mapinterface")
            {
                await SelectedGeoAddressChanged(geoAddress);
            }
            selectedAddress = string.Empty;
        }
        #endregion

        #region Zipcode, Streets Address Resolution
        /// <summary>
        /// Typeahead source for the city/state list (zipcode mode) or the full street list (streets
        /// mode). Matching ignores case and looks for the text anywhere in an entry. For example,
        /// "ring" matches "Springfield,CA". Any other resolution mode returns null.
        /// </summary>
        private async Task<IEnumerable<string>> SearchCityStateAddress(string searchText)
        {
            // City/state and street lists are only searched after more than 3 characters.
            if (!string.IsNullOrWhiteSpace(searchText) && searchText.Length > 3)
            {
                if(OperationSetup.AddressResolution != null && OperationSetup.AddressResolution.ToLower() == "zipcode")
                {
                    // The list is loaded lazily on first search and then kept for later searches.
                    if (zipCodes == null || ( !zipCodes.ZipCities.Any() && !zipCodes.ZipStates.Any() && !zipCodes.ZipCodeList.Any()))
                    {
                        zipCodes = await saveOrderService.GetZipCodes();
                    }
                    var cityStateSearchList = zipCodes.CitySateList?.FindAll(s => s.ToLower().Contains(searchText.ToLower()));
                    if (cityStateSearchList != null && cityStateSearchList.Any())
                    {
                        return cityStateSearchList;
                    }
                }
                else if(OperationSetup.AddressResolution != null && OperationSetup.AddressResolution.ToLower() == "streets")
                {
                    // The streets list is fetched while FullStreetAddress is empty.
                    if (streets == null || !streets.FullStreetAddress.Any())
                    {
                        streets = await saveOrderService.GetStreets();
                    }
                    var fullStreetSearchList = streets.FullStreetAddress?.FindAll(s => s.ToLower().Contains(searchText.ToLower()));
                    if (fullStreetSearchList != null && fullStreetSearchList.Any())
                    {
                        return fullStreetSearchList;
                    }
                }
            }
            // Null is returned when there are no matches or the input is too short.
            return null;
        }
        /// <summary>
        /// Typeahead source for zips, taken from the zip-code list or the street list's ZipCodeList
        /// depending on the mode. It returns null when there is no match, the text is too short, or
        /// the mode is neither.
        /// </summary>
        private async Task<IEnumerable<string>> SearchZipCodes(string searchText)
        {
            // Zip searches start after more than 2 characters; the text is not lowercased, so
            // matching relies on the zips' own case.
            if (!string.IsNullOrWhiteSpace(searchText) && searchText.Length > 2)
            {
                if (OperationSetup.AddressResolution != null && OperationSetup.AddressResolution.ToLower() == "zipcode")
                {
                    if (zipCodes == null || (!zipCodes.ZipCities.Any() && !zipCodes.ZipStates.Any() && !zipCodes.ZipCodeList.Any()))
                    {
                        zipCodes = await saveOrderService.GetZipCodes();
                    }
                    var zipcodeSearchList = zipCodes.ZipCodeList?.FindAll(s => s.ToLower().Contains(searchText));
                    if (zipcodeSearchList != null && zipcodeSearchList.Any())
                    {
                        return zipcodeSearchList;
                    }
                }
                else if (OperationSetup.AddressResolution != null && OperationSetup.AddressResolution.ToLower() == "streets")
                {
                    if (streets == null || !streets.FullStreetAddress.Any())
                    {
                        streets = await saveOrderService.GetStreets();
                    }
                    // In streets mode the zips come from the street data's own ZipCodeList.
                    var zipcodeSearchList = streets.ZipCodeList?.FindAll(s => s.ToLower().Contains(searchText));
                    if (zipcodeSearchList != null && zipcodeSearchList.Any())
                    {
                        return zipcodeSearchList;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Suggests apartment or suite numbers for the chosen street. The street list is loaded
        /// first if it is empty, whatever the resolution mode. No street chosen, no matching street
        /// record or no match for the text all give null.
        /// </summary>
        private async Task<IEnumerable<string>> SearchApartmentSuiteNumber(string searchText)
        {
            if(streets == null || !streets.FullStreetAddress.Any())
            {
                streets = await saveOrderService.GetStreets();
            }
            if (!string.IsNullOrEmpty(selectedFullAddress))
            {
                var splitAddress = selectedFullAddress.Split(",");
                // The street entry must be "name,city,state"; any other comma count gives no
                // suggestions.
                if (splitAddress.Count() == 3)
                {
                    // All three parts must equal the record's Name, City and State exactly; case
                    // and spaces are not adjusted.
                    var selectedStreet = streets.Street.FirstOrDefault(s => s.Name == splitAddress[0] && s.City == splitAddress[1] && s.State == splitAddress[2]);
                    if(selectedStreet != null)
                    {
                        var aptSuiteLst = new List<string>();
                        // Numbers strictly between Start and End, e.g. Start 100 and End 104 give
                        // "101", "102", "103".
                        for (int i = selectedStreet.Start + 1; i < selectedStreet.End; i++)
                        {
                            aptSuiteLst.Add(i.ToString());
                        }
                        if (aptSuiteLst.Any())
                        {
                            // Matching uses the number's digits anywhere in the string; for
                            // example "2" matches "102" and "120".
                            var aptSearchList = aptSuiteLst.FindAll(s => s.Contains(searchText));
                            if (aptSearchList != null && aptSearchList.Any())
                            {
                                return aptSearchList;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Stores the chosen city/state or street entry and looks up its zip in the parallel list.
        /// For example, if "Springfield,CA" is at index 2 of CitySateList, the zip is
        /// ZipCodeList[2]. An empty selection clears both values.
        /// </summary>
        private void SelectedCityStateAddressChanged(string address)
        {
            if (!string.IsNullOrEmpty(address))
            {
                if(OperationSetup.AddressResolution != null && OperationSetup.AddressResolution.ToLower() == "zipcode")
                {
                    // The zip list is parallel to the city/state list, so the same index gives the
                    // matching zip.
                    selectedZipCode = zipCodes.ZipCodeList?.ElementAt(zipCodes.CitySateList.IndexOf(address));
                    selectedFullAddress = address ?? string.Empty;
                }
                else if(OperationSetup.AddressResolution != null && OperationSetup.AddressResolution.ToLower() == "streets")
                {
                    // FullStreetAddress and ZipCodeList are parallel lists in the same way.
                    selectedZipCode = streets.ZipCodeList?.ElementAt(streets.FullStreetAddress.IndexOf(address));
                    selectedFullAddress = address ?? string.Empty;
                }
            }
            else
            {
                selectedZipCode = string.Empty;
                selectedFullAddress = string.Empty;
            }
        }

        /// <summary>
        /// Null from the typeahead becomes an empty string, which the validation then treats as a
        /// missing zip.
        /// </summary>
        private void SelectedZipCodeChanged(string zipCode)
        {
            selectedZipCode = zipCode ?? string.Empty;
        }

        /// <summary>
        /// Null becomes empty, which writes an empty AddressNumber in streets mode.
        /// </summary>
        private void SelectedApartmentSuiteNumberChanged(string number)
        {
            selectedApartmentSuiteNumber = number ?? string.Empty;
        }

        /// <summary>
        /// Validates the zip and street selection and, on success, writes it into the order.
        /// Missing values turn on one or both messages and return false. For example, in streets
        /// mode "Oak St,Springfield,CA" with zip "00000" sets City "Springfield", State "CA",
        /// Address to the whole entry, and ZipCode "00000".
        /// </summary>
        private bool IsZipcodeOrStreetAddressValid()
        {
            bool isValid = true;
            if (string.IsNullOrEmpty(selectedZipCode) || string.IsNullOrEmpty(selectedFullAddress))
            {
                if (string.IsNullOrEmpty(selectedZipCode))
                {
                    zipcodeValidation = "display";
                }
                if (string.IsNullOrEmpty(selectedFullAddress))
                {
                    cityStateValidation = "display";
                }
                isValid = false;
            }
            else
            {
                // In "zipcode" mode the address is "city,state"; in "streets" mode it is
                // "street,city,state", which is why the indexes shift by one.
                var address = selectedFullAddress.Split(",");
                // Address holds the whole chosen entry, commas included.
                CustomerOrder.Address = selectedFullAddress;
                if (OperationSetup.AddressResolution.ToLower() == "zipcode")
                {
                    CustomerOrder.AddressCity = address[0];
                    CustomerOrder.AddressState = address[1];
                }
                else if (OperationSetup.AddressResolution.ToLower() == "streets")
                {
                    CustomerOrder.AddressCity = address[1];
                    CustomerOrder.AddressState = address[2];
                    // In streets mode the chosen apartment/suite number is stored as the address
                    // number.
                    CustomerOrder.AddressNumber = selectedApartmentSuiteNumber;
                }
                CustomerOrder.ZipCode = selectedZipCode;
            }
            return isValid;
        }

        /// <summary>
        /// Handles the hotel drop-down. A known name fills the displayed address and phone and
        /// copies the hotel's name, number, street, city, state, zip and phone into the order. A
        /// null value changes nothing.
        /// </summary>
        private void OnHotelDeliveryAddressChange(ChangeEventArgs e)
        {
            if (e.Value != null)
            {
                selectedHotelDeliveryAddress = e.Value.ToString();
                // Hotels are matched by name without regard to case; the "select" placeholder
                // finds none and clears every hotel field.
                var selectedHotel = Hotels.FirstOrDefault(s => s.Name.ToLower() == e.Value.ToString().ToLower());

                if (selectedHotel != null)
                {
                    hotelAddress = selectedHotel.HotelDesc;
                    hotelPhone = selectedHotel.Phone;
                    CustomerOrder.HotelName = selectedHotel.Name;
                    CustomerOrder.HotelNumber = selectedHotel.Number;
                    CustomerOrder.HotelCity = selectedHotel.City;
                    CustomerOrder.HotelState = selectedHotel.State;
                    CustomerOrder.HotelStreet = selectedHotel.Street;
                    CustomerOrder.HotelPhone = selectedHotel.Phone;
                    CustomerOrder.HotelZip = selectedHotel.Zip;
                }
                else
                {
                    hotelAddress = string.Empty;
                    hotelPhone = string.Empty;
                    CustomerOrder.HotelName = string.Empty;
                    CustomerOrder.HotelNumber = string.Empty;
                    CustomerOrder.HotelCity = string.Empty;
                    CustomerOrder.HotelState = string.Empty;
                    CustomerOrder.HotelStreet = string.Empty;
                    CustomerOrder.HotelPhone = string.Empty;
                    CustomerOrder.HotelZip = string.Empty;
                }
            }
        }

        /// <summary>
        /// Updates on each keystroke so the Proceed button's enabled state follows the room field
        /// as it is typed.
        /// </summary>
        private void OnHotelRoomSuiteKeyDown(ChangeEventArgs e)
        {
            // A null value leaves the previously typed room text in place.
            if (e.Value != null)
            {
                hotelRoomSuite = e.Value.ToString();
            }
        }
        #endregion
    }
}
