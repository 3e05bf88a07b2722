/*
 * Interface exposing a readable and writable OptionDataList property.
 */
namespace MaterialUI
{
    public interface IOptionDataListContainer
    {
        OptionDataList optionDataList { get; set; }
    }
}
