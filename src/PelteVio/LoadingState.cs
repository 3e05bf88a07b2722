/*
 * Stages of a load; LoadWithError marks a load that ended in failure.
 */
namespace PelteVio
{
    // 加载状态
    public enum LoadingState
    {
        NotStart,
        Loading,
        Loaded,
        LoadWithError
    }
}
