using System;
using System.Collections.Generic;

namespace Utils
{
  /// <summary>
  /// Sekvenční automat v Enumeratory
  /// </summary>
  public class SekvwncniAutomat<T>
  {
    // Comparewr krok
    public delegate bool Compare(T t1, T t2);
    /// <summary>
    /// Receives the machine's tag and the step that carries the buttons.
    /// </summary>
    public delegate void Petr(object owner, OneStepBase<T> t);
    // Tag
    public object tag = null;
    // Porovnávač
    public Compare findStep = null;
    // Callback předávající na ovládající mašinu informaci nastavení tlačítek
    public Petr hasButtons = null;
    // Callback předávající na ovládající mašinu informaci nastavení textu
    public Petr hasInfoText = null;
    // Nyní sledovaný krok
    public int stepActual = -1;
    // Posledí krok sledující tlačítka
    public int stepWithButtons = -1;
    // Posledí krok sledující Info Texty
    public int stepWithInfoText = -1;
    // Seznam kroků
    public List<OneStepBase<T>> steps = null;


    /// <summary>
    /// Resetovani na začátek
    /// </summary>
    public void Reset()
    {
      stepActual = -1;
      stepWithButtons = -1;
      stepWithInfoText = -1;
    }

    /// <summary>
    /// Najde tento krok (podle tlačítka na které se zmačklo) a dle na něj mapování najde následující krok (pro štacování sekvence)
    /// a zároven sleduje nejbližší předéchzay krok kam se očekává ze bude tlačítko použito
    /// </summary>
    /// <param name="buttonStr"></param>
    /// <returns>true - nalezeno, false - kolec seznamu kroky nalezeny</returns>
    public bool FindNextStep(String buttonStr)
    {
      // Našel které tlačítlo asi stinulo (nebo nic ne-reprezentuje)
      T iKeyFromButton = default(T);

      // Našel slovník s tlačítkama - asi se zmačklo nějaké tlačítko a to umožnuje
      // přejít na jiný krok tady se ten krok najde
      if (stepWithButtons >= 0 && buttonStr != null)
      {

        try
        {
          // A missing key or a null buttonsToSteps throws. The catch then treats it as no mapping,
          // so the machine falls through to the next step in order.
          iKeyFromButton = steps[stepWithButtons].buttonsToSteps[buttonStr];
        }
        catch
        {
          iKeyFromButton = default(T);
        }
      }

      // Náš hledající krok z tlačítka
      if (EqualityComparer<T>.Default.Equals(iKeyFromButton, default(T)))
      {
        // Tlačítko na žádný krok nemapuje - bere se další krok
        if (stepActual < (steps.Count - 1))
        {
          stepActual++;
        }
        else
        {
          // Žádná další kola není - konec procesu
          return false;
        }
      }
      else
      {
        // Hledám krok, na který tlačítko mapuje
        while (stepActual < steps.Count)
        {
          // The search starts at the current step and only moves forward. A target that lies
          // before stepActual is never found.
          if ((findStep == null ? steps[stepActual].step.Equals(iKeyFromButton) : findStep.Invoke(steps[stepActual].step, iKeyFromButton)))
          {
            // If stepActual is still -1 here, steps[-1] throws.
            break;
          }

          stepActual++;
        }

        // Nenašlo se - return do kiče
        if (stepActual > (steps.Count - 1))
        {
          // Žádný další krok
          return false;
        }
      }

      // Resetuji krok sledující info texty
      if (steps[stepActual].infoText != null)
      {
        stepWithInfoText = stepActual;
        if (hasInfoText != null)
          hasInfoText.Invoke(tag, steps[stepActual]);
      }

      // Resetuji krok sledující tlačítka
      if (steps[stepActual].buttons != null && hasButtons != null)
      {
        stepWithButtons = stepActual;
        // The callback is only called when a button step changes, and it runs after the state is
        // updated.
        hasButtons.Invoke(tag, steps[stepActual]);
      }

      return true;
    }
  }


  /// <summary>
  /// Jeden krok sekvenčního automatu
  /// </summary>
  public class OneStepBase<T>
  {
    // Aktivní krok
    public T step = default(T);
    // Tlačítka nějaká
    public string[] buttons = null;
    // Zobrazit informační hlášku
    public string infoText = null;
    // Obecni tag
    public object tag = null;
    // Nové tlačítko - nový krok slovník
    public Dictionary<string, T> buttonsToSteps = null;
  }
}
