// Stand-in for Prime31's GooglePurchase: a purchase that the billing stand-in (GoogleIAB) reports.
public class GooglePurchase
{
	public string productId { get; set; }
}
