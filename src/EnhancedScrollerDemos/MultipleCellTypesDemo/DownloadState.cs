// 并发访问时的状态Enum
namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	public enum DownloadState{
				/// <summary>
				/// First member, so its value is zero and it is the default.
				/// </summary>
				NotStart,
				Downloading,
				Downloaded,
				DownloadError
			}
}
