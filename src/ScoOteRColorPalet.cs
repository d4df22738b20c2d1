/*
 * Static palette shared by all callers: SetPalet must run before GetColor, and SetBound fixes the
 * value range that GetColor maps onto the palette.
 */
using System.Drawing;

namespace PelvaFen
{
    /// <summary>
    /// класс палитр
    /// </summary>
    internal class ScoOteRColorPalet
    {
        static Color[] palet;
        static double Step;
        static double Min;


        public static Color[] Palet
        {
            get { return palet; }
        }


        public static double MIN
        {
            get { return Min; }
        }
        public static double STEP
        {
            get { return Step; }
        }


        /// <summary>
        /// Fills 120 colours in four 30-entry ramps: red with rising green, green with falling red,
        /// green with rising blue, then blue with falling green. Each step is 0.03, so the first
        /// entry has green 7.
        /// </summary>
        public static void SetPalet()
        {
            palet = new Color[120];
            float current = 0;
            int i;

            for (i = 0; i < 30; i++)
            {
                current += 30f / 1000;
                palet[i] = Color.FromArgb(255, (int)(current * 255), 0);
            }
            current = 1;
            for (i = 30; i < 60; i++)
            {
                current -= 30f / 1000;
                palet[i] = Color.FromArgb((int)(current * 255), 255, 0);
            }
            current = 0;
            for (i = 60; i < 90; i++)
            {
                current += 30f / 1000;
                palet[i] = Color.FromArgb(0, 255, (int)(current * 255));
            }
            current = 1;
            for (i = 90; i < 120; i++)
            {
                current -= 30f / 1000;
                palet[i] = Color.FromArgb(0, (int)(current * 255), 255);
            }
        }

        public static void SetBound(double max, double min)
        {
            // Dividing by 119 maps max to index 0 and min to index 119, because GetColor reverses
            // the order.
            Step = (max - min) / 119;
            Min = min;            
        }

        public static int GetColor(double Value)
        {
            // For Value from min to max the index runs from 119 down to 0: with min 0 and max 119,
            // Step is 1 and Value 10 gives entry 109. A zero Step, from max equal to min, returns
            // the first colour.
            return Step == 0 ? palet[0].ToArgb() : palet[119 - (int)((Value - Min) / Step)].ToArgb();
        }


    }
}
