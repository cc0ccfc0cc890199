// Stand-in for Unity IAP's UnityEngine.Purchasing.ProductDefinition (package not available here): a product's id and type.
namespace UnityEngine.Purchasing
{
    public partial class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        public ProductType type { get; private set; }
    }
}
