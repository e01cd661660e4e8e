/*
 * Runs the in-app order form for a printed monster item. It converts a dollar price into the
 * buyer's currency, collects and stores a shipping address, applies redemption-code discounts, and
 * then either hands the total to a PayPal plugin or takes a zero-cost path before uploading the
 * order. Start builds the exchange-rate table, the single order item and the country list, then
 * restores the saved country. SetOrderTypeAndPrice chooses the item and country, StartOrdering
 * opens the form, and Update then polls taps each frame while usingOrderMenus is true. The shared
 * fields itemCost, shippingCost and currentCoupon feed GetAdjustedPrice for every total that is
 * displayed or sent to payment. PlayerPrefs carries the address, the shipping choice and the
 * payment flags between sessions, so an unfinished payment or upload can be offered again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrderManager : MonoBehaviour
{
	/// <summary>
	/// Coupon kinds a redemption code can unlock. GetAdjustedPrice scales the item price for the
	/// percentage values and zeroes it for FREE_MONSTER and FREE_ALL. FREE_SHIPPING changes nothing
	/// in GetAdjustedPrice, and any shipping effect of a coupon arrives only through the option
	/// text that GetShippingOptions returns when it is given the coupon, because shippingCost is
	/// parsed from that text.
	/// </summary>
	public enum coupon { NONE, FIVE_PCT_OFF, TEN_PCT_OFF, TWENTY_PCT_OFF, THIRTY_PCT_OFF, FREE_SHIPPING, FREE_MONSTER, FREE_ALL };
	/// <summary>
	/// Assigned in Start, so any code that reads OrderManager.inst gets whichever instance ran
	/// Start last.
	/// </summary>
	public static OrderManager inst;
	private CurrentState prevState;
	/// <summary>
	/// Gates all tap handling in Update. StartOrdering sets it, and closing the form through
	/// cancel, the terms link or a successful upload clears it.
	/// </summary>
	private bool usingOrderMenus = false;

	/// <summary>
	/// Item price already converted into the selected country's currency, before any coupon is
	/// applied. SetOrderTypeAndPrice and the shipping OK handler overwrite it with price_USD times
	/// the exchange rate.
	/// </summary>
	private float itemCost = 25.95f;
	private float discount = 0f;

	/// <summary>
	/// Overlay faded to 0.9 alpha while a coupon check, payment verification or upload is running.
	/// Its collider is switched on only while the overlay is shown and switched off again by every
	/// path that fades it out.
	/// </summary>
	[SerializeField] private GameObject processingBackground;
	[SerializeField] private GameObject orderPopup;
	[SerializeField] private GameObject itemImage;
	[SerializeField] private TextMesh itemDescription;
	[SerializeField] private TextMesh itemDescription2;

    /// <summary>
    /// Tapping it opens the shipping page. CheckIfAllQualify turns it red when an active address
    /// field fails, and tapping it or reopening the form sets it back to grey.
    /// </summary>
    [SerializeField] private GameObject addressBox;
	[SerializeField] private TextMesh shippingText;

	[SerializeField] private TextMesh estimatedDateText;

	/// <summary>
	/// Title and amount of the total line. Every writer pairs "Total" with the item-only price and
	/// "Total (Including Shipping)" with item plus shipping, followed by the selected currency
	/// code.
	/// </summary>
	[SerializeField] private TextMesh totalTitle;
	[SerializeField] private TextMesh totalPrice;

	[SerializeField] private GameObject continueButton;

	/// <summary>
	/// StartOrdering places the two payment buttons side by side when Apple Pay is supported and
	/// otherwise centres the PayPal button and disables the Apple Pay one.
	/// </summary>
	[SerializeField] private GameObject paypalButton;
	[SerializeField] private GameObject applepayButton;
	[SerializeField] private GameObject shippingPopup;
	[SerializeField] private GameObject shippingOkButton;

	/// <summary>
	/// The check child's active state records acceptance of the terms. CheckIfAllQualify refuses
	/// payment while it is inactive, and StartOrdering clears it each time the form opens.
	/// </summary>
	[SerializeField] private GameObject checkBox;
	[SerializeField] private GameObject check;

	/// <summary>
	/// Address fields. Start gathers every one of them except address2 into textBoxes for
	/// validation, while shippingMethod and redemptionCode are handled separately.
	/// </summary>
	[SerializeField] private OrderTextBox firstName;
	[SerializeField] private OrderTextBox lastName;
	[SerializeField] private OrderTextBox address1;
	[SerializeField] private OrderTextBox address2;
	[SerializeField] private OrderTextBox city;
	[SerializeField] private OrderTextBox zipcode;
	[SerializeField] private OrderTextBox country;
	[SerializeField] private OrderTextBox state;
	[SerializeField] private OrderTextBox email;
	[SerializeField] private OrderTextBox phoneNumber;
	[SerializeField] private OrderTextBox shippingMethod;
	/// <summary>
	/// Holds the typed redemption code. After a successful redemption it is overwritten with a
	/// description of the coupon and its collider is disabled, so it can't be edited until
	/// StartOrdering clears it.
	/// </summary>
	[SerializeField] private OrderTextBox redemptionCode;
	[SerializeField] private GameObject redeemButton;

	private MonsterObject monsterToOrder;
	/// <summary>
	/// Order description stored when a payment path starts.
	/// </summary>
	private string MetricPurchasedItem = string.Empty;
	/// <summary>
	/// Fields checked by CheckIfAllQualify and by the shipping OK handler. Address2 is not in this
	/// list, so it never blocks an order. Boxes whose GameObject is inactive, such as a hidden zip
	/// or region field, are skipped by both checks.
	/// </summary>
	private List<OrderTextBox> textBoxes = new List<OrderTextBox>();

	[SerializeField] private DropDownMenu stateDropDown;
	[SerializeField] private DropDownMenu countryDropDown;
	[SerializeField] private DropDownMenu shippingMethodDropDown;

	/// <summary>
	/// Every country the form offers, built in Start. Name matches against this list drive country
	/// restore, region options and zip visibility.
	/// </summary>
	private List<Country> countries = new List<Country>();
	/// <summary>
	/// Indexed by the integer value of OrderType, both in Start through attemptedOrderItem and in
	/// SetOrderTypeAndPrice. An entry's position therefore has to equal its type's enum value, and
	/// with a single entry only index 0 is in range.
	/// </summary>
	private List<OrderItem> orderItems = new List<OrderItem>();

	/// <summary>
	/// Country picked on the shipping page by SelectCountry. It becomes selectedCountry only when
	/// the shipping OK button accepts the address, so cancelling the page leaves prices in the
	/// previously committed currency.
	/// </summary>
	private Country tempCountry;
	public List<string> supportedCurrencies = new List<string>(new string[] { "AUD", "CAD", "CZK", "DKK", "EUR", "HKD", "HUF", "JPY", "NOK", "NZD", "PLN", "GBP", "SGD", "SEK", "CHF", "USD" });

	/// <summary>
	/// True while the shipping page is in front. It decides whether the back button closes the
	/// shipping page or the whole order form.
	/// </summary>
	private bool usingShippingPage = false;
	/// <summary>
	/// Mirror of the codeToDelete PlayerPrefs key, read at the start of DeleteRedemptionCode.
	/// </summary>
	private string codeToDelete = string.Empty;

	/// <summary>
	/// Seeded in Start from whatever text totalPrice holds in the scene.
	/// </summary>
	public string currency;
	/// <summary>
	/// Shipping price parsed from the chosen option's text, in the same currency as itemCost. It is
	/// reset to 0 whenever the item or country is re-priced, and stays 0 until SetShippingMethod or
	/// RedeemCode parses a new value.
	/// </summary>
	public float shippingCost = 0f;

	/// <summary>
	/// Units of each currency per US dollar, with USD at 1. A price is converted by multiplying the
	/// dollar price by the entry for the selected country's currency.
	/// </summary>
	public Dictionary<string, float> exchangeRates;
	/// <summary>
	/// The OrderItem being ordered. It supplies the dollar price, the description and the order
	/// type that chooses texts, states and upload kind.
	/// </summary>
	private OrderItem currentItem;
	public TextMesh processingText;
	/// <summary>
	/// The processing label animates from these fields. processingString holds the base text,
	/// Update appends one to three dots to it, and the dot count advances each time dotTimer passes
	/// dotChangeTime seconds.
	/// </summary>
	private string processingString;
	private int dotCount;
	private float dotTimer;
	private float dotChangeTime = 0.35f;
    
	/// <summary>
	/// Country whose currency prices the order. It is null until Start restores it from PlayerPrefs
	/// or SetOrderTypeAndPrice defaults it to the United States. Totals and shipping options read
	/// its currency and options directly, so it has to be set before StartOrdering runs.
	/// </summary>
	public Country selectedCountry = null;
	/// <summary>
	/// Set when a payment tap fails validation and a timed PayingCard metric starts. The next valid
	/// payment tap ends that timed metric instead of sending a one-off PayingCard event, then
	/// clears the flag.
	/// </summary>
	private bool timingOrderButtonForFlurry;

	/// <summary>
	/// Coupon in force for this opening of the form. StartOrdering resets it to NONE, and only
	/// RedeemCode sets it to anything else.
	/// </summary>
	private coupon currentCoupon;

	/// <summary>
	/// Width limit for one address summary line, compared against the scaled measurement in
	/// MakeLineFit.
	/// </summary>
	private float maxTextPointWidth;

	/// <summary>
	/// Set by DoesSupportApplePay and read by StartOrdering to lay out the payment buttons.
	/// </summary>
	private bool supportsApplePay = false;
	/// <summary>
	/// Records whether the most recent failed validation came from the Apple Pay button.
	/// </summary>
	private bool tappedApplePayButton = false;

	private void Awake()
	{
	}

	/// <summary>
	/// Parses a string flag case-insensitively. "true", "True" or "TRUE" enable Apple Pay and any
	/// other text disables it, and a null argument throws at ToLower.
	/// </summary>
	public void DoesSupportApplePay(string doesSupport)
	{
		if (doesSupport.ToLower() == "true")
        {
			this.supportsApplePay = true;
        }
		else
        {
			this.supportsApplePay = false;
        }
	}


	/// <summary>
	/// Builds everything the form looks up later. It registers inst, parks the popups at their
	/// hidden depth and fills textBoxes. It then loads exchange rates, creates the order item and
	/// country list, and finally restores the saved country into selectedCountry.
	/// </summary>
	private void Start()
	{
		OrderManager.inst = this;

		// Fixed placement of the whole order UI relative to its parent.
		transform.localPosition = new Vector3(0, 16.2f, -0.177f);

		// The GetComponent call with a type name returns the TextMesh on totalPrice, and its scene
		// text becomes the initial currency string.
		currency = ((TextMesh) totalPrice.GetComponent("TextMesh")).text;
		// Both popups start pushed back to z 1.5, the same hidden position that the close tweens
		// return them to. The opening tweens bring them forward to z 0.022.
		orderPopup.transform.localPosition = new Vector3(0f, 0f, 1.5f);
		shippingPopup.transform.localPosition = new Vector3(0f, 0f, 1.5f);

		// This order is the order CheckIfAllQualify walks, and that method stops at the first
		// failing field.
		textBoxes.Add(firstName);
		textBoxes.Add(lastName);
		textBoxes.Add(address1);
		textBoxes.Add(city);
		textBoxes.Add(zipcode);
		textBoxes.Add(country);
		textBoxes.Add(state);
		textBoxes.Add(email);
		textBoxes.Add(phoneNumber);

		// Width limit used by MakeLineFit. It is compared against a pixel width multiplied by
		// 0.00001136.
		maxTextPointWidth = 100;

		// The address summary starts blank, and FillAddressBox fills it when the form opens.
		shippingText.text = string.Empty;

		// Fixed scale for the processing overlay, set here in code rather than taken from the
		// scene.
		processingBackground.transform.localScale = new Vector3(0.06956499f, 0.3472f, 0.100021f);
		// The returned flag is ignored here. The call only raises the retry popup when a previous
		// payment or upload was left unfinished in PlayerPrefs.
		CheckForLeftoverPayments();
		exchangeRates = new Dictionary<string, float>();

		// Rates cached under CurrencyRates as a JSON object replace the built-in table completely.
		// Values are parsed with the invariant culture, so a saved "1.11" reads the same on a
		// device that uses a comma as decimal separator.
		if (PlayerPrefs.HasKey("CurrencyRates"))
		{
			Debug.Log("Using most recent currency exchange rates");

			JSONObject conversionRates = new JSONObject(PlayerPrefs.GetString("CurrencyRates"), false);
			Dictionary<string, string> conversionsDict = conversionRates.ToDictionary();
			foreach (KeyValuePair<string, string> conversionJSON in conversionsDict)
			{
				exchangeRates.Add(conversionJSON.Key, float.Parse(conversionJSON.Value, System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		else
		{
			// Built-in fallback table keyed by three-letter currency code, with USD at 1. A
			// country whose currency is missing from the table keeps dollar prices, because every
			// lookup falls back to a multiplier of 1.
			exchangeRates.Add("USD", 1f);
			exchangeRates.Add("AED", 3.67f);
			exchangeRates.Add("AFN", 56.73f);
			exchangeRates.Add("ALL", 108.52f);
			exchangeRates.Add("AMD", 408.88f);
			exchangeRates.Add("ANG", 1.79f);
			exchangeRates.Add("AOA", 97.86f);
			exchangeRates.Add("ARS", 8.40f);
			exchangeRates.Add("AUD", 1.11f);
			exchangeRates.Add("AWG", 1.79f);
			exchangeRates.Add("AZN", 0.78f);
			exchangeRates.Add("BAM", 1.51f);
			exchangeRates.Add("BBD", 2.00f);
			exchangeRates.Add("BDT", 77.45f);
			exchangeRates.Add("BGN", 1.52f);
			exchangeRates.Add("BHD", 0.38f);
			exchangeRates.Add("BIF", 1546f);
			exchangeRates.Add("BMD", 1f);
			exchangeRates.Add("BND", 1.26f);
			exchangeRates.Add("BOB", 6.91f);
			exchangeRates.Add("BRL", 2.34f);
			exchangeRates.Add("BSD", 1f);
			exchangeRates.Add("BTN", 60.72f);
			exchangeRates.Add("BWP", 9.09f);
			exchangeRates.Add("BYR", 10510f);
			exchangeRates.Add("BZD", 2.00f);
			exchangeRates.Add("CAD", 1.11f);
			exchangeRates.Add("CDF", 924f);
			exchangeRates.Add("CHF", 0.93f);
			exchangeRates.Add("CLP", 593.78f);
			exchangeRates.Add("CNY", 6.13f);
			exchangeRates.Add("COP", 1996.7f);
			exchangeRates.Add("CRC", 541.85f);
			exchangeRates.Add("CUP", 26.50f);
			exchangeRates.Add("CVE", 84.20f);
			exchangeRates.Add("CZK", 21.29f);
			exchangeRates.Add("DJF", 182.05f);
			exchangeRates.Add("DKK", 5.74f);
			exchangeRates.Add("DOP", 43.49f);
			exchangeRates.Add("DZD", 80.95f);
			exchangeRates.Add("EEK", 11.73f);
			exchangeRates.Add("EGP", 7.15f);
			exchangeRates.Add("ERN", 15.10f);
			exchangeRates.Add("ETB", 19.91f);
			exchangeRates.Add("EUR", 0.77f);
			exchangeRates.Add("FJD", 1.88f);
			exchangeRates.Add("FKP", 0.62f);
			exchangeRates.Add("GBP", 0.62f);
			exchangeRates.Add("GEL", 1.73f);
			exchangeRates.Add("GGP", 0.62f);
			exchangeRates.Add("GHS", 3.68f);
			exchangeRates.Add("GIP", 0.62f);
			exchangeRates.Add("GMD", 39.65f);
			exchangeRates.Add("GNF", 7040f);
			exchangeRates.Add("GTQ", 7.74f);
			exchangeRates.Add("GYD", 205.70f);
			exchangeRates.Add("HKD", 7.75f);
			exchangeRates.Add("HNL", 21.15f);
			exchangeRates.Add("HRK", 5.89f);
			exchangeRates.Add("HUF", 243.28f);
			exchangeRates.Add("IDR", 11868f);
			exchangeRates.Add("ILS", 3.63f);
			exchangeRates.Add("IMP", 0.62f);
			exchangeRates.Add("INR", 60.94f);
			exchangeRates.Add("IQD", 1164.10f);
			exchangeRates.Add("IRR", 26659f);
			exchangeRates.Add("ISK", 118.75f);
			exchangeRates.Add("JEP", 1.62f);
			exchangeRates.Add("JMD", 112.55f);
			exchangeRates.Add("JOD", 0.71f);
			exchangeRates.Add("JPY", 107.33f);
			exchangeRates.Add("KES", 88.80f);
			exchangeRates.Add("KGS", 53.94f);
			exchangeRates.Add("KHR", 4078f);
			exchangeRates.Add("KMF", 379.82f);
			exchangeRates.Add("KPW", 900f);
			exchangeRates.Add("KRW", 1037.17f);
			exchangeRates.Add("KWD", 0.29f);
			exchangeRates.Add("KYD", 0.82f);
			exchangeRates.Add("KZT", 181.89f);
			exchangeRates.Add("LAK", 8039.8f);
			exchangeRates.Add("LBP", 1516.50f);
			exchangeRates.Add("LKR", 130.28f);
			exchangeRates.Add("LRD", 84.50f);
			exchangeRates.Add("LSL", 11.01f);
			exchangeRates.Add("LTL", 2.66f);
			exchangeRates.Add("LVL", 0.54f);
			exchangeRates.Add("LYD", 1.22f);
			exchangeRates.Add("MAD", 8.58f);
			exchangeRates.Add("MDL", 14.29f);
			exchangeRates.Add("MGA", 2537.50f);
			exchangeRates.Add("MKD", 47.59f);
			exchangeRates.Add("MMK", 977f);
			exchangeRates.Add("MNT", 1817.50f);
			exchangeRates.Add("MOP", 7.98f);
			exchangeRates.Add("MRO", 290.75f);
			exchangeRates.Add("MTL", 0.33f);
			exchangeRates.Add("MUR", 31.67f);
			exchangeRates.Add("MVR", 15.37f);
			exchangeRates.Add("MWK", 395.0f);
			exchangeRates.Add("MXN", 13.25f);
			exchangeRates.Add("MYR", 3.20f);
			exchangeRates.Add("MZN", 30.39f);
			exchangeRates.Add("NAD", 11.01f);
			exchangeRates.Add("NGN", 162.98f);
			exchangeRates.Add("NIO", 26.21f);
			exchangeRates.Add("NOK", 6.37f);
			exchangeRates.Add("NPR", 97.87f);
			exchangeRates.Add("NZD", 1.23f);
			exchangeRates.Add("OMR", 0.38f);
			exchangeRates.Add("PAB", 1f);
			exchangeRates.Add("PEN", 2.86f);
			exchangeRates.Add("PGK", 2.48f);
			exchangeRates.Add("PHP", 43.93f);
			exchangeRates.Add("PKR", 102.30f);
			exchangeRates.Add("PLN", 3.24f);
			exchangeRates.Add("PYG", 4304.84f);
			exchangeRates.Add("QAR", 3.64f);
			exchangeRates.Add("RON", 3.41f);
			exchangeRates.Add("RSD", 85.20f);
			exchangeRates.Add("RUB", 37.78f);
			exchangeRates.Add("RWF", 689.50f);
			exchangeRates.Add("SAR", 3.75f);
			exchangeRates.Add("SBD", 7.29f);
			exchangeRates.Add("SCR", 13.01f);
			exchangeRates.Add("SDG", 5.68f);
			exchangeRates.Add("SEK", 7.14f);
			exchangeRates.Add("SGD", 1.26f);
			exchangeRates.Add("SHP", 0.62f);
			exchangeRates.Add("SOS", 827f);
			exchangeRates.Add("SRD", 3.27f);
			exchangeRates.Add("STD", 18965f);
			exchangeRates.Add("SVC", 8.75f);
			exchangeRates.Add("SYP", 156.60f);
			exchangeRates.Add("SZL", 11f);
			exchangeRates.Add("THB", 32.23f);
			exchangeRates.Add("TJS", 4.99f);
			exchangeRates.Add("TMT", 2.85f);
			exchangeRates.Add("TND", 1.77f);
			exchangeRates.Add("TOP", 1.91f);
			exchangeRates.Add("TRY", 2.22f);
			exchangeRates.Add("TTD", 6.35f);
			exchangeRates.Add("TWD", 30.05f);
			exchangeRates.Add("TZS", 1661.50f);
			exchangeRates.Add("UAH", 12.96f);
			exchangeRates.Add("UGX", 2607f);
			exchangeRates.Add("UYU", 24.23f);
			exchangeRates.Add("UZS", 2355.69f);
			exchangeRates.Add("VEF", 6.29f);
			exchangeRates.Add("VND", 21180f);
			exchangeRates.Add("VUV", 95.85f);
			exchangeRates.Add("WST", 2.36f);
			exchangeRates.Add("XAF", 505.43f);
			exchangeRates.Add("XCD", 2.70f);
			exchangeRates.Add("XOF", 507.85f);
			exchangeRates.Add("XPF", 92.10f);
			exchangeRates.Add("YER", 214.85f);
			exchangeRates.Add("ZAR", 11.02f);
			exchangeRates.Add("ZMK", 6160f);
			exchangeRates.Add("ZWL", 361.91f);
		}

		// A single figurine entry. Its dollar price comes from a saved figurinePriceDollar value,
		// otherwise from ParseManager.GetVariable with MonsterPrintPrice and a local default.
		this.orderItems = new List<OrderItem>(new OrderItem[] { new OrderItem(OrderType.FIGURINE, PlayerPrefs.GetFloat("figurinePriceDollar", ParseManager.GetVariable("MonsterPrintPrice", 19.99f)),"2-inch monster figurine")});
		// Restores the item type of the last attempted order. The stored value is an OrderType
		// cast to int and is used directly as a list index.
		this.currentItem = this.orderItems[PlayerPrefs.GetInt("attemptedOrderItem", 0)];

		// Each Country carries its display name, the label for its region field, its currency
		// code, an optional list of region names for the drop-down, and its shipping options. A
		// region label of "None" hides the region field. Each shipping option records a
		// destination, a method name, a currency code and a price. Only the United States has
		// several options, and its prices come from remote variables with local defaults.
		this.countries = new List<Country>(new Country[]
		{
			new Country("United States", "State", "USD", new List<string>(new string[]
			{
				"Alabama",
				"Alaska",
				"Arizona",
				"Arkansas",
				"California",
				"Colorado",
				"Connecticut",
				"Delaware",
				"Florida",
				"Georgia",
				"Hawaii",
				"Idaho",
				"Illinois",
				"Indiana",
				"Iowa",
				"Kansas",
				"Kentucky",
				"Louisiana",
				"Maine",
				"Maryland",
				"Massachusetts",
				"Michigan",
				"Minnesota",
				"Mississippi",
				"Missouri",
				"Montana",
				"Nebraska",
				"Nevada",
				"New Hampshire",
				"New Jersey",
				"New Mexico",
				"New York",
				"North Carolina",
				"North Dakota",
				"Ohio",
				"Oklahoma",
				"Oregon",
				"Pennsylvania",
				"Rhode Island",
				"South Carolina",
				"South Dakota",
				"Tennessee",
				"Texas",
				"Utah",
				"Vermont",
				"Virginia",
				"Washington",
				"West Virginia",
				"Wisconsin",
				"Wyoming",
				"District of Columbia"
			}), new List<ShippingInfo> 
				{ 
					new ShippingInfo("United States", "USPS First-Class", "USD", ParseManager.GetVariable("USFirstClassShippingPrice", 5.50f)),
					new ShippingInfo("United States", "UPS Standard", "USD", ParseManager.GetVariable("USStandardShippingPrice", 6.50f)),
					new ShippingInfo("United States", "UPS Two Day", "USD", ParseManager.GetVariable("US2DayShippingPrice", 9.50f)),
					new ShippingInfo("United States", "UPS Next Day", "USD", ParseManager.GetVariable("US1DayShippingPrice", 15.50f))
				}),
			new Country("Afghanistan", "None", "AFN", null, new List<ShippingInfo> { new ShippingInfo("Afghanistan", "Standard", "AFN", 19.99f) }),
			new Country("Albania", "None", "ALL", null, new List<ShippingInfo> { new ShippingInfo("Albania", "Standard", "ALL", 19.99f) }),
			new Country("Algeria", "None", "DZD", null, new List<ShippingInfo> { new ShippingInfo("Algeria", "Standard", "DZD", 19.99f) }),
			new Country("Andorra", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Andorra", "Standard", "EUR", 9.50f) }),
			new Country("Angola", "None", "AOA", null, new List<ShippingInfo> { new ShippingInfo("Angola", "Standard", "AOA", 19.99f) }),
			new Country("Antigua/Barbuda", "None", "XCD", null, new List<ShippingInfo> { new ShippingInfo("Antigua/Barbuda", "Standard", "XCD", 19.99f) }),
			new Country("Argentina", "Province", "ARS", new List<string>(new string[]
			{
				"Buenos Aires City",
				"Buenos Aires",
				"Catamarca",
				"Chaco",
				"Chubut",
				"Cordoba",
				"Corrientes",
				"Entre Rios",
				"Formosa",
				"Jujuy",
				"La Pampa",
				"La Rioja",
				"Mendoza",
				"Misiones",
				"Neuquen",
				"Rio Negro",
				"Salta",
				"San Juan",
				"San Luis",
				"Santa Cruz",
				"Santa Fe",
				"Santiago del Estero",
				"Tierra del Fuego",
				"Tucuman"
			}), new List<ShippingInfo> { new ShippingInfo("Argentina", "Standard", "ARS", 19.99f) }),
			new Country("Armenia", "None", "AMD", null, new List<ShippingInfo> { new ShippingInfo("Armenia", "Standard", "AMD", 19.99f) }),
			new Country("Australia", "State", "AUD", new List<string>(new string[]
			{
				"Australian Capitol Territory",
				"New South Wales",
				"Northern Territory",
				"Queensland",
				"South Australia",
				"Tasmania",
				"Victoria",
				"Western Australia"
			}), new List<ShippingInfo> { new ShippingInfo("Australia", "USPS First Class", "AUD", 14.99f) }),
			new Country("Austria", "State", "EUR", new List<string>(new string[]
			{
				"Burgenland",
				"Carinthia",
				"Lower Austria",
				"Upper Austria",
				"Salzburg",
				"Styria",
				"Tyrol",
				"Vorarlberg",
				"Vienna"
			}), new List<ShippingInfo> { new ShippingInfo("Austria", "Standard", "EUR", 9.50f) }),
			new Country("Azerbaijan", "None", "AZN", null, new List<ShippingInfo> { new ShippingInfo("Azerbaijan", "Standard", "AZN", 19.99f) }),
			new Country("Bahamas", "None", "BSD", null, new List<ShippingInfo> { new ShippingInfo("Bahamas", "Standard", "BSD", 19.99f) }),
			new Country("Bahrain", "None", "BHD", null, new List<ShippingInfo> { new ShippingInfo("Bahrain", "Standard", "BHD", 19.99f) }),
			new Country("Bangladesh", "None", "BDT", null, new List<ShippingInfo> { new ShippingInfo("Bangladesh", "Standard", "BDT", 19.99f) }),
			new Country("Barbados", "None", "BBD", null, new List<ShippingInfo> { new ShippingInfo("Barbados", "Standard", "BBD", 19.99f) }),
			new Country("Belarus", "None", "BYR", null, new List<ShippingInfo> { new ShippingInfo("Belarus", "Standard", "BYR", 19.99f) }),
			new Country("Belgium", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Belgium", "Standard", "EUR", 6.50f) }),
			new Country("Belize", "None", "BZD", null, new List<ShippingInfo> { new ShippingInfo("Belize", "Standard", "BZD", 19.99f) }),
			new Country("Benin", "None", "XOF", null, new List<ShippingInfo> { new ShippingInfo("Benin", "Standard", "XOF", 19.99f) }),
			new Country("Bhutan", "None", "BTN", null, new List<ShippingInfo> { new ShippingInfo("Bhutan", "Standard", "BTN", 19.99f) }),
			new Country("Bolivia", "None", "BOB", null, new List<ShippingInfo> { new ShippingInfo("Bolivia", "Standard", "BOB", 19.99f) }),
			new Country("Bosnia/Herzegovina", "None", "BAM", null, new List<ShippingInfo> { new ShippingInfo("Bosnia/Herzegovina", "Standard Shipping", "BAM", 19.99f) }),
			new Country("Botswana", "None", "BWP", null, new List<ShippingInfo> { new ShippingInfo("Botswana", "Standard", "BWP", 19.99f) }),
			new Country("Brazil", "State", "BRL", new List<string>(new string[]
			{
				"Acre",
				"Alagoas",
				"Amapa",
				"Amazonas",
				"Bahia",
				"Ceara",
				"Distrito Federal",
				"Espirito Santo",
				"Goias",
				"Maranhao",
				"Mato Grosso",
				"Mato Grosso do Sul",
				"Minas Gerais",
				"Para",
				"Paraiba",
				"Parana",
				"Pernambucco",
				"Piaui",
				"Rio de Janeiro",
				"Rio Grande do Norte",
				"Rio Grande do Sul",
				"Rondonia",
				"Roraima",
				"Santa Catarina",
				"Sao Paulo",
				"Sergipe",
				"Tocantins"
			}), new List<ShippingInfo> { new ShippingInfo("Brazil", "Standard", "BRL", 19.99f) }),
			new Country("Brunei", "None", "BND", null, new List<ShippingInfo> { new ShippingInfo("Brunei", "Standard", "BND", 19.99f) }),
			new Country("Bulgaria", "None", "BGN", null, new List<ShippingInfo> { new ShippingInfo("Bulgaria", "Standard", "BGN", 9.50f) }),
			new Country("Burkina Faso", "None", "XOF", null, new List<ShippingInfo> { new ShippingInfo("Burkina Faso", "Standard", "XOF", 19.99f) }),
			new Country("Burma", "None", "MMK", null, new List<ShippingInfo> { new ShippingInfo("Burma", "Standard", "MMK", 19.99f) }),
			new Country("Burundi", "None", "BIF", null, new List<ShippingInfo> { new ShippingInfo("Burundi", "Standard", "BIF", 19.99f) }),
			new Country("Cambodia", "None", "KHR", null, new List<ShippingInfo> { new ShippingInfo("Cambodia", "Standard", "KHR", 19.99f) }),
			new Country("Cameroon", "None", "XAF", null, new List<ShippingInfo> { new ShippingInfo("Cameroon", "Standard", "XAF", 19.99f) }),
			new Country("Canada", "Province", "CAD", new List<string>
			{
				"Alberta",
				"British Columbia",
				"Manitoba",
				"New Brunswick",
				"Newfoundland",
				"Northwest Territories ",
				"Nova Scotia",
				"Nunavut",
				"Ontario",
				"Prince Edward Island",
				"Quebec",
				"Saskatchewan",
				"Yukon"
			}, new List<ShippingInfo> { new ShippingInfo("Canada", "USPS First-Class", "CAD", 11.50f) }),
			new Country("Cape Verde", "None", "CVE", null, new List<ShippingInfo> { new ShippingInfo("Cape Verde", "Standard", "CVE", 19.99f) }),
			new Country("Cayman Islands", "None", "KYD", null, new List<ShippingInfo> { new ShippingInfo("Cayman Islands", "Standard", "KYD", 19.99f) }),
			new Country("Central African Republic", "None", "XAF", null, new List<ShippingInfo> { new ShippingInfo("Central African Republic", "Standard", "XAF", 19.99f) }),
			new Country("Chad", "None", "XAF", null, new List<ShippingInfo> { new ShippingInfo("Chad", "Standard", "XAF", 19.99f) }),
			new Country("Chile", "None", "CLP", null, new List<ShippingInfo> { new ShippingInfo("Chile", "Standard", "CLP", 19.99f) }),
			new Country("China", "None", "CNY", null, new List<ShippingInfo> { new ShippingInfo("China", "Standard", "CNY", 19.99f) }),
			new Country("Colombia", "None", "COP", null, new List<ShippingInfo> { new ShippingInfo("Colombia", "Standard", "COP", 19.99f) }),
			new Country("Comoros", "None", "KMF", null, new List<ShippingInfo> { new ShippingInfo("Comoros", "Standard", "KMF", 19.99f) }),
			new Country("Congo, Dem. Rep.", "None", "CDF", null, new List<ShippingInfo> { new ShippingInfo("Congo, Dem. Rep.", "Standard", "CDF", 19.99f) }),
			new Country("Congo, Rep.", "None", "XAF", null, new List<ShippingInfo> { new ShippingInfo("Congo, Rep.", "Standard", "XAF", 19.99f) }),
			new Country("Cook Islands", "None", "NZD", null, new List<ShippingInfo> { new ShippingInfo("Cook Islands", "Standard", "NZD", 19.99f) }),
			new Country("Costa Rica", "None", "CRC", null, new List<ShippingInfo> { new ShippingInfo("Costa Rica", "Standard", "CRC", 19.99f) }),
			new Country("Croatia", "None", "HRK", null, new List<ShippingInfo> { new ShippingInfo("Croatia", "Standard", "HRK", 9.50f) }),
			new Country("Cuba", "None", "CUP", null, new List<ShippingInfo> { new ShippingInfo("Cuba", "Standard", "CUP", 19.99f) }),
			new Country("Cyprus", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Cyprus", "Standard", "EUR", 9.50f) }),
			new Country("Czech Republic", "None", "CZK", null, new List<ShippingInfo> { new ShippingInfo("Czech Republic", "Standard", "CZK", 9.50f) }),
			new Country("Denmark", "None", "DKK", null, new List<ShippingInfo> { new ShippingInfo("Denmark", "Standard", "DKK", 9.50f) }),
			new Country("Djibouti", "None", "DJF", null, new List<ShippingInfo> { new ShippingInfo("Albania", "Standard", "DJF", 19.99f) }),
			new Country("Dominica", "None", "XCD", null, new List<ShippingInfo> { new ShippingInfo("Dominica", "Standard", "XCD", 19.99f) }),
			new Country("Dominican Republic", "None", "DOP", null, new List<ShippingInfo> { new ShippingInfo("Dominican Republic", "Standard", "DOP", 19.99f) }),
			new Country("East Timor", "None", "USD", null, new List<ShippingInfo> { new ShippingInfo("East Timor", "Standard", "USD", 19.99f) }),
			new Country("Ecuador", "None", "USD", null, new List<ShippingInfo> { new ShippingInfo("Ecuador", "Standard", "USD", 19.99f) }),
			new Country("Egypt", "None", "EGP", null, new List<ShippingInfo> { new ShippingInfo("Egypt", "Standard", "EGP", 19.99f) }),
			new Country("El Salvador", "None", "USD", null, new List<ShippingInfo> { new ShippingInfo("El Salvador", "Standard", "USD", 19.99f) }),
			new Country("Equatorial Guinea", "None", "XAF", null, new List<ShippingInfo> { new ShippingInfo("Equatorial Guinea", "Standard", "XAF", 19.99f) }),
			new Country("Eritrea", "None", "ERN", null, new List<ShippingInfo> { new ShippingInfo("Eritrea", "Standard", "ERN", 19.99f) }),
			new Country("Estonia", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Estonia", "Standard", "EUR", 9.50f) }),
			new Country("Ethiopia", "None", "ETB", null, new List<ShippingInfo> { new ShippingInfo("Ethiopia", "Standard", "ETB", 19.99f) }),
			new Country("Fiji", "None", "FJD", null, new List<ShippingInfo> { new ShippingInfo("Fiji", "Standard", "FJD", 19.99f) }),
			new Country("Finland", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Finland", "Standard", "EUR", 9.50f) }),
			new Country("France", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("France", "Standard", "EUR", 9.50f) }),
			new Country("Gabon", "None", "XAF", null, new List<ShippingInfo> { new ShippingInfo("Gabon", "Standard", "XAF", 19.99f) }),
			new Country("Gambia", "None", "GMD", null, new List<ShippingInfo> { new ShippingInfo("Gambia", "Standard", "GMD", 19.99f) }),
			new Country("Georgia", "None", "GEL", null, new List<ShippingInfo> { new ShippingInfo("Georgia", "Standard", "GEL", 19.99f) }),
			new Country("Germany", "State", "EUR", new List<string>
			{
				"Baden-Wurttemberg",
				"Bavaria",
				"Berlin",
				"Brandenburg",
				"Bremen",
				"Hamburg",
				"Hessen",
				"Lower Saxony",
				"Mecklenburg-Vorpommern",
				"North Rhine-Westphalia",
				"Rhineland-Palatinate",
				"Saarland",
				"Saxony",
				"Saxony-Anhalt",
				"Schleswig-Holstein",
				"Thuringia"
			}, new List<ShippingInfo> { new ShippingInfo("Germany", "Standard", "EUR", 9.50f) }),
			new Country("Ghana", "None", "GHS", null, new List<ShippingInfo> { new ShippingInfo("Ghana", "Standard", "GHS", 19.99f) }),
			new Country("Greece", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Greece", "Standard", "EUR", 9.50f) }),
			new Country("Grenada", "None", "XCD", null, new List<ShippingInfo> { new ShippingInfo("Grenada", "Standard", "XCD", 19.99f) }),
			new Country("Guatemala", "None", "GTQ", null, new List<ShippingInfo> { new ShippingInfo("Guatemala", "Standard", "GTQ", 19.99f) }),
			new Country("Guinea", "None", "GNF", null, new List<ShippingInfo> { new ShippingInfo("Guinea", "Standard", "GNF", 19.99f) }),
			new Country("Guinea-Bissau", "None", "XOF", null, new List<ShippingInfo> { new ShippingInfo("Guinea-Bissau", "Standard", "XOF", 19.99f) }),
			new Country("Guyana", "None", "GYD", null, new List<ShippingInfo> { new ShippingInfo("Guyana", "Standard", "GYD", 19.99f) }),
			new Country("Honduras", "None", "HNL", null, new List<ShippingInfo> { new ShippingInfo("Honduras", "Standard", "HNL", 19.99f) }),
			new Country("Hong Kong", "None", "CNY", null, new List<ShippingInfo> { new ShippingInfo("Hong Kong", "Standard", "CNY", 19.99f) }),
			new Country("Hungary", "None", "HUF", null, new List<ShippingInfo> { new ShippingInfo("Hungary", "Standard", "HUF", 9.50f) }),
			new Country("Iceland", "None", "ISK", null, new List<ShippingInfo> { new ShippingInfo("Iceland", "Standard", "ISK", 19.99f) }),
			new Country("India", "State", "INR", new List<string>
			{
				"Andaman/Nicobar",
				"Andhra Pradesh",
				"Arunachal Pradesh",
				"Assam",
				"Bihar",
				"Chandigarh",
				"Chhattisgarh",
				"Dadra/Nagar Haveli",
				"Daman/Diu",
				"Delhi",
				"Goa",
				"Gujarat",
				"Haryana",
				"Himachal Pradesh",
				"Jammu and Kashmir",
				"Jharkhand",
				"Karnataka",
				"Kerala",
				"Lakshadweep",
				"Madhya Pradesh",
				"Maharashtra",
				"Manipur",
				"Meghalaya",
				"Mizoram",
				"Nagaland",
				"Odisha",
				"Puducherry",
				"Punjab",
				"Rajasthan",
				"Sikkim",
				"Tamil Nadu",
				"Telangana",
				"Tripura",
				"Uttar Pradesh",
				"Uttarakhand",
				"West Bengal"
			}, new List<ShippingInfo> { new ShippingInfo("India", "Standard", "INR", 19.99f) }),
			new Country("Indonesia", "Province", "IDR", new List<string>
			{
				"Aceh",
				"Jakarta SCR",
				"Papua",
				"West Papua",
				"Yogyakarta SR"
			}, new List<ShippingInfo> { new ShippingInfo("Indonesia", "Standard", "IDR", 19.99f) }),
			new Country("Iran", "None", "IRR", null, new List<ShippingInfo> { new ShippingInfo("Iran", "Standard", "IRR", 19.99f) }),
			new Country("Iraq", "Governorate", "IQD", new List<string>
			{
				"Al Anbar",
				"Babil",
				"Baghdad",
				"Basra",
				"Dhi Qar",
				"Diyala",
				"Dohuk",
				"Erbil",
				"Halabja",
				"Karbala",
				"Kirkuk",
				"Maysan",
				"Muthanna",
				"Najaf",
				"Nineveh",
				"Al-Qadisiyyah",
				"Saladin",
				"Sulaymaniyah",
				"Wasit"
			}, new List<ShippingInfo> { new ShippingInfo("Iraq", "Standard", "IQD", 19.99f) }),
			new Country("Ireland", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Ireland", "Standard", "EUR", 9.50f) }),
			new Country("Israel", "None", "ILS", null, new List<ShippingInfo> { new ShippingInfo("Isreal", "Standard", "ILS", 19.99f) }),
			new Country("Italy", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Italy", "Standard", "EUR", 9.50f) }),
			new Country("Ivory Coast", "None", "XOF", null, new List<ShippingInfo> { new ShippingInfo("Ivory Coast", "Standard", "XOF", 19.99f) }),
			new Country("Jamaica", "None", "JMD", null, new List<ShippingInfo> { new ShippingInfo("Jamaica", "Standard", "JMD", 19.99f) }),
			new Country("Japan", "None", "JPY", null, new List<ShippingInfo> { new ShippingInfo("Japan", "Standard", "JPY", 19.99f) }),
			new Country("Jordan", "None", "JOD", null, new List<ShippingInfo> { new ShippingInfo("Jordan", "Standard", "JOD", 19.99f) }),
			new Country("Kazakhstan", "None", "KZT", null, new List<ShippingInfo> { new ShippingInfo("Kazakhstan", "Standard", "KZT", 19.99f) }),
			new Country("Kenya", "None", "KES", null, new List<ShippingInfo> { new ShippingInfo("Kenya", "Standard", "KES", 19.99f) }),
			new Country("Kiribati", "None", "AUD", null, new List<ShippingInfo> { new ShippingInfo("Kiribati", "Standard", "AUD", 19.99f) }),
			new Country("Korea, North", "None", "KPW", null, new List<ShippingInfo> { new ShippingInfo("Korea, North", "Standard", "KPW", 19.99f) }),
			new Country("Korea, South", "None", "KRW", null, new List<ShippingInfo> { new ShippingInfo("Korea, South", "Standard", "KRW", 19.99f) }),
			new Country("Kuwait", "None", "KWD", null, new List<ShippingInfo> { new ShippingInfo("Kuwait", "Standard", "KWD", 19.99f) }),
			new Country("Kyrgyzstan", "None", "KGS", null, new List<ShippingInfo> { new ShippingInfo("Kyrgyzstan", "Standard", "KGS", 19.99f) }),
			new Country("Laos", "None", "LAK", null, new List<ShippingInfo> { new ShippingInfo("Laos", "Standard", "LAK", 19.99f) }),
			new Country("Latvia", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Latvia", "Standard", "EUR", 9.50f) }),
			new Country("Lebanon", "None", "LBP", null, new List<ShippingInfo> { new ShippingInfo("Lebanon", "Standard", "LBP", 19.99f) }),
			new Country("Lesotho", "None", "LSL", null, new List<ShippingInfo> { new ShippingInfo("Lesotho", "Standard", "LSL", 19.99f) }),
			new Country("Liberia", "None", "LRD", null, new List<ShippingInfo> { new ShippingInfo("Liberia", "Standard", "LRD", 19.99f) }),
			new Country("Libya", "None", "LYD", null, new List<ShippingInfo> { new ShippingInfo("Libya", "Standard", "LYD", 19.99f) }),
			new Country("Liechtenstein", "None", "CHF", null, new List<ShippingInfo> { new ShippingInfo("Liechtenstein", "Standard", "CHF", 9.50f) }),
			new Country("Lithuania", "None", "LTL", null, new List<ShippingInfo> { new ShippingInfo("Lithuania", "Standard", "LTL", 9.50f) }),
			new Country("Luxembourg", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Luxembourg", "Standard", "EUR", 6.50f) }),
			new Country("Macau", "None", "MOP", null, new List<ShippingInfo> { new ShippingInfo("Macau", "Standard", "MOP", 19.99f) }),
			new Country("Macedonia", "None", "MKD", null, new List<ShippingInfo> { new ShippingInfo("Macedonia", "Standard", "MKD", 19.99f) }),
			new Country("Madagascar", "None", "MGA", null, new List<ShippingInfo> { new ShippingInfo("Madagascar", "Standard", "MGA", 19.99f) }),
			new Country("Malawi", "None", "MWK", null, new List<ShippingInfo> { new ShippingInfo("Malawi", "Standard", "MWK", 19.99f) }),
			new Country("Malaysia", "State", "MYR", new List<string>
			{
				"Johor",
				"Kedah",
				"Kelantan",
				"Kuala Lumpur",
				"Labuan",
				"Malacca",
				"Negeri Sembilan",
				"Pahang",
				"Perak",
				"Perlis",
				"Penang",
				"Putrajaya",
				"Sabah",
				"Sarawak",
				"Selangor",
				"Terengganu"
			}, new List<ShippingInfo> { new ShippingInfo("Malaysia", "Standard", "MYR", 19.99f) }),
			new Country("Maldives", "None", "MVR", null, new List<ShippingInfo> { new ShippingInfo("Maldives", "Standard", "MVR", 19.99f) }),
			new Country("Mali", "None", "XOF", null, new List<ShippingInfo> { new ShippingInfo("Mali", "Standard", "XOF", 19.99f) }),
			new Country("Malta", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Malta", "Standard", "EUR", 9.50f) }),
			new Country("Marshall Islands", "None", "USD", null, new List<ShippingInfo> { new ShippingInfo("Marshall Islands", "Standard", "USD", 19.99f) }),
			new Country("Mauritania", "None", "MRO", null, new List<ShippingInfo> { new ShippingInfo("Mauritania", "Standard", "MRO", 19.99f) }),
			new Country("Mauritius", "None", "MUR", null, new List<ShippingInfo> { new ShippingInfo("Mauritius", "Standard", "MUR", 19.99f) }),
			new Country("Mexico", "State", "MXN", new List<string>
			{
				"Aguascalientes",
				"Baja California",
				"Baja California Sur",
				"Campeche",
				"Chiapas",
				"Chihuahua",
				"Coahuila",
				"Colima",
				"Distrito Federal",
				"Durango",
				"Guanajuato",
				"Guerrero",
				"Hidalgo",
				"Jalisco",
				"Mexico",
				"Michoacan",
				"Morelos",
				"Navarit",
				"Nuevo Leon",
				"Oaxaca",
				"Puebla",
				"Queretaro",
				"Quintana Roo",
				"San Luis Potosi",
				"Sinaloa",
				"Sonora",
				"Tabasco",
				"Tamaulipas",
				"Tlaxcala",
				"Veracruz",
				"Yucatan",
				"Zacatecas"
			}, new List<ShippingInfo> { new ShippingInfo("Mexico", "Standard", "MXN", 19.99f) }),
			new Country("Micronesia", "State", "USD", new List<string>
			{
				"Chuuk",
				"Kosrae",
				"Pohnpei",
				"Yap"
			}, new List<ShippingInfo> { new ShippingInfo("Mauritania", "Standard", "USD", 19.99f) }),
			new Country("Moldova", "None", "MDL", null, new List<ShippingInfo> { new ShippingInfo("Moldova", "Standard", "MDL", 19.99f) }),
			new Country("Monaco", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Monaco", "Standard", "EUR", 19.99f) }),
			new Country("Mongolia", "None", "MNT", null, new List<ShippingInfo> { new ShippingInfo("Mongolia", "Standard", "MNT", 19.99f) }),
			new Country("Montenegro", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Montenegro", "Standard", "EUR", 19.99f) }),
			new Country("Montserrat", "None", "XCD", null, new List<ShippingInfo> { new ShippingInfo("Montserrat", "Standard", "XCD", 19.99f) }),
			new Country("Morocco", "None", "MAD", null, new List<ShippingInfo> { new ShippingInfo("Morocco", "Standard", "MAD", 19.99f) }),
			new Country("Mozambique", "None", "MZN", null, new List<ShippingInfo> { new ShippingInfo("Mozambique", "Standard", "MZN", 19.99f) }),
			new Country("Namibia", "None", "NAD", null, new List<ShippingInfo> { new ShippingInfo("Namibia", "Standard", "NAD", 19.99f) }),
			new Country("Nauru", "None", "AUD", null, new List<ShippingInfo> { new ShippingInfo("Nauru", "Standard", "AUD", 19.99f) }),
			new Country("Nepal", "Zone", "NPR", new List<string>(new string[]
			{
				"Bagmati",
				"Bheri",
				"Dhawalagiri",
				"Gandaki",
				"Janakpur",
				"Karnali",
				"Kosi",
				"Lumbini",
				"Mahakali",
				"Mechi",
				"Naryani",
				"Rapti",
				"Sagarmatha",
				"Seti"
			}), new List<ShippingInfo> { new ShippingInfo("Nepal", "Standard", "NPR", 19.99f) }),
			new Country("Netherlands", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Netherlands", "Standard", "EUR", 6.50f) }),
			new Country("New Zealand", "None", "NZD", null, new List<ShippingInfo> { new ShippingInfo("New Zealand", "USPS First Class", "NZD", 14.99f) }),
			new Country("Nicaragua", "None", "NIO", null, new List<ShippingInfo> { new ShippingInfo("Nicaragua", "Standard", "NIO", 19.99f) }),
			new Country("Niger", "None", "XOF", null, new List<ShippingInfo> { new ShippingInfo("Niger", "Standard", "XOF", 19.99f) }),
			new Country("Nigeria", "State", "NGN", new List<string>
			{
				"Abia",
				"Abuja",
				"Adamawa",
				"Akwa Ibom",
				"Anambra",
				"Bauchi",
				"Bayelsa",
				"Benue",
				"Borno",
				"Cross River",
				"Delta",
				"Ebonyi",
				"Edo",
				"Ekiti",
				"Enugu",
				"Gombe",
				"Imo",
				"Jigawa",
				"Kaduna",
				"Kano",
				"Katsina",
				"Kebbi",
				"Kogi",
				"Kwara",
				"Lagos",
				"Nasarawa",
				"Niger",
				"Ogun",
				"Ondo",
				"Osun",
				"Oyo",
				"Plateau",
				"Rivers",
				"Sokoto",
				"Taraba",
				"Yobe",
				"Zamfara"
			}, new List<ShippingInfo> { new ShippingInfo("Nigeria", "Standard", "NGN", 19.99f) }),
			new Country("Niue", "None", "NZD", null, new List<ShippingInfo> { new ShippingInfo("Niue", "Standard", "NZD", 19.99f) }),
			new Country("Norway", "None", "NOK", null, new List<ShippingInfo> { new ShippingInfo("Norway", "Standard", "NOK", 9.50f) }),
			new Country("Oman", "None", "OMR", null, new List<ShippingInfo> { new ShippingInfo("Oman", "Standard", "OMR", 19.99f) }),
			new Country("Pakistan", "Province", "PKR", new List<string>
			{
				"Balochistan",
				"Khyber Pakhtunkhwa",
				"Punjab",
				"Sindh",
				"Islamabad Capital Territory",
				"Tribal Areas",
				"Azad Kashmir",
				"Gilgit-Baltistan"
			}, new List<ShippingInfo> { new ShippingInfo("Pakistan", "Standard", "PKR", 19.99f) }),
			new Country("Palau", "None", "USD", null, new List<ShippingInfo> { new ShippingInfo("Palau", "Standard", "USD", 19.99f) }),
			new Country("Palestine", "None", "ILS", null, new List<ShippingInfo> { new ShippingInfo("Palestine", "Standard", "ILS", 19.99f) }),
			new Country("Panama", "None", "PAB", null, new List<ShippingInfo> { new ShippingInfo("Panama", "Standard", "PAB", 19.99f) }),
			new Country("Papua New Guinea", "None", "PGK", null, new List<ShippingInfo> { new ShippingInfo("Papua New Guinea", "Standard", "PGK", 19.99f) }),
			new Country("Paraguay", "None", "PYG", null, new List<ShippingInfo> { new ShippingInfo("Paraguay", "Standard", "PYG", 19.99f) }),
			new Country("Peru", "None", "PEN", null, new List<ShippingInfo> { new ShippingInfo("Peru", "Standard", "PEN", 19.99f) }),
			new Country("Philippines", "None", "PHP", null, new List<ShippingInfo> { new ShippingInfo("Philippines", "Standard", "PHP", 19.99f) }),
			new Country("Poland", "None", "PLN", null, new List<ShippingInfo> { new ShippingInfo("Poland", "Standard", "PLN", 9.50f) }),
			new Country("Portugal", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Portugal", "Standard", "EUR", 9.50f) }),
			new Country("Qatar", "None", "QAR", null, new List<ShippingInfo> { new ShippingInfo("Qatar", "Standard", "QAR", 19.99f) }),
			new Country("Romania", "None", "RON", null, new List<ShippingInfo> { new ShippingInfo("Romania", "Standard", "RON", 9.50f) }),
			new Country("Russia", "Federal Subject", "RUB", null, new List<ShippingInfo> { new ShippingInfo("Russia", "Standard", "RUB", 19.99f) }),
			new Country("Rwanda", "None", "RWF", null, new List<ShippingInfo> { new ShippingInfo("Rwanda", "Standard", "RWF", 19.99f) }),
			new Country("Saint Kitts/Nevis", "None", "XCD", null, new List<ShippingInfo> { new ShippingInfo("Saint Kitts/Nevis", "Standard", "XCD", 19.99f) }),
			new Country("Saint Lucia", "None", "XCD", null, new List<ShippingInfo> { new ShippingInfo("Saint Lucia", "Standard", "XCD", 19.99f) }),
			new Country("Saint Vincent/Grenadines", "None", "XCD", null, new List<ShippingInfo> { new ShippingInfo("Saint Vincent/Grenadines", "Standard", "XCD", 19.99f) }),
			new Country("Samoa", "None", "WST", null, new List<ShippingInfo> { new ShippingInfo("Samoa", "Standard", "WST", 19.99f) }),
			new Country("San Marino", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("San Marino", "Standard", "EUR", 9.50f) }),
			new Country("Sao Tome/Principe", "None", "STD", null, new List<ShippingInfo> { new ShippingInfo("Sao Tome/Principe", "Standard", "STD", 19.99f) }),
			new Country("Saudi Arabia", "None", "SAR", null, new List<ShippingInfo> { new ShippingInfo("Saudi Arabia", "Standard", "SAR", 19.99f) }),
			new Country("Senegal", "None", "XOF", null, new List<ShippingInfo> { new ShippingInfo("Senegal", "Standard", "XOF", 19.99f) }),
			new Country("Serbia", "None", "RSD", null, new List<ShippingInfo> { new ShippingInfo("Serbia", "Standard", "RSD", 19.99f) }),
			new Country("Seychelles", "None", "SCR", null, new List<ShippingInfo> { new ShippingInfo("Seychelles", "Standard", "SCR", 19.99f) }),
			new Country("Singappre", "None", "SGD", null, new List<ShippingInfo> { new ShippingInfo("Singapore", "Standard", "SGD", 19.99f) }),
			new Country("Slovakia", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Slovakia", "Standard", "EUR", 9.50f) }),
			new Country("Slovenia", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Slovenia", "Standard", "EUR", 9.50f) }),
			new Country("Solomon Islands", "None", "SBD", null, new List<ShippingInfo> { new ShippingInfo("Solomon Islands", "Standard", "SBD", 19.99f) }),
			new Country("Somalia", "None", "SOS", null, new List<ShippingInfo> { new ShippingInfo("Somalia", "Standard", "SOS", 19.99f) }),
			new Country("South Africa", "None", "ZAR", null, new List<ShippingInfo> { new ShippingInfo("South Africa", "Standard", "ZAR", 19.99f) }),
			new Country("Spain", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Spain", "Standard", "EUR", 9.50f) }),
			new Country("Sri Lanka", "None", "LKR", null, new List<ShippingInfo> { new ShippingInfo("Sri Lanka", "Standard", "LKR", 19.99f) }),
			new Country("Sudan", "State", "SDG", new List<string>
			{
				"Al Jazirah",
				"Al Qadarif",
				"Blue Nile",
				"Central Darfur",
				"East Darfur",
				"Kassala",
				"Khartoum",
				"North Darfur",
				"North Kurdufan",
				"Northern",
				"Red Sea",
				"River Nile",
				"Sennar",
				"South Darfur",
				"South Kurdufan",
				"West Darfur",
				"West Kurdufan",
				"White Nile"
			}, new List<ShippingInfo> { new ShippingInfo("Sudan", "Standard", "SDG", 19.99f) }),
			new Country("Suriname", "None", "SRD", null, new List<ShippingInfo> { new ShippingInfo("Suriname", "Standard", "SRD", 19.99f) }),
			new Country("Swaziland", "None", "SZL", null, new List<ShippingInfo> { new ShippingInfo("Swaziland", "Standard", "SZL", 19.99f) }),
			new Country("Sweden", "None", "SEK", null, new List<ShippingInfo> { new ShippingInfo("Sweden", "Standard", "EUR", 9.50f) }),
			new Country("Switzerland", "Canton", "CHF", new List<string>
			{
				"Aargau",
				"Appenzell Ausserrhoden",
				"Appenzell Innerhoden",
				"Basel-Landschaft",
				"Basel-Stadt",
				"Bern",
				"Fribourg",
				"Geneva",
				"Glarus",
				"Graubunden",
				"Jura",
				"Lucerne",
				"Neuchatel",
				"Nidwalden",
				"Obwalden",
				"Schaffhausen",
				"Schwyz",
				"Solothurn",
				"St. Gallen",
				"Thurgau",
				"Ticino",
				"Uri",
				"Valais",
				"Vaud",
				"Zug",
				"Zurich"
			}, new List<ShippingInfo> { new ShippingInfo("Switzerland", "Standard", "CHF", 9.50f) }),
			new Country("Syria", "None", "SYP", null, new List<ShippingInfo> { new ShippingInfo("Syria", "Standard", "SYP", 19.99f) }),
			new Country("Tajikistan", "None", "TJS", null, new List<ShippingInfo> { new ShippingInfo("Tajikistan", "Standard", "TJS", 19.99f) }),
			new Country("Tanzania", "None", "TZS", null, new List<ShippingInfo> { new ShippingInfo("Tanzania", "Standard", "TZS", 19.99f) }),
			new Country("Thailand", "None", "THB", null, new List<ShippingInfo> { new ShippingInfo("Thailand", "Standard", "THB", 19.99f) }),
			new Country("Togo", "None", "XOF", null, new List<ShippingInfo> { new ShippingInfo("Togo", "Standard", "XOF", 19.99f) }),
			new Country("Tokelau", "None", "NZD", null, new List<ShippingInfo> { new ShippingInfo("Tokelau", "Standard", "NZD", 19.99f) }),
			new Country("Tonga", "None", "TOP", null, new List<ShippingInfo> { new ShippingInfo("Tonga", "Standard", "TOP", 19.99f) }),
			new Country("Trinidad/Tobago", "None", "TTD", null, new List<ShippingInfo> { new ShippingInfo("Trinidad/Tobago", "Standard", "TTD", 19.99f) }),
			new Country("Tunisia", "None", "TND", null, new List<ShippingInfo> { new ShippingInfo("Tunisia", "Standard", "TND", 19.99f) }),
			new Country("Turkey", "None", "TRY", null, new List<ShippingInfo> { new ShippingInfo("Turkey", "Standard", "TRY", 19.99f) }),
			new Country("Turkmenistan", "None", "TMT", null, new List<ShippingInfo> { new ShippingInfo("Turkmenistan", "Standard", "TMT", 19.99f) }),
			new Country("Tuvalu", "None", "AUD", null, new List<ShippingInfo> { new ShippingInfo("Tuvalu", "Standard", "AUD", 19.99f) }),
			new Country("Uganda", "None", "UGX", null, new List<ShippingInfo> { new ShippingInfo("Uganda", "Standard", "UGX", 19.99f) }),
			new Country("Ukraine", "None", "UAH", null, new List<ShippingInfo> { new ShippingInfo("Ukraine", "Standard", "UAH", 19.99f) }),
			new Country("United Arab Emirates", "Emirate", "AED", new List<string>
			{
				"Abu Dhabi",
				"Ajman",
				"Dubai",
				"Fujairah",
				"Ras al-Khaimah",
				"Sharjah",
				"Umm al-Quwain"
			}, new List<ShippingInfo> { new ShippingInfo("United Arab Emirates", "Standard", "AED", 19.99f) }),
			new Country("United Kingdom", "County", "GBP", null, new List<ShippingInfo> { new ShippingInfo("United Kingdom", "Standard", "GBP", 9.50f) }),
			new Country("Uruguay", "None", "UYU", null, new List<ShippingInfo> { new ShippingInfo("Uruguay", "Standard", "UYU", 19.99f) }),
			new Country("Uzbekistan", "None", "UZS", null, new List<ShippingInfo> { new ShippingInfo("Uzbekistan", "Standard", "UZS", 19.99f) }),
			new Country("Vanuatu", "None", "VUV", null, new List<ShippingInfo> { new ShippingInfo("Vanuatu", "Standard", "VUV", 19.99f) }),
			new Country("Vatican", "None", "EUR", null, new List<ShippingInfo> { new ShippingInfo("Vatican", "Standard", "EUR", 9.50f) }),
			new Country("Venezuela", "State", "VEF", new List<string>
			{
				"Amazonas",
				"Anzoategui",
				"Apure",
				"Aragua",
				"Barinas",
				"Bolivar",
				"Capital District",
				"Carabobo",
				"Cojedes",
				"Delta Amacuro",
				"Falcon",
				"Federal Dependencies",
				"Guarico",
				"Lara",
				"Merida",
				"Miranda",
				"Monagas",
				"Nueva Esparta",
				"Portuguesa",
				"Sucre",
				"Tachira",
				"Trujillo",
				"Vargas",
				"Yaracuy",
				"Zulia"
			}, new List<ShippingInfo> { new ShippingInfo("Venezuela", "Standard", "VEF", 19.99f) }),
			new Country("Vietnam", "None", "VND", null, new List<ShippingInfo> { new ShippingInfo("Vietnam", "Standard", "VND", 19.99f) }),
			new Country("Yemen", "None", "YER", null, new List<ShippingInfo> { new ShippingInfo("Yemen", "Standard", "YER", 19.99f) }),
			new Country("Zambia", "None", "ZMK", null, new List<ShippingInfo> { new ShippingInfo("Zambia", "Standard", "ZMK", 19.99f) }),
			new Country("Zimbabwe", "None", "USD", null, new List<ShippingInfo> { new ShippingInfo("Zimbabwe", "Standard", "USD", 19.99f) })
		});


		// Restores the last confirmed country by exact name match against the list. If the saved
		// name isn't found, selectedCountry stays null and SetOrderTypeAndPrice later falls back
		// to the United States.
		string tempCountryString = PlayerPrefs.GetString("Country", string.Empty);
		if (tempCountryString != string.Empty)
		{
			foreach (Country country in this.countries)
			{
				if (country.name == tempCountryString && tempCountryString != string.Empty)
				{
					selectedCountry = country;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Per-frame tap dispatcher for the form. While the order menus are open it polls the
	/// redemption button, then handles at most one tap through the if/else chain, in order from the
	/// address box to the privacy link. Separately from the form, the processing label's dot
	/// animation advances whenever that label is fully opaque.
	/// </summary>
	private void Update()
	{
		if (usingOrderMenus)
		{
			// Runs before the chain so the redeem button's look and tap stay live on every frame
			// the form is open.
			ManageRedemptionCode();
			if (TouchManager.Inst.isObjectTapped(addressBox.name))
			{
				addressBox.renderer.material.color = new Color(0.82f, 0.82f, 0.82f, 1);
				// Re-applies the saved country so the zip and region fields are shown or hidden to
				// match it before the boxes are set up.
				this.SelectCountry(PlayerPrefs.GetString("Country", string.Empty));

				foreach(OrderTextBox box in textBoxes)
                {
					box.Setup();
                }

                // From here on the back button closes the shipping page instead of the order form.
                this.usingShippingPage = true;
				SoundManager.Instance.PlaySound("ButtonPress");
				// Slides the order popup sideways to x 1.5 and brings the shipping popup to the
				// front position. The shipping OK and shipping cancel handlers reverse both
				// tweens.
				Holoville.HOTween.HOTween.To(orderPopup.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(1.5f, 0f, 0.022f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));
				shippingPopup.SetActive(true);
				Holoville.HOTween.HOTween.To(shippingPopup.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 0f, 0.022f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));

				// Starts a timed ShipTo metric. Both the OK and the cancel handler end it with a
				// Full or Empty status for each field.
				Metrics.Inst.StartMetric("ShipTo");
				foreach(OrderTextBox box in textBoxes)
                {
					box.ResetColor();
                }
			}
			else
			{

				if (TouchManager.Inst.isObjectTapped(this.paypalButton.name))
				{
					SoundManager.Instance.PlaySound("ButtonPress");
					// CheckForLeftoverPayments runs first and short-circuits. With an unfinished
					// payment pending it shows the retry popup and the form isn't validated at
					// all. Otherwise CheckIfAllQualify highlights missing parts, refreshes the
					// total and decides whether payment may start.
					if (!this.CheckForLeftoverPayments() && this.CheckIfAllQualify(true,false))
					{ 
						// A previous failed tap already started a timed PayingCard metric, so this
						// successful tap ends it. Without one, a single event is sent instead.
						if (this.timingOrderButtonForFlurry)
						{
							Metrics.Inst.EndMetric("PayingCard");
							this.timingOrderButtonForFlurry = false;
						}
						else
						{
							Metrics.Inst.SendMetric("PayingCard", new Dictionary<string, string>()
							{
								{ "PayPalClicked", "Details_Full"}
							});
						}
						// Shirts are limited to United States addresses. The name comparison
						// relies on selectedCountry being set, which SetOrderTypeAndPrice ensures.
						if ((this.currentItem.order_type == OrderType.SHIRT_CUSTOM || this.currentItem.order_type == OrderType.SHIRT_PREMADE) && this.selectedCountry.name != "United States")
						{
							PopupManager.Inst.LaunchPopup("Sorry, we are currently unable to ship shirts to your country.", 22, PopupType.NOTIFICATION);
						}
						else
						{
							// Stored as an int so that Start can pick the same orderItems entry on
							// the next launch.
							PlayerPrefs.SetInt("attemptedOrderItem", (int) this.currentItem.order_type);
							PlayerPrefs.Save();
							// Outside the editor the payment plugin is opened. Inside the editor
							// payment is skipped and the order goes straight to
							// StartToUploadOrder. In both cases the print design string is saved
							// first.
							if (!UnityEngine.Application.isEditor)
							{ 
								MonsterObject.Instance.SavePrintDesignString();
								this.PullUpPaypal();
							}
							else
							{
								MonsterObject.Instance.SavePrintDesignString();
								this.StartToUploadOrder();
							}
						}
					}
				}
				else if (TouchManager.Inst.isObjectTapped(this.applepayButton.name))
				{
					SoundManager.Instance.PlaySound("ButtonPress");
					// Same flow as the PayPal branch. Passing true for the Apple Pay argument
					// makes any validation metric record an Apple Pay click.
					if (!this.CheckForLeftoverPayments() && this.CheckIfAllQualify(true,true))
					{
						if (this.timingOrderButtonForFlurry)
						{
							Metrics.Inst.EndMetric("PayingCard");
							this.timingOrderButtonForFlurry = false;
						}
						else
						{
							Metrics.Inst.SendMetric("PayingCard", new Dictionary<string, string>()
							{
								{ "ApplePayClicked", "Details_Full"}
							});
                        }
						if ((this.currentItem.order_type == OrderType.SHIRT_CUSTOM || this.currentItem.order_type == OrderType.SHIRT_PREMADE) && this.selectedCountry.name != "United States")
						{
							PopupManager.Inst.LaunchPopup("Sorry, we are currently unable to ship shirts to your country.", 22, PopupType.NOTIFICATION);
						}
						else
						{
							PlayerPrefs.SetInt("attemptedOrderItem", (int) this.currentItem.order_type);
							PlayerPrefs.Save();
							// Outside the editor PullUpApplePay takes over, and inside the editor
							// the upload starts directly.
							if (!UnityEngine.Application.isEditor)
							{
								MonsterObject.Instance.SavePrintDesignString();
								this.PullUpApplePay();
	                        }
							else
							{
								MonsterObject.Instance.SavePrintDesignString();
								this.StartToUploadOrder();
							}
						}
					}
				}
				else if (TouchManager.Inst.isObjectTapped(this.shippingOkButton.name))
				{
					SoundManager.Instance.PlaySound("ButtonPress");
					// Counts only active boxes that fail DoesQualify, so hidden zip or region
					// fields never count as missing. The count is sent with the
					// TapShippingOkButton metric even when it is zero.
					string missingFields = string.Empty;
					int missingFieldsCount = 0;
					bool alright = true;
					foreach (OrderTextBox box in this.textBoxes)
					{
						if (box.gameObject.activeSelf && !box.DoesQualify())
						{
							alright = false;
							missingFields += box.name + ",";
							missingFieldsCount++;
						}
					}
					Metrics.Inst.SendMetric("TapShippingOkButton", new Dictionary<string, string>()
					{
                        { "MissingFields", missingFieldsCount.ToString() }
					});
					// Nothing is saved or committed unless every active field qualifies, so an
					// incomplete address leaves the shipping page open.
					if (alright)
					{
						// Refreshes the summary, then saves every field including address2. Start,
						// SelectCountry and the next session read these keys back.
						this.FillAddressBox();
						PlayerPrefs.SetString("FirstName", this.firstName.GetFulltext());
						PlayerPrefs.SetString("LastName", this.lastName.GetFulltext());
						PlayerPrefs.SetString("Address1", this.address1.GetFulltext());
						PlayerPrefs.SetString("Address2", this.address2.GetFulltext());
						PlayerPrefs.SetString("City", this.city.GetFulltext());
						PlayerPrefs.SetString("Country", this.country.GetFulltext());
						PlayerPrefs.SetString("State", this.state.GetFulltext());
						PlayerPrefs.SetString("Zipcode", this.zipcode.GetFulltext());
						PlayerPrefs.SetString("Email", this.email.GetFulltext());
						PlayerPrefs.SetString("PhoneNumber", this.phoneNumber.GetFulltext());
						PlayerPrefs.Save();

						// All required fields have just passed, so every entry here reads Full.
						// The cancel handler builds the same map, where mixed values are possible.
						Dictionary<string, string> conditionChecks = new Dictionary<string, string>();
						conditionChecks.Add("FirstName", this.firstName.DoesQualify() ? "Full" : "Empty");
						conditionChecks.Add("LastName", this.lastName.DoesQualify() ? "Full" : "Empty");
						conditionChecks.Add("Address", this.address1.DoesQualify() ? "Full" : "Empty");
						conditionChecks.Add("City", this.city.DoesQualify() ? "Full" : "Empty");
						conditionChecks.Add("Country", this.country.DoesQualify() ? "Full" : "Empty");
						conditionChecks.Add("Zipcode", this.zipcode.DoesQualify() ? "Full" : "Empty");
						conditionChecks.Add("Email", this.email.DoesQualify() ? "Full" : "Empty");
						conditionChecks.Add("PhoneNumber", this.phoneNumber.DoesQualify() ? "Full" : "Empty");
						Metrics.Inst.EndMetric("ShipTo", conditionChecks);
						Metrics.Inst.SendMetric("FilledInfo");

						this.usingShippingPage = false;
						Holoville.HOTween.HOTween.To(orderPopup.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0.022f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));
						shippingPopup.SetActive(true);
						// The shipping popup is activated before its exit tween and deactivated
						// only when the tween completes, so the slide stays visible.
						Holoville.HOTween.HOTween.To(shippingPopup.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0f, 0f, 1.5f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad).OnComplete(delegate
						{
							DeactivateObject(shippingPopup);
						}));
                        // Commits the country chosen on the shipping page and re-prices the item
                        // in its currency. Example: a price_USD of 20.00 with a rate of 1.5 gives
                        // an itemCost of 30.00.
                        this.selectedCountry = this.tempCountry;
                        float multiplier = 1f;
                        // TryGetValue sets the out value to 0 when the key is missing, so the
                        // multiplier is reset to 1 to keep the dollar price instead of a zero
                        // price.
                        if (!this.exchangeRates.TryGetValue(this.selectedCountry.currency, out multiplier)) multiplier = 1f;
                        this.itemCost = this.currentItem.price_USD * multiplier;
						// Cleared before the stored shipping choice is re-applied, so a price from
						// the previous country's options can't leak into the new total.
						this.shippingCost = 0f;

						// A stored shipping choice is 1-based, with 0 meaning none, and is
						// re-applied against the new country's options. A choice above that
						// country's option count falls back to the first option. Example: a stored
						// 3 for a country with one option becomes option index 0.
						if (TempVariables.Instance.shippingMethod > 0)
						{
							if (TempVariables.Instance.shippingMethod > this.selectedCountry.GetShippingOptions(this.currentCoupon).Count)
							{
								this.shippingMethod.ForceSetText(this.selectedCountry.GetShippingOptions(this.currentCoupon)[0]);
								this.SetShippingMethod(0, false);
							}
							else
							{
								this.shippingMethod.ForceSetText(this.selectedCountry.GetShippingOptions(this.currentCoupon)[TempVariables.Instance.shippingMethod - 1]);
								this.SetShippingMethod(TempVariables.Instance.shippingMethod - 1, false);
							}
						}
						// An empty shipping box here means no choice was stored, so only the
						// coupon-adjusted item price is shown.
						if (this.shippingMethod.GetText() == string.Empty)
						{
							this.totalTitle.text = "Total";
							this.totalPrice.text = this.GetAdjustedPrice("item", true).ToString("F2") + " " + this.selectedCountry.currency;
						}
						else
						{
							this.totalTitle.text = "Total (Including Shipping)";
							this.totalPrice.text = this.GetAdjustedPrice("all", true).ToString("F2") + " " + this.selectedCountry.currency;
						}
					}
				}
				else if (TouchManager.Inst.isObjectTapped("OrderCancelButton") || (this.usingOrderMenus && TouchManager.Inst.hitBackButton && !this.usingShippingPage && !PopupManager.Inst.isActive && !SlidingPages.inst.IsActive()))
				{
					// Either the on-screen cancel or the back button closes the whole form. The
					// back button does so only while the shipping page, a popup and the sliding
					// pages are all out of the way. Clearing hitBackButton consumes the press.
					TouchManager.Inst.hitBackButton = false;
					if (timingOrderButtonForFlurry)
                    {
						Metrics.Inst.EndMetric("PayingCard");
                    }
					SoundManager.Instance.PlaySound("BackButton");
					// The popup is deactivated and the pose screenshot texture deleted only after
					// the slide-out completes.
					Holoville.HOTween.HOTween.To(orderPopup.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0f, 0f, 1.5f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad).OnComplete(delegate
					{
						DeactivateObject(orderPopup);
						ScreenshotTaker.Instance.DeleteTexture();
					}));
					// Returns to the posing state for the item being ordered. The figurine case
					// also replays the pose opening sequence.
					switch (currentItem.order_type)
					{
						case OrderType.FIGURINE:
							TempVariables.Instance.SetCurrentState(CurrentState.POSING);
							PoseFX.inst.StartOpenSequence();
							break;
						case OrderType.SHIRT_CUSTOM:
							TempVariables.Instance.SetCurrentState(CurrentState.SHIRT_CUSTOM_POSING);
							break;
						case OrderType.SHIRT_PREMADE:
							TempVariables.Instance.SetCurrentState(CurrentState.SHIRT_PREMADE_POSING);
							break;
						case OrderType.PHONE_CASE:
							TempVariables.Instance.SetCurrentState(CurrentState.PHONE_CASE_POSING);
							break;
						case OrderType.POSTCARD:
							TempVariables.Instance.SetCurrentState(CurrentState.POSTCARD_POSING);
							break;
					}
					// Leaving ordering mode together with clearing usingOrderMenus stops Update
					// from handling any more form taps.
					HomeGUI.Instance.currentMode = Mode.EDIT;
					this.usingOrderMenus = false;
				}
				else if (TouchManager.Inst.isObjectTapped("ShippingCancelButton") || (this.usingOrderMenus && TouchManager.Inst.hitBackButton && this.usingShippingPage && !PopupManager.Inst.isActive && !SlidingPages.inst.IsActive()))
				{
					TouchManager.Inst.hitBackButton = false;
					// Closing the shipping page leaves tempCountry uncommitted. Only fields that
					// qualify are saved, so a half-typed value never overwrites a saved complete
					// one, while address2 is saved as typed because it has no requirement.
					this.usingShippingPage = false;
					SoundManager.Instance.PlaySound("BackButton");
					Holoville.HOTween.HOTween.To(orderPopup.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0.022f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));
					shippingPopup.SetActive(true);
					// Closed here because it may still be open over the shipping page as that page
					// slides away.
					this.stateDropDown.Close(string.Empty, 0);
					Holoville.HOTween.HOTween.To(shippingPopup.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0f, 0f, 1.5f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad).OnComplete(delegate
					{
						DeactivateObject(shippingPopup);
					}));

					Dictionary<string, string> conditionChecks = new Dictionary<string, string>();
					conditionChecks.Add("FirstName", this.firstName.DoesQualify() ? "Full" : "Empty");
					conditionChecks.Add("LastName", this.lastName.DoesQualify() ? "Full" : "Empty");
					conditionChecks.Add("Address", this.address1.DoesQualify() ? "Full" : "Empty");
					conditionChecks.Add("City", this.city.DoesQualify() ? "Full" : "Empty");
					conditionChecks.Add("Country", this.country.DoesQualify() ? "Full" : "Empty");
					conditionChecks.Add("Zipcode", this.zipcode.DoesQualify() ? "Full" : "Empty");
					conditionChecks.Add("Email", this.email.DoesQualify() ? "Full" : "Empty");
					conditionChecks.Add("PhoneNumber", this.phoneNumber.DoesQualify() ? "Full" : "Empty");
					Metrics.Inst.EndMetric("ShipTo", conditionChecks);
					if (this.firstName.DoesQualify())
					{
						PlayerPrefs.SetString("FirstName", this.firstName.GetFulltext());
					}
					if (this.lastName.DoesQualify())
					{
						PlayerPrefs.SetString("LastName", this.lastName.GetFulltext());
					}
					if (this.address1.DoesQualify())
					{
						PlayerPrefs.SetString("Address1", this.address1.GetFulltext());
					}
					PlayerPrefs.SetString("Address2", this.address2.GetFulltext());
					if (this.city.DoesQualify())
					{
						PlayerPrefs.SetString("City", this.city.GetFulltext());
					}
					if (this.country.DoesQualify())
					{
						PlayerPrefs.SetString("Country", this.country.GetFulltext());
					}
					if (this.state.DoesQualify())
					{
						PlayerPrefs.SetString("State", this.state.GetFulltext());
					}
					if (this.zipcode.DoesQualify())
					{
						PlayerPrefs.SetString("Zipcode", this.zipcode.GetFulltext());
					}
					if (this.email.DoesQualify())
					{
						PlayerPrefs.SetString("Email", this.email.GetFulltext());
					}
					if (this.phoneNumber.DoesQualify())
					{
						PlayerPrefs.SetString("PhoneNumber", this.phoneNumber.GetFulltext());
					}
					PlayerPrefs.Save();
					// Refreshes the summary from the fields as they were left, complete or not.
					FillAddressBox();
				}
				else if (TouchManager.Inst.isObjectTapped("Checkbox"))
				{
					SoundManager.Instance.PlaySound("ButtonPress");
					// Toggles acceptance. Only a tap that turns the check on sends the metric.
					this.check.SetActive(!this.check.activeSelf);
					// Resets any red highlight left by a failed validation.
					this.checkBox.renderer.material.color = new Color(0.82f, 0.82f, 0.82f, 1);
					if (this.check.activeSelf)
                    {
						Metrics.Inst.SendMetric("TermsAndConditionCheck");
                    }
				}
				else if (TouchManager.Inst.isObjectTapped("TermsCollisionBox"))
                {
						SoundManager.Instance.PlaySound("ButtonPress");
						// Leaves ordering entirely. Interaction is disabled, the popup slides out,
						// and the terms pages launch only once that tween completes. Clearing
						// usingOrderMenus stops Update from handling form taps.
						TempVariables.Instance.allowInteraction = false;
						SoundManager.Instance.PlaySound("BackButton");
						Holoville.HOTween.HOTween.To(orderPopup.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0f, 0f, 1.5f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad).OnComplete(delegate
						{
							SlidingPages.inst.LaunchPages(SlidingPageType.TERMS);
						}));
						// The state goes back to POSING whatever item was being ordered.
						TempVariables.Instance.SetCurrentState(CurrentState.POSING);
						HomeGUI.Instance.currentMode = Mode.EDIT;
						this.usingOrderMenus = false;
				}
				else if (TouchManager.Inst.isObjectTapped("PrivacyCollisionBox"))
				{
					SoundManager.Instance.PlaySound("ButtonPress");
					OptionsMenuManager.inst.LaunchPrivacyPolicy();
				}
			}
		}
		// An alpha of exactly 1 is what Color.white gives in the processing paths. The closing
		// paths set alpha 0, which stops the animation.
		if (this.processingText.renderer.material.color.a == 1)
		{
			this.dotTimer += Time.deltaTime;
			if (this.dotTimer > this.dotChangeTime)
			{
				// Subtracting the interval instead of zeroing the timer keeps the leftover time,
				// so a long frame doesn't slow the cycle. The dot count goes 1, 2, 3 and then back
				// to 1.
				this.dotTimer -= this.dotChangeTime;
				this.dotCount++;
				if (dotCount > 3)
				{
					this.dotCount = 1;
                }
				string dots = string.Empty;
				for (int i = 0; i < dotCount; i++)
                {
					dots += ".";
                }
				this.processingText.text = this.processingString + dots;
			}
		}
	}
	/// <summary>
	/// Charges the coupon-adjusted total including shipping. A total of exactly zero, which happens
	/// when the item price is zeroed and the shipping option parsed to 0, skips the plugin. In that
	/// case approved payment keys marked as a coupon payment are written and the upload starts at
	/// once.
	/// </summary>
	public void PullUpPaypal()
    {
		if (this.GetAdjustedPrice("all", true) == 0f)
        {
			PlayerPrefs.SetString("paymentStatus", "approved");
			PlayerPrefs.SetString("paymentType", "coupon");
			PlayerPrefs.SetString("paymentPayID", "free");
			PlayerPrefs.SetString("paymentAppID", "free");
			PlayerPrefs.SetString("paymentReadyForUnity", "true");
			StartToUploadOrder();
        }
		else
        {
			// Calls the Android PayPal plugin with the order description, the total formatted with
			// two decimals and a period separator (for example "23.45"), and the country's
			// currency code.
			Android.android.Call("RunPaypalPlugin", new object[]{this.GetOrderDescription(), this.GetAdjustedPrice("all", true).ToString("F2", System.Globalization.CultureInfo.InvariantCulture), this.selectedCountry.currency});
		}
		this.MetricPurchasedItem = this.GetOrderDescription();
	}
	/// <summary>
	/// Handles a zero total the same way as PullUpPaypal by writing coupon payment keys and
	/// starting the upload. For any other total, this method itself only records the order
	/// description.
	/// </summary>
	public void PullUpApplePay()
	{
		if (this.GetAdjustedPrice("all", true) == 0f)
		{
			PlayerPrefs.SetString("paymentStatus", "approved");
			PlayerPrefs.SetString("paymentType", "coupon");
			PlayerPrefs.SetString("paymentPayID", "free");
			PlayerPrefs.SetString("paymentAppID", "free");
			PlayerPrefs.SetString("paymentReadyForUnity", "true");
			StartToUploadOrder();
		}
		this.MetricPurchasedItem = this.GetOrderDescription();
	}

	/// <summary>
	/// Shortens text until its measured width fits maxTextPointWidth. The width comes from the
	/// GUIStyle of the first text box, scaled by a fixed factor. Each pass removes one trailing
	/// character and re-measures with "..." attached, so the returned line carries an ellipsis only
	/// when something was cut.
	/// </summary>
	private string MakeLineFit(string text)
	{

		bool blocked = false;

		// Pixel width from GUIStyle.CalcSize, multiplied into the same units as maxTextPointWidth.
		float size = textBoxes[0].myStyle.CalcSize(new GUIContent(text)).x*0.00001136f;

		while(size > this.maxTextPointWidth)
        {
			blocked = true;
			text = text.Substring(0, text.Length - 1);
			size = textBoxes[0].myStyle.CalcSize(new GUIContent(text + "...")).x * 0.00001136f;
		}

		return text + (blocked ? "..." : string.Empty);
	}
	/// <summary>
	/// Builds the five-line address summary from the fields' current text. Separators adapt to
	/// blanks. With city "Springfield" and an empty region, line three is "Springfield " instead of
	/// "Springfield, ". An empty zip leaves only the country on line four, and an empty phone
	/// leaves line five blank instead of a lone "#".
	/// </summary>
	private void FillAddressBox()
	{
		string line1 = MakeLineFit(this.firstName.GetText() + " " + this.lastName.GetText());
		string line2 = MakeLineFit(this.address1.GetText() + " " + this.address2.GetText());
		string line3 = MakeLineFit(this.city.GetText() + ", " + this.state.GetText());
		if (this.city.GetText().Length == 0 || this.state.GetText().Length == 0)
		{
			line3 = MakeLineFit(this.city.GetText() + " " + this.state.GetText());
		}
		string line4 = MakeLineFit(this.zipcode.GetText() + ", " + this.country.GetText());
		if (this.zipcode.GetText().Length == 0)
		{
			line4 = MakeLineFit(this.country.GetText());
		}
		string line5 = MakeLineFit("#" + this.phoneNumber.GetText());
		if (this.phoneNumber.GetText().Length == 0)
		{
			line5 = string.Empty;
		}
		shippingText.text = string.Concat(new string[]
		{
			line1,
			"\n",
			line2,
			"\n",
			line3,
			"\n",
			line4,
			"\n",
			line5
		});
		// Scales the finished block down so the five lines fit the box.
		UsefulFunctions.ShrinkTextToFit(shippingText, 0.5f, 0.103f);
	}

	/// <summary>
	/// Uses two tweens from the current position to the same position purely as timers. After 0.6
	/// seconds the pose screenshot flag is raised, and after 0.8 seconds the monster rules pages
	/// open. Interaction is disabled meanwhile, and StartOrdering is one place that switches it
	/// back on.
	/// </summary>
	public void PoseForOrderPicture()
	{
		GameplayCamera.Instance.ResetPoseToCenter(false);
		TempVariables.Instance.allowInteraction = false;
		Holoville.HOTween.HOTween.To(this.transform, 0.6f, new Holoville.HOTween.TweenParms().Prop("localPosition", this.transform.localPosition).OnComplete(delegate
		{
			ScreenshotTaker.Instance.toTakePoseScreenshot = true;
		}));
		Holoville.HOTween.HOTween.To(this.transform, 0.8f, new Holoville.HOTween.TweenParms().Prop("localPosition", this.transform.localPosition).OnComplete(delegate
		{
			SlidingPages.inst.LaunchPages(SlidingPageType.MONSTER_RULES);
		}));
	}

	/// <summary>
	/// Chooses the item and prices it before the form opens. It switches to the ORDERING state,
	/// reapplies the saved country to the form fields, converts the item price and picks a shipping
	/// option, so the total shown on the form is ready.
	/// </summary>
	public void SetOrderTypeAndPrice(OrderType orderType)
	{
		TempVariables.Instance.SetCurrentState(CurrentState.ORDERING);

		string tempCountryString = PlayerPrefs.GetString("Country", string.Empty);
		// This sets tempCountry and the form fields only. Pricing below uses selectedCountry,
		// which this call doesn't change.
		SelectCountry(tempCountryString);

		// The enum value is used as the list index, so the item for each type has to sit at that
		// position in orderItems.
		this.currentItem = this.orderItems[(int) orderType];
		// Same conversion as the shipping OK handler. Example: price_USD 19.99 with a rate of 2
		// gives an itemCost of 39.98.
		if (selectedCountry != null)
		{
			float multiplier = 1f;
            // A currency missing from the rates keeps the dollar price rather than a zero one.
            if (!this.exchangeRates.TryGetValue(this.selectedCountry.currency, out multiplier)) multiplier = 1f;
            this.itemCost = this.currentItem.price_USD * multiplier;
		}
		else
		{
			// With no committed country the price stays in dollars and the United States becomes
			// the default, so the USD code matches the unconverted price.
			this.itemCost = this.currentItem.price_USD;
            foreach (Country country in countries)
            {
	            if (country.name == "United States")
	            {
					this.selectedCountry = country;
					break;
				}
			}
		}
		this.shippingCost = 0f;
		// The saved choice is 1-based. Both 0 and a value above this country's option count select
		// the first option, so unlike StartOrdering this method always leaves a shipping method
		// filled in.
		if (TempVariables.Instance.shippingMethod < 1 || TempVariables.Instance.shippingMethod > this.selectedCountry.GetShippingOptions(this.currentCoupon).Count)
		{
			this.shippingMethod.ForceSetText(this.selectedCountry.GetShippingOptions(this.currentCoupon)[0]);
			this.SetShippingMethod(0, false);
		}
		else
		{
			this.shippingMethod.ForceSetText(this.selectedCountry.GetShippingOptions(this.currentCoupon)[TempVariables.Instance.shippingMethod - 1]);
			this.SetShippingMethod(TempVariables.Instance.shippingMethod - 1, false);
		}

		// A shipping method was always chosen just above, so the total always includes shipping
		// here.
		this.totalTitle.text = "Total (Including Shipping)";
		this.totalPrice.text = this.GetAdjustedPrice("all", true).ToString("F2") + " " + this.selectedCountry.currency;
	}

	/// <summary>
	/// Opens the order form for the item and country prepared by SetOrderTypeAndPrice. It resets
	/// the coupon and code box, shows the pose screenshot, arranges the payment buttons, fills the
	/// descriptions and address summary, re-applies a saved shipping choice and shows the total. It
	/// reads selectedCountry's options and currency directly, so that field has to be set first.
	/// </summary>
	public void StartOrdering()
	{
		Debug.Log("Start ordering");
		HomeGUI.Instance.currentMode = Mode.ORDERING;
		this.discount = (float) Math.Round(this.currentItem.price_USD, 2);
		this.orderPopup.SetActive(true);

		// Keeps whatever texture the item image already has when no pose screenshot exists.
		if (ScreenshotTaker.Instance.poseScreenshot != null)
		{
			this.itemImage.renderer.material.mainTexture = ScreenshotTaker.Instance.poseScreenshot;
		}
		// A coupon from an earlier opening of the form doesn't carry over. Re-enabling the
		// collider lets a new code be typed.
		currentCoupon = coupon.NONE;
		redemptionCode.ForceSetText(string.Empty);
		redemptionCode.GetComponent<Collider>().enabled = true;

		this.usingOrderMenus = true;
		// The summary is rebuilt from the current field text before the popup slides in.
		this.FillAddressBox();
		this.usingShippingPage = false;
		Holoville.HOTween.HOTween.To(this.orderPopup.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0.022f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));

		TempVariables.Instance.SetCurrentState(CurrentState.ORDERING);
		HomeGUI.Instance.currentMode = Mode.ORDERING;
		this.check.SetActive(false);
		addressBox.renderer.material.color = new Color(0.82f, 0.82f, 0.82f, 1);
		shippingMethod.renderer.material.color = new Color(0.82f, 0.82f, 0.82f, 1);
		checkBox.renderer.material.color = new Color(0.82f, 0.82f, 0.82f, 1);
		// With Apple Pay the two buttons sit at x 0.17 and -0.17. Without it PayPal is centred and
		// the Apple Pay button is hidden and can't be hit.
		if (this.supportsApplePay)
        {
			paypalButton.transform.localPosition = new Vector3(0.17f, paypalButton.transform.localPosition.y, paypalButton.transform.localPosition.z);
			applepayButton.transform.localPosition = new Vector3(-0.17f, applepayButton.transform.localPosition.y, applepayButton.transform.localPosition.z);
			applepayButton.collider.enabled = true;
			applepayButton.SetActive(true);
        }
		else
        {
			paypalButton.transform.localPosition = new Vector3(0.0f, paypalButton.transform.localPosition.y, paypalButton.transform.localPosition.z);
			applepayButton.collider.enabled = false;
			applepayButton.SetActive(false);
		}
		this.itemDescription.text = MonsterObject.Instance.name;
		UsefulFunctions.ShrinkTextToFit(itemDescription, 0.5f, 0.069f);
		// The description is wrapped by UsefulFunctions.GetWrappedText with the argument 20.
		this.itemDescription2.text = UsefulFunctions.GetWrappedText(this.GetOrderDescription(),20);
		this.shippingCost = 0f;

		// Only a positive saved choice is re-applied here. A zero leaves the shipping box as it
		// is, and SetTotalPrice then decides from its text whether shipping is included.
		if (TempVariables.Instance.shippingMethod > 0)
		{
			if (TempVariables.Instance.shippingMethod > this.selectedCountry.GetShippingOptions(this.currentCoupon).Count)
			{
				this.shippingMethod.ForceSetText(this.selectedCountry.GetShippingOptions(this.currentCoupon)[0]);
				this.SetShippingMethod(0, false);
			}
			else
			{
				this.shippingMethod.ForceSetText(this.selectedCountry.GetShippingOptions(this.currentCoupon)[TempVariables.Instance.shippingMethod - 1]);
				this.SetShippingMethod(TempVariables.Instance.shippingMethod - 1, false);
			}
		}
        SetTotalPrice();

        // Re-enables taps that PoseForOrderPicture disabled.
        TempVariables.Instance.allowInteraction = true;
	}

    /// <summary>
    /// Shows the item-only total while no shipping method is chosen and item plus shipping once one
    /// is, both after coupon adjustments. The amount is formatted with two decimals in the device's
    /// culture. Example: itemCost 20.00, TEN_PCT_OFF and shipping 5.50 in EUR show "23.50 EUR".
    /// </summary>
    private void SetTotalPrice()
    {
        if (this.shippingMethod.GetText() == string.Empty)
        {
            this.totalTitle.text = "Total";
            this.totalPrice.text = this.GetAdjustedPrice("item", true).ToString("F2") + " " + this.selectedCountry.currency;
        }
        else
        {
            this.totalTitle.text = "Total (Including Shipping)";
            this.totalPrice.text = this.GetAdjustedPrice("all", true).ToString("F2") + " " + this.selectedCountry.currency;
        }

    }

	/// <summary>
	/// Validates the order before payment and refreshes the item texts and total as a side effect.
	/// Address boxes are checked only until the first failure, because one red address box covers
	/// them all. The shipping method and the terms check are always examined, so all three
	/// highlights can appear together. With highlightUnifinished false nothing turns red, but the
	/// result and metrics are the same.
	/// </summary>
	private bool CheckIfAllQualify(bool highlightUnifinished, bool applePayButton)
	{
		string debugString = string.Empty;
		bool alright = true;
		foreach(OrderTextBox box in this.textBoxes)
        {
			if (box.gameObject.activeSelf && !box.DoesQualify())
            {
				alright = false;
				debugString += ",AddressBox";
				if (highlightUnifinished)
				{
					this.addressBox.renderer.material.color = Color.red;
				}
				break;
            }
        }

		// Wrapped at 12 here, while StartOrdering shrinks the same name to fit instead, so the
		// name's layout changes after a payment tap.
		this.itemDescription.text = UsefulFunctions.GetWrappedText(MonsterObject.Instance.name,12);
		this.itemDescription2.text = UsefulFunctions.GetWrappedText(this.GetOrderDescription(), 20);
		// An empty shipping box fails validation and the total falls back to the item-only price.
		if (this.shippingMethod.GetText() == string.Empty)
		{
			if (highlightUnifinished)
			{
				this.shippingMethod.renderer.material.color = Color.red;
			}
			alright = false;
			debugString += ",ShippingMethod";
			this.totalTitle.text = "Total";
			this.totalPrice.text = this.GetAdjustedPrice("item", true).ToString("F2") + " " + this.selectedCountry.currency;
		}
		else
		{
			this.totalTitle.text = "Total (Including Shipping)";
			this.totalPrice.text = this.GetAdjustedPrice("all", true).ToString("F2") + " " + this.selectedCountry.currency;
		}
		if (!this.check.activeSelf)
		{
			alright = false;
			debugString += ",CheckBox";
			if (highlightUnifinished)
			{
				this.checkBox.renderer.material.color = Color.red;
			}
		}
		// A failed tap starts a timed PayingCard metric that lists what was missing. Example: a
		// missing address and an unchecked box give "FieldMissing,AddressBox,CheckBox". The next
		// valid tap ends this metric.
		if (!alright)
		{
			this.timingOrderButtonForFlurry = true;
			this.tappedApplePayButton = applePayButton;
			if (applePayButton)
			{
				Metrics.Inst.StartMetric("PayingCard", new Dictionary<string, string>
				{
					{
						"ApplePayClicked",
						"FieldMissing" + debugString
					}
				});
			}
			else
			{
				Metrics.Inst.StartMetric("PayingCard", new Dictionary<string, string>
				{
					{
						"PayPalClicked",
						"FieldMissing" + debugString
					}
				});
			}
		}
		return alright;
	}
	/// <summary>
	/// Writes today's date plus a delivery estimate, which is 10 days by default and 8 when the
	/// stored shipping choice is 2. Formatting with the invariant culture guarantees the
	/// month/day/year order that the split below relies on, whatever the device's locale.
	/// </summary>
	private void SetEstimatedDate()
	{
		string[] rawDate = DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture).Split(new char[]
		{
			'/'
		});
		int month = int.Parse(rawDate[0]);
		int day = int.Parse(rawDate[1]);
		int year = int.Parse(rawDate[2]);
		int daysToArrival = 10;

		if (TempVariables.Instance.shippingMethod == 2)
		{
			daysToArrival = 8;
		}

		List<string> newDate = this.FigureOutDate(month, day, year, daysToArrival);
		this.estimatedDateText.text = newDate[0] + " " + newDate[1] + ", " + newDate[2];
	}

	/// <summary>
	/// Adds days and rolls whole months over until the day fits. Example: month 12, day 25 plus 10
	/// gives day 35. December has 31 days, leaving day 4 in month 13, which wraps to month 1 of the
	/// next year and prints as "Jan." with day 4. Larger offsets simply loop more times.
	/// </summary>
	private List<string> FigureOutDate(int month, int day, int year, int daysLater)
	{
		day += daysLater;
		while (day > this.GetDaysInMonth(month, year))
		{
			day -= this.GetDaysInMonth(month, year);
			month++;
			if (month == 13)
			{
				month = 1;
				year++;
			}
		}
		List<string> monthList = new List<string>
		{
			"Jan.",
			"Feb.",
			"Mar.",
			"Apr.",
			"May",
			"June",
			"July",
			"Aug.",
			"Sept.",
			"Oct.",
			"Nov.",
			"Dec."
		};
		List<string> returnList = new List<string>
		{
			monthList[month-1],
			day.ToString(),
			year.ToString()
		};
		return returnList;
	}

	private int GetDaysInMonth(int month, int year)
	{
		// Gregorian rule: years divisible by 4 are leap years, except centuries not divisible by
		// 400. Both sides of the non-short-circuit | are always evaluated, with the same result as
		// ||.
		bool isLeapYear = (year % 4 == 0 && year % 100 != 0) | (year % 400 == 0);
		switch (month)
		{
		case 2:
			return isLeapYear ? 29 : 28;
		case 4:
		case 6:
		case 9:
		case 11:
			return 30;
		default:
			return 31;
		}
	}

	/// <summary>
	/// Text shown on the form and sent to the payment plugin. Shirts combine the size, colour and
	/// description, phone cases choose between two fixed texts, and other types use the item's
	/// description.
	/// </summary>
	public string GetOrderDescription()
	{
		switch (this.currentItem.order_type)
		{
			case OrderType.SHIRT_CUSTOM:
			case OrderType.SHIRT_PREMADE:
				// The size is followed by one space, but nothing separates the lowercased colour
				// from the description, so any gap there has to come from the description text
				// itself.
				return MonsterObject.Instance.shirtSize.ToString() + " " + MonsterObject.Instance.shirtColor.ToLower() + this.currentItem.description;
			case OrderType.PHONE_CASE:
				// A caseSize of 1 selects the first text, and any other value selects the second.
				return (MonsterObject.Instance.caseSize == 1) ? "iPhone 4/4S case" : "iphone 5/5S case";
			default:
				return this.currentItem.description;
		}
	}

	/// <summary>
	/// Named wrapper so tween OnComplete delegates can hide a popup once its slide ends.
	/// </summary>
	private void DeactivateObject(GameObject gameobject)
	{
		gameobject.SetActive(false);
	}

	/// <summary>
	/// Opens the shipping drop-down with the selected country's options for the current coupon,
	/// preselecting the box's current text. It closes the drop-down instead when it is already open
	/// or when no country is selected yet.
	/// </summary>
	public void ToggleShippingMethodDropDown(OrderTextBox textBox)
	{
		if (!this.shippingMethodDropDown.gameObject.activeSelf && this.selectedCountry != null)
		{
			List<string> options = new List<string>();

			options = selectedCountry.GetShippingOptions(this.currentCoupon);
			if (this.currentCoupon == coupon.FREE_SHIPPING || this.currentCoupon == coupon.FREE_ALL)
			{
				options = selectedCountry.GetShippingOptions(this.currentCoupon);
			}
			this.shippingMethodDropDown.Init(textBox,options, textBox.GetText(), false, 3503);
		}
		else
		{
			this.shippingMethodDropDown.Close(string.Empty, 0);
		}
	}

	/// <summary>
	/// Applies a country chosen by name to the shipping form without committing it. It sets
	/// tempCountry, hides and clears the zip field for the listed countries, and relabels and shows
	/// the region field when area_type isn't "None". It also clears a previously entered region
	/// when the country changes and writes the name into the country box. A name not found in the
	/// list only hides the region field.
	/// </summary>
	public void SelectCountry(string selectedName)
	{
		foreach (Country country in this.countries)
		{
			if (country.name == selectedName)
			{
				this.tempCountry = country;
				switch (this.tempCountry.name)
				{
				// Countries in this list get no zip field. Its text and the saved Zipcode key are
				// cleared so an old zip isn't validated, displayed or saved for them.
				case "Angola":
				case "Antigua/Barbuda":
				case "Bahamas":
				case "Belize":
				case "Benin":
				case "Botswana":
				case "Burkina Faso":
				case "Burundi":
				case "Cameroon":
				case "Central African Republic":
				case "Comoros":
				case "Congo, Dem. Rep.":
				case "Congo, Rep.":
				case "Cook Islands":
				case "Djibouti":
				case "Dominica":
				case "East Timor":
				case "Equatorial Guinea":
				case "Eritrea":
				case "Fiji":
				case "Gambia":
				case "Ghana":
				case "Grenada":
				case "Guinea":
				case "Guyana":
				case "Hong Kong":
				case "Ireland":
				case "Ivory Coast":
				case "Jamaica":
				case "Kiribati":
				case "Korea, North":
				case "Macau":
				case "Malawi":
				case "Mali":
				case "Mauritania":
				case "Mauritius":
				case "Montserrat":
				case "Nauru":
				case "Niue":
				case "Panama":
				case "Qatar":
				case "Rwanda":
				case "Saint Kitts/Nevis":
				case "Saint Lucia":
				case "Sao Tome/Principe":
				case "Seychelles":
				case "Sierra Leone":
				case "Solomon Islands":
				case "Somalia":
				case "Suriname":
				case "Syria":
				case "Tanzania":
				case "Tokelau":
				case "Tonga":
				case "Trinidad/Tobago":
				case "Tuvalu":
				case "Uganda":
				case "United Arab Emirates":
				case "Vanuatu":
				case "Yemen":
				case "Zimbabwe":
					this.zipcode.gameObject.SetActive(false);
					this.zipcode.ForceSetText(string.Empty);
					PlayerPrefs.SetString("Zipcode", string.Empty);
					break;
				default:
					this.zipcode.gameObject.SetActive(true);
					break;
				}
				// The region box's TextMesh holds the label that shows which kind of region is
				// asked for.
				TextMesh textmesh = (TextMesh) this.state.GetComponent("TextMesh");
				if (this.tempCountry.area_type != "None")
				{
					textmesh.text = this.tempCountry.area_type;
					this.state.gameObject.SetActive(true);
					switch (this.tempCountry.area_type)
					{
					// These two area types have no region list in the country data, so their
					// region is typed as free text. Every other type uses the STATE box type.
					case "Federal Subject":
					case "County":
						this.state.boxType = OrderTextBox.OrderBoxType.TEXT;
						break;
					default:
						this.state.boxType = OrderTextBox.OrderBoxType.STATE;
						break;
					}
				}
				else
				{
					this.state.gameObject.SetActive(false);
				}
				// Compared before the country box is overwritten below, so re-selecting the same
				// country keeps the entered region while switching countries wipes it.
				if (this.country.GetText() != selectedName)
				{
					this.state.ForceSetText(string.Empty);
					PlayerPrefs.SetString("State", string.Empty);
				}
				this.country.ForceSetText(this.tempCountry.name);
				return;
			}
		}
		this.state.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the region drop-down with the areas of the country whose name matches the country box.
	/// If no name matches, the list stays empty. A second call while the drop-down is open closes
	/// it.
	/// </summary>
	public void ToggleStateDropDown(OrderTextBox textBox)
	{
		if (!this.stateDropDown.gameObject.activeSelf)
		{
			List<string> options = new List<string>();
			foreach (Country country in this.countries)
			{
				if (this.country.GetText() == country.name)
				{
					options = country.areas;
					break;
				}
			}

			Debug.Log(this.country.GetText());
			this.stateDropDown.Init(textBox, options, textBox.GetText(), true, 3503);
		}
		else
		{
			this.stateDropDown.Close(string.Empty, 0);
		}
	}

	/// <summary>
	/// Lists every country name in list order, preselecting the box's current text, or closes the
	/// drop-down when it is already open.
	/// </summary>
	public void ToggleCountryDropDown(OrderTextBox textBox)
	{
		if (!this.countryDropDown.gameObject.activeSelf)
		{
			List<string> list = new List<string>();
			foreach (Country country in this.countries)
			{
				list.Add(country.name);
			}
			this.countryDropDown.Init(textBox, list, textBox.GetText(), true, 3605);
		}
		else
		{
			this.countryDropDown.Close(string.Empty, 0);
		}
	}
	/// <summary>
	/// Entry point after a verified payment. It records the PaymentProcessed metric and starts the
	/// upload.
	/// </summary>
	public void PaypalSuccessfulNowUploadOrder()
	{
		Metrics.Inst.SendMetric("PaymentProcessed");
		float price = this.GetAdjustedPrice("all", false);
		this.StartToUploadOrder();
	}
	/// <summary>
	/// Starts the upload with the processing overlay up and the state set to PROCESSING_ORDER.
	/// DeleteRedemptionCode runs alongside, so a stored redemption code is sent for deletion as the
	/// order goes out. SuccessfulUpload and OrderUploadFailed are the public handlers for the two
	/// outcomes.
	/// </summary>
	public void StartToUploadOrder()
	{
		base.StartCoroutine(DeleteRedemptionCode());
		// The coroutine above runs up to its first yield before this switch, so its "Validating
		// Coupon Code" text is replaced at once for the four types listed. A POSTCARD order keeps
		// whatever processing text was set last.
		switch (this.currentItem.order_type)
		{
		case OrderType.FIGURINE:
			this.SetProcessingText("Uploading Monster Design");
			break;
		case OrderType.SHIRT_CUSTOM:
			this.SetProcessingText("Uploading Tshirt Design");
			break;
		case OrderType.SHIRT_PREMADE:
			this.SetProcessingText("Processing Shirt Order");
			break;
		case OrderType.PHONE_CASE:
			this.SetProcessingText("Uploading Phone Case Design");
			break;
		}
		this.processingBackground.collider.enabled = true;
		Holoville.HOTween.HOTween.To(this.processingBackground.renderer.material, 0.5f, new Holoville.HOTween.TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.9f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));
		// Setting the label to full white alpha also starts the dot animation in Update.
		this.processingText.color = Color.white;
		TempVariables.Instance.SetCurrentState(CurrentState.PROCESSING_ORDER);
		// The design is combined with the payment information before the uploader starts.
		MonsterObject.Instance.CombinePrintDesignWithPaymentInfo();
		OrderUploader.inst.StartUpload(this.currentItem.order_type);
	}
	/// <summary>
	/// Returns every payment key to its idle value, so CheckForLeftoverPayments finds nothing to
	/// retry afterwards.
	/// </summary>
	public void ClearPaymentData()
	{
		PlayerPrefs.SetString("paymentReadyForUnity", "false");
		PlayerPrefs.SetString("attemptedPayment", "false");
		PlayerPrefs.SetString("paymentStatus", string.Empty);
		PlayerPrefs.SetString("paymentType", string.Empty);
		PlayerPrefs.SetString("paymentPayID", string.Empty);
		PlayerPrefs.SetString("paymentAppID", string.Empty);
		PlayerPrefs.SetString("toTryToReupload", "false");
		Debug.Log("Unity payment info reset");
	}
	/// <summary>
	/// Looks for payment state left by an earlier attempt. A pending payment (attemptedPayment) is
	/// checked before a paid but not yet uploaded order (paymentReadyForUnity), so when both are
	/// set the retry runs the payment. Either case shows a retry popup, names the action to run
	/// when it is accepted, and returns true so the caller stops.
	/// </summary>
	private bool CheckForLeftoverPayments()
	{
		if (PlayerPrefs.GetString("attemptedPayment") == "true")
		{
			PopupManager.Inst.LaunchPopup("Previous order failed to upload. Try again?", 22, PopupType.NOTIFICATION_AND_X);
			PopupManager.Inst.SetWhenFinished("RunAttemptedPayment");
			return true;
		}
		if (PlayerPrefs.GetString("paymentReadyForUnity") == "true")
		{
			PopupManager.Inst.LaunchPopup("Previous order failed to upload. Try again?", 22, PopupType.NOTIFICATION_AND_X);
			PopupManager.Inst.SetWhenFinished("RunAttemptedUpload");
			return true;
		}
		return false;
	}
	/// <summary>
	/// In the editor nothing is called, because the payment plugin exists only on the device.
	/// </summary>
	public void RunLeftoverPaymentFromPopup()
	{
		Debug.Log("Run leftover payment attempt");
		if (!UnityEngine.Application.isEditor)
		{
			Android.android.Call("RunAttemptedPayment", new object[0]);
		}
	}
	/// <summary>
	/// Retries the upload without asking for payment again.
	/// </summary>
	public void RunLeftoverUploadFromPopup()
	{
		Debug.Log("Upload leftover monster");
		this.StartToUploadOrder();
	}
	/// <summary>
	/// Shows the processing overlay while a PayPal payment is being verified. The label's white
	/// colour starts the dot animation.
	/// </summary>
	public void StartVerifyingPaypal()
	{
		this.SetProcessingText("Verifying Paypal Payment");
		this.processingBackground.collider.enabled = true;
		Holoville.HOTween.HOTween.To(this.processingBackground.renderer.material, 0.5f, new Holoville.HOTween.TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.9f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));
		this.processingText.color = Color.white;
		TempVariables.Instance.SetCurrentState(CurrentState.PROCESSING_ORDER);
	}
	/// <summary>
	/// Hides the overlay, clears all payment keys so nothing is offered for retry, and returns to
	/// the form in the ORDERING state.
	/// </summary>
	public void PaymentVerificationFailed()
	{
		this.processingBackground.collider.enabled = false;
		this.ClearPaymentData();
		Holoville.HOTween.HOTween.To(this.processingBackground.renderer.material, 0.5f, new Holoville.HOTween.TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));
		this.processingText.color = new Color(1f, 1f, 1f, 0f);
		PopupManager.Inst.LaunchPopup("Payment not valid.", 22, PopupType.NOTIFICATION);
		TempVariables.Instance.SetCurrentState(CurrentState.ORDERING);
	}
	/// <summary>
	/// Hides the overlay and returns to the form without clearing the payment keys. If
	/// paymentReadyForUnity is still "true", the next payment tap offers the upload again through
	/// CheckForLeftoverPayments.
	/// </summary>
	public void OrderUploadFailed()
	{
		this.processingBackground.collider.enabled = false;
		Holoville.HOTween.HOTween.To(this.processingBackground.renderer.material, 0.5f, new Holoville.HOTween.TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));
		this.processingText.color = new Color(1f, 1f, 1f, 0f);
		PopupManager.Inst.LaunchPopup("Order upload failed. Tap the 'Paypal' button on the Order Form to try again.", 25, PopupType.NOTIFICATION);
		TempVariables.Instance.SetCurrentState(CurrentState.ORDERING);
	}
	/// <summary>
	/// Fades out the overlay and, if the form is still open, closes it and returns to the posing
	/// state for the item with a confirmation popup and a follow-up action name. Figurine orders
	/// also unlock an achievement.
	/// </summary>
	public void SuccessfulUpload()
	{
		this.processingBackground.collider.enabled = false;
		Holoville.HOTween.HOTween.To(this.processingBackground.renderer.material, 0.5f, new Holoville.HOTween.TweenParms().Prop("color", new Color(1f, 1f, 1f, 0)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));
		this.processingText.color = new Color(1f, 1f, 1f, 0f);
		// When the app has already gone back to home mode the form is left alone and only the HOME
		// state and idle animation are set. Every case in the switch returns early, so the last
		// two lines run only in that home case or for a type with no case.
		if (HomeGUI.Instance.currentMode != Mode.HOME)
		{
			Holoville.HOTween.HOTween.To(this.orderPopup.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0f, 0f, 1.5f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad).OnComplete(delegate
			{
				DeactivateObject(orderPopup);
				ScreenshotTaker.Instance.DeleteTexture();
			}));
			HomeGUI.Instance.currentMode = Mode.EDIT;
			this.usingOrderMenus = false;
			switch (currentItem.order_type)
			{
			case OrderType.FIGURINE:
				TempVariables.Instance.SetCurrentState(CurrentState.POSING);
				PoseFX.inst.StartOpenSequence();
				PopupManager.Inst.LaunchPopup("Your monster has been shipped to the Monster Factory!", 22, PopupType.NOTIFICATION);
				Achievements.UnlockAchievement(AchievementList.AllMighty);
				PopupManager.Inst.SetWhenFinished("GoToPose");
				return;
			case OrderType.SHIRT_CUSTOM:
				TempVariables.Instance.SetCurrentState(CurrentState.SHIRT_CUSTOM_POSING);
				PopupManager.Inst.LaunchPopup("Your shirt design has been shipped to the Monster Factory!", 22, PopupType.NOTIFICATION);
				PopupManager.Inst.SetWhenFinished("GoToShirtPose");
				return;
			case OrderType.SHIRT_PREMADE:
				TempVariables.Instance.SetCurrentState(CurrentState.SHIRT_PREMADE_POSING);
				PopupManager.Inst.LaunchPopup("Your shirt order has been sent to the Monster Factory!", 22, PopupType.NOTIFICATION);
				PopupManager.Inst.SetWhenFinished("GoToPremadeShirtPose");
				return;
			case OrderType.PHONE_CASE:
				TempVariables.Instance.SetCurrentState(CurrentState.PHONE_CASE_POSING);
				PopupManager.Inst.LaunchPopup("Your phone design has been shipped to the Monster Factory!", 22, PopupType.NOTIFICATION);
				PopupManager.Inst.SetWhenFinished("GoToPhoneCasePose");
				return;
			case OrderType.POSTCARD:
				TempVariables.Instance.SetCurrentState(CurrentState.POSTCARD_POSING);
				PopupManager.Inst.LaunchPopup("Your postcard design has been shipped to the Monster Factory!", 22, PopupType.NOTIFICATION);
				PopupManager.Inst.SetWhenFinished("GoToPostcardPose");
				return;
			default:
				return;
			}
		}
		TempVariables.Instance.SetCurrentState(CurrentState.HOME);
		MonsterAnimator.Instance.PlayAnim("Idle");
	}
	/// <summary>
	/// Shows the new text with three dots at once. Update then cycles the dots while the label is
	/// opaque.
	/// </summary>
	public void SetProcessingText(string newText)
	{
		this.processingString = newText;
		this.processingText.text = this.processingString + "...";
	}
	/// <summary>
	/// Reads the price from the shipping box's current text, not from shippingIndex. Every
	/// character except digits and periods is stripped, so a text such as "Standard 9.50 EUR"
	/// parses as 9.50, so any digits elsewhere in the label would join the number. The text has to
	/// be set with ForceSetText before the call, and text with no digits makes float.Parse throw.
	/// The index is stored 1-based, leaving 0 to mean no choice, and then the date and total are
	/// refreshed.
	/// </summary>
	public void SetShippingMethod(int shippingIndex, bool toCheckIfQualify)
	{
		shippingCost = float.Parse(System.Text.RegularExpressions.Regex.Replace(shippingMethod.GetText(), "[^0-9.]", ""), System.Globalization.CultureInfo.InvariantCulture);
		TempVariables.Instance.shippingMethod = shippingIndex + 1;
		this.SetEstimatedDate();
		this.SetTotalPrice();
	}

	/// <summary>
	/// Called every frame from Update while the form is open. Only a code of exactly 8 characters
	/// makes the button opaque and lets a tap start RedeemCode. Any other length dims the button to
	/// half alpha and ignores taps.
	/// </summary>
	private void ManageRedemptionCode()
    {
		if (this.redemptionCode.GetFulltext().Length == 8)
		{
			this.redeemButton.renderer.material.color = Color.white;
			if (TouchManager.Inst.isObjectTapped(this.redeemButton.name))
			{
				StartCoroutine("RedeemCode");
			}
		}
		else
		{
			this.redeemButton.renderer.material.color = new Color(1f, 1f, 1f, 0.5f);
		}
	}

	/// <summary>
	/// Sends the typed code to the redemption endpoint and treats a response body of exactly "True"
	/// as valid. The fifth character of the code then picks the coupon (A to G), and the eighth
	/// decides whether the code is kept in codeToDelete for deletion when the order uploads: any
	/// character except "5" keeps it. Example: a valid code with "C" fifth and "2" eighth gives 20%
	/// off and is queued for deletion.
	/// </summary>
	private IEnumerator RedeemCode()
	{
		this.SetProcessingText("Validating Coupon Code");
		this.processingText.color = Color.white;
		this.processingBackground.collider.enabled = true;
	
		Holoville.HOTween.HOTween.To(this.processingBackground.renderer.material, 0.5f, new Holoville.HOTween.TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.9f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));
		
		WWWForm form = new WWWForm();
		form.AddField("code", redemptionCode.GetFulltext());

		WWW w = new WWW("http://www.shop.example/CustomMonsters/RedeemCode.php", form);
		// Resumes once the request finishes. The overlay raised above stays up meanwhile.
		yield return w;
		if (w.error != null)
		{
			print("error");
			print(w.error);
			// A network error shows a retry message and leaves the coupon unchanged.
			PopupManager.Inst.LaunchPopup("Error processing redemption code.  Please try again..", 22, PopupType.NOTIFICATION);
		}
		else if (w.text == "True")
		{
			string enteredCode = redemptionCode.GetFulltext();
			// Substring(4, 1) is the fifth character, and Substring(7, 1) below is the eighth.
			// Both rely on the 8-character length that ManageRedemptionCode requires.
			string actionCode = enteredCode.Substring(4, 1);

			switch (actionCode)
			{
				case "A":
					currentCoupon = coupon.FIVE_PCT_OFF;
					redemptionCode.ForceSetText("5% off Monster");
					PopupManager.Inst.LaunchPopup("Success!\n 5 percent off monster.", 18, PopupType.NOTIFICATION);
					break;
				case "B":
					currentCoupon = coupon.TEN_PCT_OFF;
					redemptionCode.ForceSetText("10% off Monster");
					PopupManager.Inst.LaunchPopup("Success!\n 10 percent off monster.", 18, PopupType.NOTIFICATION);
					break;
				case "C":
					currentCoupon = coupon.TWENTY_PCT_OFF;
					redemptionCode.ForceSetText("20% off Monster");
					PopupManager.Inst.LaunchPopup("Success!\n 20 percent off monster.", 18, PopupType.NOTIFICATION);
					break;
				case "D":
					currentCoupon = coupon.THIRTY_PCT_OFF;
					redemptionCode.ForceSetText("30% off Monster");
					PopupManager.Inst.LaunchPopup("Success!\n 30 percent off monster.", 18, PopupType.NOTIFICATION);
					break;
				case "E":
					currentCoupon = coupon.FREE_SHIPPING;
					redemptionCode.ForceSetText("Free Standard Shipping");
					PopupManager.Inst.LaunchPopup("Success!\n Free standard shipping.", 18, PopupType.NOTIFICATION);
					break;
				case "F":
					currentCoupon = coupon.FREE_MONSTER;
					redemptionCode.ForceSetText("Free Monster");
					PopupManager.Inst.LaunchPopup("Success!\n Free monster.", 18, PopupType.NOTIFICATION);
					break;
				case "G":
					currentCoupon = coupon.FREE_ALL;
					redemptionCode.ForceSetText("Free Monster & Shipping");
					PopupManager.Inst.LaunchPopup("Success!\n Free monster and free standard shipping.", 18, PopupType.NOTIFICATION);
					break;
				// A code the server accepts but with a fifth character outside A to G clears any
				// coupon without a popup. The code box is still locked and the code still stored
				// below.
				default:
					currentCoupon = coupon.NONE;
					break;
			}
			// An already chosen option is re-read for the new coupon so its text reflects the
			// coupon, and the cost is taken from that text. The stored 1-based choice has to point
			// into the current country's option list.
			if (this.shippingMethod.GetText() != string.Empty)
			{
				this.shippingMethod.ForceSetText(selectedCountry.GetShippingOptions(currentCoupon)[TempVariables.Instance.shippingMethod - 1]);
				this.shippingCost = GetPriceFromShippingText(this.shippingMethod.GetText());
				Debug.Log(this.shippingMethod.GetText() + "  cost: " + this.shippingCost);
			}

			string saveCode = enteredCode.Substring(7, 1);

			if (saveCode != "5")
			{
				PlayerPrefs.SetString("codeToDelete", enteredCode);
			}
			else
			{
				PlayerPrefs.SetString("codeToDelete", string.Empty);
			}

			// Locks the code box after a successful redemption so the applied coupon text can't be
			// edited. StartOrdering unlocks it.
			redemptionCode.GetComponent<Collider>().enabled = false;
			
		}
		else
		{
			PopupManager.Inst.LaunchPopup("Invalid redemption code.", 15, PopupType.NOTIFICATION);
		}
        // Runs after every outcome, so the total is refreshed and the overlay removed even when
        // the request failed or the code was rejected.
        SetTotalPrice();
        this.processingText.color = new Color(1f, 1f, 1f, 0f);
		this.processingBackground.collider.enabled = false;
		Holoville.HOTween.HOTween.To(this.processingBackground.renderer.material, 0.5f, new Holoville.HOTween.TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));
		TempVariables.Instance.allowInteraction = true;

	}
	/// <summary>
	/// Takes the second-to-last piece between parentheses, then its first space-separated word
	/// without that word's last character. Example: "Standard (9.50X EUR)" splits into "Standard ",
	/// "9.50X EUR" and "". The middle piece gives "9.50X", which parses as 9.50.
	/// </summary>
	private float GetPriceFromShippingText(string text)
	{
		Debug.Log(text);
		string[] splitText = text.Split('(', ')');
		splitText = splitText[splitText.Length-2].Split(' ');
		return float.Parse(splitText[0].Substring(0, splitText[0].Length - 1), System.Globalization.CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// Sends the saved code to the delete endpoint when one is stored. The key is cleared after any
	/// server response, "True" or not, but kept after a network error, so a later upload tries the
	/// deletion again.
	/// </summary>
	private IEnumerator DeleteRedemptionCode()
	{
		codeToDelete = PlayerPrefs.GetString("codeToDelete", string.Empty);
		
		if (codeToDelete != string.Empty)
		{
			this.SetProcessingText("Validating Coupon Code");
			this.processingText.color = Color.white;
			this.processingBackground.collider.enabled = true;
			Holoville.HOTween.HOTween.To(this.processingBackground.renderer.material, 0.5f, new Holoville.HOTween.TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.9f)).Ease(Holoville.HOTween.EaseType.EaseOutQuad));
			
			WWWForm form = new WWWForm();
			form.AddField("code", codeToDelete);
			Debug.Log(codeToDelete);
			WWW www = new WWW("http://www.shop.example/CustomMonsters/DeleteRedemptionCode.php", form);
			yield return www;
			
			if (www.error != null)
			{
				print(www.error);
				Debug.Log("Failed to delete redemption code: " + codeToDelete);
			}
			else
			{
				if (www.text == "True")
				{
					Debug.Log("Successfully deleted redemption code: " + codeToDelete);
				}
				else
				{
					Debug.Log("Failed to delete redemption code: " + codeToDelete);
				}
				PlayerPrefs.SetString("codeToDelete", string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Applies the current coupon to itemCost and returns the item price, the shipping price, or
	/// their sum, as chosen by returnType. Example: itemCost 20.00 with TWENTY_PCT_OFF gives 16.00,
	/// and with shippingCost 5.50 "all" returns 21.50. Any other returnType returns 0.
	/// </summary>
	private float GetAdjustedPrice(string returnType, bool includingDiscount)
	{
		float itemMinusDiscount = this.itemCost;
		float shippingWithDiscount = this.shippingCost;

		switch (this.currentCoupon)
		{
			case coupon.FIVE_PCT_OFF:
				itemMinusDiscount *= 0.95f;
				break;
			case coupon.TEN_PCT_OFF:
				itemMinusDiscount *= 0.9f;
				break;
			case coupon.TWENTY_PCT_OFF:
				itemMinusDiscount *= 0.8f;
				break;
			case coupon.THIRTY_PCT_OFF:
				itemMinusDiscount *= 0.7f;
				break;
			case coupon.FREE_MONSTER:
			case coupon.FREE_ALL:
				itemMinusDiscount = 0f;
				break;
		}
		
		switch (returnType)
		{
			case "item":
				return itemMinusDiscount;
			case "shipping":
				return shippingWithDiscount;
			case "all":
				return itemMinusDiscount + shippingWithDiscount;
			default:
				return 0f;
		}
	}
	
	/// <summary>
	/// Falls back to FIGURINE before any item has been chosen.
	/// </summary>
	public OrderType GetCurrentItemType()
    {
		if (currentItem != null)
		{
			return currentItem.order_type;
		}
		return OrderType.FIGURINE;
    }
	
	/// <summary>
	/// Raw item plus shipping, with no coupon applied, unlike GetAdjustedPrice.
	/// </summary>
	public float GetPriceWithShipping()
    {
		return itemCost + shippingCost;
    }
	/// <summary>
	/// Raw converted item price, with no coupon applied.
	/// </summary>
	public float GetPriceWithOutShipping()
    {
		return itemCost;
    }
	/// <summary>
	/// Rebuilds the item list with a different default price and description text. currentItem
	/// keeps referring to the previous OrderItem until SetOrderTypeAndPrice reads the list again.
	/// </summary>
	public void ResetOrderItems()
    {
		if (orderItems.Count > 0)
		{
			orderItems.Clear();
			this.orderItems = new List<OrderItem>(new OrderItem[] { new OrderItem(OrderType.FIGURINE, PlayerPrefs.GetFloat("figurinePriceDollar", ParseManager.GetVariable("MonsterPrintPrice", 24.95f)), " 2-inch monster figurine")});
		}
	}
}
