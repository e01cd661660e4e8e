/// <summary>
/// Something the shop sells, with its price in US dollars.
/// </summary>
public class OrderItem {

	public OrderType order_type;
	public float price_USD;
	public string description;

	public OrderItem(OrderType order_type, float price_USD, string description) {
		this.order_type = order_type;
		this.price_USD = price_USD;
		this.description = description;
	}
}
