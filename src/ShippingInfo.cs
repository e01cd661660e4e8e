/// <summary>
/// One shipping method to a country, priced in that country's currency.
/// </summary>
public class ShippingInfo {

	public string country;
	public string method;
	public string currency;
	public float price;

	public ShippingInfo(string country, string method, string currency, float price) {
		this.country = country;
		this.method = method;
		this.currency = currency;
		this.price = price;
	}
}
