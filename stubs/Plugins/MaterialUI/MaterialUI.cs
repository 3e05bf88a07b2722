// Stand-in for MaterialUI: the types that the interfaces in src/MaterialUI name; nothing else in the app uses them, so they are empty.
namespace MaterialUI
{
    public class MaterialInputField { }
    public class RippleData { }
    public class OptionDataList { }
}
