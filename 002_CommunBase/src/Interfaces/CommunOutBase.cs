/*
 * Base for types that hand out a channel; returns null unless overridden.
 */
namespace CommunBase.Interfaces
{
    public class CommunOutBase
    {
        public virtual ICommunBase GetICommun()
        {
            return null;
        }
    }

}
