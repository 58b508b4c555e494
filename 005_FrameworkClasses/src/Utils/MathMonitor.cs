using FrameworkClasses.Common;
using System;
using System.Windows;

namespace FrameworkClasses.Utils
{
  /// <summary>
  /// Práce s monitorem a systémy souřadného systému
  /// </summary>
  public class MathMonitor
  {
    /// <summary>
    /// Poloměr referenčního oka (jeli to 1.2 je to budeme muset odecíst - jako statický odhad optické soustavy oka)
    /// </summary>
    private const double polomerOka = 1.2f;

    /// <summary>
    /// Převedou pixely na úhry oční koule
    /// </summary>
    /// <param name="setupMonitor">Nastavení monitoru</param>
    /// <param name="pixelsX">Posun v pixelech X</param>
    /// <param name="pixelsY">Posun v pixelech Y</param>
    /// <param name="angleX">Úhel X (v OStupních +vpravo)</param>
    /// <param name="angleY">Úhel Y (ve ostupních +dolu) (protože monitor používá pozici v obrazci v klasickém rozložení (lev->vpravo, nahoru-> dolu) proto je to v této matematice to tak obráceně.)</param>
    public static void PixelsXYToAnglesXY(SetupMonitor setupMonitor, double pixelsX, double pixelsY, out double angleX, out double angleY)
    {
      // Returns degrees, with positive X to the right and positive Y downward in screen terms,
      // because FromScreen flips the sign of Y at the end.
      FromScreen(setupMonitor, pixelsX, pixelsY, out angleX, out angleY);
    }


    /// <summary>
    /// Převedou úhly oční koule na pozice pixelů
    /// </summary>
    /// <param name="setupMonitor">Nastavení monitoru</param>
    /// <param name="angleX">Úhel X (v OStupních +vpravo)</param>
    /// <param name="angleY">Úhel Y (ve ostupních +dolu) (protože monitor používá pozici v obrazci v klasickém rozložení (lev->vpravo, nahoru-> dolu) proto je to v této matematice to tak obráceně.)</param>
    /// <param name="position">Posun v pixelech X</param>
    public static void AnglesXYToPixelsXY(SetupMonitor setupMonitor, double angleX, double angleY, ref Point position)
    {
      // The angle parameters are reused as the out targets, so after this call they hold pixel
      // offsets and no longer hold angles.
      ToScreen(setupMonitor, angleX, angleY, out angleX, out angleY);

      position.X = angleX;
      position.Y = angleY;
    }


    /// <summary>
    /// Převede úhle na pozici Cm - itodál v pixelech
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="distance"></param>
    /// <param name="position"></param>
    public static void AngleAndDistanceToPixelsXY(double angle, double distance, ref Point position)
    {
      // Matematicky se počítá od osy x proti směru hodnin souřadnicový systém na ploše (angle je ale proti směru hodnin)
      // proto je osa x otočená (ne opačně udělat mohu v OGL)
      position.X = distance * Math.Cos(MathMonitor.DegToRad(angle));
      // Standard polar form measured from the X axis, so angle 0 gives (distance, 0) and angle 90
      // gives (0, distance).
      position.Y = distance * Math.Sin(MathMonitor.DegToRad(angle));
    }


    /// <summary>
    /// Převeddou oční úhel na posun v pixelech
    /// </summary>
    public static void ToScreen(SetupMonitor setupMonitor, double angleX, double angleY, out double pixelsX, out double pixelsY)
    {
      pixelsX = 0;
      pixelsY = 0;
      // Y is negated on input so that a positive Y angle, which means downward, is worked out
      // upward in the math, matching the flip in FromScreen.
      angleY *= -1d; // obráceně vnitřní souřadnice v Y (v grafice je normálně opačná

      // Spočítáme přepony
      double a = RRTAngleTo3Strana(angleX, polomerOka);
      // Chord length on the eye sphere, 2*r*sin(angle/2). With r = 1.2 and an angle of 60 degrees
      // the chord is 1.2.
      double b = RRTAngleTo3Strana(angleY, polomerOka);

      // Spočítám vzdálenost bodu v profilu
      double hypoten = StranyToPrepona(a, b);

      // Spočítám úhel bodu v profilu
      double angle = RRT3StranaToAngle(hypoten, polomerOka);

      // Spočítám úhel projekce v x,y testovacího bodu od středu (0-360 Stupňů)
      double rotXY = RadToDeg(Math.Atan(b / a));

      // Atan(0/0) is NaN when both chords are zero, that is, at the centre. Setting the direction
      // to 0 keeps the result at (0, 0).
      if (Double.IsNaN(rotXY))
        rotXY = 0;

      // Spočítám vzdálenost testovacího bodu od zobrazené plochy (to je ten vztah pro rovnoramenný pravoúhlý trojúhelník
      double vzdal = setupMonitor.patientDistance * Math.Tan(MathMonitor.DegToRad(angle));
      // Atan only returns -90 to 90 degrees, so the left half is recovered by flipping the sign of
      // the distance. Cos and Sin then put the point in the opposite quadrant.
      if (angleX < 0)
        vzdal *= -1;
      // Převedu "rotXY projekce" na podle toho jak to vyjde z (točení z x na y od horní strany - protože v matemtiice to točím normálně, ale monitoru je od horní plochy)
      double biodx = vzdal * Math.Cos(MathMonitor.DegToRad(rotXY));
      double biody = vzdal * Math.Sin(MathMonitor.DegToRad(rotXY));

      // Přepočítá tedy CM na pixely
      pixelsX = MathMonitor.CmToPointX(biodx, setupMonitor.monitorParams);
      // A worked example with a distance of 50 and a combined angle of 10 degrees gives about 8.82
      // cm from the centre before scaling to pixels.
      pixelsY = MathMonitor.CmToPointY(biody, setupMonitor.monitorParams);
    }


    /// <summary>
    /// Převede pozici na monitoru a vzdálenosti na oko na oční úhly
    /// </summary>
    /// <param name="pixelsX"></param>
    /// <param name="pixelsY"></param>
    public static void FromScreen(SetupMonitor setupMonitor, double pixelsX, double pixelsY, out double angleX, out double angleY)
    {
      angleX = 0;
      angleY = 0;

      // Pixely promítnu tedy na CM na monitoru
      double cmX = MathMonitor.PixelsXToCm(pixelsX, setupMonitor.monitorParams);
      double cmY = MathMonitor.PixelsYToCm(pixelsY, setupMonitor.monitorParams);

      // Spočítám vzdálenost promítnutého bodu od středu projekce
      double crossDist = Math.Sqrt(cmX * cmX + cmY * cmY);
      // When cmX is 0 and cmY is not, this gives ±90 degrees. When both are 0 it gives NaN, so the
      // direction is set to 0, which keeps the result at (0, 0).
      double crossAngle = RadToDeg(Math.Atan(cmY / cmX));
      if (Double.IsNaN(crossAngle))
        crossAngle = 0;
      // Same half-plane handling as ToScreen. A negative distance mirrors the point through the
      // origin when combined with the Atan direction.
      if (cmX < 0)
        crossDist *= -1;

      // Spočítám úhel z promítnuté pozice na monitor a parametrů monitoru
      double realAngle = RadToDeg(Math.Atan(crossDist / setupMonitor.patientDistance));

      // V profilovém řezu se najde 3 strana v trojúhelnikyu (aplikuje se nejspíš věta cosínu)
      double strana3_hypo = 2f * polomerOka * Math.Sin(MathMonitor.DegToRad(realAngle / 2f));

      // Najdu souřadnice x a y longitudiální výchylky oka (podle úhlu x,y)
      double triX = strana3_hypo * Math.Cos(MathMonitor.DegToRad(crossAngle));
      double triY = strana3_hypo * Math.Sin(MathMonitor.DegToRad(crossAngle));

      // Nyní geometrickou transformací spočítám posun oka v osách x,y
      double angeX = 2d * MathMonitor.RadToDeg(Math.Asin(triX / 2d / polomerOka));
      // This inverts the chord formula from ToScreen. Arguments outside -1..1 cannot occur here
      // because the chord is never longer than the diameter 2r.
      double angeY = 2d * MathMonitor.RadToDeg(Math.Asin(triY / 2d / polomerOka));
      // Y is flipped back so that positive means downward on the screen.
      angeY *= -1; // opačně vnitřní souřadnice
      angleX = angeX;
      angleY = angeY;
    }


    /// <summary>
    /// Převede Cm na pixely v X
    /// </summary>
    /// <param name="cm"></param>
    /// <param name="monitorParams"></param>
    /// <returns></returns>
    public static double CmToPointX(double cm, MonitorParams monitorParams)
    {
      // Pixels per cm, times cm. If sizeWidth is 0 the result is infinity or NaN.
      return (double)(monitorParams.resWidth / monitorParams.sizeWidth) * cm;
    }


    /// <summary>
    /// Převede Cm na pixely v Y
    /// </summary>
    /// <param name="cm"></param>
    /// <param name="monitorParams"></param>
    /// <returns></returns>
    public static double CmToPointY(double cm, MonitorParams monitorParams)
    {
      return (double)(monitorParams.resHeight / monitorParams.sizeHeight) * cm;
    }


    /// <summary>
    /// Převedou pixely na Cm
    /// </summary>
    /// <param name="pixels">Vstspní v pixelech</param>
    /// <param name="monitorParams">Převodní params na monitor</param>
    /// <returns></returns>
    public static double PixelsXToCm(double pixels, MonitorParams monitorParams)
    {
      // This is the inverse of CmToPointX and uses the same ratio, so a round trip returns the
      // input apart from rounding.
      return pixels / (double)(monitorParams.resWidth / monitorParams.sizeWidth);
    }

    /// <summary>
    /// Převedou pixely na Cm
    /// </summary>
    /// <param name="pixels">Vstspní v pixelech</param>
    /// <param name="monitorParams">Převodní params na monitor</param>
    /// <returns></returns>
    public static double PixelsYToCm(double pixels, MonitorParams monitorParams)
    {
      return pixels / (double)(monitorParams.resHeight / monitorParams.sizeHeight);
    }


    /// <summary>
    /// Převede pozici v cm na pozici v pixels
    /// </summary>
    /// <param name="setupMonitor">Nastavení monitoru</param>
    /// <param name="posXIn">Pozice v X v Cm</param>
    /// <param name="posYIn">Pozice v Y v Cm</param>
    /// <param name="posOut">Pozice v pixels</param>
    public static void PointCmToPointPixel(SetupMonitor setupMonitor, double posXIn, double posYIn, ref Point posOut)
    {
      posOut.X = setupMonitor.monitorParams.resWidth / setupMonitor.monitorParams.sizeWidth * posXIn;
      posOut.Y = setupMonitor.monitorParams.resHeight / setupMonitor.monitorParams.sizeHeight * posYIn;
    }


    /// <summary>
    /// Celkový úhel
    /// </summary>
    /// <param name="uhelHor"></param>
    /// <param name="uhelVer"></param>
    /// <param name="pacDist"></param>
    /// <returns></returns>
    private static double GetUhelTotal(double uhelHor, double uhelVer, double pacDist)
    {
      double uhel = 0;
      double dist = Math.Sin(uhelHor) * pacDist;
      return uhel;
    }


    /// <summary>
    /// Z úhlu na přeponu
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    private static double RRTAngleTo3Strana(double angle, double odvesna)
    {
      // The angle is halved in radians. The result is the chord of a circle with radius odvesna.
      return 2f * odvesna * Math.Sin(MathMonitor.DegToRad(angle) / 2f);
    }


    /// <summary>
    /// Z strany na úhel
    /// </summary>
    /// <param name="strana"></param>
    /// <returns></returns>
    private static double RRT3StranaToAngle(double strana, double odvesna)
    {
      // The float cast shortens precision to about 7 digits. A chord longer than 2*odvesna makes
      // Asin return NaN.
      return RadToDeg((float)(2f * Math.Asin((strana / 2f) / odvesna)));
    }


    /// <summary>
    /// PRevede strany na pravoúhlém trojúhelníku na přeponu
    /// </summary>
    /// <param name="strana1"></param>
    /// <param name="strana2"></param>
    /// <returns></returns>
    private static double StranyToPrepona(double strana1, double strana2)
    {
      return Math.Sqrt(strana1 * strana1 + strana2 * strana2);
    }


    /// <summary>
    /// Převod na rad
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static double DegToRad(double angle)
    {
      return angle * (Math.PI) / 180.0;
    }


    /// <summary>
    /// Převod na deg
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static double RadToDeg(double angle)
    {
      return angle * (180.0) / Math.PI;
    }
  }
}
