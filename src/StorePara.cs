/*
 * Holds a seller's store details and the download state of its icon; the constructor sets nothing.
 */
using UnityEngine; 
public class StorePara
{
	public DownloadState icon_download_state;

	public string sellerId;
	public string sellerName;
	public string seller_icon_url;
	public string storeBanner;
	public string seller_describe;
	public string store_phone;                  //电话
	public  string store_mobile;

	public StorePara ()
	{
	}
}
