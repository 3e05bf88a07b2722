/*
 * Plain data classes mirror a picture list response, and one method copies server values into a
 * matching PictureData.
 */
namespace lanravan
{
	using System.Collections.Generic;
	using EnhancedScrollerDemos.MultipleCellTypesDemo;
	
	public class PictureStruct
	{
		public string pictureCode;
		public string favorite;
		public string status;
		public string pictureUrl;

		public PictureStruct(){}

		public void print()
		{
			Debuger.Log("PictureCode: " + pictureCode);
		}
		
	}
	
	
	
	
	
	public class PictureListStruct
	{
		public int code;
		public string message;
		public List<PictureStruct> data;

		public PictureListStruct()
		{}

		/// <summary>
		/// Scans linearly for the first entry whose pictureCode equals para.pictureId and returns
		/// false when none matches. int.Parse throws if favorite is not numeric. An empty or null
		/// pictureUrl keeps the existing URL.
		/// </summary>
		public bool updateFromPictureStructList(PictureData _picture)
		{
			for(int i = data.Count,j = 0; j<i; j++)
			{
				if(_picture.para.pictureId == data[j].pictureCode)
				{
					_picture.para.favorite =  int.Parse(data[j].favorite);
					_picture.para.status = data[j].status;

					if(data[j].pictureUrl!= null && data[j].pictureUrl!= string.Empty)
					{
						_picture.para.pictureUrl = data[j].pictureUrl;
						Debuger.Log("Reset PictureURL for pictureCode: " + data[j].pictureCode + " , url: " + _picture.para.pictureUrl);
					}
					return true;
				}
			}
			return false;
		}


	}
}
