/*
 * Declares RehabConfigApp, an empty class with only a default constructor.
 */
namespace WindowsRehabMovement
{
    public class RehabConfigApp
    {
        public RehabConfigApp()
        {
        }
    }
}
