/*
 * Facebook product that parses its category string into ZENMERIAProductCategory on every read and
 * keeps a settable flatPrice. An unknown category name makes Enum.Parse throw.
 */
using System;
using com.zalrotor.domain.domain.products.mobile;
using com.zalrotor.domain.domain.products.facebook;

namespace com.zalrotor.zenmeria.domain.products.facebook
{
	public class PVBFBProduct : FBProduct, ZENMERIAProduct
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
