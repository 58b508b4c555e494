/*
 * Empty class: a parameterless constructor and no fields or methods.
 */
namespace EvtaDor.Math
{
    class DetekceZmeny
    {
        public DetekceZmeny()
        {
        }
        
    }
}
