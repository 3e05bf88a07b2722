/*
 * Models a two-level category response. It holds code and message, plus data with a list of
 * top-level categories. Each category carries a sub_cat list of subcategories that have the same
 * fields but no nested list.
 */
using System.Collections.Generic;

namespace Galbevel.Data
{
	/*
	 * 
	 *      * code':'XXX',
	 message':'XXX',
	 data':{''},
	 */
	public class ClassifyCategory
	{
		public string code;
		public string message;
		public BaseClassifyData data;
	}
	
	public class BaseClassifyData
	{
		public List<FirstCategory> list;
	}
	
	public class FirstCategory
	{
		public string area_id;
		public string name;
		public string beid;
		public string img_url;
		public string add_time;
		
		public List<SecondCategory> sub_cat;
	}
	
	public class SecondCategory
	{
		public string area_id;
		public string name;
		public string beid;
		public string img_url;
		public string add_time;
	}
}
