/*
 * Declares delegate types that turn an ident into text with a fallback, and callbacks taking
 * nothing, an object, a T or a string.
 */
namespace EvtaDor.Delegates
{
    public delegate string DelegateIdentToText(string ident, string defaultText);

    public static class DalegatesUniversal
    {
        public delegate void DelegateUniversalVoidToVoid();
        public delegate void DelegateUniversalObjectToVoid(object obj);
        public delegate void DelegateUniversalGenerToVoid<T>(T t);
        public delegate void DelegateUniversalStringToVoid(string text);
    }
}
