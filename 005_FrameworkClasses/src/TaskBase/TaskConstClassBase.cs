/*
 * Declares a public class with no members, fields or behaviour of its own.
 */
namespace FrameworkClasses.TaskBase
{
    public class TaskConstClassBase { }
}
