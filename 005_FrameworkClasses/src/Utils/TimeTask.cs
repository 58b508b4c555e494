using System;
using System.Threading.Tasks;
using EvtaDor.Delegates;

namespace FrameworkClasses.Utils
{
    /// <summary>
    /// Měření času, odpočet a čekání.
    /// </summary>
    public class TimeTask
    {
        /// <summary>
        /// These are flags. Measure can run alongside one of ToZero or Wait, and ToZero and Wait
        /// replace each other.
        /// </summary>
        [Flags] public enum EnumTimeState
    {
      None = 0,
      Measure = 1,
      ToZero = 2,
      Wait = 4
    }

        // O kolik se prodloužilo do teď v civilním čase (od Start) v milisecs
        protected TimeSpan timeTotal;

        // Čas startu měření v civilním čase
        protected DateTime dateTimeStart = DateTime.Now;

        // Kdy jsem začal čekat v civilním čase
        protected DateTime dateTimeStartWait;

        // Doba čekání podle místního času
        protected TimeSpan timeToWait;

        // Callback končiho času
        protected DalegatesUniversal.DelegateUniversalObjectToVoid delegateTimeOut = null;

        // Callback ticků čekání
        protected DalegatesUniversal.DelegateUniversalGenerToVoid<TimeSpan> delegateTimeStep = null;

        // Tag ke končícimu času
        protected object delegateTimeOutTag = null;

        private EnumTimeState timeState = EnumTimeState.None;

        // Vyvolavač Task metody
        private TaskCompletionSource<int> taskToWait = null;


    /// <summary>
    /// Datum startu
    /// </summary>
    public DateTime DateTimeStart
    {
      get { return dateTimeStart; }
    }

    /// <summary>
    /// Celkový čas běhu
    /// </summary>
    public TimeSpan TimeTotal
    {
      get { return timeTotal; }
    }


    /// <summary>
    /// Máření běží?
    /// </summary>
    public bool IsMeasureRun
    {
      get { return (timeState & EnumTimeState.Measure) == EnumTimeState.Measure; }
    }

    /// <summary>
    /// Čas check běží ?
    /// </summary>
    public bool IsTimeRun
    {
      // True when any flag is set, including a countdown or wait with no measuring.
      get { return (timeState == EnumTimeState.None) ? false : true; }
    }

    /// <summary>
    /// Inicializuje se pro nové měření - jako by se NEPOUZIL
    /// </summary>
    public void TimeClear()
    {
      timeTotal = TimeSpan.FromSeconds(0);
      dateTimeStart = DateTime.Now;
    }

    /// <summary>
    /// Začne měřit čas (bez nuly)
    /// </summary>
    public void TimeStart()
    {
      TimeClear();
      // Only the Measure bit is added, so a running countdown or wait keeps going.
      timeState |= EnumTimeState.Measure;
    }

    /// <summary>
    /// Zastav měření času
    /// </summary>
    public void TimeStop()
    {
      // Poslední změření
      timeTotal = TimeLeft;

      // Stop to !
      if ((timeState & EnumTimeState.Measure) == EnumTimeState.Measure)
        timeState -= EnumTimeState.Measure;
    }

    /// <summary>
    /// Zbývající čas
    /// </summary>
    public TimeSpan TimeLeft
    {
      get
      {
        // The lock guards updates to timeTotal that come from the tick thread.
        lock (this)
        {
          if ((timeState & EnumTimeState.Measure) != 0)
          {
            timeTotal = DateTime.Now - dateTimeStart;
          }

          return timeTotal;
        }
      }
    }


    /// <summary>
    /// Call this procedure with TIMER at 20 almost accurate result !!!
    /// </summary>
    public void TimeTick()
    {
      // Only measures when a timer keeps calling it. Accuracy depends on how often the timer
      // fires.
      TimeSpan timeout; DalegatesUniversal.DelegateUniversalObjectToVoid del;

      lock (this)
      {
        // Poslední změření času (máření ON) +- 100ms exaktní ok
        if ((timeState & EnumTimeState.Measure) != 0)
          timeTotal = DateTime.Now - dateTimeStart;

        // Nastavuji hodnoty končicího času (máření ON)
        if ((timeState & EnumTimeState.ToZero) == EnumTimeState.ToZero)
        {
          // Zbývající čas
          timeout = DateTime.Now - dateTimeStartWait;

          // Změřil se či ne?
          if (timeout > timeToWait)
          {
            // Přerušuji odpočet
            timeState -= EnumTimeState.ToZero;

            // Jen jednou zavolá onTimeOut
            if (delegateTimeOut != null)
            {
              // The delegate is cleared before it is called, so the timeout fires once even if the
              // callback starts a new countdown.
              del = delegateTimeOut; delegateTimeOut = null;
              del(delegateTimeOutTag);
            }
          }
          else
          {
            // Vyvoláme jen je-ll definován delegate
            if (delegateTimeStep != null)
              delegateTimeStep(timeToWait - timeout);
          }
        }

        // Nastavuji hodnoty vlastního tasku
        if ((timeState & EnumTimeState.Wait) == EnumTimeState.Wait)
        {
          // Zbývající čas
          timeout = DateTime.Now - dateTimeStartWait;

          // Změřil se či ne?
          if (timeout > timeToWait)
          {
            // Přerušuji Task Wait
            timeState -= EnumTimeState.Wait;

            // Vrátím signál
            if (taskToWait != null)
              taskToWait.TrySetResult(1);

            // Jen jednou zavolá onTimeOut
            if (delegateTimeOut != null)
            {
              del = delegateTimeOut; delegateTimeOut = null;
              del(delegateTimeOutTag);
            }
          }
          else
          {
            // Vyvoláme jen je-ll definován delegate
            if (delegateTimeStep != null)
              delegateTimeStep(timeout);
          }
        }
      }
    }


    /// <summary>
    /// Nastavi/vrátí dobu projití času -> do nuly + Userappka na ticky (může být NULL) + onTimeOut (může být NULL)
    /// </summary>
    /// <param name="timeToAction"></param>
    public void TimeToZero(TimeSpan timeToAction, DalegatesUniversal.DelegateUniversalGenerToVoid<TimeSpan> timeStep = null, DalegatesUniversal.DelegateUniversalObjectToVoid timeOut = null, Object tag = null)
    {
      Time(EnumTimeState.ToZero, timeToAction, timeStep, timeOut, tag);
    }

    /// <summary>
    /// Nastavi/vrátí dobu pro wait time -> Userappka na ticky (může být NULL) + onTimeOut (může být NULL)
    /// </summary>
    /// <param name="timeToAction"></param>
    public void TimeToWait(TimeSpan timeToAction, DalegatesUniversal.DelegateUniversalGenerToVoid<TimeSpan> timeStep = null, DalegatesUniversal.DelegateUniversalObjectToVoid timeOut = null, Object tag = null)
    {
      Time(EnumTimeState.Wait, timeToAction, timeStep, timeOut, tag);
    }

    /// <summary>
    /// Davá Task ky je možné ho v nějakém jiném threadu čekat - bez toho aby se blokoval úplnš celý thread
    /// </summary>
    public Task Wait(TimeSpan timeToWait)
    {
      // Measure keeps running; this is done without the lock, unlike Time.
      timeState = (timeState & EnumTimeState.Measure) | EnumTimeState.Wait;

      this.timeToWait = timeToWait;
      dateTimeStartWait = DateTime.Now;

      delegateTimeOut = null;
      taskToWait = new TaskCompletionSource<int>();
      // The task completes only through TimeTick, so nothing happens unless ticks keep arriving.
      return taskToWait.Task;
    }

    /// <summary>
    /// Nastavuje parmetry spolupráce s obecnou nasatvbou si vybere stav a předá patřičné parametry
    /// </summary>
    protected void Time(EnumTimeState timeStateIn, TimeSpan timeToAction, DalegatesUniversal.DelegateUniversalGenerToVoid<TimeSpan> timeStep = null, DalegatesUniversal.DelegateUniversalObjectToVoid timeOut = null, object tag = null)
    {
      lock (this)
      {
        // Pokud nebśl default máření času - tak TimeToZero / TimeToWait udělá akutální!
        timeState = (timeState & EnumTimeState.Measure) | timeStateIn;

        timeToWait = timeToAction;
        delegateTimeOut = timeOut;
        delegateTimeStep = timeStep;
        delegateTimeOutTag = tag;

        dateTimeStartWait = DateTime.Now;
      }
    }
  }
}
