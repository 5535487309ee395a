// Stands in for the studio's in-app billing plug-in (the store, with purchases verified by the studio server):
// billing is never ready, nothing is purchased, the product lists are empty.
namespace Pritaza
{
    public class ProductDetails
    {
        public string productId;
        public string description;
        public string price;
    }
}

public class RemoteIAPController
{
    private static RemoteIAPController _Instance;

    public static RemoteIAPController GetInstance()
    {
        if (_Instance == null)
            _Instance = new RemoteIAPController();
        return _Instance;
    }

    public bool IsReady() { return false; }
    public bool IsMakhosProductDetailsReady() { return false; }
    public bool IsPurchased(string product_id) { return false; }
    public Pritaza.ProductDetails[] GetAllProductDetails() { return new Pritaza.ProductDetails[0]; }
    public Pritaza.ProductDetails GetProductDetails(string product_id) { return null; }
    public object GetUser() { return null; }
    public void SetGameUserAndServerId(string user, int server_id) { }
    public void PurchaseAndTracker(string product_id) { }
    public void Restore() { }
}
