/*
 * Validator contract: Init binds a MaterialInputField, and IsTextValid reports the result.
 */
namespace MaterialUI
{
    public interface ITextValidator
    {
        void Init(MaterialInputField materialInputField);

        bool IsTextValid();
    }
}
