/*
 * Declares a public class with no members, so it holds no data.
 */
namespace FrameworkClasses.Module
{
    public class ModuleItems { }
}
