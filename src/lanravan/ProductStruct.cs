/*
 * One product entry of a list reply, with every field kept as text; print logs only the code.
 */
using UnityEngine;

namespace lanravan
{
	public class ProductStruct
	{
		public string productCode;
		public string modelName;
		public string type;
		public string status;
		public string favorite;

		public ProductStruct()
		{

		}

		public void print()
		{
			Debuger.Log("ProductCode:"+productCode);
		}
    }
}
