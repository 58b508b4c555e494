using EvtaDor.DialogsForm;

namespace HWDevices
    {
    public class SimpleGraphAccelGyro
        {
        /// <summary>
        /// This buffer is shared by all calls and overwritten on each sample. Its three slots match
        /// the three channels given to draw.Init.
        /// </summary>
        static double[] values = // one sample data
                         {0.0f,
                          0.0f,
                          0.0f
                          };

        static bool run = false;

        /// <summary>
        /// Run flag
        /// </summary>
        static public bool Run { get { return run; } }
        /// <summary>
        /// Simple draw
        /// </summary>
        static SimpleWinFormDraw draw = new SimpleWinFormDraw();

        /// <summary>
        /// Activate draw
        /// </summary>
        static public void Start()
            {
            // The channel count must equal the length of values.
            draw.Init(3);
            run = true;
            }
        /// <summary>
        /// Draw values en process
        /// </summary>
        /// <param name="dataAGM"></param>
        static public void Process(SensorsBaseApp.Data.DataAccelGyroMag dataAGM)
            {
            // Samples are ignored until Start has been called, and a null sample is ignored too.
            if (!run || dataAGM == null)
                return;

            values[0] = dataAGM.Ax;
            values[1] = dataAGM.Ay;
            values[2] = dataAGM.Az;

            draw.Draw(values);
            }
        }
    }
