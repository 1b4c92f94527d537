// Stand-in for Prime31's GoogleSkuInfo: a product's store listing. The billing stand-in serves no listings.
public class GoogleSkuInfo
{
	public string title { get; }
	public string price { get; }
	public string description { get; }
	public string productId { get; }
}
