/*
 * Holds only the code and message fields of a response.
 */
using UnityEngine;
namespace Galbevel.Data{
	public class PreUIData 
	{
		public string code ;
		public string message;
	}
	
}
