// Stand-in for Prime31's GoogleSkuInfo: a product's store listing. The billing stand-in serves no listings.
public class GoogleSkuInfo
{
	public string title { get; set; }
	public string price { get; set; }
	public string description { get; set; }
	public string productId { get; set; }
}
