// Stand-in for Unity IAP's UnityEngine.Purchasing.Product (package not available here): a store product as the store reports it.
namespace UnityEngine.Purchasing
{
    public partial class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool hasReceipt)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.hasReceipt = hasReceipt;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase
        {
            get { return true; }
        }

        public bool hasReceipt { get; internal set; }
    }
}
