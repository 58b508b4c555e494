namespace EvtaDor.Others
{
    /// <summary>
    /// IsReady is true on the first read and then on every number-th read.
    /// </summary>
    public class DivisorInt
    {
        public int number = 1;
        int countActual = 0;

        public bool IsReady
        {
            get
            {
                if (--countActual > 0) return false;
                countActual = number;
                return true;
            }
        }
    }
}
