/*
 * Holds one in-app product's store data as immutable fields. Built from a Unity Purchasing
 * Product, it takes the text fields from metadata and the id and type name from the definition,
 * and casts the decimal localizedPrice to PriceFloat while leaving PriceAmountMicros at 0. The
 * string constructor does the opposite: it sets PriceAmountMicros and leaves PriceFloat at 0.
 */
using SyroLio.Domain;
using UnityEngine.Purchasing;

namespace BookPainter.Domain.Configs {
	/// <summary>
	/// Config class for inappPurchase
	/// </summary>
	public class SKU : DomainObject {
		public readonly string Title;
		public readonly string Price;
		public readonly string Type;
		public readonly string Description;
		public readonly string ProductId;
		public readonly string PriceCurrencyCode;
		public readonly long PriceAmountMicros;
		public readonly float PriceFloat;
		
		public SKU() { }

		public SKU(Product sku) {
			Title = sku.metadata.localizedTitle;
			Price = sku.metadata.localizedPriceString;
			Type = sku.definition.type.ToString();
			Description = sku.metadata.localizedDescription;
			ProductId = sku.definition.id;
			PriceCurrencyCode = sku.metadata.isoCurrencyCode;
			PriceFloat = (float) sku.metadata.localizedPrice;
		}

		public SKU(string title, string price, string type, string description, string productId, 
		           string priceCurrencyCode, long priceAmountMicros) {
			Title = title;
			Price = price;
			Type = type;
			Description = description;
			ProductId = productId;
			PriceCurrencyCode = priceCurrencyCode;
			PriceAmountMicros = priceAmountMicros;
		}
	}

}
