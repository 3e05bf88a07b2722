using UnityEngine;
using System;
namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// 物料参数
	/// </summary>
	public class PicturePara
	{
		public string seller;                  		//卖家（商铺）已经用的名称属性
		public string store_phone;                  //商铺电话
		public string store_mobile;                 //商铺手机
		public string pictureName;                  //壁画名称
		public string pictureId;                    //物料id
		public string storeAddress;                 //商铺地址

		public string picture_type;                 //产品类型：卖家（商铺）的产品大类型（enum），壁画、免费框
		public string picture_material;             // 壁画所要用到的材料（enum）,PVC、不干胶、微孔

		//新加的属性; //产品形状 圆形card 或 矩形card
		public string shape;
		public float pictureWidth;                 //物料宽度
		public float pictureHeight;                //物料高度
		public bool hasPictureFrame;                //是否带画框

		//新加的属性：产品描述description
		public string description;                  //产品描述
		public string pictureUrl;                   //图片路径
		public string pictureIcon;                  //图片ICON路径
		public string picturebannerImage;           //图片banner路径

		public string icon_name;                    //产品icon_name 名称属性

		public string style;                        //产品装修风格, enum 中式，日式，田园风格等.
		public int favorite;                       //产品收藏热度数
		public bool isOutOfStock;                   //缺货
		public string status;                       //审核状态
		public DateTime last_visit_time = DateTime.MinValue;        //上次访问时间，用来更新收藏橱位置
		public DateTime pre_refresh_time = DateTime.MinValue;       //产品发布时间，用来更新卖家数据库

		public DateTime add_favorite_time;          //产品最近一次加入收藏夹时间

		// for pictureFrame mural//
		public string pictureFrameCode;
		public string pictureFrameUrl;
		public float frameWidth;
		public float frameHeight;

		public int customer_like;


		public PicturePara ()
		{

		}

		public PicturePara (int test_num)
		{							//测试用构造函数
			pictureName = "我的壁画";
		}

	}
}
