/*
 * Singleton that receives a product list reply and rebuilds its product list and two lookup
 * tables, keyed by id and by store id. It then sets a flat price on coin and power products, using
 * the price-per-coin rate of each category's first product. It also picks a Facebook or mobile
 * payment engine by platform and offers category filtering and lookups.
 */
using System.Collections.Generic;
using System.Linq;

using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.products;
using com.zalrotor.domain.profiles;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.remoting;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.domain.users;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.domain.friends;
using com.zalrotor.domain.domain.optins;
using com.zalrotor.domain.domain.products.facebook;
using com.zalrotor.domain.domain.products.mobile;

using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.domain.products.mobile;
using com.zalrotor.zenmeria.domain.products.facebook;
using com.zalrotor.airong.services;
using com.zalrotor.airong.logs;

namespace com.zalrotor.zenmeria.domain.products {

	public class ZENMERIAProductServices : RemoteCommand, ProduceServices {
		public static readonly ZENMERIAProductServices ME = new ZENMERIAProductServices();
		private readonly List<ZENMERIAProduct> products = new List<ZENMERIAProduct>();

		private readonly Dictionary<string, ZENMERIAProduct> idHash =
			new Dictionary<string, ZENMERIAProduct>();

		private readonly Dictionary<string, ZENMERIAProduct> storeIdHash =
			new Dictionary<string, ZENMERIAProduct>();

		private ZENMERIAProductServices() {
		}

		public void Execute(Dto dto) {
			// A Dto that is not MobProducts is cast to FBProducts, so any other type throws
			// InvalidCastException. Cast also throws when an element is not a ZENMERIAProduct.
			var list = dto is MobProducts ? ((MobProducts) dto).list.Cast<ZENMERIAProduct>() : ((FBProducts) dto).list.Cast<ZENMERIAProduct>();
			// Only the list is cleared. idHash and storeIdHash keep entries from earlier replies,
			// and products with the same key overwrite them.
			products.Clear();
			foreach (var product in list) {
				products.Add(product);
				register(product);
			}
			setFlatPrices(ZENMERIAProductCategory.COINS);
			setFlatPrices(ZENMERIAProductCategory.POWERS);
		}

		public PaymentEngine createPaymentEngine() {
			// Only the CANVAS platform gets the Facebook engine, and every other platform gets the
			// mobile one.
			if (BaseProfile.ME.platform == Platform.CANVAS)
				return new FBPaymentEngine();

			return new MobPaymentEngine();
		}

		private void setFlatPrices(ZENMERIAProductCategory category) {
			var catProducts = filter(category);
			// The first product's price per coin sets the rate. For example, price 400 for 100
			// coins gives 4, so a 250-coin product gets flatPrice 1000. A category with no
			// products throws at index 0.
			var baseMoney = catProducts[0].price/catProducts[0].money.coinsEquivalent;
			foreach (var cp in catProducts) {
				cp.flatPrice = cp.money.coinsEquivalent * baseMoney;
			}
		}

		public Product fromStoreId(string id) {
			// The dictionary indexer throws KeyNotFoundException for an id that was never
			// registered.
			return storeIdHash [id];
		}

		public Product fromId(string id) {
			return idHash [id];
		}

		public List<ZENMERIAProduct> filter(ZENMERIAProductCategory category) {
			return products.FindAll (
				product => product.category == category
			);
		}

		public List<Product> all() {
			// Returns a new list on each call, so callers cannot add to or remove from the
			// internal list through it.
			var p = new List<Product>();
			foreach(var product in products) p.Add(product);
			return p;
		}

		public override string ToString() {
			// Each product is prefixed by a comma, so the text after the opening bracket starts
			// with a comma.
			return "Products["+products.Aggregate("",(str,p)=>str+","+p)+"]";
		}

		private void register(ZENMERIAProduct product) {
			idHash[product.id] = product;
			storeIdHash[product.storeId] = product;
		}

	}

}
