/* MIREVIO site script: every global function the C# calls through IJSRuntime, in plain form
   (the original script was not in the source). Third-party services (Google Maps/Places,
   reCAPTCHA, gtag, Datacap WebToken, Shift4 i4go) load lazily from this site's own origin,
   thirdparty/<name>.js, where the backend stand-in serves scripts with the real globals. */
(function () {
  'use strict';
  var ASSEMBLY = 'MIREVIO', scripts = {};

  function loadScript(src) {
    return scripts[src] = scripts[src] || new Promise(function (ok, fail) {
      var s = document.createElement('script');
      s.src = src;
      s.onload = ok;
      s.onerror = function () { delete scripts[src]; fail(new Error('Could not load ' + src)); };
      document.head.appendChild(s);
    });
  }
  // OperationSetup as Blazored.LocalStorage keeps it (JSON, or a JSON string holding JSON).
  function setup() {
    try {
      var v = JSON.parse(localStorage.getItem('OperationSetup'));
      return (typeof v === 'string' ? JSON.parse(v) : v) || {};
    } catch (e) { return {}; }
  }
  function $q(sel) { // also for ids that are not valid CSS selectors
    try { return $(sel); } catch (e) { return $(/^#/.test(sel) ? document.getElementById(sel.slice(1)) : null); }
  }
  function call(ref, method) {
    var args = Array.prototype.slice.call(arguments, 1);
    return ref.invokeMethodAsync.apply(ref, args).catch(function (e) { console.error(e); });
  }

  /* header, scrolling, category bar */
  function headerHeight() {
    var h = document.querySelector('header.headerpart');
    return h && /sticky|fixed/.test(getComputedStyle(h).position) ? h.offsetHeight : 0;
  }
  function topOffset() {
    var bar = document.querySelector('.for-stick--section');
    return headerHeight() + (bar ? bar.offsetHeight : 0) + 8;
  }
  function scrollToEl(el) {
    window.scrollTo({ top: Math.max(0, el.getBoundingClientRect().top + window.pageYOffset - topOffset()), behavior: 'smooth' });
  }
  // The header is sticky (custom.css), so .header-spacer keeps height 0; --header-h places the category bar.
  window.HeaderSpaceScript = function () {
    document.documentElement.style.setProperty('--header-h', headerHeight() + 'px');
    return '';
  };
  window.addEventListener('resize', window.HeaderSpaceScript);

  function navLinks() { return document.querySelectorAll('ul.navigation .navigation__link'); }
  function setActive(link) {
    navLinks().forEach(function (a) { a.classList.toggle('active', a === link); });
    var $nav = $('ul.navigation'), i = link && $(link).closest('.slick-slide').data('slick-index');
    if (i !== undefined && i !== null && $nav.hasClass('slick-initialized') && i !== $nav.data('active-index')) {
      $nav.data('active-index', i).slick('slickGoTo', i);
    }
  }
  // Scroll spy: the last category section whose top has passed under the sticky bars.
  function spy() {
    var off = topOffset() + 4, current = null, first = null;
    navLinks().forEach(function (a) {
      var sec = document.getElementById((a.getAttribute('href') || '').slice(1));
      if (!sec) return;
      first = first || a;
      if (sec.getBoundingClientRect().top <= off) current = a;
    });
    setActive(current || first);
  }
  window.ActiveNavigationMenuSelection = function () { spy(); return ''; };
  window.RemoveNavigationMenuSelection = function () {
    navLinks().forEach(function (a) { a.classList.remove('active'); });
    return '';
  };
  window.scrollToElementId = function (id) {
    var el = document.getElementById(id);
    if (el) el.scrollIntoView({ behavior: 'smooth' });
    return '';
  };

  // "#..." links: Blazor would resolve them against <base href="/">; scroll instead (@onclick still runs).
  document.addEventListener('click', function (e) {
    var a = e.target.closest && e.target.closest('a[href^="#"]');
    if (!a) return;
    e.preventDefault();
    var id = a.getAttribute('href').slice(1), el = id && document.getElementById(id);
    if (el) scrollToEl(el);
    if (!a.classList.contains('navigation__link')) return;
    setActive(document.querySelector('ul.navigation a[href="#' + id + '"]'));
    var pop = a.closest('.navigation-pop');  // close the category popup through its own (x)
    if (pop) setTimeout(function () { var c = pop.querySelector('.close-pop'); if (c) c.click(); });
  }, true);
  // The cart panel's (x) has no handler of its own: toggle the cart through its icon.
  document.addEventListener('click', function (e) {
    var icon = e.target.closest && e.target.closest('.cartmainblock .close-btn') && document.querySelector('.my-order-block .cart-icon');
    if (icon) icon.click();
  });

  window.MenuScripts = function () {
    $('.tooltip').remove();
    $('[data-toggle="tooltip"]').tooltip({ container: 'body', trigger: 'hover' });
    spy();
    return '';
  };
  window.CustomSlickForMenu = function () {
    var $nav = $('ul.navigation');
    if (!$nav.length) return '';
    if ($nav.hasClass('slick-initialized')) $nav.slick('unslick');
    $nav.removeData('active-index').slick({
      infinite: false, variableWidth: true, slidesToScroll: 2, swipeToSlide: true,
      prevArrow: '<button type="button" class="slick-prev" aria-label="Previous">&#8249;</button>',
      nextArrow: '<button type="button" class="slick-next" aria-label="Next">&#8250;</button>'
    });
    spy();
    return '';
  };

  // Blazor resolves "scroll.init" only through an object: it replaces the native window.scroll.
  var scrollRef = null, scrollTimer = null;
  window.scroll = { init: function (dotNetRef) { scrollRef = dotNetRef; } };
  window.addEventListener('scroll', function () {
    scrollTimer = scrollTimer || setTimeout(function () {
      scrollTimer = null;
      spy();
      $('.tooltip').remove();
      if (scrollRef && document.getElementById('mainbody')) call(scrollRef, 'OnScroll'); // Index is showing
    }, 150);
  }, { passive: true });

  window.UserLoginDropDownCLick = function () { return ''; };  // Blazor sets the dropdown's display
  window.CartIconClick = function () { return ''; };           // Blazor sets the cart's display
  window.isDevice = function () { return /Android|iPhone|iPad|iPod|IEMobile|Opera Mini|Mobi/i.test(navigator.userAgent); };

  /* date picker (bootstrap-datepicker) */
  function toDate(s) {
    var m = /^(\d{4})-(\d\d?)-(\d\d?)/.exec(s), n = /^(\d\d?)\/(\d\d?)\/(\d{4})/.exec(s), d = new Date(s);
    return m ? new Date(+m[1], m[2] - 1, +m[3]) : n ? new Date(+n[3], n[1] - 1, +n[2])
      : isNaN(d) ? null : new Date(d.getFullYear(), d.getMonth(), d.getDate());
  }
  window.disabledDatePicker = function (dotNetRef, selector, holidays) {
    var $el = $q(selector), today = new Date();
    today.setHours(0, 0, 0, 0);
    if ($el.data('datepicker')) $el.datepicker('destroy');
    // In the pop-up's own .modal: the menu page renders a second <body>, and 'body' gets a dead copy.
    $el.attr('autocomplete', 'off').datepicker({
      format: 'mm/dd/yyyy', autoclose: true, todayHighlight: true, startDate: today, container: $el.closest('.modal'),
      datesDisabled: (holidays || []).map(toDate).filter(Boolean)
    }).off('changeDate.site').on('changeDate.site', function () {
      call(dotNetRef, 'DatePickerDateChanged', $el.first().val());
    });
  };

  /* select2 multi-selects (instructions) */
  window.multipleSelectInitialize = function (selector, placeholder, parentSelector, allowTags) {
    var parent = parentSelector ? $q(parentSelector) : $();
    $q(selector).each(function () {
      var opts = { width: '100%', tags: !!allowTags, placeholder: placeholder || '' };
      if (parent.length) opts.dropdownParent = parent;
      $(this).select2(opts);
    });
  };
  window.DestroySelect2 = function (selector) {
    $q(selector).filter('.select2-hidden-accessible').select2('destroy');
  };
  window.getMultipleSelectionValues = function (selector) {
    var v = $q(selector).first().val();
    return Array.isArray(v) ? v.map(String) : v ? [String(v)] : [];
  };
  window.setMultipleSelectionValues = function (selector, values) {
    var vals = (values || []).map(function (v) { return String(v).trim(); }).filter(Boolean);
    $q(selector).each(function () {
      var sel = this;
      vals.forEach(function (v) {  // custom (tag) values become options
        if (!$(sel.options).filter(function () { return this.value === v; }).length) sel.appendChild(new Option(v, v));
      });
      $(sel).val(vals).trigger('change');
    });
  };
  window.CheckItemInstructionsLength = function (selector) {
    var text = window.getMultipleSelectionValues(selector).join(''),
      lengthOk = text.length <= 200, charsOk = /^[a-zA-Z0-9 ]*$/.test(text);
    $q(selector + '_Msg').css('display', lengthOk ? 'none' : 'block');
    $q(selector + '_SpecialCharMsg').css('display', charsOk ? 'none' : 'block');
    return lengthOk && charsOk;
  };
  window.HoverToErrorField = function (selector) {
    // "#itemInstructions" is what CheckOut passes for the order instructions list, #instructList.
    var $el = $q(selector === '#itemInstructions' ? '#instructList' : selector);
    if (!$el.length) return '';
    scrollToEl($el.next('.select2-container')[0] || $el[0]);
    if ($el.hasClass('select2-hidden-accessible')) $el.select2('open'); else $el[0].focus();
    return '';
  };

  /* Google Maps / Places (stand-in: thirdparty/maps.js) */
  var mapsReady = null, lastLocation = null;
  window.googleMapScript = function (mapKey) {
    mapsReady = mapsReady || loadScript('thirdparty/maps.js?libraries=places&key=' + encodeURIComponent(mapKey || ''));
    mapsReady.catch(function () { mapsReady = null; });
  };
  function placesCall(fn) {
    if (!mapsReady) window.googleMapScript(setup().MapKey);
    return mapsReady.then(function () {
      var p = window.google.maps.places;
      return new Promise(function (ok) { fn(p, ok); });
    }).catch(function () { return []; });
  }
  window.GetPredictions = function (text) {
    return placesCall(function (p, ok) {
      new p.AutocompleteService().getPlacePredictions({ input: text }, function (list, status) {
        ok(status === p.PlacesServiceStatus.OK && list ? list.map(function (x) {
          return { description: x.description, place_id: x.place_id };
        }) : []);
      });
    });
  };
  window.GetPlaceDetails = function (placeId) {
    return placesCall(function (p, ok) {
      new p.PlacesService(document.createElement('div')).getDetails(
        { placeId: placeId, fields: ['address_components', 'geometry'] }, function (place, status) {
          var good = status === p.PlacesServiceStatus.OK && place;
          lastLocation = good && place.geometry ? place.geometry.location : null;
          ok(good ? (place.address_components || []).map(function (c) {
            return { long_name: c.long_name, short_name: c.short_name, types: c.types || [] };
          }) : []);
        });
    });
  };
  function coord(name) {
    var v = lastLocation && (typeof lastLocation[name] === 'function' ? lastLocation[name]() : lastLocation[name]);
    return v === undefined || v === null || v === false ? '' : String(v);
  }
  window.GetLatitude = function () { return coord('lat'); };
  window.GetLongitude = function () { return coord('lng'); };

  /* analytics: C# calls gtag({event, eventModel}); gtag('event', ...) keeps the usual form */
  window.dataLayer = window.dataLayer || [];
  var gtagId = null;
  window.gtag = function (a) {
    if (!a || typeof a !== 'object') { window.dataLayer.push(arguments); return; }
    if (!gtagId) {
      if (!(gtagId = setup().GTagID)) return;
      window.gtag('js', new Date());
      window.gtag('config', gtagId);
      loadScript('thirdparty/gtag.js?id=' + encodeURIComponent(gtagId)).catch(function () { });
    }
    window.gtag('event', a.event, a.eventModel);
  };

  /* reCAPTCHA (stand-in: thirdparty/recaptcha.js) for the Recaptcha component: render into #elementId,
     call the .NET object's CallbackOnSuccess(token) / CallbackOnExpired(); returns the widget id. */
  window.recaptchaRender = function (dotNetRef, elementId, siteKey) {
    return loadScript('thirdparty/recaptcha.js').then(function () {
      return new Promise(function (ok) { if (window.grecaptcha.ready) window.grecaptcha.ready(ok); else ok(); });
    }).then(function () {
      return window.grecaptcha.render(elementId, {
        sitekey: siteKey,
        callback: function (token) { call(dotNetRef, 'CallbackOnSuccess', token); },
        'expired-callback': function () { call(dotNetRef, 'CallbackOnExpired'); }
      });
    });
  };
  window.recaptchaGetResponse = function (widgetId) {
    return window.grecaptcha ? window.grecaptcha.getResponse(widgetId) || '' : '';
  };
  window.ShowCaptchaAfterFailed = function () {
    try { window.grecaptcha.reset(); } catch (e) { }
    $('#paymentoption').hide();
    $('#captch').show();
  };

  /* checkout payment */
  // Shows the chosen type's panel, tells CheckOut (static SetPaymentType). Datacap goes as "Charge":
  // CheckOut hides "place order" for card types, but with Datacap that button gets the token and orders.
  window.onPaymentType = function (type) {
    var t = String(type || '').toLowerCase(), card = /^(datacap|mercury|shift4|card)$/.test(t);
    $('#credit-card-method, #paymentoption').toggle(card);
    $('#gift-card-method').toggle(t === 'giftcard');
    if (!card) $('#placeorder').show();
    DotNet.invokeMethodAsync(ASSEMBLY, 'SetPaymentType', t === 'datacap' ? 'Charge' : type);
  };
  window.onCreditCardSelect = function () {
    $('#gift-card-method').hide();
    $('#credit-card-method').show();
  };
  window.HidePlaceOrderButton = function () { $('#placeorder').hide(); };
  window.UnCheckCreditCardRadio = function () {
    $('#creditcardmethod').prop('checked', false);
    $('#credit-card-method').hide();
  };
  window.worldPay = function (url) {  // Mercury/Worldpay hosted page
    $('#paymentoption').show();
    $('#mercury_frame').attr('src', url);
  };

  // Datacap (stand-in: thirdparty/datacap.js): card fields take digits only; idempotent.
  var cardInit = false;
  window.initCard = function () {
    if (!cardInit) {
      cardInit = true;
      $(document).on('input', '#payment_form_datacap [data-token]', function () {
        if (/\D/.test(this.value)) this.value = this.value.replace(/\D/g, '');
      });
    }
    if (document.getElementById('payment_form_datacap')) loadScript('thirdparty/datacap.js').catch(function () { });
  };
  window.tokenize = function (formId) {
    var btn = document.getElementById('pay_button'), os = setup();
    loadScript('thirdparty/datacap.js').then(function () {
      window.DatacapWebToken.requestToken(os.heartlandPublicKey || os.MerchantID || '', formId, function (r) {
        if (btn) btn.disabled = false;
        if (!r || r.Error) { alert((r && r.Error) || 'Card could not be tokenized.'); return; }
        $('#payment_token').val(r.Token);
        DotNet.invokeMethodAsync(ASSEMBLY, 'SetToken', r.Token, r.Last4 || '');
      });
    }).catch(function () { if (btn) btn.disabled = false; });
  };
  window.triggerPayDataCapButton = function () {
    var btn = document.getElementById('pay_button');
    if (btn) { btn.disabled = false; btn.click(); }
  };

  // Shift4 i4go TrueToken (stand-in: thirdparty/i4go.js): #i4goFrame, or #i4goFrame_GC for gift cards.
  window.worldShiftPay = function (dotNetRef, preauth, acceptedCards, formId) {
    var frame = formId === 'payment_form2' ? 'i4goFrame_GC' : 'i4goFrame';
    return loadScript('thirdparty/i4go.js').then(function () {
      $('#' + frame).empty();
      $('#' + formId).closest('#paymentoption').show();
      $('#' + formId).i4goTrueToken({
        server: preauth.i4go_server, accessBlock: preauth.i4go_accessblock, self: document.location,
        url: preauth.i4go_server, template: 'bootstrap3-horizontal', frameContainer: frame, frameName: '',
        frameAutoResize: true, acceptedPayments: acceptedCards, formAutoSubmitOnSuccess: false, formAutoSubmitOnFailure: false,
        onSuccess: function (form, data) { call(dotNetRef, 'CallbackOnShiftSuccess', data, preauth); },
        onFailure: function (form, data) { call(dotNetRef, 'CallbackOnShiftError', data, preauth); }
      });
    }).catch(function (e) { console.error(e); });
  };
})();
