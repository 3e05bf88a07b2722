/*
 * Matches the update reply's JSON; field names must equal its keys for LitJson mapping.
 */
using UnityEngine;
namespace Galbevel.Data{
	/*
	 * code':'1002',
	 message':'XXX',
	 data':{'version_number':'XXX','url':'XXX'},
	 */
	public class UpdateData 
	{
		public string code ;
		public string message;
		public VersionData data;

		public class VersionData
		{
			public string version_number;
			public string url;
		}
	}
	
}
