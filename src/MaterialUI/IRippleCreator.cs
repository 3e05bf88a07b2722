/*
 * Interface for ripple create and destroy hooks plus a RippleData getter.
 */
namespace MaterialUI
{
    public interface IRippleCreator
    {
        void OnCreateRipple();
        void OnDestroyRipple();

        RippleData rippleData { get; }
    }
}
