/*
 * Mobile product that parses its category string into ZENMERIAProductCategory on every read, so an
 * unknown name throws. It also keeps a settable flatPrice.
 */
using System;
using com.zalrotor.domain.domain.products.mobile;


namespace com.zalrotor.zenmeria.domain.products.mobile
{
	public class ZENMERIAMobProduct : MobProduct, ZENMERIAProduct
	{
		public ZENMERIAProductCategory category
		{
			get
			{
				return (ZENMERIAProductCategory)Enum.Parse(typeof(ZENMERIAProductCategory), this.categoryy);
			}
		}

		public float flatPrice
		{
			get;

			set;
		}

		public int savings
		{
			get;
		}
	}

}
