namespace PelteVio
{
    /// <summary>
    /// 界面类型
    /// </summary>
    public enum EnumUIType
    {
        MainUI,
        ScanUI
    }
}
