/*
 * Declares input-to-value converters: an internal untyped form and a public generic one.
 */
namespace LitJson
{
    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
}
