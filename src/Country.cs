using System.Collections.Generic;

/// <summary>
/// A country the shop ships to: what its areas are called ("State", "Province" or "None"), its
/// currency, its areas and its shipping methods.
/// </summary>
public class Country {

	public string name;
	public string area_type;
	public string currency;
	public List<string> areas;
	public List<ShippingInfo> shipping;

	public Country(string name, string area_type, string currency, List<string> areas, List<ShippingInfo> shipping) {
		this.name = name;
		this.area_type = area_type;
		this.currency = currency;
		this.areas = areas;
		this.shipping = shipping;
	}

	/// <summary>
	/// One line per shipping method, as "UPS Standard (6.50, USD)". The price stands alone before the
	/// comma, so both the digit filter and the text between the brackets read the same number. The
	/// free-shipping coupons make the first method free.
	/// </summary>
	public List<string> GetShippingOptions(OrderManager.coupon coupon) {
		List<string> options = new List<string>();
		for (int i = 0; i < shipping.Count; i++) {
			float price = shipping[i].price;
			if (i == 0 && (coupon == OrderManager.coupon.FREE_SHIPPING || coupon == OrderManager.coupon.FREE_ALL)) {
				price = 0f;
			}
			options.Add(shipping[i].method + " (" + price.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + ", " + shipping[i].currency + ")");
		}
		return options;
	}
}
