/*
 * Holds a list reply (code, message, data entries) and copies the favorite count, model name and
 * status from the entry whose productCode matches a ProductData's product id.
 */
using System;
using System.Collections.Generic;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine;

namespace lanravan
{
    public class ProductListStruct
    {
		public int code;
		public string message;
		public List<ProductStruct> data;

		public ProductListStruct()
		{
		}

		[Obsolete("请使用updateFromProductStructList")]
		public ProductStruct getProductStruct(ProductData _product)
		{
			int _length = data.Count;
			for (int i = 0; i < _length; i++)
			{
				if (_product.para.product_id == data[i].productCode)
				{
					return data[i];
				}
			}
			return null;
		}

		public bool updateFromProductStructList(ProductData _product)
		{
			// data must be non-null; the first match is copied, and its favorite text must parse
			// as an integer. With no match the method returns false and the para stays unchanged.
			int _length = data.Count;
			for (int i = 0; i < _length; i++)
			{
				if (_product.para.product_id == data[i].productCode)
				{
					_product.para.likeNum = int.Parse(data[i].favorite);
					_product.para.uniquemodelname = data[i].modelName;
                    _product.para.status = data[i].status;
					return true;
				}
			}
			return false;
		}
    }
}
