/*
 * Declares a public class that has no fields, methods or state.
 */
namespace FrameworkClasses.Common
{
    public class MainParamsBase { }
}
